// Issue 6, jobs 5-9: back key and settings, music, My Images, share, ads and start-up services.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DialogBox;
using UnityEngine;
using Xunit;
using Ads = com.galvotro.mmads;
using State = BackButtonHelper.BACK_BUTTON_STATE;

/// <summary>
/// Drives the menu, the puzzle and the device services through clicks, the Escape key and engine
/// steps. Results are read from widget alphas, the back-button state, settings, and the records
/// kept by the service stubs.
/// </summary>
public class MenuServicesTests
{
    const string UI = "UI Root/UI Manager/";
    const string Sections = UI + "Package List/All Packages/Regular Packages/Sections/";
    const string Classics = Sections + "StoreSection featured/Items/Package classics";
    const string NewGame = UI + "Image Options/Game Buttons/New Game";

    /// <summary>
    /// A widget alpha of 1 means the panel is shown and 0 means it is hidden.
    /// </summary>
    static float Alpha(string path) => Game.Find(path).GetComponent<UIWidget>().alpha;
    static T One<T>() where T : Object => Object.FindObjectOfType<T>();

    static void Back()
    {
        // The key press is only handled on a frame, hence the step after it.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
    }

    /// <summary>StartMenu, or the same with something set on the device first.</summary>
    static void Start(System.Action device = null)
    {
        // With no device action this is StartMenu. Otherwise the action runs after Fresh has
        // cleared everything but before the Loader scene starts, so the game sees its setting at
        // start-up. The wait is then only for the manager and one package tile, not for
        // StartMenu's full catalogue check.
        if (device == null)
        {
            Game.StartMenu();
            return;
        }
        Game.Fresh();
        device();
        Application.LoadLevel(Scenes.Loader);
        Assert.True(Game.RunUntil(() => UIManager.Available && One<PackageBehavior>() != null), "menu");
    }

    static void Open(string package)
    {
        Game.Click(package);
        var clips = UIManager.Instance.GetComponent<Animation>();
        // Waits both for the header to be fully shown and for the show animations to finish, so a
        // click after Open cannot land mid-animation.
        Assert.True(Game.RunUntil(() => Alpha(UI + "Page Header") >= 1 && !clips.IsPlaying("ShowcaseShow") && !clips.IsPlaying("PreviewShow")), "page shown");
    }

    static void OpenClassics()
    {
        // Classics is fetched and unpacked without a click; opening it before then would not reach
        // an available set.
        Assert.True(Game.RunUntil(() => DLC.Content.HasSetStatus("classics", DLC.PictureSetStatus.AVAILABLE)), "classics downloads");
        Open(Classics);
    }

    static void PlayClassics()
    {
        OpenClassics();
        Game.Click(NewGame);
        Assert.True(Game.RunUntil(() => Application.loadedLevelName == "main" && Puzzle.Instance != null && Puzzle.Instance.IsGamePlaying), "puzzle");
    }

    /// <summary>Back asks to quit, Back closes the question, Back asks again, Yes leaves.</summary>
    static void LeavePuzzleByBackKey()
    {
        Back();
        // After the first Back the state is CLOSE_QUIT_DIALOG, so the next Back closes the dialog
        // rather than asking again.
        Assert.Equal(State.CLOSE_QUIT_DIALOG, BackButtonHelper.CurrentState);
        Assert.NotNull(One<QuitConfirmationDialog>());
        Back();
        Assert.Equal(State.OPEN_QUIT_DIALOG, BackButtonHelper.CurrentState);
        Assert.True(Game.RunUntil(() => One<QuitConfirmationDialog>() == null), "quit dialog closes");
        Back();
        Assert.True(Game.RunUntil(() => One<QuitConfirmationDialog>() != null), "quit dialog again");
        EngineHost.Step(); // its buttons are wired on its first frame
        UICamera.Click(One<QuitConfirmationDialog>().YesButton.gameObject);
        Assert.True(Game.RunUntil(() => UIManager.Available), "back in the menu");
    }

