using UnityEngine;

/// <summary>
/// Converts between screen pixels and world units of the orthographic main camera.
/// </summary>
public static class CameraHelper
{
    public static float getAspect()
    {
        return (float)Screen.width / Screen.height;
    }

    private static float PixelsPerUnit
    {
        get { return Screen.height / (2f * Camera.main.orthographicSize); }
    }

    public static int unitsToPixels(float units)
    {
        return Mathf.RoundToInt(units * PixelsPerUnit);
    }

    public static float pixelsToUnits(int pixels)
    {
        return pixels / PixelsPerUnit;
    }
}
