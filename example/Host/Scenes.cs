// The host's scene list: level 0 starts the catalogue and opens the menu, level 1 is the
// package menu, level 2 ("main") the puzzle. Tests reuse it.
using UnityEngine;

public static class Scenes
{
    public const int Loader = 0, Menu = 1, Puzzle = 2;

    public static void Register()
    {
        EngineHost.RegisterScene(Loader, "loader", BuildLoader);
        EngineHost.RegisterScene(Menu, "menu", BuildMenu);
        EngineHost.RegisterScene(Puzzle, "main", BuildPuzzle);
    }

    /// <summary>What runs before the first scene: the catalogue and store are set up (nothing in
    /// the scripts calls ContentLoader.Init), then the menu loads.</summary>
    public static void BuildLoader()
    {
        Application.LoadLevel(Menu);
        DLC.ContentLoader.Init();
    }

    /// <summary>The objects both scenes carry that keep themselves across scenes (DontDestroyOnLoad;
    /// a second copy destroys itself), built inactive: the loading screen first.</summary>
    public static GameObject[] Services()
    {
        var loading = Kit.Go(null, "Loading Screen", typeof(UIWidget), typeof(AnimatedAlpha));
        Kit.Fade(loading, "ShowLoading", MenuScene.Time, null, "", 1);
        Kit.Fade(loading, "HideLoading", MenuScene.Time, null, "", 0);
        loading.AddComponent<LoadingScreen>();
        var music = Kit.Go(null, "Music Player", typeof(AudioSource));
        music.AddComponent<MusicPlayer>();
        var push = Kit.Go(null, "Push Controller", typeof(PushController));
        var vungle = Kit.Go(null, "Vungle Helper", typeof(VungleHelper));
        var ads = Kit.Go(null, "Nice ADVT", typeof(NiceADVT));
        var back = Kit.Go(null, "Back Button Helper", typeof(BackButtonHelper));
        var features = Kit.Go(null, "Feature Manager", typeof(FeatureManager));
        Kit.Set(features.GetComponent<FeatureManager>(), "adMobStorage", ads, "vungleStorage", vungle, "oneSignalStorage", push, "showHeart", true);
        var all = new[] { loading, music, push, vungle, ads, back, features };
        loading.GetComponent<UIWidget>().alpha = 0;
        loading.GetComponent<AnimatedAlpha>().alpha = 0;
        return all;
    }

    public static void BuildMenu()
    {
        MenuScene.Build();
    }

    public static void BuildPuzzle()
    {
        PuzzleScene.Build();
    }
}
