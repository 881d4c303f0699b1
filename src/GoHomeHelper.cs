using System.Collections;
using UnityEngine;

/// <summary>
/// Leaves the current scene for the one before it (the puzzle for the package menu).
/// </summary>
public static class GoHomeHelper
{
    public static IEnumerator LoadPreviousScene()
    {
        if (LoadingScreen.Instance != null)
        {
            LoadingScreen.Instance.ShowLoadingScreenImmediately();
        }
        // One frame lets the loading screen show before the scene is torn down.
        yield return null;
        Application.LoadLevel(Application.loadedLevel - 1);
    }
}
