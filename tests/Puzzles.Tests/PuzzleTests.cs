// Issue 7: playing, saving and leaving a puzzle, started from the menu as the host joins it.
using System.IO;
using System.Linq;
using PuzzleGame.Game.Piece;
using UnityEngine;
using Xunit;

public class PuzzleTests
{
    /// <summary>
    /// Page is the root of the puzzle scene's widgets and Buttons its toolbar.
    /// </summary>
    const string Ui = "UI Root/UI Manager/", Page = "UI Root/Assemble Page/", Buttons = Page + "Toolbar Holder/Buttons/";
    const string Classics = Ui + "Package List/All Packages/Regular Packages/Sections/StoreSection featured/Items/Package classics";

    /// <summary>
    /// Read anew on every use, so after a scene reload it reflects the new Puzzle; the tests index
    /// it by piece id, as in Pieces[id].
    /// </summary>
    static PuzzlePiece[] Pieces => Puzzle.Instance.getPieces();
    static string Saves => Path.Combine(Game.DataDir, "Saves");

    /// <summary>Opens classics after its autoload and starts picture 0 (New Game, or Continue), rotation on if asked.</summary>
    static void Play(bool rotation = false, string button = "New Game", bool fromStart = true)
    {
        // fromStart is false when coming back from a puzzle, where the menu is already loaded.
        if (fromStart)
        {
            Game.StartMenu();
        }
        Assert.True(Game.RunUntil(() => DLC.Content.HasSetStatus("classics", DLC.PictureSetStatus.AVAILABLE)), "classics downloaded");
        Game.Click(Classics);
        Assert.True(Game.RunUntil(() => Game.Find(Ui + "Image Options/Game Buttons/" + button).activeInHierarchy), button + " shown");
        if (rotation)
        {
            // A 2000-pixel drag to the right pushes the rotation slider to its end, turning
            // rotation on.
            UICamera.Drag(Game.Find(Ui + "Image Options/Game Buttons/Rotation Slider"), new Vector2(2000, 0), 1);
        }
        Game.Click(Ui + "Image Options/Game Buttons/" + button);
        // The board counts as built once the main scene is loaded, Puzzle.Instance exists and a
        // game is playing.
        Assert.True(Game.RunUntil(() => Application.loadedLevelName == "main" && Puzzle.Instance != null && Puzzle.Instance.IsGamePlaying), "board built");
        // Then waits until every piece has settled: on the field, with its collider still
        // disabled, or parented to the tray scroller.
        Assert.True(Game.RunUntil(() => Pieces.All(p => p.onField || !p.getGo().GetComponent<BoxCollider>().enabled || p.getTransform().parent == Puzzle.Instance.containerScroller)));
    }

    /// <summary>Drags a piece by the pointer so it lands off by nudge (in cells) from the cell; a tray
    /// piece too far sideways is first pulled straight up onto the field. The piece follows the
    /// pointer from the first move on, so the gesture is one step longer.</summary>
    static void Drop(PuzzlePiece piece, Vector2 cell, float nudge = 0)
    {
        var camera = Camera.main;
        Vector3 from = camera.WorldToScreenPoint(piece.getTransform().position);
        // The target is the cell's screen point shifted by nudge times the piece's pixel size;
        // with nudge 0.3 and 100-pixel pieces that is 30 pixels on each axis.
        Vector3 to = camera.WorldToScreenPoint(PuzzleGrid.coordinatesToPosition(cell)) + Vector3.one * nudge * PuzzleGrid.getPiecePixelSize();
        Vector2 move = to - from;
        // A tray piece whose move is mostly sideways (horizontal more than twice the vertical) is
        // lifted first; a move of (400, 150) gives 200 > 150, so it goes up by (0, 150) and then
        // the rest of the way.
        if (!piece.onField && Mathf.Abs(move.x) / 2 > Mathf.Abs(move.y))
        {
            Gesture(piece, from, new Vector2(0, move.y));
            Assert.True(piece.onField, "pulled onto the field");
            // The lift moved the piece, so the start point and the remaining move are measured
            // again from where it now is.
            from = camera.WorldToScreenPoint(piece.getTransform().position);
            move = to - from;
        }
        Gesture(piece, from, move);
    }

