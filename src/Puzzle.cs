using System;
using System.Collections;
using System.Collections.Generic;
using PuzzleGame.Game.Piece;
using UnityEngine;

/// <summary>
/// Controller of the puzzle scene: loads the picture, builds the grid and one piece per cell,
/// restores the saved game or lays a new one out in the tray, keeps the piece depths and tells
/// when the picture is finished.
/// </summary>
public class Puzzle : MonoBehaviour, IHaveTexture
{
    public static Puzzle Instance;

    public Transform containerField;
    public Transform containerScroller;
    public Transform containerFilter;
    public Transform containerOverlay;
    public UIGrid scrollerGrid;
    public UIScrollView scrollerScrollView;
    public UIWidget scrollMask;

    [SerializeField]
    private ResizeableFieldBehaviour field;
    [SerializeField]
    private ButtonHintBehaviour hintButton;
    [SerializeField]
    private ProgressReporterBehaviour progressReporter;
    [SerializeField]
    private CongratulationsPopupBehaviour congratulations;

    public PuzzleStack puzzleStack;

    private PuzzlePiece[] _pieces = new PuzzlePiece[0];
    private ButtonFilterBehaviour _btnFilter;
    private AlternativeToolbarHolder _toolbarHolder;
    private bool _isGamePlaying;
    private bool _finished;

    public Texture PictureTexture { get; private set; }

    public UIToggle BorderFilterToggle { get; private set; }

    public ButtonFilterBehaviour GetBtnFilter
    {
        get { return _btnFilter; }
    }

    public bool IsGamePlaying
    {
        get { return _isGamePlaying; }
    }

    void Awake()
    {
        Instance = this;
        Draggable.clearSiblings();
        PieceRotation.IsRotationEnabled = GameState.GetRotation();
    }

