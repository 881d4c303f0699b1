// The host's part for level 1, the package menu: the objects, components, serialized fields,
// prefabs (Resources and serialized), animation clips with their events and button wiring the
// menu's scripts look up or bind. One line per object where it fits.
using System;
using System.IO;
using DialogBox;
using UnityEngine;
using static Kit;

public static class MenuScene
{
    /// <summary>
    /// Every menu clip built below takes this one length, so the page, panel, widget, preloader and
    /// dialog fades all run in step.
    /// </summary>
    public const float Time = 0.3f;
    const string BlankPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR42mNgAAIAAAUAAen63NgAAAAASUVORK5CYII="; // 1x1, transparent

    public static void Build()
    {
        // Each prefab below is built under this holder instead of the scene tree. The holder is
        // handed on to the Resources prefabs, to the serialized prefabs of PackageSelectorBuilder
        // and to the dialog box.
        var prefabs = Holder("Menu Prefabs");

        // Build switches these services on near its end, after Start Up, the EventSystem and UI
        // Root exist and every field below has been set.
        var services = Scenes.Services();
        var startUp = Go(null, "Start Up", typeof(StartUp), typeof(VideoRewardedUpdater));
        var events = Go(null, "EventSystem", typeof(UnityEngine.EventSystems.EventSystem), typeof(PhysicalDragThreshold));

        var root = Go(null, "UI Root", typeof(UIRoot));
        var camera = Go(root, "Camera", typeof(Camera), typeof(UICamera));
        camera.tag = "MainCamera";
        // The Background gets a BoxCollider so that it can take clicks. The tag puts it in the
        // CloseMusicPlayer group.
        Go(root, "Background", typeof(UIWidget), typeof(BoxCollider)).tag = "CloseMusicPlayer";

        // The open page's header, made before the UI Manager so its buttons start first (the last
        // used package reopens from PackageSelectorBuilder.Start and sets the preview button).
        var header = Go(root, "Page Header", typeof(UIWidget));
        var back = Go(header, "Back", typeof(UI2DSprite), typeof(BackButtonBehavior));
        // Click hands back the object it wires, so its result can go straight into a field or a
        // return value, as with the game and share buttons below.
        Click(back, back.C<BackButtonBehavior>(), "Click");
        var preview = Go(header, "Preview Button", typeof(UI2DSprite), typeof(UIButton), typeof(PreviewButtonBehavior));
        // The preview button gets two sprites for showing the preview and two for closing it.
        Set(preview.C<PreviewButtonBehavior>(), "ShowPreviewSprites", Sprites("preview_show", 2), "ClosePreviewSprites", Sprites("preview_close", 2));
        Click(preview, preview.C<PreviewButtonBehavior>(), "OnpreviewButton");
        var ui = Go(root, "UI Manager", typeof(UIWidget), typeof(Animation));
        // The header moves under the UI Manager only after both exist. With worldPositionStays
        // false it keeps its local placement instead of being shifted to hold its world position.
        header.transform.SetParent(ui.transform, false);
        // The menu clips: the list gives way to the open page's header and options (an empty My
        // Images page: the header only, its first photo brings the options in); their end events
        // (OnPageShown / OnPageHidden) have no code caller.
        const string packages = "Package List", head = "Page Header", opts = "Image Options", prev = "Preview Options", mine = "My Images Panel";
        // The arguments after the event name are pairs of child path and alpha. Under
        // ClipEffects.Apply's rule a 1 takes effect when the clip starts and a 0 when it ends. So
        // ShowcaseShow brings in the header and options at once, and the package list goes only
        // when the clip is over.
        Fade(ui, "ShowcaseShow", Time, "OnPageShown", packages, 0, head, 1, opts, 1);
        // This clip is the same as ShowcaseShow without the Image Options pair, so the header
        // alone comes in.
        Fade(ui, "ShowcaseShowMyImages", Time, "OnPageShown", packages, 0, head, 1);
        foreach (var hide in new[] { "ShowcaseHide", "ShowcaseHideWithoutButtons", "ShowcaseHideMyImages" })
        {
            // All three hide clips restore the list and fade out the header, the options and the
            // My Images panel, so they end in the same state.
            Fade(ui, hide, Time, "OnPageHidden", packages, 1, head, 0, opts, 0, mine, 0);
        }
        // The preview pair does the same as the showcase pair, but with Preview Options in place
        // of Image Options.
        Fade(ui, "PreviewShow", Time, "OnPageShown", packages, 0, head, 1, prev, 1);
        Fade(ui, "PreviewHide", Time, "OnPageHidden", packages, 1, head, 0, prev, 0);
        // Panel-only clips pass no end event and touch a single child.
        Fade(ui, "ShowImageOptionsPanel", Time, null, opts, 1);
        Fade(ui, "HideImageOptionsPanel", Time, null, opts, 0);
        Fade(ui, "ShowGalleryButtons", Time, null, mine, 1);
        Fade(ui, "HideGalleryButtons", Time, null, mine, 0);
        // ShowButtonsPanel has the same effect as ShowImageOptionsPanel: the options come in.
        Fade(ui, "ShowButtonsPanel", Time, null, opts, 1);

        // The package list: special tiles (My Images, Started, Completed), sections, placeholders.
        var list = Go(ui, "Package List", typeof(UIWidget), typeof(UIScrollView));
        // All Packages stacks the Special and Regular tables, with Last Scroll Point after them.
        // PackageSelectorBuilder gets each of these as a field further down.
        var all = Go(list, "All Packages", typeof(UITable));
        var special = Go(all, "Special Packages", typeof(UITable));
        var specialItems = Go(special, "Special Items", typeof(UIWidget), typeof(UIGrid));
        var regular = Go(all, "Regular Packages", typeof(UITable));
        var sections = Go(regular, "Sections", typeof(UITable));
        var regularItems = Go(regular, "Regular Items", typeof(UIWidget), typeof(UIGrid));
        var lastPoint = Go(all, "Last Scroll Point", typeof(UIWidget));
        // Pages becomes PackageSelectorBuilder's pagesContainer, the parent for the showcase and
        // preview pages built from the prefabs.
        var pages = Go(ui, "Pages", typeof(UIWidget), typeof(RectTransformChanger));
        // The Started and Completed tiles read their covers from the data folder (PictureSet.CoverPath),
        // where nothing downloads one: blank placeholders stand there.
        foreach (var alias in new[] { "Started", "Completed" })
        {
            // A PictureSet made only to read CoverPath gives the file place for each alias.
            string cover = new DLC.PictureSet { Alias = alias }.CoverPath;
            // CreateDirectory does nothing when the folder already exists. WriteAllBytes then
            // overwrites any cover left from an earlier run.
            Directory.CreateDirectory(Path.GetDirectoryName(cover));
            File.WriteAllBytes(cover, Convert.FromBase64String(BlankPng));
        }

        // The picture's options (game buttons, modes, sharing).
        var favorite = Go(header, "Favorite", typeof(UI2DSprite), typeof(UIButton), typeof(UIToggle), typeof(BoxCollider), typeof(AddFavoriteButtonBehavior));

        var options = Go(ui, "Image Options", typeof(UIWidget));
        var game = Go(options, "Game Buttons", typeof(UIWidget), typeof(GameButtonsBehavior));
        var gameButtons = game.C<GameButtonsBehavior>();
        // Each of the four game buttons calls its own GameButtonsBehavior method. The object that
        // comes back is kept for the field binding on the next lines.
        var newGame = Click(Go(game, "New Game", typeof(UI2DSprite)), gameButtons, "StartNewGame");
        var continueGame = Click(Go(game, "Continue", typeof(UI2DSprite)), gameButtons, "ContinueGame");
        var unlock = Click(Go(game, "Unlock", typeof(UI2DSprite)), gameButtons, "UnlockPicture");
        var restart = Click(Go(game, "Restart", typeof(UI2DSprite)), gameButtons, "RestartGame");
        var slider = Go(game, "Rotation Slider", typeof(UIWidget), typeof(BoxCollider), typeof(UISlider));
        var thumb = Go(slider, "Thumb", typeof(UISprite));
        // The slider's thumb is set before RotationSlider is added, so the UISlider is complete
        // when that component is attached.
        slider.C<UISlider>().thumb = thumb.transform;
        slider.AddComponent<RotationSlider>();
        Set(gameButtons, "RotationSlider", slider.C<RotationSlider>(), "NewGameButton", newGame, "ContinueGameButton", continueGame,
            "UnlockGameButton", unlock, "RestartButton", restart);

        var modes = Go(options, "Modes", typeof(UIWidget), typeof(PuzzleDifficultySlider));
        // There is one selector per mode. With three modes, for example, the children are Mode 0
        // to Mode 2, and each selector's mode field holds its index.
        var modeSelectors = new ModeToggleBehavior[GameState.TotalModes];
        for (int i = 0; i < modeSelectors.Length; i++)
        {
            var mode = Go(modes, "Mode " + i, typeof(UI2DSprite));
            // All mode toggles share group 1. NGUI treats toggles with the same nonzero group as a
            // radio set, so only one mode stays on.
            Toggle(mode).group = 1;
            modeSelectors[i] = Set(mode.AddComponent<ModeToggleBehavior>(), "mode", i);
        }

        var share = Go(options, "Share", typeof(UIWidget), typeof(UIGrid), typeof(SharingButtonBehavior));
        var sharing = share.C<SharingButtonBehavior>();
        Click(Go(share, "Email", typeof(UI2DSprite)), sharing, "OnEmailButtonClick");
        var mms = Click(Go(share, "MMS", typeof(UI2DSprite)), sharing, "OnMMMSButtonClick");
        // The sharing behaviour keeps the MMS button's UIButton, not the object itself.
        Set(sharing, "MMMButton", mms.C<UIButton>());

        // A preview page's panel: one of DOWNLOAD, PURCHASE, TRY (download and purchase) shows.
        var previewOptions = Go(ui, "Preview Options", typeof(UIWidget), typeof(PreviewOptionsPanelBehaviour));
        // The first download and purchase buttons sit directly under Preview Options. Try gets its
        // own pair, so _buttons lists three entries in the order download, purchase, try.
        var download = DownloadButton(previewOptions);
        var purchase = PurchaseButton(previewOptions);
        var tryIt = Go(previewOptions, "Try", typeof(UIWidget));
        DownloadButton(tryIt);
        PurchaseButton(tryIt);
        Set(previewOptions.C<PreviewOptionsPanelBehaviour>(), "_buttons", new[] { download, purchase, tryIt });

        // Downloads: the icon flies to the widget, which counts the tasks left.
        var icon = Go(ui, "Download Icon", typeof(UI2DSprite), typeof(DownloadIconBehaviour));
        // The fly clip runs half a second, longer than the shared Time. FlyCompleted is named as
        // the event at its end.
        ClipEnd(icon, "DownloadIconFly", 0.5f, "FlyCompleted");
        var widget = Go(ui, "Download Widget", typeof(UIWidget), typeof(DownloadProgressWidgetBehaviour));
        Set(widget.C<DownloadProgressWidgetBehaviour>(), "textComponent", Go(widget, "Count", typeof(UILabel)).C<UILabel>(),
            "progressBarComponent", Go(widget, "Bar", typeof(UI2DSprite)).C<UI2DSprite>());
        // The path "" is the widget itself. ClipEffects.VisibleFlag is the path ClipEffects.Apply
        // turns into this object's DownloadProgressWidgetBehaviour.isVisible. So Show sets alpha
        // and visibility at the start, and Hide clears both at the end.
        Fade(widget, "DownloadWidgetShow", Time, null, "", 1, ClipEffects.VisibleFlag, 1);
        Fade(widget, "DownloadWidgetHide", Time, null, "", 0, ClipEffects.VisibleFlag, 0);
        var shadow = Go(ui, "Download Widget Shadow", typeof(UIWidget), typeof(DownloadWidgetShadowBehaviour));
        // The shadow has its own fade pair on its own object, apart from the widget's clips.
        Fade(shadow, "DownloadWidgetShadowFadeIn", Time, null, "", 1);
        Fade(shadow, "DownloadWidgetShadowFadeOut", Time, null, "", 0);

        // My Images: the gallery panel with its gallery and camera buttons.
        var myImages = Go(ui, "My Images Panel", typeof(UIWidget), typeof(MyImagesGallery));
        var gallery = myImages.C<MyImagesGallery>();
        // Show Panel's UIButton is also handed to the gallery as showPanelButton on the next
        // lines.
        var showPanel = Click(Go(myImages, "Show Panel", typeof(UI2DSprite)), gallery, "onShowGalleryPanelButton");
        Click(Go(myImages, "Gallery", typeof(UI2DSprite)), gallery, "OnOpenImageGalleryButton");
        Click(Go(myImages, "Camera", typeof(UI2DSprite)), gallery, "OnOpenCameraButton");
        // The gallery gets four camera sprites.
        Set(gallery, "cameraSprites", Sprites("camera", 4), "showPanelButton", showPanel.C<UIButton>());
        // These two clips are built with Clip, not Fade, and get no path and alpha pairs here.
        Clip(myImages, "ShowGalleryPanel", Time);
        Clip(myImages, "HideGalleryPanel", Time);

        // Top bar: settings, music and the package filters; the interceptor panels open in here ("UI controlls").
        var controls = Go(ui, "UI controlls", typeof(UIWidget));
        var settingsButton = Go(controls, "Settings Button", typeof(UI2DSprite), typeof(SettingsWindowControlBehaviour));
        Click(settingsButton, settingsButton.C<SettingsWindowControlBehaviour>(), "SettingsWindowToggleState");
        Go(controls, "Heart", typeof(UI2DSprite), typeof(UIButton), typeof(BoxCollider), typeof(WoobleGameObject)); // swings at start and on a click
        var musicButton = Go(controls, "Music Button", typeof(UI2DSprite), typeof(MenuMusicPlayerNGUI));
        var menuMusic = musicButton.C<MenuMusicPlayerNGUI>();
        Click(musicButton, menuMusic, "EnableMusicPlayer");
        // The package filters hand their toggle to PackageStateChanger; a refused one (empty message) turns back off.
        foreach (var (name, state) in new[] { ("Downloaded Filter", PackageStateChanger.FILTERS_STATE.DOWNLODABLE), ("Favorite Filter", PackageStateChanger.FILTERS_STATE.FAVORITE) })
        {
            // Toggle is given the new object and hands back its UIToggle, which the lambda below
            // captures. Each pass of the foreach has its own filter and state, so each delegate
            // drives only its own toggle.
            var filter = Toggle(Go(controls, name, typeof(UI2DSprite)));
            // For example, if the changer answers with the message "", the toggle is set back to
            // false. With any other message it keeps whatever value it has at that moment.
            filter.onChange.Add(new EventDelegate(() => PackageStateChanger.ChangePackagesState(state, filter.value, message => filter.value = message != "" && filter.value)));
        }

        var settings = Go(ui, "Settings", typeof(UIWidget), typeof(SettingsHolderBehaviour));
        var close = Go(settings, "Close", typeof(UI2DSprite), typeof(SettingsWindowControlBehaviour));
        // This close button uses the same behaviour type as the top-bar settings button, but calls
        // SettingCloseButtonClicked instead of toggling.
        Click(close, close.C<SettingsWindowControlBehaviour>(), "SettingCloseButtonClicked");
        var restore = Go(settings, "Restore Purchases", typeof(UI2DSprite), typeof(UIButton), typeof(RestorePurchasesButtonBehaviour));
        Go(restore, "Label", typeof(UILabel)).C<UILabel>().text = "Restore purchases";
        Click(restore, restore.C<RestorePurchasesButtonBehaviour>(), "RestorePurchasesRequired");
        var ads = Go(settings, "Ads", typeof(UIWidget), typeof(UIGrid), typeof(AdsButtonBehavior));
        var removeAds = Click(Go(ads, "Remove Ads", typeof(UI2DSprite)), ads.C<AdsButtonBehavior>(), "DisableAds");
        // The Remove Ads object is both the click target of DisableAds and the AdsButton field of
        // the same behaviour.
        Set(ads.C<AdsButtonBehavior>(), "AdsButton", removeAds);

        var player = Go(ui, "Music Panel", typeof(UIWidget), typeof(MusicButtonBehaviourNGUI));
        var musicButtons = player.C<MusicButtonBehaviourNGUI>();
        musicButtons.enabled = false; // UIManager.Start enables it
        // The music button's behaviour gets the player panel's widget, its own object as buttonON
        // and the active and inactive sprites.
        Set(menuMusic, "playerWidjet", player.C<UIWidget>(), "buttonON", musicButton,
            "PathImageButtonActiveMenu", Sprite("music_active"), "PathImageButtonDonActiveMenu", Sprite("music"));
        // The player's Mute and Loop become UIToggles through Toggle. Muted is handed over as an
        // object with no toggle.
        Set(musicButtons, "menuMusic", menuMusic, "ButtonPlayer", Go(player, "Muted", typeof(UI2DSprite)),
            "StateButtonMute", Toggle(Go(player, "Mute", typeof(UI2DSprite))), "StateButtonLoop", Toggle(Go(player, "Loop", typeof(UI2DSprite))));
        Click(Go(player, "Prev", typeof(UI2DSprite)), musicButtons, "SetPrevSong");
        Click(Go(player, "Next", typeof(UI2DSprite)), musicButtons, "SetNextSong");

        var dialogs = Go(ui, "Dialogs", typeof(GeneratorBehaviour));
        // The dialog prefab is built under the prefab holder and given to GeneratorBehaviour,
        // which makes its dialogs from it.
        Set(dialogs.C<GeneratorBehaviour>(), "dialogBoxPrefab", DialogBoxPrefab(prefabs));

        var preloader = Go(ui, "Preloader", typeof(UIWidget), typeof(PreloaderBehavior));
        preloader.tag = "Preloader";
        // The preloader's only clip fades it in and names OnPreloaderFullyAnimated as its end
        // event.
        Fade(preloader, "FadeIn", Time, "OnPreloaderFullyAnimated", "", 1);

        // The two controllers last, so their fields point at what is above.
        ui.AddComponent<PackageSelectorBuilder>();
        // PackageSelectorBuilder is added first. Its fields are set only after UIManager exists,
        // because one of them is the uiManager reference.
        var uiManager = ui.AddComponent<UIManager>();
        Set(uiManager, "gameButtonsHelper", gameButtons, "modeSelectors", modeSelectors, "PreviewButton", preview.C<PreviewButtonBehavior>(),
            "musicPlayer", musicButtons);
        Set(ui.C<PackageSelectorBuilder>(), "root", root.C<UIRoot>(), "allPackagesHolder", all.C<UITable>(),
            "specialPackagesTable", special.C<UITable>(), "regularPackagesTable", regular.C<UITable>(), "scroll", list.C<UIScrollView>(),
            "lastScrollPoint", lastPoint.transform, "MyImagesPanel", myImages, "packagePrefab", PackagePrefab(prefabs),
            "packagesContainerRegular", regularItems.transform, "packagesContainerSpecial", specialItems.transform,
            "sectionsContainer", sections.transform, "previewPrefab", PreviewPrefab(prefabs), "previewImagePrefab", PreviewImagePrefab(prefabs),
            "pagePrefab", PagePrefab(prefabs), "puzzleImagePrefab", PuzzleImagePrefab(prefabs), "pagesContainer", pages.C<UIWidget>(),
            "packageList", list.transform, "completedPackageBorderSprite", Sprite("border_completed"),
            "startedPackageBorderSprite", Sprite("border_started"), "MyImagesCover", Blank("my_images_cover"), "PackageBorder", Sprite("border"),
            "uiManager", uiManager);

        // The Resources prefabs are registered after the scene's own objects are wired. Their
        // objects sit under the prefab holder, not under UI Root.
        ResourcePrefabs(prefabs);

        // These widgets start fully transparent, and the menu clips bring them in. The package
        // list and the top-bar controls are not on this list, so they show from the first frame.
        foreach (var hidden in new[] { header, options, previewOptions, myImages, widget, shadow, settings, preloader })
        {
            hidden.C<UIWidget>().alpha = 0;
        }
        // Objects are activated in this order: services, Start Up, the EventSystem, then UI Root.
        // Unity runs Awake as each object becomes active, so the services wake before the menu.
        foreach (var service in services)
        {
            service.SetActive(true);
        }
        startUp.SetActive(true);
        events.SetActive(true);
        root.SetActive(true);
    }

