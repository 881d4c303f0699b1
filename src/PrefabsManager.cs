using UnityEngine;

/// <summary>
/// Loads the prefabs of optional features from Resources.
/// </summary>
public static class PrefabsManager
{
    public enum PREFABS_FEATURES
    {
        ALTERNATIVE_TOOLBAR
    }

    public static GameObject LoadPrefab(PREFABS_FEATURES feature)
    {
        switch (feature)
        {
            case PREFABS_FEATURES.ALTERNATIVE_TOOLBAR:
                return Resources.Load("Prefabs/AlternativeToolbarHolder") as GameObject;
        }
        return null;
    }
}