    static void Gesture(PuzzlePiece piece, Vector2 from, Vector2 move)
    {
        // The pointer is placed on the piece first, so the drag starts on it.
        EngineHost.SetMouse(from, false);
        UICamera.Drag(piece.getGo(), move * 1.25f);
        // Each gesture ends only when no piece is still tweening into its snap position.
        Assert.True(Game.RunUntil(() => Pieces.All(p => !p.isTweenToSnapPosition), 5), "snapped");
    }

    static PuzzlePiece NextInTray()
    {
        // Waits for a tray piece whose collider is enabled; First then throws if none turned up
        // within the limit.
        Game.RunUntil(() => Pieces.Any(p => !p.onField && p.getGo().GetComponent<BoxCollider>().enabled), 5);
        return Pieces.First(p => !p.onField && p.getGo().GetComponent<BoxCollider>().enabled);
    }

    static void LeaveByHome()
    {
        Game.Click(Buttons + "Home");
        // Home does not leave at once: the dialog must exist while the main scene is still loaded.
        var dialog = Object.FindObjectOfType<DialogBox.DialogBoxMorph>();
        Assert.True(dialog != null && Application.loadedLevelName == "main", "Home asks first");
        UICamera.Click(dialog.transform.Find("Yes No Buttons/Yes").gameObject);
        // Back means the menu scene is loaded, its UIManager exists and at least one package tile
        // has been built.
        Assert.True(Game.RunUntil(() => Application.loadedLevel == Scenes.Menu && UIManager.Instance != null && Object.FindObjectsOfType<PackageBehavior>().Length > 0), "back in the menu");
    }