    static GameObject DownloadButton(GameObject parent)
    {
        // This is called twice, once for Preview Options and once for Try, so each parent gets its
        // own Download object wired to DownloadButtonClicked.
        var go = Go(parent, "Download", typeof(UI2DSprite), typeof(UIButton), typeof(DownloadButtonBehaviour));
        return Click(go, go.C<DownloadButtonBehaviour>(), "DownloadButtonClicked");
    }

    static GameObject PurchaseButton(GameObject parent)
    {
        // Like DownloadButton, this makes a separate Purchase object for each parent that calls
        // it.
        var go = Go(parent, "Purchase", typeof(UI2DSprite), typeof(UIButton), typeof(PurchaseButtonBehaviour));
        return Click(go, go.C<PurchaseButtonBehaviour>(), "PurchaseButtonClicked");
    }

    // Resources: Prefabs/SectionPrefab, BannerSectionPrefab, BannerPrefab, InterceptContainer,
    // InterceptBanner, Offer; Textures/UI/locked_image_small.
    static void ResourcePrefabs(GameObject prefabs)
    {
        // The section and banner-section prefabs come from the same builder. They differ only in
        // the ContentType set on the second.
        EngineHost.RegisterResource("Prefabs/SectionPrefab", SectionPrefab(prefabs, "SectionPrefab"));
        var bannerSection = SectionPrefab(prefabs, "BannerSectionPrefab");
        bannerSection.C<SectionBehaviour>().ContentType = DLC.StoreSectionContentType.BANNER;
        EngineHost.RegisterResource("Prefabs/BannerSectionPrefab", bannerSection);
        EngineHost.RegisterResource("Prefabs/BannerPrefab", BannerPrefab(prefabs, "BannerPrefab"));
        // The locked image is registered as a texture from Blank, not as a prefab.
        EngineHost.RegisterResource("Textures/UI/locked_image_small", Blank("locked_image_small"));

        var intercept = Go(prefabs, "InterceptContainer", typeof(UIWidget), typeof(InterceptorBehaviour));
        var interceptor = intercept.C<InterceptorBehaviour>();
        // The interceptor gets Close and Default Button clicks. Banners hosts the banner table and
        // the SizeCatcher that the interceptor reads.
        Click(Go(intercept, "Close", typeof(UI2DSprite)), interceptor, "CloseButtonClicked");
        var banners = Go(intercept, "Banners", typeof(UIWidget), typeof(UITable), typeof(SizeCatcher));
        var defaultButton = Click(Go(intercept, "Default Button", typeof(UI2DSprite)), interceptor, "DefaultButtonPressed");
        Set(interceptor, "_defaultLabel", Go(defaultButton, "Label", typeof(UILabel)).C<UILabel>(), "_defaultButtonObject", defaultButton,
            "_bannerContainer", banners.transform, "_catcher", banners.C<SizeCatcher>());
        EngineHost.RegisterResource("Prefabs/InterceptContainer", intercept);

        var interceptBanner = Go(prefabs, "InterceptBanner", typeof(UIWidget), typeof(InterceptorBannerBehaviour));
        // The banner inside InterceptBanner calls BannerClicked from its own click. The Buy button
        // below calls the same method, so both reach one BannerBehaviour.
        var banner = BannerPrefab(interceptBanner, "Banner");
        var buy = Click(Go(interceptBanner, "Buy", typeof(UI2DSprite)), banner.C<BannerBehaviour>(), "BannerClicked");
        Set(interceptBanner.C<InterceptorBannerBehaviour>(), "_banner", banner.C<BannerBehaviour>(),
            "_buttonLabel", Go(buy, "Label", typeof(UILabel)).C<UILabel>());
        EngineHost.RegisterResource("Prefabs/InterceptBanner", interceptBanner);

        var offer = Go(prefabs, "Offer", typeof(UIWidget), typeof(OfferBehaviour));
        var offerBehaviour = offer.C<OfferBehaviour>();
        var buyOffer = Click(Go(offer, "Buy", typeof(UI2DSprite)), offerBehaviour, "OfferConfirmed");
        var unlockOffer = Click(Go(offer, "Unlock", typeof(UI2DSprite)), offerBehaviour, "OfferConfirmed");
        // Both offer buttons call OfferConfirmed and start inactive, so neither shows until one is
        // switched on.
        buyOffer.SetActive(false);
        unlockOffer.SetActive(false);
        Set(offerBehaviour, "_text", Go(offer, "Text", typeof(UILabel)).C<UILabel>(), "_buyButton", buyOffer, "_unlockButton", unlockOffer);
        EngineHost.RegisterResource("Prefabs/Offer", offer);
    }

