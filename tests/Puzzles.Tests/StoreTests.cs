// Issue 5: store and purchases through the menu (UIManager, interceptor panel, purchase dialog, store stand-in).
using DLC;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class StoreTests
{
    /// <summary>
    /// M is the UI Manager's path. Interceptor is the cloned intercept panel under UI controlls,
    /// which purchase and unlock clicks bring up.
    /// </summary>
    const string M = "UI Root/UI Manager";
    const string Interceptor = M + "/UI controlls/InterceptContainer(Clone)";

    static string Tile(string alias)
    {
        // Animals and oldtown sit in the premium section and every other alias in featured.
        string section = alias == "animals" || alias == "oldtown" ? "premium" : "featured";
        return M + "/Package List/All Packages/Regular Packages/Sections/StoreSection " + section + "/Items/Package " + alias;
    }

    static void Open(string alias, string panel = "Preview Options")
    {
        // MyImages lives among the special packages, while every other alias is opened by its
        // store tile.
        Game.Click(alias == "MyImages" ? M + "/Package List/All Packages/Special Packages/Special Items/Package MyImages" : Tile(alias));
        var clips = UIManager.Instance.GetComponent<Animation>();
        // The page is shown once its panel is fully opaque and neither the preview nor the
        // MyImages showcase clip is still playing.
        Assert.True(Game.RunUntil(() => Game.Find(M + "/" + panel).GetComponent<UIWidget>().alpha == 1
            && !clips.IsPlaying("PreviewShow") && !clips.IsPlaying("ShowcaseShowMyImages"), 5), "the page is shown");
    }

    static string DialogText()
    {
        var dialogs = Game.Find(M + "/Dialogs").transform;
        // Returns the text of the first open dialog, or null when none is open.
        return dialogs.childCount == 0 ? null : dialogs.GetChild(0).Find("Text").GetComponent<UILabel>().text;
    }

    static void Answer(string button)
    {
        Game.Click(M + "/Dialogs/#0/Yes No Buttons/" + button);
        // Dialogs are addressed by index, and the answer counts only once no dialog is left.
        Assert.True(Game.RunUntil(() => Game.Find(M + "/Dialogs").transform.childCount == 0, 5), "the dialog closes");
    }

    /// <summary>
    /// CallerFilePath fills in this source file's path at compile time, so files can be found
    /// relative to it.
    /// </summary>
    static string Source([System.Runtime.CompilerServices.CallerFilePath] string path = "") => path;

    static string TileStatus(string alias)
    {
        return Game.Find(Tile(alias) + "/Status").GetComponent<PackageStatusBehaviour>().packageStatus.ToString();
    }

    [Fact]
    public void BuyingAPackageOpensItsInterceptorPanelAndTheUnpaidStoreCancels()
    {
        Game.StartMenu();
        Assert.Equal("$1.99", Game.Find(Tile("oldtown") + "/Status/Cost").GetComponent<UILabel>().text);
        Open("oldtown");
        var purchase = Game.Find(M + "/Preview Options/Purchase").GetComponent<UIButton>();

        Game.Click(M + "/Preview Options/Purchase");
        // Purchase disables itself and opens the interceptor panel; the buy dialog only appears
        // after the panel's Default Button.
        Assert.False(purchase.isEnabled);
        Assert.Null(DialogText());
        Game.Click(Interceptor + "/Default Button");
        Assert.Equal("You are going to buy Old Town (Three old town pictures) for $1.99", DialogText());
        Answer("Yes");

        // With the purchase not completed, Purchase is enabled again and the set stays NOT_PAID,
        // as does its tile.
        Assert.True(purchase.isEnabled);
        Assert.Equal(PictureSetStatus.NOT_PAID, Content.GetPictureSet("oldtown").Status);
        Assert.Equal("NOT_PAID", TileStatus("oldtown"));
    }

    [Fact]
    public void AnUnpaidSetWithItsPaidStatusSuppressedOffersItsDownload()
    {
        Game.StartMenu();
        var set = Content.GetPictureSet("oldtown");
        set.SuppressStatusPaid = true; // as a catalogue entry can say
        // UpdateStatus recomputes Status after the flag changes, before the preview opens.
        set.UpdateStatus();
        Open("oldtown");
        Assert.True(Game.Find(M + "/Preview Options/Download").activeInHierarchy);
        Assert.True(Game.Find(M + "/Preview Options/Download").GetComponent<UIButton>().isEnabled);
    }

    [Fact]
    public void ACompletedPurchaseFromAnOfferMakesTheSetDownloadable()
    {
        Game.StartMenu();
        Open("animals");
        Game.Click(M + "/Preview Options/Try/Purchase");
        // Animals is bought through the first banner on the interceptor panel, and the dialog
        // names the set and its price.
        Game.Click(Interceptor + "/Banners/0 Intercept/Buy");
        Assert.Equal("You are going to buy Animals (Four animal pictures) for $0.99", DialogText());

        // Set just before Yes, so the purchase started by that answer completes.
        SoomlaStore.TestCompleteNextPurchase = true;
        Answer("Yes");

        var set = Content.GetPictureSet("animals");
        // Once bought, the set can no longer be purchased and is waiting to be downloaded.
        Assert.False(set.CouldBePurchased);
        Assert.Equal(PictureSetStatus.NOT_DOWNLOADED, set.Status);
        Assert.Equal("NOT_DOWNLOADED", TileStatus("animals"));
    }

    [Theory]
    [InlineData("oldtown", true, false, false)]
    [InlineData("animals", false, true, true)]
    public void APaidSetWithItsPaidStatusSuppressedOrOfTheDayOffersDownload(string alias, bool suppressPaid, bool imageOfTheDay, bool downloadEnabled)
    {
        Game.StartMenu();
        var set = Content.GetPictureSet(alias);
        set.SuppressStatusPaid = suppressPaid;
        set.IsImageOfTheDay = imageOfTheDay;
        Open(alias);

        foreach (var panel in new[] { "Download", "Purchase", "Try" })
        {
            // In both cases only Download is active, with Purchase and Try hidden.
            Assert.Equal(panel == "Download", Game.Find(M + "/Preview Options/" + panel).activeSelf);
        }
        // Download is enabled for the image of the day but not for oldtown with only its paid
        // status suppressed.
        Assert.Equal(downloadEnabled, Game.Find(M + "/Preview Options/Download").GetComponent<UIButton>().isEnabled);
    }

    [Fact]
    public void RestoringPurchasesRelabelsTheButtonAndRefreshesTheBoughtSets()
    {
        Game.StartMenu();
        // Gives the store a balance of 1 for both set items before Restore.
        SoomlaStore.TestSetBalance("set_oldtown", 1);
        SoomlaStore.TestSetBalance("set_animals", 1);
        Game.Click(M + "/UI controlls/Settings Button");
        Game.Click(M + "/Settings/Restore Purchases");

        var restore = Game.Find(M + "/Settings/Restore Purchases");
        Assert.Equal("Purchases restored successfully!", restore.GetComponentInChildren<UILabel>().text);
        // After restoring, the button is relabelled and disabled.
        Assert.False(restore.GetComponent<UIButton>().enabled);
        Assert.Equal("NOT_DOWNLOADED", TileStatus("oldtown"));
        Assert.Equal(0f, Game.Find(Tile("animals") + "/Status/Purchase Icon").GetComponent<UIWidget>().alpha); // bought: its purchase icon goes
    }

    [Fact]
    public void RemovingAdsAndUnlockingMyImagesStartTheirPurchases()
    {
        Game.StartMenu();
        // Clears the recorded calls so only this test's calls are checked.
        com.galvotro.mmads.MMMADVT.Calls.Clear();
        Game.Click(M + "/UI controlls/Settings Button");
        Game.Click(M + "/Settings/Ads/Remove Ads");
        // Without a completed purchase, the button stays and no ad call is made.
        Assert.NotNull(Game.Find(M + "/Settings/Ads/Remove Ads"));
        Assert.Empty(com.galvotro.mmads.MMMADVT.Calls);
        SoomlaStore.TestCompleteNextPurchase = true;
        Game.Click(M + "/Settings/Ads/Remove Ads");
        // A completed purchase removes the button and destroys the banner, with only that one call
        // recorded.
        Assert.Null(Game.Find(M + "/Settings/Ads").transform.Find("Remove Ads"));
        Assert.Equal(new[] { "destroyBanner" }, com.galvotro.mmads.MMMADVT.Calls);

        com.gallery.myimagesgallery.MyImagesGallery.Picture = System.IO.Path.GetFullPath("../../stubs/content-server/www/Textures/Packages/Covers/classics.png", System.IO.Path.GetDirectoryName(Source()));
        Open("MyImages", "My Images Panel");
        Game.Click(M + "/My Images Panel/Gallery");
        // The Gallery click adds the picture to Content.MyImages.
        Assert.True(Game.RunUntil(() => Content.MyImages.Size == 1, 5));
        for (int earlier = 2; earlier <= 4; earlier++)
        {
            // Only the calls matter here; their results are ignored.
            GalleryPurchasedInfo.isNewGameAllowed(earlier); // three games already played on other own images
        }
        string unlock = "Unlock unlimited puzzles from your own images and photos for $0.99", cancelled = null;
        Game.Click(M + "/Image Options/Game Buttons/New Game");
        Assert.Equal(unlock, DialogText());
        // The handler records the id of a cancelled purchase; this time the purchase is not set to
        // complete, so Yes ends in a cancellation for set_myimages.
        StoreEvents.OnMarketPurchaseCancelled += item => cancelled = item.ItemId;
        Answer("Yes");
        Assert.Equal("set_myimages", cancelled);
        Game.Click(M + "/Image Options/Game Buttons/New Game");
        Assert.Equal(unlock, DialogText()); // the fourth game stays locked
    }

    [Fact]
    public void AVideoOfferUnlocksTheActivePictureOnlyAfterACompletedView()
    {
        Game.StartMenu();
        Open("animals");
        Game.Click(M + "/Preview Options/Try/Download");
        // The download gets a longer limit of 20 before the showcase must be open and settled.
        Assert.True(Game.RunUntil(() => UIManager.Instance.ActivePage is ShowcasePageBehaviour && UIManager.Instance.PackageCanBeChanged == false
            && Game.Find(M + "/Image Options").GetComponent<UIWidget>().alpha == 1, 20), "animals downloads and opens");
        UICamera.Drag(Game.Find(M + "/Pages/Page_animals/Page Scroller/Page Scroller Content/#0"), new Vector2(-700, 0));
        // Scrolling to picture index 1 shows Unlock for it.
        Assert.True(Game.RunUntil(() => GameState.GetIndex() == 1 && Game.Find(M + "/Image Options/Game Buttons/Unlock").activeSelf, 5), "picture 2 is locked");

        // Two rounds. The first finds no video, shows the sorry dialog and leaves the picture
        // locked; after OK a video is made available, and the second round plays it.
        for (int view = 0; view < 2; view++)
        {
            Game.Click(M + "/Image Options/Game Buttons/Unlock");
            Game.Click(Interceptor + "/Banners/1 Intercept/Unlock");
            if (view == 0)
            {
                Assert.True(Game.RunUntil(() => DialogText() != null, 10));
                Assert.Equal("Sorry, no video ad available for your country at this moment. Try again later.", DialogText());
                Assert.False(Content.GetPictureSet("animals").GetAvailablePicture(1).IsStrictlyFree);
                Game.Click(M + "/Dialogs/#0/Info Buttons/OK");
                Vungle.SetAdAvailable(true);
            }
        }
        // The second round plays the video exactly once.
        Assert.True(Game.RunUntil(() => Vungle.PlayCount == 1, 2));
        // Only a view finished as complete unlocks the picture.
        Vungle.FinishAd(true);

        Assert.True(Game.RunUntil(() => Game.Find(M + "/Image Options/Game Buttons/New Game").activeSelf, 5), "the picture can be played");
        Assert.True(Content.GetPictureSet("animals").GetAvailablePicture(1).IsStrictlyFree);
        // Reloading the content keeps the picture free, so the unlock has been stored rather than
        // held only in memory.
        ContentLoader.Load();
        Assert.True(Content.GetPictureSet("animals").GetAvailablePicture(1).IsStrictlyFree);
    }
}
