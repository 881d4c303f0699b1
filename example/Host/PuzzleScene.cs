// The host's part for level 2, "main", the puzzle: the board (hint image under the field), the
// tray (scroller) in the toolbar with its buttons, the filter and overlay containers, the
// progress bar, the congratulations popup with its stars, and the dialog box host. The pieces
// themselves are made by Puzzle.
using System;
using DialogBox;
using UnityEngine;
using static Kit;

public static class PuzzleScene
{
    public static void Build()
    {
        var prefabs = Holder("Puzzle Prefabs");
        var services = Scenes.Services();
        var root = Go(null, "UI Root", typeof(UIRoot), typeof(PuzzleScreenHelper));
        var camera = Go(root, "Camera", typeof(Camera), typeof(UICamera));
        camera.tag = "MainCamera";
        camera.C<Camera>().orthographicSize = 1; // the UI camera: the root's 2/height scale fills it, one unit per half screen

        var events = Go(null, "EventSystem", typeof(UnityEngine.EventSystems.EventSystem), typeof(PhysicalDragThreshold));
        var page = Go(root, "Assemble Page", typeof(UIWidget), typeof(AssemblePageUIManager));
        var assemble = page.C<AssemblePageUIManager>();
        var board = Go(page, "Board", typeof(UIWidget));
        Size(board.C<UIWidget>(), 1000, 420); // inside the 600-high screen PuzzleScreenHelper sets, above the toolbar
        board.transform.localPosition = new Vector3(0, 60, 0);
        var hint = Go(board, "HintImage", typeof(UITexture), typeof(BackgroundHint));
        Size(hint.C<UITexture>(), 1000, 420);
        var field = Go(board, "Field", typeof(UIWidget), typeof(TweenAlpha), typeof(ResizeableFieldBehaviour));
        var filter = Go(page, "Filter", typeof(UIWidget));
        filter.C<UIWidget>().alpha = 0; // pieces the border filter holds back wait here, unseen
        var overlay = Go(page, "Overlay", typeof(UIWidget));

        // The toolbar: the tray of pieces and the buttons; it slides out and back (ChangeToolbarState).
        var toolbar = Go(page, "Toolbar Holder", typeof(UIWidget), typeof(TweenPosition), typeof(ToolbarHolderBehaviour));
        var toolbarHolder = toolbar.C<ToolbarHolderBehaviour>();
        toolbarHolder.tweenPosition = toolbar.C<TweenPosition>();
        toolbar.C<TweenPosition>().enabled = false;
        toolbar.C<TweenPosition>().onFinished.Add(new EventDelegate(toolbarHolder.Unlock));
        toolbar.transform.localPosition = new Vector3(0, -235, 0);
        var mask = Go(toolbar, "Scroll Mask", typeof(UIWidget), typeof(BoxCollider), typeof(UIDragDropContainer));
        mask.C<UIWidget>().autoResizeBoxCollider = true; // the whole tray takes drops
        Size(mask.C<UIWidget>(), 1000, 120);
        var scroller = Go(mask, "Scroller", typeof(UIWidget), typeof(UIScrollView));
        var tray = Go(scroller, "Pieces", typeof(UIWidget), typeof(UIGrid));
        tray.C<UIGrid>().cellWidth = 64; // a tray cell a little wider than a tray piece (48)
        mask.C<UIDragDropContainer>().reparentTarget = tray.transform; // a piece dropped on the tray goes among its pieces

        var buttons = Go(toolbar, "Buttons", typeof(UIWidget));
        var home = Go(buttons, "Home", typeof(UI2DSprite), typeof(HomeBehavior));
        Click(home, home.C<HomeBehavior>(), "GoHome");
        var hintButton = Go(buttons, "Hint", typeof(UI2DSprite), typeof(ButtonHintBehaviour));
        hintButton.C<ButtonHintBehaviour>().hintImage = hint.C<BackgroundHint>();
        Toggle(hintButton, hintButton.C<ButtonHintBehaviour>(), "StateChanged"); // its Start's change comes before PuzzleLoaded, ignored
        var filterButton = Go(buttons, "Border Filter", typeof(UI2DSprite), typeof(UIButton), typeof(ButtonFilterBehaviour));
        Toggle(filterButton, filterButton.C<ButtonFilterBehaviour>(), "StateChanged");
        Set(filterButton.C<ButtonFilterBehaviour>(), "uiManager", page);
        var seePicture = Go(buttons, "See Picture", typeof(UI2DSprite), typeof(ButtonCompleteBehavior));
        Click(seePicture, seePicture.C<ButtonCompleteBehavior>(), "ChangeStatePicture");

        // The preview window (the whole picture, shown at start): the toolbar's Preview button shows and
        // hides it; it follows the pointer, and its tab, dragged off the screen, comes back to the edge.
        // It stands in front of the pieces, so a press on it reaches it first.
        var window = Go(page, "Preview Window", typeof(RectTransform), typeof(UIWidget), typeof(BoxCollider), typeof(SizePreviewWindow), typeof(ShowPreview), typeof(DragPreview));
        window.C<UIWidget>().autoResizeBoxCollider = true;
        Size(window.C<UIWidget>(), 240, 180);
        window.C<RectTransform>().sizeDelta = new Vector2(240, 180);
        window.transform.localPosition = new Vector3(400, 180, -1);
        var tab = Go(window, "Tab", typeof(RectTransform));
        tab.C<RectTransform>().sizeDelta = new Vector2(240, 30);
        tab.transform.localPosition = new Vector3(0, 75, 0);
        var previewImage = Size(Go(window, "Preview Image", typeof(UITexture)).C<UITexture>(), 200, 140);
        previewImage.transform.localPosition = new Vector3(0, -15, 0);
        var screen = Go(root, "Screen", typeof(RectTransform)).C<RectTransform>();
        screen.sizeDelta = new Vector2(600f * Screen.width / Screen.height, 600); // PuzzleScreenHelper's 600-high screen
        var preview = window.C<ShowPreview>();
        var previewButton = Go(buttons, "Preview", typeof(UI2DSprite));
        preview.toggler = Toggle(previewButton);
        preview.SizePrevWin = Set(window.C<SizePreviewWindow>(), "previewImage", previewImage);
        Click(previewButton, preview, "ChangeStatePreview");
        Click(Go(tab, "Close", typeof(UI2DSprite)), preview, "CloseButtonPreview");
        var drag = window.C<DragPreview>();
        drag.WindowDrag = window.C<RectTransform>();
        drag.Interect = tab.C<RectTransform>();
        drag.Parent = screen;

        var switcher = Go(toolbar, "Toolbar Switcher", typeof(UI2DSprite), typeof(TweenPosition), typeof(ButtonToolbarStateSwitcherBehaviour));
        switcher.C<TweenPosition>().enabled = false;
        var switcherBehaviour = switcher.C<ButtonToolbarStateSwitcherBehaviour>();
        Click(switcher, switcherBehaviour, "ChangeTolbarSwitcherSprite");
        switcher.C<UIButton>().onClick.Add(new EventDelegate(() => assemble.SendMessage("ChangeToolbarState")));
        Set(switcherBehaviour, "finishTweenPoint", Go(toolbar, "Switcher End", typeof(UIWidget)).transform,
            "spriteCollapse", Go(switcher, "Collapse", typeof(UI2DSprite)), "spriteExpand", Go(switcher, "Expand", typeof(UI2DSprite)),
            "disabledImage", Go(switcher, "Disabled", typeof(UI2DSprite)).C<UI2DSprite>());


        var progress = Go(page, "Progress", typeof(UIWidget), typeof(ProgressReporterBehaviour));
        progress.C<ProgressReporterBehaviour>().reporter = Go(progress, "Bar", typeof(UI2DSprite)).C<UI2DSprite>();

        // The congratulations: shown when the picture is done; a click hides it, and the end of
        // the hide clip tells the page (UserCongratulated).
        var congratulations = Go(page, "Congratulations", typeof(UIWidget), typeof(CongratulationsPopupBehaviour));
        congratulations.C<UIWidget>().alpha = 0;
        Click(congratulations, congratulations.C<CongratulationsPopupBehaviour>(), "Clicked");
        Fade(congratulations, "CongratulationsShow", MenuScene.Time, null, "", 1);
        Fade(congratulations, "CongratulationsHide", MenuScene.Time, "UserCongratulated", "", 0);
        var starsPanel = Go(congratulations, "Stars Panel", typeof(UIWidget));
        var starsContainer = Go(starsPanel, "Stars", typeof(UIWidget), typeof(StarsContainerBehaviour));
        for (int i = 1; i <= 3; i++)
        {
            ClipEnd(Go(starsContainer, "Star " + i, typeof(UI2DSprite), typeof(StarsBehaviour)), "Blink", 0.5f, "Blinked");
        }
        Go(congratulations, "Banner", typeof(UIWidget), typeof(BannerCongratulationsBehaviour));
        congratulations.C<CongratulationsPopupBehaviour>().StarsContainer = starsContainer;
        Set(home.C<HomeBehavior>(), "starsContainer", starsContainer.C<StarsContainerBehaviour>(),
            "customDialog", Go(page, "Custom Dialog", typeof(CustomDialogBox)).C<CustomDialogBox>());

        var alternative = Go(page, "Alternative Toolbar", typeof(UIWidget), typeof(AlternativeToolbarHolder));
        Set(alternative.C<AlternativeToolbarHolder>(), "RealToolbarHolder", toolbar);
        EngineHost.RegisterResource("Prefabs/AlternativeToolbarHolder", AlternativeToolbarPrefab(prefabs, starsContainer.C<StarsContainerBehaviour>()));

        var dialogs = Go(root, "Dialogs", typeof(GeneratorBehaviour));
        Set(dialogs.C<GeneratorBehaviour>(), "dialogBoxPrefab", MenuScene.DialogBoxPrefab(prefabs));

        var puzzle = page.AddComponent<Puzzle>();
        Set(puzzle, "containerField", field.transform, "containerScroller", tray.transform, "containerFilter", filter.transform,
            "containerOverlay", overlay.transform, "scrollerGrid", tray.C<UIGrid>(), "scrollerScrollView", scroller.C<UIScrollView>(),
            "scrollMask", mask.C<UIWidget>(), "field", field.C<ResizeableFieldBehaviour>(), "hintButton", hintButton.C<ButtonHintBehaviour>(),
            "progressReporter", progress.C<ProgressReporterBehaviour>(), "congratulations", congratulations.C<CongratulationsPopupBehaviour>());
        Set(root.C<PuzzleScreenHelper>(), "root", root.C<UIRoot>(), "toolbarHolder", toolbar.transform);
        root.AddComponent<ScaleFactorBehaviour>().widjet = board.C<UIWidget>();

        foreach (var service in services)
        {
            service.SetActive(true);
        }
        events.SetActive(true);
        root.SetActive(true);
    }