    static GameObject SectionPrefab(GameObject prefabs, string name)
    {
        var section = Go(prefabs, name, typeof(UIWidget), typeof(SectionBehaviour));
        var headerToggle = Go(section, "Header", typeof(UI2DSprite));
        // The header becomes a toggle. The section behaviour reads its UIToggle, along with the On
        // and Off sprites made under it.
        Toggle(headerToggle);
        var label = Go(headerToggle, "Section Name", typeof(UILabel)).C<UILabel>();
        var items = Go(section, "Items", typeof(UIWidget), typeof(UIGrid));
        // The Items grid is given a size of 1000 by 300.
        Size(items.C<UIWidget>(), 1000, 300);
        Set(section.C<SectionBehaviour>(), "sectionToggle", headerToggle.C<UIToggle>(), "itemsList", items.transform, "sectionName", label,
            "graphicOn", Go(headerToggle, "On", typeof(UI2DSprite)).C<UI2DSprite>(), "graphicOff", Go(headerToggle, "Off", typeof(UI2DSprite)).C<UI2DSprite>(),
            "TextColor", label);
        return section;
    }

    static GameObject BannerPrefab(GameObject parent, string name)
    {
        // The BoxCollider and UIButton take the click, and UIDragScrollView passes drags on to the
        // scroll view the banner sits in.
        var banner = Go(parent, name, typeof(UITexture), typeof(BoxCollider), typeof(UIButton), typeof(UIDragScrollView));
        Go(banner, "Banner Text", typeof(UILabel));
        banner.AddComponent<BannerBehaviour>();
        return Click(banner, banner.C<BannerBehaviour>(), "BannerClicked");
    }