    void Start()
    {
        StartCoroutine(Build());
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void SetButtonFilter(ButtonFilterBehaviour filter)
    {
        _btnFilter = filter;
        BorderFilterToggle = filter.GetComponent<UIToggle>();
    }

    public void SetToolbarHolder(AlternativeToolbarHolder holder)
    {
        _toolbarHolder = holder;
    }

    public void LocalTextureLoaded(List<Component> victims)
    {
        PictureTexture = ((UITexture)victims[0]).mainTexture;
        TextureWizard.PreparationProgress = 1f;
    }

    private IEnumerator Build()
    {
        TextureWizard.PreparationProgress = 0f;
        PictureTexture = null;
        progressReporter.ShowMe();
        progressReporter.Refresh(0f);

        DLC.Picture picture = DLC.Content.GetActivePictureSet().GetAvailablePicture(GameState.GetIndex());
        // The picture arrives in the hint image, which shows it under the field.
        LocalTextureLoader.RequestTexture(this, picture.TexturePath, GameObject.Find("HintImage").GetComponent<UITexture>());
        while (PictureTexture == null)
        {
            progressReporter.Refresh(0f);
            yield return null;
        }

        int[] counts = GameState.getPiecesCount();
        Vector3[] corners = field.transform.parent.GetComponent<UIWidget>().worldCorners;
        PuzzleGrid.init(corners, counts[0], counts[1], true);
        field.ResizeField(corners);

        PuzzleState state = SaveGameManager.GetState();
        int size = counts[0] * counts[1];
        // A save without pieces (or of another size) can't be restored: it starts anew.
        if (state.pieces.Length != size)
        {
            GameState.isStartedNewGame = true;
            state.pieces = new PuzzlePieceState[0];
        }
        bool newGame = GameState.isStartedNewGame;
        if (newGame)
        {
            state.packageName = picture.PictureSetAlias;
            state.name = picture.IndexInPictureSet.ToString();
            state.mode = GameState.Mode;
            state.rotation = GameState.GetRotation();
            state.filterEnabled = false;
            state.completed = false;
            state.ResetSeed();
        }
        BorderFilterToggle.value = state.filterEnabled;

        puzzleStack = new PuzzleStack(this, size);
        _pieces = new PuzzlePiece[size];
        for (int i = 0; i < size; i++)
        {
            _pieces[i] = new PuzzlePiece(this, i, containerScroller);
        }

        // The tray order and the starting turns come from the save's seed, so they stay the same
        // for this game.
        System.Random random = new System.Random(state.seed);
        int[] order = new int[size];
        for (int i = 0; i < size; i++)
        {
            order[i] = i;
        }
        for (int i = size - 1; i > 0; i--)
        {
            int j = random.Next(i + 1);
            int temp = order[i];
            order[i] = order[j];
            order[j] = temp;
        }
        for (int i = 0; i < size; i++)
        {
            _pieces[order[i]].getTransform().SetAsLastSibling();
            if (newGame && PieceRotation.IsRotationEnabled)
            {
                _pieces[i].pieceRotation.RotateBySaveGame((RotationDirection)(90 * random.Next(4)));
            }
        }

        for (int i = 0; i < size; i++)
        {
            state.AddPiece(i, _pieces[i]);
            if (i % 20 == 19)
            {
                progressReporter.Refresh((float)(i + 1) / size);
                yield return null;
            }
        }

        // Restored pieces that lie together join their groups again.
        foreach (PuzzlePiece piece in _pieces)
        {
            if (piece.onField)
            {
                piece.getGroup().catchNeighbors(piece.getCoordinates() - PuzzleGrid.indexToCoordinates(piece.getID()));
            }
        }
        zUpdate();
        scrollerGrid.Reposition();
        SaveGameManager.UpdateAndSave();

        progressReporter.Refresh(1f);
        progressReporter.HideMe();
        _isGamePlaying = true;
        _btnFilter.ChangeStateButtonFilter();
        hintButton.PuzzleLoaded();
    }

    public PuzzlePiece[] getPieces()
    {
        return _pieces;
    }

    public PuzzlePiece[] getPieces(int[] ids)
    {
        PuzzlePiece[] result = new PuzzlePiece[ids.Length];
        for (int i = 0; i < ids.Length; i++)
        {
            result[i] = _pieces[ids[i]];
        }
        return result;
    }

    public int getSize()
    {
        return _pieces.Length;
    }

    /// <summary>
    /// Reorders the depths of the pieces on the field: larger groups below, smaller ones on top.
    /// </summary>
    public void zUpdate()
    {
        puzzleStack.updateGroupsList();
        puzzleStack.pullSmallGroupsUp();
        puzzleStack.rearrangePieces();
    }

    /// <summary>
    /// True once every piece is on the field, in its own cell, unturned, in one group. The first
    /// time, the game is recorded as completed and saved, and the congratulations show.
    /// </summary>
    public bool finished()
    {
        if (_finished)
        {
            return true;
        }
        if (_pieces.Length == 0 || _pieces[0].getGroup().getGroupSize() < _pieces.Length)
        {
            return false;
        }
        foreach (PuzzlePiece piece in _pieces)
        {
            if (!piece.onField || !piece.pieceRotation.IsRightRotation || piece.getCoordinates() != PuzzleGrid.indexToCoordinates(piece.getID()))
            {
                return false;
            }
        }

        _finished = true;
        _isGamePlaying = false;
        SaveGameManager.state.completed = true;
        SaveGameManager.UpdateAndSave();
        congratulations.ShowMe();
        return true;
    }

    /// <summary>
    /// Broadcast by the border filter button: with the filter on, the tray keeps only the border
    /// pieces and the others wait in the filter container.
    /// </summary>
    public void ToggleBorderFilterState(bool state)
    {
        foreach (PuzzlePiece piece in _pieces)
        {
            if (state && !piece.onField && !piece.isBorderPiece())
            {
                piece.putToContainer(2, true);
            }
            else if (!state && piece.isFiltered)
            {
                piece.putToContainer(1, true);
            }
        }
        scrollerGrid.Reposition();
        scrollerScrollView.RestrictWithinBounds(true);
        SaveGameManager.state.filterEnabled = state;
        SaveGameManager.UpdateAndSave();
    }

    /// <summary>
    /// Broadcast to the page when the congratulations end: the tray's toolbar gives way to the
    /// alternative one (home and music).
    /// </summary>
    private void CongratulationFinished()
    {
        if (_toolbarHolder != null)
        {
            _toolbarHolder.ShowAlternativeToolbarHolder();
        }
    }

    public void ShowQuitDialog()
    {
        SaveGameManager.UpdateAndSave();
        DialogBox.GeneratorBehaviour.CreateQuitDialog();
    }
}
