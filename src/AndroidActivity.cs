using UnityEngine;

/// <summary>
/// The running Unity activity, which the Java plugins take as their context.
/// </summary>
public static class AndroidActivity
{
    public static AndroidJavaObject getCurrentActivity()
    {
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            return unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }
}