    // Serialized prefabs of PackageSelectorBuilder: package tile, showcase page, puzzle image,
    // preview page, preview image.
    static GameObject PackagePrefab(GameObject prefabs)
    {
        var package = Go(prefabs, "Package", typeof(UIWidget), typeof(BoxCollider), typeof(UIButton), typeof(UIDragScrollView), typeof(PackageBehavior));
        // The package tile is 200 by 250. Its collider, button and drag scroll let a tile be
        // clicked and also dragged with the list.
        Size(package.C<UIWidget>(), 200, 250);
        var name = Go(package, "Name", typeof(UILabel)).C<UILabel>();
        var status = Go(package, "Status", typeof(UIWidget), typeof(PackageStatusBehaviour));
        Set(status.C<PackageStatusBehaviour>(), "downloadableIcon", Go(status, "Download Icon", typeof(UI2DSprite)).C<UI2DSprite>(),
            "purchasableIcon", Go(status, "Purchase Icon", typeof(UI2DSprite)).C<UI2DSprite>(), "costText", Go(status, "Cost", typeof(UILabel)).C<UILabel>());
        Set(package.C<PackageBehavior>(), "text", name, "packageCoverImage", Go(package, "Cover", typeof(UITexture)).C<UITexture>(),
            "border", Go(package, "Border", typeof(UI2DSprite)).C<UI2DSprite>(), "_status", status.C<PackageStatusBehaviour>(),
            "_loveImage", Go(package, "Love", typeof(UI2DSprite)).C<UI2DSprite>(), "_ribbonImage", Go(package, "Ribbon", typeof(UITexture)).C<UITexture>());
        // A click on the tile calls PackageClickedWithOpen.
        return Click(package, package.C<PackageBehavior>(), "PackageClickedWithOpen");
    }