    /// <summary>
    /// Reads StarsBehaviour's private blinking field through reflection; if the field were renamed,
    /// GetField would return null and the call would throw.
    /// </summary>
    static bool Blinking(GameObject star) => (bool)typeof(StarsBehaviour).GetField("blinking", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(star.GetComponent<StarsBehaviour>());

    [Fact]
    public void PlayingThePictureFromTheTrayToTheCongratulations()
    {
        Play();
        // Seven columns by four rows give the 28 pieces the loop below counts toward.
        Assert.Equal((7, 4), (PuzzleGrid.X, PuzzleGrid.Y)); // mode 0
        // Every piece starts out in the tray scroller.
        Assert.All(Pieces, p => Assert.Equal(Puzzle.Instance.containerScroller, p.getTransform().parent));

        Game.Click(Buttons + "Border Filter");
        // The border filter moves the non-border pieces into containerFilter, and a second click
        // brings them all back.
        Assert.All(Pieces, p => Assert.Equal(p.isBorderPiece() ? Puzzle.Instance.containerScroller : Puzzle.Instance.containerFilter, p.getTransform().parent));
        Game.Click(Buttons + "Border Filter");
        Assert.All(Pieces, p => Assert.Equal(Puzzle.Instance.containerScroller, p.getTransform().parent));

        var hint = Game.Find(Page + "Board/HintImage").GetComponent<UITexture>();
        // The hint image is transparent until Hint is clicked.
        Assert.Equal(0f, hint.color.a);
        Game.Click(Buttons + "Hint");
        Assert.Equal(1f, hint.color.a);
        Game.Click(Buttons + "See Picture");
        Game.Click(Buttons + "See Picture");
        // After the second See Picture click the field is hidden, and a third click shows it
        // again.
        Assert.False(Puzzle.Instance.containerField.gameObject.activeSelf);
        Game.Click(Buttons + "See Picture");
        Assert.True(Puzzle.Instance.containerField.gameObject.activeSelf);

        var first = NextInTray();
        // Landing 0.3 cells off still snaps the piece exactly into its cell, both in coordinates
        // and in world position.
        Drop(first, PuzzleGrid.indexToCoordinates(first.getID()), 0.3f);
        Assert.Equal(PuzzleGrid.indexToCoordinates(first.getID()), first.getCoordinates());
        Assert.Equal(PuzzleGrid.coordinatesToPosition(first.getCoordinates()), (Vector2)first.getTransform().position);

        bool moved = false;
        // Places each tray piece in its own cell until the tray is empty.
        while (Pieces.Any(p => !p.onField))
        {
            var piece = NextInTray();
            Drop(piece, PuzzleGrid.indexToCoordinates(piece.getID()));
            // Ids run along rows of 7, so id % 7 is the column and id + 1 is the right neighbour
            // unless the piece is in the last column (6).
            var right = piece.getID() % 7 < 6 ? Pieces[piece.getID() + 1] : null;
            // Done once, with the right neighbour already placed and fewer than 28 on the field,
            // so the puzzle is not finished while the pair is moved.
            if (!moved && right != null && right.onField && Pieces.Count(p => p.onField) < 28)
            {
                Assert.Same(piece.getGroup(), right.getGroup());
                // Moves one row over, +1 for ids below 21 and −1 for the last row (ids 21–27), so
                // the target stays inside the grid.
                Drop(piece, PuzzleGrid.indexToCoordinates(piece.getID()) + Vector2.up * (piece.getID() < 21 ? 1 : -1));
                // The joined neighbour moved with it and is still one cell to its right.
                Assert.Equal(piece.getCoordinates() + Vector2.right, right.getCoordinates());
                // Puts the pair back in place so the puzzle can still be completed.
                Drop(piece, PuzzleGrid.indexToCoordinates(piece.getID()));
                moved = true;
            }
        }
        // Proves the join check ran at least once during the loop.
        Assert.True(moved);

        var congratulations = Game.Find(Page + "Congratulations");
        Assert.True(Game.RunUntil(() => congratulations.GetComponent<UIWidget>().alpha == 1, 3), "congratulations shown");
        Assert.True(Blinking(Game.Find(Page + "Congratulations/Stars Panel/Stars/Star 1")));
        // Completing the picture writes its save under the completed name.
        Assert.True(File.Exists(Path.Combine(Saves, "classics_0_0_completed.save_v2")));
        Game.Click(Page + "Congratulations");
        // Clicking Congratulations hides the regular toolbar, so Home is taken from the
        // alternative toolbar instead.
        Assert.True(Game.RunUntil(() => !Game.Find(Page + "Toolbar Holder").activeSelf, 3), "the toolbar gives way");
        Game.Click(Page + "Alternative Toolbar/Alternative Toolbar Holder NGUI/Home");
        Assert.True(Game.RunUntil(() => Application.loadedLevel == Scenes.Menu && Object.FindObjectsOfType<PackageBehavior>().Length > 0), "home");
        // Finishing the picture adds the Completed special package to the menu.
        Assert.NotNull(Game.Find(Ui + "Package List/All Packages/Special Packages/Special Items/Package Completed"));
    }

    [Theory]
    [InlineData(7, 4)] // the height sets the piece size
    [InlineData(20, 3)] // the width does
    public void TheGridIsCentredInTheBoardAndEachCellKnowsItsNeighbours(int x, int y)
    {
        Game.Fresh();
        // A main camera with orthographicSize 1 shows 2 world units vertically, so 2 /
        // Screen.height below is one screen pixel in world units.
        var camera = new GameObject("Camera", typeof(Camera));
        camera.tag = "MainCamera";
        camera.GetComponent<Camera>().orthographicSize = 1;
        // The board spans 3 by 1.4 world units, centred on x 0 and y 0.2.
        var corners = new[] { new Vector3(-1.5f, -0.5f), new Vector3(-1.5f, 0.9f), new Vector3(1.5f, 0.9f), new Vector3(1.5f, -0.5f) };
        PuzzleGrid.init(corners, x, y, true);

        var rect = PuzzleGrid.getMinMaxRect();
        float piece = PuzzleGrid.getPieceSize(), pixel = 2f / Screen.height;
        Assert.Equal(x * piece, rect[1].x - rect[0].x, 3);
        Assert.Equal(y * piece, rect[1].y - rect[0].y, 3);
        // One side fills the board within max(x, y) pixels. For 7×4, the piece is at most min(3/7,
        // 1.4/4) = 0.35, so the height fills; for 20×3, 3/20 = 0.15 beats 1.4/3 ≈ 0.467, so the
        // width does.
        Assert.True(Mathf.Min(3f - x * piece, 1.4f - y * piece) < Mathf.Max(x, y) * pixel, "one side fills the board");
        // The grid's centre matches the board's centre at (0, 0.2).
        Assert.Equal(0f, (rect[0].x + rect[1].x) / 2, 2);
        Assert.Equal(0.2f, (rect[0].y + rect[1].y) / 2, 2);
        for (int i = 0; i < x * y; i++)
        {
            Vector2 cell = PuzzleGrid.indexToCoordinates(i);
            Vector2 centre = PuzzleGrid.coordinatesToPosition(cell);
            // A point 0.45 cells right and down from the centre, still inside the cell, resolves
            // to that cell's index.
            Assert.Equal(i, PuzzleGrid.closestPointIndex(centre + new Vector2(0.45f, -0.45f) * piece));
            // getNeighborsMap returns index offsets; converting i + offset back to coordinates
            // turns them into directions from the cell.
            var neighbours = PuzzleGrid.getNeighborsMap(i).Select(offset => PuzzleGrid.indexToCoordinates(i + offset) - cell).ToList();
            // The expected neighbours are the four axis steps that toIndex maps to a valid index
            // (≥ 0), so edge cells have three and corner cells two.
            var expected = new[] { Vector2.left, Vector2.right, Vector2.down, Vector2.up }.Where(d => PuzzleGrid.toIndex((int)(cell + d).x, (int)(cell + d).y) >= 0);
            Assert.Equal(expected.OrderBy(d => d.x).ThenBy(d => d.y), neighbours.OrderBy(d => d.x).ThenBy(d => d.y));
        }
    }

    [Fact]
    public void SavedGameContinuesWhereItWasAndTheMenuListsIt()
    {
        Play();
        var placed = new PuzzlePiece[2];
        // (0, 0) and (6, 3) are opposite corners of the 7×4 grid, whichever cells the pieces
        // belong in.
        Drop(placed[0] = NextInTray(), new Vector2(0, 0));
        Drop(placed[1] = NextInTray(), new Vector2(6, 3));
        // Dropping pieces writes the save file straight away, with no need to leave.
        Assert.True(File.Exists(Path.Combine(Saves, "classics_0_0.save_v2")));
        var state = PuzzleState.Load(Path.Combine(Saves, "classics_0_0.save_v2"));
        // The save stores each piece's position under its id.
        Assert.Equal(new Vector2(6, 3), state.pieces[placed[1].getID()].position);

        LeaveByHome();
        Assert.NotNull(Game.Find(Ui + "Package List/All Packages/Special Packages/Special Items/Package Started"));
        // Continue loads the save, so both pieces must come back exactly where they were dropped.
        Play(button: "Continue", fromStart: false);
        Assert.Equal(new Vector2(0, 0), Pieces[placed[0].getID()].getCoordinates());
        Assert.Equal(new Vector2(6, 3), Pieces[placed[1].getID()].getCoordinates());
        // 28 − 2 placed = 26 pieces remain in the tray.
        Assert.Equal(26, Pieces.Count(p => !p.onField));
    }

    [Fact]
    public void TurnedPiecesJoinOnlyWhenTurnedRight()
    {
        Play(rotation: true);
        // A rotation game saves under its own name, with the _rotation suffix.
        Assert.True(File.Exists(Path.Combine(Saves, "classics_0_0_rotation.save_v2")));
        PuzzlePiece a = null, b = null;
        // Keeps placing pieces until one has a placed neighbour where at least one of the two is
        // not upright, since only such a pair stays apart.
        while (b == null)
        {
            a = NextInTray();
            Drop(a, PuzzleGrid.indexToCoordinates(a.getID()));
            b = PuzzleGrid.getNeighborsMap(a.getID()).Select(offset => Pieces[a.getID() + offset])
                .FirstOrDefault(n => n.onField && !(n.pieceRotation.IsRightRotation && a.pieceRotation.IsRightRotation));
        }
        foreach (var piece in new[] { a, b })
        {
            // Each click turns the piece; until both are upright the pair must not join, and the
            // wait lets the turn and any snapping finish.
            while (!piece.pieceRotation.IsRightRotation)
            {
                Assert.NotSame(a.getGroup(), b.getGroup());
                UICamera.Click(piece.getGo());
                Assert.True(Game.RunUntil(() => !piece.pieceRotation.IsRotating && Pieces.All(p => !p.isTweenToSnapPosition), 3));
            }
        }
        // Once both are upright they join.
        Assert.Same(a.getGroup(), b.getGroup());
    }

    [Fact]
    public void ATurnedGroupTakesInATurnedNeighbourOfAnyOfItsPieces()
    {
        Play(rotation: true);
        // Playing and leaving produces a rotation save to edit.
        LeaveByHome();
        string file = Path.Combine(Saves, "classics_0_0_rotation.save_v2");
        var saved = PuzzleState.Load(file);
        // Pieces 2 and 9 lie one above the other, 8 left of 9; turned a quarter, 9 sits right of 2 and 8 below 9.
        foreach (var (id, x, y) in new[] { (2, 4, 3), (9, 5, 3), (8, 3, 2) })
        {
            // Container 0 is used here rather than the tray's 1, which is checked in another test.
            saved.pieces[id].container = 0;
            saved.pieces[id].position = new Vector2(x, y);
            saved.pieces[id].rotation = 90;
        }
        // The edited state is written back so that Continue loads it.
        saved.Save(file);
        Play(rotation: true, button: "Continue", fromStart: false);
        // Pieces 2 and 9, placed adjacent and turned alike, join on load, while 8 at (3, 2)
        // touches neither 2 at (4, 3) nor 9 at (5, 3).
        Assert.Same(Pieces[2].getGroup(), Pieces[9].getGroup());
        Assert.NotSame(Pieces[2].getGroup(), Pieces[8].getGroup());

        Drop(Pieces[2], new Vector2(2, 1)); // the pair, by its first piece, to where 9 has 8 below it
        // Dragging 2 to (2, 1) carries 9 to (3, 1), next to 8 at (3, 2), so the group takes in 8
        // through 9 and not through the dragged piece.
        Assert.Equal(new Vector2(3, 1), Pieces[9].getCoordinates());
        Assert.Same(Pieces[2].getGroup(), Pieces[8].getGroup());
    }

    [Fact]
    public void OnASmallScreenEachModeTakesTheGridOfTheModeBelow()
    {
        // Sets GameState.Mode to each of modes 0–8 and records the grid that getPiecesCount
        // returns for it.
        int[][] Grids() => Enumerable.Range(0, 9).Select(mode => { GameState.Mode = mode; return GameState.getPiecesCount(); }).ToArray();
        Game.Fresh();
        var normal = Grids();
        float dpi = Screen.dpi;
        Screen.dpi = 400; // 1280 x 720: 3.7 inches
        try
        {
            // Fresh again so the grids are worked out anew under the changed dpi.
            Game.Fresh();
            var small = Grids();
            // Modes 1–8 on the small screen equal modes 0–7 on the normal one; small mode 0 is not
            // compared.
            Assert.All(Enumerable.Range(1, 8), mode => Assert.Equal(normal[mode - 1], small[mode]));
        }
        finally
        {
            // Restored in finally so a failed assertion cannot leave the dpi changed for other
            // tests.
            Screen.dpi = dpi;
        }
    }

    [Fact]
    public void ALoosePieceDroppedOnTheTrayGoesBackButAJoinedPairStaysOnTheField()
    {
        Play();
        // The tray's centre, in screen coordinates.
        Vector2 tray = Camera.main.WorldToScreenPoint(Puzzle.Instance.scrollMask.transform.position);
        void OverTheTray(PuzzlePiece piece) // the piece ends a little above the tray's middle, the pointer a little below
        {
            Vector2 from = Camera.main.WorldToScreenPoint(piece.getTransform().position);
            // Gesture scales the move by 1.25, so dividing by 1.125 sends the pointer 1.25 / 1.125
            // ≈ 1.11 times the distance to the tray's centre.
            Gesture(piece, from, (tray - from) / 1.125f);
        }
        // The host's drag command takes a path and then x and y offsets in pixels; 370 upward
        // lifts the first tray piece onto the field.
        Program.Execute("drag " + Page + "Toolbar Holder/Scroll Mask/Scroller/Pieces/#0 0 370"); // the host's drag, from the piece
        Assert.True(Game.RunUntil(() => Pieces.Count(p => p.onField && !p.isTweenToSnapPosition) == 1, 5), "on the field");
        var loose = Pieces.Single(p => p.onField);
        // Drags the field's only piece 320 pixels down, onto the tray.
        Program.Execute("drag " + Page + "Board/Field/#0 0 -320");
        Assert.True(Game.RunUntil(() => !loose.onField, 5), "back in the tray");
        Assert.Equal(Puzzle.Instance.containerScroller, loose.getTransform().parent);
        // The save records container 1, the tray, for the returned piece.
        Assert.Equal(1, PuzzleState.Load(Path.Combine(Saves, "classics_0_0.save_v2")).pieces[loose.getID()].container);

        var pair = loose;
        // C# evaluates the arguments left to right, so pair is already the new tray piece when its
        // own cell is computed; placing stops once a placed piece joins another.
        while (pair.getGroup().getGroupSize() < 2)
        {
            Drop(pair = NextInTray(), PuzzleGrid.indexToCoordinates(pair.getID()));
        }
        // The pair is dragged by its lowest piece.
        OverTheTray(pair.getGroup().getMemberPieces().OrderBy(p => p.getCoordinates().y).First()); // the lowest: the pointer below it is on no other
        // Every member of the joined pair stays on the field.
        Assert.All(pair.getGroup().getMemberPieces(), p => Assert.Equal(Puzzle.Instance.containerField, p.getTransform().parent));
    }

    [Fact]
    public void ThePreviewWindowTogglesWithThePictureFollowsThePointerAndBringsItsTabBackToTheScreen()
    {
        Play();
        const string Window = Page + "Preview Window";
        var widget = Game.Find(Window).GetComponent<UIWidget>();
        var image = Game.Find(Window + "/Preview Image").GetComponent<UITexture>();
        // The preview window is shown when the puzzle starts, and Preview toggles it.
        Assert.Equal(1f, widget.alpha);
        Game.Click(Buttons + "Preview");
        Assert.Equal(0f, widget.alpha);
        Game.Click(Buttons + "Preview");
        Assert.Equal(1f, widget.alpha);
        Assert.True(Game.Find(Buttons + "Preview").GetComponent<UIToggle>().value);
        // The window shows the same texture that the hint image uses.
        var picture = Game.Find(Page + "Board/HintImage").GetComponent<BackgroundHint>().GetTexture();
        Assert.Same(picture, image.mainTexture);
        // The width keeps the picture's aspect ratio: a height of 200 for a 1024×768 picture gives
        // 266.67, which rounds to 267.
        Assert.Equal(Mathf.RoundToInt(image.height * (float)picture.width / picture.height), image.width);

        Vector3 start = widget.transform.position;
        Program.Execute("drag " + Window + " -90 -45");
        // The expected spot is the start shifted by (−90, −45) in screen space and converted back
        // to world space.
        Vector3 moved = Camera.main.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(start) + new Vector3(-90, -45));
        Assert.Equal(moved.x, widget.transform.position.x, 4);
        Assert.Equal(moved.y, widget.transform.position.y, 4);
        Program.Execute("drag " + Window + " -2000 0"); // the tab wholly off the left edge: back to the edge
        Vector3[] tab = new Vector3[4], screen = new Vector3[4];
        Game.Find(Window + "/Tab").GetComponent<RectTransform>().GetWorldCorners(tab);
        Game.Find("UI Root/Screen").GetComponent<RectTransform>().GetWorldCorners(screen);
        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so the tab's right
        // edge (corner 2) must sit on the screen's left edge (corner 0).
        Assert.Equal(screen[0].x, tab[2].x, 4);
        // The drag threshold is still 31 pixels inside the puzzle.
        Assert.Equal(31, Object.FindObjectOfType<UnityEngine.EventSystems.EventSystem>().pixelDragThreshold);
    }
}
