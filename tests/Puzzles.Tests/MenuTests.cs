// Issue 6, jobs 1-4: the package menu, filters and favourites, opening a package, choosing a
// picture and a game — from the host's scenes, started from the start.
using System;
using System.IO;
using System.Linq;
using DLC;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Ui is the path prefix of every menu widget. Sections ends in "StoreSection " with a trailing
    /// space, so appending a section name such as "featured" gives the section's object name.
    /// </summary>
    const string Ui = "UI Root/UI Manager/", Sections = Ui + "Package List/All Packages/Regular Packages/Sections/StoreSection ";

    /// <summary>
    /// Maps an alias to its tile path. Classics and nature sit in the featured section and every
    /// other alias in premium, so Tile("oldtown") ends in "StoreSection premium/Items/Package
    /// oldtown".
    /// </summary>
    static string Tile(string alias) => Sections + (alias == "classics" || alias == "nature" ? "featured" : "premium") + "/Items/Package " + alias;
    /// <summary>
    /// Fetches component T from the object at a scene path; the object must exist for the lookup to
    /// succeed.
    /// </summary>
    static T C<T>(string path) where T : Component => Game.Find(path).GetComponent<T>();
    /// <summary>
    /// A panel counts as shown only when it is fully opaque, the menu no longer lets the package
    /// change (a page is open), and the UI Manager's animation has stopped, so later checks see a
    /// settled page.
    /// </summary>
    static bool Shown(string panel) => C<UIWidget>(Ui + panel).alpha == 1 && !UIManager.Instance.PackageCanBeChanged && !C<Animation>("UI Root/UI Manager").isPlaying;

    /// <summary>The menu with classics unpacked, then the package opened by its tile.</summary>
    static void Open(string alias, string panel = "Image Options")
    {
        // Every open first waits for classics to reach AVAILABLE, even when another alias is
        // opened, so the start-up unpacking is over before the click.
        Assert.True(Game.RunUntil(() => Content.HasSetStatus("classics", PictureSetStatus.AVAILABLE)), "classics unpacked");
        Game.Click(Tile(alias));
        // The panel defaults to Image Options, which an available set shows; sets not yet
        // available are opened with "Preview Options" instead.
        Assert.True(Game.RunUntil(() => Shown(panel), 5), alias + " opens");
    }

    [Fact]
    public void TheMenuBuildsSectionsTilesBannersAndCovers()
    {
        // Console output is redirected into log for the whole start so that, after the finally
        // block, the log can be searched for exceptions; the previous writer is kept to restore.
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        try
        {
            Game.StartMenu();
            var sections = Game.Find(Ui + "Package List/All Packages/Regular Packages/Sections").transform;
            // The names are compared in child order, so this checks both that exactly three
            // sections exist and the order they are built in.
            Assert.Equal(new[] { "StoreSection featured", "StoreSection offers", "StoreSection premium" },
                Enumerable.Range(0, sections.childCount).Select(i => sections.GetChild(i).name));
            Assert.Equal("FEATURED", C<UILabel>(Sections + "featured/Header/Section Name").text);
            // The offers section holds its banners as two items rather than package tiles.
            Assert.Equal(2, Game.Find(Sections + "offers/Items").transform.childCount);
            Assert.Equal("Old Town", C<UILabel>(Tile("oldtown") + "/Name").text);
            Assert.Equal("$1.99", C<UILabel>(Tile("oldtown") + "/Status/Cost").text);
            // A set with no price (nature) leaves the cost label empty or null instead of showing
            // an amount.
            Assert.True(string.IsNullOrEmpty(C<UILabel>(Tile("nature") + "/Status/Cost").text));
            Assert.NotNull(Game.Find(Ui + "Package List/All Packages/Special Packages/Special Items/Package MyImages"));
            foreach (var alias in new[] { "classics", "nature", "animals", "oldtown" })
            {
                // Covers arrive later than the tiles, so each is polled until its texture is named
                // after the alias; mainTexture is null until then, hence the null-conditional.
                Assert.True(Game.RunUntil(() => C<UITexture>(Tile(alias) + "/Cover").mainTexture?.name == alias + ".png", 5), alias + " cover shown");
            }
            Assert.True(Game.RunUntil(() => C<UITexture>(Tile("nature") + "/Ribbon").mainTexture?.name == "new.png", 5), "ribbon shown");
            // Converting to Color32 turns the channels into 0–255 integers, so the string
            // comparison is exact and no float rounding gets in.
            Assert.Equal("RGBA(255, 153, 0, 255)", ((Color32)C<UITexture>(Tile("nature") + "/Ribbon").color).ToString()); // in its own colour
            // Besides being shown, the ribbon image is written under DataDir in Textures/Ribbons.
            Assert.True(File.Exists(Path.Combine(Game.DataDir, "Textures/Ribbons/new.png")), "kept on the device");
            // Runs the game for one more interval with a condition that never holds, so late
            // callbacks can still write to the captured log before it is checked.
            Game.RunUntil(() => false, 1);
        }
        finally
        {
            // Restoring in finally keeps a failed assertion from leaving the console pointed at
            // this test's log.
            Console.SetOut(console);
        }
        // Checked after the writer is restored, over everything printed during the start.
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void AnUnreachableCatalogueLeavesLoadingPlaceholders()
    {
        // The old value is kept so finally can put it back; if it was unset, setting null removes
        // the variable again.
        var server = Environment.GetEnvironmentVariable("PUZZLES_SERVER_URL");
        // Points the catalogue at a loopback address that the game cannot fetch the catalogue
        // from.
        Environment.SetEnvironmentVariable("PUZZLES_SERVER_URL", "http://127.0.0.1:9");
        try
        {
            // Fresh state and loading the Loader scene directly, rather than StartMenu, make the
            // start run under the changed URL.
            Game.Fresh();
            Application.LoadLevel(Scenes.Loader);
            // Without a catalogue the menu keeps placeholder labels; exactly 23 must read
            // "Loading..." within the limit of 10.
            Assert.True(Game.RunUntil(() => UnityEngine.Object.FindObjectsOfType<UILabel>().Count(l => l.text == "Loading...") == 23, 10), "placeholders");
            // Placeholder tiles are named by index (#0) and their buttons stay disabled, so
            // nothing can be opened from them.
            Assert.False(Game.Find(Ui + "Package List/All Packages/Regular Packages/Regular Items/#0").GetComponent<UIButton>().enabled);
        }
        finally
        {
            Environment.SetEnvironmentVariable("PUZZLES_SERVER_URL", server);
        }
    }

    [Fact]
    public void TheFiltersShowTheMatchingSetsAndTheFavouriteToggleMarksOne()
    {
        Game.StartMenu();
        Open("classics");
        // The tile's Love marker is hidden until the set is made a favourite.
        Assert.False(Game.Find(Tile("classics") + "/Love").activeSelf);
        // The header's Favorite button both flags the set in Content and shows the marker on its
        // tile at once, while the page is still open.
        Game.Click(Ui + "Page Header/Favorite");
        Assert.True(Content.GetPictureSet("classics").PackageFavorite);
        Assert.True(Game.Find(Tile("classics") + "/Love").activeSelf);
        // Escape closes the open page; PackageCanBeChanged turning true shows the list is usable
        // again.
        EngineHost.PressKey(KeyCode.Escape);
        Assert.True(Game.RunUntil(() => UIManager.Instance.PackageCanBeChanged, 5), "the page closes");
        Assert.True(Game.Find(Sections + "offers").activeSelf); // with no filter on, the banner section shows

        // With the favourite filter on, only favourite tiles stay active, and a section left with
        // none (premium) is hidden as a whole.
        Game.Click(Ui + "UI controlls/Favorite Filter");
        Assert.True(Game.Find(Tile("classics")).activeSelf);
        Assert.False(Game.Find(Tile("nature")).activeSelf);
        Assert.False(Game.Find(Sections + "premium").activeSelf);
        Assert.False(Game.Find(Sections + "offers").activeSelf); // under a filter only with ShowInFilter, which a nameless section leaves unset
    }

    [Fact]
    public void AFilterThatMatchesNothingSaysSoAndTurnsBackOff()
    {
        Game.StartMenu();
        // No set is a favourite after a fresh start, so the filter has nothing to show.
        Game.Click(Ui + "UI controlls/Favorite Filter");
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.text == "Sorry, you have not added any package to your favorite ones");
        // The empty result switches the toggle back off, which also brings back every tile,
        // oldtown included.
        Assert.False(C<UIToggle>(Ui + "UI controlls/Favorite Filter").value);
        Assert.True(Game.Find(Tile("oldtown")).activeSelf);
    }

    [Fact]
    public void AnEmptyMyImagesPageHasNoGameButtonsUntilTheFirstPhoto()
    {
        Game.StartMenu();
        // The gallery path has to be set before the Gallery button is clicked, as that click is
        // what takes the picture.
        com.gallery.myimagesgallery.MyImagesGallery.Picture = Directory.GetFiles(Game.DataDir, "*.png", SearchOption.AllDirectories)[0]; // any picture stands for the photo
        Game.Click(Ui + "Package List/All Packages/Special Packages/Special Items/Package MyImages");
        // The MyImages page opens with its header and My Images Panel, while the game buttons stay
        // transparent until a photo is chosen.
        Assert.True(Game.RunUntil(() => C<UIWidget>(Ui + "Page Header").alpha == 1 && C<UIWidget>(Ui + "My Images Panel").alpha == 1, 5), "the page opens");
        Assert.Equal(0, C<UIWidget>(Ui + "Image Options").alpha);
        Game.Click(Ui + "My Images Panel/Gallery");
        Assert.True(Game.RunUntil(() => C<UIWidget>(Ui + "Image Options").alpha == 1, 5), "the first photo brings the game buttons in");
    }

    [Fact]
    public void AnAvailableSetOpensItsShowcaseAndThePreviewGridJumpsToAPicture()
    {
        Game.StartMenu();
        Open("classics");
        // The classics showcase scroller holds four screens.
        var content = Game.Find(Ui + "Pages/Page_classics/Page Scroller/Page Scroller Content").transform;
        Assert.Equal(4, content.childCount);
        // Screens count from 1: screen n shows the picture at index n−1, as the jump below to
        // index 2 landing on screen 3 bears out; opening starts on index 0.
        Assert.Equal(1, UIManager.Instance.GetComponentInChildren<ScrollHorizontalSnap>().CurrentScreen);
        Game.Click(Ui + "Page Header/Preview Button");
        // Preview grid cells are named by zero-based index, so #2 is the third picture.
        Game.Click(Ui + "Pages/Preview_classics/Preview Scroller/Preview Scroller Content/#2");
        Assert.True(Game.RunUntil(() => GameState.GetIndex() == 2, 3), "the grid jumps to picture 3");
        Assert.Equal(3, UIManager.Instance.GetComponentInChildren<ScrollHorizontalSnap>().CurrentScreen);
    }

    [Theory]
    [InlineData("nature", "Download")]
    [InlineData("animals", "Try")]
    [InlineData("oldtown", "Purchase")]
    public void ASetNotYetAvailableOpensItsPreviewAndBackClosesIt(string alias, string button)
    {
        Game.StartMenu();
        // Sets that are not available open their Preview Options panel rather than Image Options.
        Open(alias, "Preview Options");
        var page = Game.Find(Ui + "Pages/Page_" + alias);
        // The preview page's description label carries the set's Description from Content.
        Assert.Equal(Content.GetPictureSet(alias).Description, C<UILabel>(Ui + "Pages/Page_" + alias + "/Preview Scroller/Description/Text").text);
        var options = Game.Find(Ui + "Preview Options").transform;
        // Exactly one preview option is active, chosen by the set's state: Download for nature,
        // Try for animals, Purchase for oldtown.
        Assert.Equal(new[] { button }, Enumerable.Range(0, options.childCount).Select(options.GetChild).Where(t => t.gameObject.activeSelf).Select(t => t.name));
        // Preview images load after the page appears, so the check waits until every one of them
        // has a texture.
        Assert.True(Game.RunUntil(() => page.GetComponentsInChildren<PreviewImageBehaviour>().All(p => p.image.mainTexture != null), 5), "covers shown");
        EngineHost.PressKey(KeyCode.Escape);
        // page is a Unity object, and == null becomes true once it is destroyed, so Back removes
        // the preview page rather than only hiding it.
        Assert.True(Game.RunUntil(() => page == null && UIManager.Instance.PackageCanBeChanged, 5), "Back closes the preview");
    }

    [Fact]
    public void ScrollingAModeAndNewGameStartTheChosenPuzzle()
    {
        Game.StartMenu();
        Open("classics");
        // A 700-pixel drag to the left moves the snapping scroller one screen, from picture index
        // 0 to 1.
        UICamera.Drag(Game.Find(Ui + "Pages/Page_classics/Page Scroller/Page Scroller Content/#0"), new Vector2(-700, 0));
        Assert.True(Game.RunUntil(() => GameState.GetIndex() == 1, 3), "the scroll picks picture 2");
        Game.Click(Ui + "Image Options/Modes/Mode 2");
        Assert.Equal(2, GameState.Mode);
        Game.Click(Ui + "Image Options/Game Buttons/New Game");
        Assert.True(Game.RunUntil(() => Application.loadedLevelName == "main" && Puzzle.Instance != null, 10), "the puzzle loads");
        // Alias, picture index and mode chosen in the menu are all carried into the main scene
        // through GameState.
        Assert.Equal(("classics", 1, 2), (GameState.PictureSetAlias, GameState.GetIndex(), GameState.Mode));

        // Home brings back the menu with the Started tile, the last used picture open first.
        Game.Click("UI Root/Assemble Page/Toolbar Holder/Buttons/Home");
        // Home opens a cloned confirmation dialog, and Yes leaves the puzzle.
        Game.Click("UI Root/Dialogs/Dialog Box(Clone)/Yes No Buttons/Yes");
        Assert.True(Game.RunUntil(() => UIManager.Instance != null && Shown("Image Options"), 10), "the menu reopens classics");
        Assert.NotNull(Game.Find(Ui + "Package List/All Packages/Special Packages/Special Items/Package Started"));
        // The menu reopens on classics at screen 2, that is, the picture at index 1 that was just
        // played.
        Assert.Equal(("classics", 2), (UIManager.Instance.ActivePage.code, UIManager.Instance.GetComponentInChildren<ScrollHorizontalSnap>().CurrentScreen));
    }

    /// <summary>
    /// Lists the visible game buttons in a fixed order, so an array comparison checks both which
    /// buttons show and that all the others are hidden.
    /// </summary>
    static string[] Buttons() => new[] { "New Game", "Continue", "Unlock", "Restart" }.Where(b => Game.Find(Ui + "Image Options/Game Buttons/" + b).activeSelf).ToArray();

    [Theory]
    [InlineData("classics", PictureStatusState.STARTED, "Continue")]
    [InlineData("classics", PictureStatusState.COMPLETED, "Restart")]
    [InlineData("animals", PictureStatusState.DEFAULT, "Unlock")]
    public void TheGameButtonsFollowThePicturesStatusAndTheRotationSlider(string alias, PictureStatusState status, string button)
    {
        Game.StartMenu();
        // Only picture 1 gets the status, so picture 0, shown first, still offers New Game alone
        // until the scroll.
        Content.GetPictureSet(alias).Pictures[1].SetStatus(0, status);
        if (alias == "animals")
        {
            Open(alias, "Preview Options");
            // Animals is not yet available; Try/Download fetches it, and the page then reopens as
            // a showcase with Image Options.
            Game.Click(Ui + "Preview Options/Try/Download");
            Assert.True(Game.RunUntil(() => UIManager.Instance.ActivePage is ShowcasePageBehaviour && Shown("Image Options"), 10), "the downloaded set reopens as a showcase");
        }
        else
        {
            Open(alias);
        }
        Assert.Equal(new[] { "New Game" }, Buttons());
        // Scrolls one screen to picture index 1, whose status was set above.
        UICamera.Drag(Game.Find(Ui + "Pages/Page_" + alias + "/Page Scroller/Page Scroller Content/#0"), new Vector2(-700, 0));
        Assert.True(Game.RunUntil(() => Buttons().SequenceEqual(new[] { button }), 3), button + " shows");
        // Unlock marks a locked picture that cannot be started, so the rotation and start checks
        // run only for Continue and Restart.
        if (button != "Unlock")
        {
            // Turning rotation on leaves only New Game; setting the slider back to 0 brings the
            // status button back before it is clicked.
            C<UISlider>(Ui + "Image Options/Game Buttons/Rotation Slider").value = 1;
            Assert.Equal(new[] { "New Game" }, Buttons());
            C<UISlider>(Ui + "Image Options/Game Buttons/Rotation Slider").value = 0;
            Game.Click(Ui + "Image Options/Game Buttons/" + button);
            Assert.True(Game.RunUntil(() => Application.loadedLevelName == "main", 10), "the puzzle loads");
            // Restart on a completed picture starts a new game, while Continue on a started one
            // does not.
            Assert.Equal(status == PictureStatusState.COMPLETED, GameState.isStartedNewGame);
        }
    }

    [Fact]
    public void TheHeartSwingsAtStartSettlesUprightAndSwingsAgainOnAClick()
    {
        Game.Fresh();
        Application.LoadLevel(Scenes.Loader);
        // eulerAngles.z lies in [0, 360), so a tilt either way reads above 0; the object may not
        // exist yet right after loading, hence the null-conditional.
        Assert.True(Game.RunUntil(() => UnityEngine.Object.FindObjectOfType<WoobleGameObject>()?.transform.rotation.eulerAngles.z > 0, 1), "swinging");
        var heart = Game.Find(Ui + "UI controlls/Heart").transform;
        // Exactly 0 means the swing has fully settled.
        Assert.True(Game.RunUntil(() => heart.rotation.eulerAngles.z == 0, 10), "upright");
        Game.Click(Ui + "UI controlls/Heart");
        Assert.True(Game.RunUntil(() => heart.rotation.eulerAngles.z != 0, 1), "swinging again");
        // The EventSystem's drag threshold is 31 pixels once the menu is up.
        Assert.Equal(31, UnityEngine.Object.FindObjectOfType<UnityEngine.EventSystems.EventSystem>().pixelDragThreshold);
    }
}