    static GameObject PagePrefab(GameObject prefabs)
    {
        // The page carries both AnimatedAlpha and UIWidget. A "" path in ClipEffects.Apply sets
        // the alpha on both, so ShowPage and HidePage fade the page as a whole.
        var page = Go(prefabs, "Page", typeof(UIWidget), typeof(AnimatedAlpha), typeof(ShowcasePageBehaviour));
        var scroller = Go(page, "Page Scroller", typeof(UIWidget), typeof(UIScrollView));
        var content = Go(scroller, "Page Scroller Content", typeof(UIGrid), typeof(UICenterOnChild));
        scroller.AddComponent<ScrollHorizontalSnap>();
        // ScrollHorizontalSnap is added after the scroller's other components and gets the content
        // grid as packagesGrid. ShowcasePageBehaviour then keeps both the snap and the grid.
        Set(scroller.C<ScrollHorizontalSnap>(), "packagesGrid", content.C<UIGrid>());
        Set(page.C<ShowcasePageBehaviour>(), "scrollSnap", scroller.C<ScrollHorizontalSnap>(), "grid", content.C<UIGrid>(),
            "txt", Go(page, "Text", typeof(UILabel)).C<UILabel>());
        Fade(page, "ShowPage", Time, null, "", 1);
        Fade(page, "HidePage", Time, null, "", 0);
        return page;
    }

