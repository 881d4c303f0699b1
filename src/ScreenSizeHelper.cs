/*
 * Estimates the screen diagonal in inches from resolution and DPI, caches it, and flags screens of
 * 5.6 inches or less.
 */
using System;
using UnityEngine;
public static class ScreenSizeHelper
{
    static float _screenSize = 0;
    private static bool isRuntimeIpad
    {
        get
        {
            return false;
        }
    }

    public static float ScreenSize
    {
        get
        {
            // Zero marks the cache as empty, so a computed size of zero is recomputed on every
            // access.
            if (_screenSize == 0)
            {
                _screenSize = GetScreenSize();
            }
            return _screenSize;
        }
    }


    /// <summary>
    /// 屏幕尺寸是否小于等于5.6吋（iPhone5为4左右、iphone6 plus为5.5吋左右）
    /// </summary>
    /// <returns></returns>

    public static bool NeedChangeScreenSize()
    {
        return (ScreenSize <= 5.6f);
    }

    private static float GetScreenSize()
    {
        float width = Screen.currentResolution.width / Screen.dpi;
        float height = Screen.currentResolution.height / Screen.dpi;
        // Diagonal by Pythagoras, e.g. 1920x1080 at 400 dpi gives 4.8 by 2.7 inches, about 5.51.
        return (float)Math.Sqrt(Math.Pow(width, 2) + Math.Pow(height, 2));
    }

}
