using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Interface for component which need to handle Local Texture Loading Event (e.g. sprite)
/// </summary>
public interface IHaveTexture
{
    /// <summary>
    /// Receives the components affected when a local texture finishes loading.
    /// </summary>
    void LocalTextureLoaded(List<Component> victims);
}
