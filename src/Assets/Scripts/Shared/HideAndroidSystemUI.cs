using UnityEngine;

namespace Assets.Scripts.Shared
{
    /// <summary>
    /// Puts the Android activity in immersive mode, hiding the navigation and status bars; other
    /// platforms have none to hide.
    /// </summary>
    public static class HideAndroidSystemUI
    {
        // View.SYSTEM_UI_FLAG_HIDE_NAVIGATION | FULLSCREEN | LAYOUT_* | IMMERSIVE_STICKY
        private const int ImmersiveFlags = 0x2 | 0x4 | 0x100 | 0x200 | 0x400 | 0x1000;

        public static void DisableNavUI()
        {
#if UNITY_ANDROID && !UNITY_EDITOR
            AndroidJavaObject activity = AndroidActivity.getCurrentActivity();
            activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                activity.Call<AndroidJavaObject>("getWindow").Call<AndroidJavaObject>("getDecorView")
                    .Call("setSystemUiVisibility", ImmersiveFlags);
            }));
#endif
        }
    }
}