    static GameObject PuzzleImagePrefab(GameObject prefabs)
    {
        var image = Go(prefabs, "Puzzle Image", typeof(UIWidget), typeof(BoxCollider), typeof(UIDragScrollView), typeof(ImageBehavior), typeof(ScrollHorizontalMovement));
        Size(image.C<UIWidget>(), 600, 400);
        var description = Go(image, "Description", typeof(UIWidget));
        // The image tint is set to plain white. The loading label, the black texture, the
        // description block and the free ribbon are all bound here.
        Set(image.C<ImageBehavior>(), "_image", Go(image, "Image", typeof(UITexture)).C<UITexture>(), "_imageColor", Color.white,
            "LoadingText", Go(image, "Loading", typeof(UILabel)).C<UILabel>(), "blackTexture", Blank("black"),
            "descriptionText", Go(description, "Text", typeof(UILabel)).C<UILabel>(), "descriptionBlock", description.C<UIWidget>(),
            "freeRibbon", Go(image, "Free Ribbon", typeof(UI2DSprite)));
        // IsTextureDynamic is set as a property right after the field binding, not through Set.
        image.C<ImageBehavior>().IsTextureDynamic = true;
        Set(image.C<ScrollHorizontalMovement>(), "imageBehavior", image.C<ImageBehavior>());
        // A click on the image goes to ScrollHorizontalMovement.OnMoveButton. That behaviour holds
        // the image's ImageBehavior as imageBehavior.
        return Click(image, image.C<ScrollHorizontalMovement>(), "OnMoveButton");
    }

