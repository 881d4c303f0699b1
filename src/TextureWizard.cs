using UnityEngine;

/// <summary>
/// Picture preparation for the puzzle: the progress of getting the picture ready (read by the
/// progress bar) and a blank placeholder texture.
/// </summary>
public static class TextureWizard
{
    /// <summary>
    /// 0 while the picture is being loaded, 1 once the pieces can be cut from it.
    /// </summary>
    public static float PreparationProgress { get; set; }

    public static Texture2D GetBlankTexture()
    {
        return new Texture2D(1, 1);
    }
}