    // The alternative toolbar (PrefabsManager's ALTERNATIVE_TOOLBAR): home and, as its second
    // child, the music buttons.
    static GameObject AlternativeToolbarPrefab(GameObject prefabs, StarsContainerBehaviour stars)
    {
        var holder = Go(prefabs, "AlternativeToolbarHolder", typeof(UIWidget));
        var home = Go(holder, "Home", typeof(UI2DSprite), typeof(HomeBehavior));
        Set(home.C<HomeBehavior>(), "starsContainer", stars);
        Click(home, home.C<HomeBehavior>(), "GoHome");
        var music = Go(holder, "Music", typeof(UIWidget), typeof(MusicButtonBehaviourNGUI));
        var musicButtons = music.C<MusicButtonBehaviourNGUI>();
        musicButtons.enabled = false; // ShowAlternativeToolbarHolder enables it
        var musicButton = Go(holder, "Music Button", typeof(UI2DSprite), typeof(MenuMusicPlayerNGUI));
        var menuMusic = musicButton.C<MenuMusicPlayerNGUI>();
        Click(musicButton, menuMusic, "EnableMusicPlayer");
        Set(menuMusic, "playerWidjet", music.C<UIWidget>(), "buttonON", musicButton);
        Set(musicButtons, "menuMusic", menuMusic, "ButtonPlayer", Go(music, "Muted", typeof(UI2DSprite)),
            "StateButtonMute", Toggle(Go(music, "Mute", typeof(UI2DSprite))), "StateButtonLoop", Toggle(Go(music, "Loop", typeof(UI2DSprite))));
        Click(Go(music, "Prev", typeof(UI2DSprite)), musicButtons, "SetPrevSong");
        Click(Go(music, "Next", typeof(UI2DSprite)), musicButtons, "SetNextSong");
        return holder;
    }
}