    static GameObject PreviewPrefab(GameObject prefabs)
    {
        var page = Go(prefabs, "Preview", typeof(UIWidget), typeof(AnimatedAlpha), typeof(PreviewPageBehaviour));
        // The preview scroller is also a UITable, which the page keeps as table next to the
        // content grid.
        var scroller = Go(page, "Preview Scroller", typeof(UIWidget), typeof(UIScrollView), typeof(UITable));
        var description = Go(scroller, "Description", typeof(UIWidget));
        var content = Go(scroller, "Preview Scroller Content", typeof(UIWidget), typeof(UIGrid));
        Set(page.C<PreviewPageBehaviour>(), "_descriptionText", Go(description, "Text", typeof(UILabel)).C<UILabel>(),
            "_descriptionBlock", description, "table", scroller.C<UITable>(), "grid", content.C<UIGrid>());
        // This is the same fade pair as the showcase page's, on an object that also has
        // AnimatedAlpha.
        Fade(page, "ShowPage", Time, null, "", 1);
        Fade(page, "HidePage", Time, null, "", 0);
        return page;
    }

    static GameObject PreviewImagePrefab(GameObject prefabs)
    {
        var image = Go(prefabs, "Preview Image", typeof(UIWidget), typeof(BoxCollider), typeof(PreviewImageBehaviour));
        Size(image.C<UIWidget>(), 150, 100);
        var marker = Go(image, "Free Marker", typeof(UI2DSprite));
        // _markers holds one widget, the Free Marker sprite.
        Set(image.C<PreviewImageBehaviour>(), "image", Go(image, "Image", typeof(UITexture)).C<UITexture>(), "_markers", new UIWidget[] { marker.C<UI2DSprite>() });
        return image;
    }

