using UnityEngine;

/// <summary>
/// Shared access to the scene services: the camera that turns pointer positions into world ones.
/// </summary>
public class ServiceLocator
{
    public static readonly ServiceLocator sharedInstance = new ServiceLocator();

    public Camera mainCamera
    {
        get { return Camera.main; }
    }
}