    [Fact]
    public void BackKeyClosesTheSettingsThenLeavesThePackageThenQuits()
    {
        Start();
        Game.Click(UI + "UI controlls/Settings Button");
        Assert.Equal(1f, Alpha(UI + "Settings"));
        // Closing with the button hides the panel. Opening it again sets CLOSE_UI_BOX, and that is
        // the state in which Back closes it.
        Game.Click(UI + "Settings/Close");
        Assert.Equal(0f, Alpha(UI + "Settings"));
        Game.Click(UI + "UI controlls/Settings Button");
        Assert.Equal(State.CLOSE_UI_BOX, BackButtonHelper.CurrentState);
        Back();
        Assert.Equal(0f, Alpha(UI + "Settings"));

        OpenClassics();
        // Inside a package the state is EXIT_FROM_PACKAGE. Back returns to the list and logs "BACK
        // classics"; only a Back from the list then asks the engine to quit.
        Assert.Equal(State.EXIT_FROM_PACKAGE, BackButtonHelper.CurrentState);
        Back();
        Assert.True(Game.RunUntil(() => Alpha(UI + "Package List") >= 1 && Alpha(UI + "Page Header") <= 0), "the package list again");
        Assert.Contains("BACK classics", FlurryLogger.Events);
        Assert.False(EngineHost.QuitRequested);
        Back();
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void BackKeyClosesTheInterceptorPanelAndThePurchaseDialogItLeadsTo()
    {
        Start();
        Open(Sections + "StoreSection premium/Items/Package oldtown");
        Game.Click(UI + "Preview Options/Purchase");
        // Purchase first opens the interceptor panel, and Back must remove it and put the state
        // back to EXIT_FROM_PACKAGE.
        Assert.True(Game.RunUntil(() => BackButtonHelper.CurrentState == State.CLOSE_INTERCEPTOR_PANEL), "interceptor panel");
        Back();
        Assert.True(Game.RunUntil(() => One<InterceptorBehaviour>() == null), "panel closed");
        Assert.Equal(State.EXIT_FROM_PACKAGE, BackButtonHelper.CurrentState);

        Game.Click(UI + "Preview Options/Purchase");
        Assert.True(Game.RunUntil(() => One<InterceptorBehaviour>() != null));
        // The panel's default button leads on to the purchase dialog, which Back also closes,
        // again returning to EXIT_FROM_PACKAGE.
        Game.Click(UI + "UI controlls/InterceptContainer(Clone)/Default Button");
        Assert.True(Game.RunUntil(() => BackButtonHelper.CurrentState == State.ClOSE_DIALOGBOX && One<PurchaseConfirmationDialog>() != null));
        Back();
        Assert.True(Game.RunUntil(() => One<DialogBoxMorph>() == null), "dialog closed");
        Assert.Equal(State.EXIT_FROM_PACKAGE, BackButtonHelper.CurrentState);
    }

    [Fact]
    public void MusicDownloadsAndPlaysTheTracksInTurnAndItsPanelKeepsTheSettings()
    {
        Start();
        // Gives 0 for a missing file, so the poll can run before the download has created it; 1251
        // and 834 are the byte sizes of the two served tracks.
        long Size(string file) => File.Exists(Path.Combine(Game.DataDir, file)) ? new FileInfo(Path.Combine(Game.DataDir, file)).Length : 0;
        Assert.True(Game.RunUntil(() => Size("track1.mp3") == 1251 && Size("track2.mp3") == 834), "tracks downloaded");
        var played = new HashSet<string>();
        // The clip name is recorded only while it plays, so both tracks must really have played
        // within five seconds.
        Assert.True(Game.RunUntil(() =>
        {
            if (MusicPlayer.Source.isPlaying) played.Add(MusicPlayer.Source.clip.name);
            return played.Contains("track1") && played.Contains("track2");
        }, 5), "both tracks played: " + string.Join(",", played));
        AudioClip last = null;
        bool lastPlaying = false, cut = false;
        // For one second, cut turns true if the clip changed while the previous frame still
        // reported playing, that is, if a track was swapped before it ended; returning false makes
        // the loop run the whole second.
        Game.RunUntil(() =>
        {
            cut |= lastPlaying && MusicPlayer.Source.clip != last;
            (last, lastPlaying) = (MusicPlayer.Source.clip, MusicPlayer.Source.isPlaying);
            return false;
        }, 1);
        Assert.False(cut, "a track ends before the next one starts");

        Game.Click(UI + "UI controlls/Music Button");
        Assert.Equal(1f, Alpha(UI + "Music Panel"));
        // Each button must change the player and store the same value in the settings, so the
        // choice survives a restart.
        Game.Click(UI + "Music Panel/Loop");
        Assert.True(MusicPlayer.Source.loop && SettingsManager.GetBoolean(SettingsManager.isMusicLoop));
        int song = MusicPlayer.CurrentSong;
        Game.Click(UI + "Music Panel/Next");
        Assert.NotEqual(song, MusicPlayer.CurrentSong);
        Assert.Equal(MusicPlayer.CurrentSong, SettingsManager.GetInt(SettingsManager.CurrentSong));
        Game.Click(UI + "Music Panel/Prev");
        Assert.Equal(song, SettingsManager.GetInt(SettingsManager.CurrentSong));
        Game.Click(UI + "Music Panel/Mute");
        Assert.True(MusicPlayer.Source.mute && SettingsManager.GetBoolean(SettingsManager.isMusicMuted));
        // Muting also shows the Muted marker in the panel.
        Assert.Equal(0f, Alpha(UI + "Music Panel")); // muting closes the panel
        Assert.True(Game.Find(UI + "Music Panel/Muted").activeSelf);
    }

    [Fact]
    public void WhileTheListedTrackIsNotDownloadedTheBundledOnePlays()
    {
        // Before start-up the saved catalogue lists track1.mp3, whose file is never downloaded
        // here, so the player has to fall back to the bundled clip.
        Start(() =>
        {
            DLC.ContentLoader.Load();
            DLC.Content.Tracks["1"] = new DLC.Soundtrack { TrackId = "1", FileName = "track1.mp3", TrackUrl = "Sounds" };
            DLC.ContentLoader.Save();
        });
        Assert.Equal("3-compressed", MusicPlayer.Source.clip.name);
    }

    [Theory]
    [InlineData(SettingsManager.isMusicMuted, "Mute")]
    [InlineData(SettingsManager.isMusicLoop, "Loop")]
    public void ASavedMuteOrLoopComesBackAtStartAndHoldsTheTrack(string key, string button)
    {
        // The setting is stored before start-up. Half a second later it must already show in the
        // player, while the button's toggle reads false.
        Start(() => SettingsManager.SetBoolean(key, true));
        Game.RunUntil(() => false, 0.5f);
        Assert.Equal(key == SettingsManager.isMusicMuted, MusicPlayer.Source.mute);
        Assert.Equal(key == SettingsManager.isMusicLoop, MusicPlayer.Source.loop);
        Assert.False(Game.Find(UI + "Music Panel/" + button).GetComponent<UIToggle>().value);
        var clip = MusicPlayer.Source.clip;
        // For a further second the clip must stay the same object: a muted or looping player does
        // not move on to another track.
        Game.RunUntil(() => false, 1);
        Assert.Same(clip, MusicPlayer.Source.clip);
    }

    static void AddPhoto(string button)
    {
        // The set's size before the click is the baseline; the wait succeeds only once exactly one
        // photo has been added.
        int size = DLC.Content.MyImages.Size;
        Game.Click(UI + "My Images Panel/" + button);
        Assert.True(Game.RunUntil(() => DLC.Content.MyImages.Size == size + 1), "photo added");
    }

    static void OpenMyImagesWithAPhoto()
    {
        string[] pictures = null; // a downloaded cover stands for the photo on the device
        // The assignment inside the lambda keeps the files found on the poll that succeeds.
        Assert.True(Game.RunUntil(() => (pictures = Directory.GetFiles(Game.DataDir, "*.png", SearchOption.AllDirectories)).Any()));
        com.gallery.myimagesgallery.MyImagesGallery.Picture = pictures[0];
        Game.Click(UI + "Package List/All Packages/Special Packages/Special Items/Package MyImages");
        Assert.True(Game.RunUntil(() => Alpha(UI + "My Images Panel") >= 1));
        Game.Click(UI + "My Images Panel/Show Panel");
        AddPhoto("Gallery");
    }

    [Fact]
    public void PhotosFromTheGalleryAndTheCameraJoinMyImagesAndPlay()
    {
        Start();
        OpenMyImagesWithAPhoto();
        AddPhoto("Camera");
        Assert.True(com.gallery.myimagesgallery.MyImagesGallery.LastCameraMode);
        Assert.All(DLC.Content.MyImages.Pictures, p => Assert.True(File.Exists(p.TexturePath) && File.Exists(p.CoverPath)));
        // The two photos from the gallery and the camera become two pages. Dragging page #1 right
        // by 700 scrolls back to the first one, index 0.
        Assert.Equal(2, Game.Find("Page_MyImages/Page Scroller/Page Scroller Content").transform.childCount);
        UICamera.Drag(Game.Find("Page_MyImages/Page Scroller/Page Scroller Content/#1"), new Vector2(700, 0));
        Assert.True(Game.RunUntil(() => GameState.GetIndex() == 0, 3), "the scroll picks the first photo");

        Game.Click(NewGame);
        Assert.True(Game.RunUntil(() => Puzzle.Instance != null && Puzzle.Instance.IsGamePlaying), "puzzle of the photo");
        Assert.Equal("MyImages", GameState.PictureSetAlias);
    }

    [Fact]
    public void TheShownPictureIsSharedByEmailAndMms()
    {
        Start();
        OpenClassics();
        // The path of the picture shown at the current index; both share routes must carry this
        // exact file.
        string file = DLC.Content.GetPictureSet("classics").GetAvailablePicture(GameState.GetIndex()).TexturePath;
        Assert.True(File.Exists(file), file);

        Game.Click(UI + "Image Options/Share/Email");
        Assert.StartsWith("mailto:?subject=" + System.Uri.EscapeDataString(SharingButtonBehavior.EmailSubject), EngineHost.OpenedUrls.Last());
        Assert.EndsWith(System.Uri.EscapeDataString("file://" + file), EngineHost.OpenedUrls.Last());
        Game.Click(UI + "Image Options/Share/MMS");
        // MMS sends the fixed message with the picture path, and exactly one send is recorded.
        Assert.Equal(new KeyValuePair<string, string>(SharingButtonBehavior.MMSMessage, file), com.mms.mmssender.MMSSender.Sent.Single());
    }

    [Fact]
    public void WithoutAGsmModuleThereIsNoMmsButtonAndNoMms()
    {
        // With no GSM module, only the Email button exists, and a send attempt records nothing.
        Start(() => com.mms.mmssender.GsmChecker.ModuleExists = false);
        Assert.Equal(new[] { "Email" }, Game.Find(UI + "Image Options/Share").GetComponentsInChildren<UIButton>(true).Select(b => b.name));
        MMSSender.SendMMS("message", "picture.jpg");
        Assert.Empty(com.mms.mmssender.MMSSender.Sent);
    }

    [Fact]
    public void ServicesStartAndTheBannerAndInterstitialShow()
    {
        Start();
        Assert.Equal(1, OneSignal.InitCount);
        // Start-up initialises the push service once and ends its ad calls by showing the banner.
        Assert.Equal("showBanner", Ads.MMMADVT.Calls.Last());

        PlayClassics();
        LeavePuzzleByBackKey();
        // The first interstitial call is skipped; after it come setup, load and destroy across one
        // puzzle and the way back out of it.
        Assert.Equal(new[] { "setupInterstitial", "loadIntertitial", "destroyInterStitial" }, Ads.MMMInterstitial.Calls.Skip(1));
        Assert.Equal(new[] { "OPEN_PACKAGE classics", "START_PUZZLE classics", "PUZZLE_START classics", "PUZZLE_END classics" },
            FlurryLogger.Events.Take(4));
        // A second visit to the menu keeps the running services rather than starting them again.
        Assert.Equal(1, OneSignal.InitCount); // the services are kept, not started again
    }

    [Fact]
    public void AfterTheNoAdsPurchaseNoAdShows()
    {
        // The NO_ADS item is bought before start-up, so neither the banner nor the interstitial is
        // ever called.
        Start(() => Soomla.Store.SoomlaStore.TestSetBalance(DLC.Purchases.GoodOldPuzzlesStore.NO_ADS.ItemId, 1));
        PlayClassics();
        LeavePuzzleByBackKey();
        Assert.Empty(Ads.MMMInterstitial.Calls);
        Assert.Empty(Ads.MMMADVT.Calls);
    }
}