    // GeneratorBehaviour's dialog box: one prefab, mutated into INFO, YES_NO, PURCHASE or QUIT.
    public static GameObject DialogBoxPrefab(GameObject prefabs)
    {
        var box = Go(prefabs, "Dialog Box", typeof(UIWidget), typeof(DialogBoxMorph));
        var morph = box.C<DialogBoxMorph>();
        // A click on the overlay calls OnOverlayButton.
        Click(Go(box, "Overlay", typeof(UIWidget)), morph, "OnOverlayButton");
        var text = Go(box, "Text", typeof(UILabel)).C<UILabel>();
        var info = Go(box, "Info Buttons", typeof(UIWidget), typeof(AnimatedAlpha), typeof(ButtonGroupBehaviour));
        var ok = DialogButton(info, "OK");
        // Only OK is wired to a morph method here, LiquidateMorph. No and Yes get their labels but
        // no click on these lines.
        Click(ok.gameObject, morph, "LiquidateMorph");
        Set(info.C<ButtonGroupBehaviour>(), "_buttons", new[] { ok });
        var yesNo = Go(box, "Yes No Buttons", typeof(UIWidget), typeof(AnimatedAlpha), typeof(ButtonGroupBehaviour));
        var no = DialogButton(yesNo, "No");
        var yes = DialogButton(yesNo, "Yes");
        Set(yesNo.C<ButtonGroupBehaviour>(), "_buttons", new[] { no, yes });
        Set(morph, "_text", text, "infoBoxButtons", info.C<ButtonGroupBehaviour>(), "yesNoBoxButtons", yesNo.C<ButtonGroupBehaviour>(),
            "NoButtonText", no.GetComponentInChildren<UILabel>(true), "YesButtonText", yes.GetComponentInChildren<UILabel>(true));
        Fade(box, "DialogBox_Show", Time, null, "", 1);
        // Only the hide clip names an end event, OnHide, which runs when the fade to 0 ends.
        Fade(box, "DialogBox_Hide", Time, "OnHide", "", 0);
        return box;
    }

    static ButtonBehaviour DialogButton(GameObject parent, string name)
    {
        var go = Go(parent, name, typeof(UI2DSprite), typeof(BoxCollider), typeof(UIButton), typeof(ButtonBehaviour));
        var label = Go(go, "Label", typeof(UILabel)).C<UILabel>();
        label.text = name;
        // Set hands back the ButtonBehaviour it was given, which is the method's result. The label
        // text is the button's name, such as "OK", "No" or "Yes".
        return Set(go.C<ButtonBehaviour>(), "_text", label);
    }
}
