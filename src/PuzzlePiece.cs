/*
 * Drives one puzzle piece: it keeps the piece's solved id and its current grid coordinates, and
 * moves it between the field, scroller, filter and overlay containers. A drag runs pickUpAt,
 * moveTo and then releaseAt (or releaseAfterRotation), each forwarding to the piece's group, so
 * the whole group moves and snaps together to the nearest PuzzleGrid cell. Snapping passes through
 * EasedSnap and a position tween whose finish callback writes the final coordinates, updates depth
 * and saves through SaveGameManager. The constructor attaches the tween, drag, rotation and snap
 * components and registers a one-piece group in the shared PuzzleStack.
 */
using PuzzleGame.Game.Piece;
using System;
using UnityEngine;

/// <summary>
/// Класс куска пазла
/// </summary>
public class PuzzlePiece : PuzzleElement
{

    public PuzzleGame.Game.Piece.PieceRotation pieceRotation;

    public Draggable draggable;

    public PuzzleStack puzzleStack;

    public bool onField;

    public bool isFiltered;

    public bool isMouseDown;

    /// <summary>
    /// Offsets from PuzzleGrid.getNeighborsMap for this piece's solved cell, such as -1, 1, -X and
    /// X; setNeighbors fills it.
    /// </summary>
    public int[] neighborsMap = new int[] { };

    //в этой переменной храняться соседние куски, с собой в списке соседей etogo кусочка не находится
    private int[] _neighbors = new int[] { };

    /// <summary>
    /// Starts as a one-piece group registered under this piece's id; setGroup replaces it.
    /// </summary>
    private PiecesGroup _group;

    private TweenAlpha _tweenAlpha;
    private TweenPosition _tweenPosition;

    public bool isTweenToSnapPosition;

    /// <summary>
    /// Set by pickUpPieceAt and cleared on release. It makes pickUpAt and pickUpPieceAt act once
    /// per drag and makes moveTo and releaseAt do nothing when no drag is in progress.
    /// </summary>
    private bool _picked;

    public bool locked;

    public bool moved;

    //Координаты куска на пазле (позиция в мировых единицах будет вычисляться исходя из этой переменной)
    private Vector2 _coordinates;

    private PuzzlePieceSprite _sprite;
    private EasedSnap _easedSnap;

    /// <summary>
    /// Destination stored by easingStart so that snapToTargetTweenCallback can apply it when the
    /// tween ends.
    /// </summary>
    private Vector2 snapTarget = Vector2.zero;
    private Vector3[] tempCorners = new Vector3[4];

    /// <summary>
    /// Grid coordinates that putToScroller and putToFilter write for pieces that are off the field.
    /// The value is static and shared by all pieces.
    /// </summary>
    private static Vector2 safePosition = new Vector2(-10000, -10000);

    /// <summary>
    /// The step order matters: the sprite must exist before PieceRotation.Init receives it, and the
    /// group must be registered before components use it. Neighbors are set before the piece may be
    /// placed.
    /// </summary>
    public PuzzlePiece(Puzzle puzzle, int id, Transform container) : base(id, puzzle, container)
    {
        //Добавляем анимацию появления куска
        _tweenPosition = getGo().AddComponent<TweenPosition>();
        _tweenPosition.enabled = false;
        _tweenPosition.tweenFactor = 0;
        _tweenPosition.worldSpace = true;
        _tweenPosition.ignoreTimeScale = true;

        _tweenAlpha = getGo().AddComponent<TweenAlpha>();

        _tweenAlpha.enabled = false;
        _tweenAlpha.duration = 0.4f;
        _tweenAlpha.from = 0;
        _tweenAlpha.to = 1;
        _tweenAlpha.tweenFactor = 0;
        // When the fade-in finishes, OnShadow turns the shadow back on. Restore turns it off
        // before starting the fade.
        _tweenAlpha.AddOnFinished(new EventDelegate(OnShadow));
        CurveTweenAlpa();

        //Устанавливаем фиксированный размер куска пазла
        this.isMouseDown = false;
        this.setFitModeToScroller();

        this.puzzleStack = puzzle.puzzleStack;

        _sprite = new PuzzlePieceSprite(id, this.getTransform(), this.puzzle);
        // The delegates read the widget width and the current rotation at call time, so later size
        // or rotation changes are seen.
        _sprite.InitDelegates(() => { return _widget.width; }, () => { return pieceRotation.CurrentRotation; });

        // Each piece begins in its own group, stored in PuzzleStack under the piece id.
        _group = new PiecesGroup(id, puzzle, this);
        puzzleStack.addGroup(id, _group);

        draggable = getGo().AddComponent<Draggable>();
        draggable.Init(this);

        pieceRotation = getGo().AddComponent<PuzzleGame.Game.Piece.PieceRotation>();
        pieceRotation.Init(this, _sprite, _group);

        _easedSnap = getGo().AddComponent<EasedSnap>();
        _easedSnap.piece = this;

        setNeighbors();

        if (GameState.isStartedNewGame)
        {
            // New games start every piece in the scroller. With the border filter on,
            // putToScroller sends non-border pieces to the filter instead.
            putToScroller(true);
        }

        // Spaces pieces along x by id, one scroller cell each. This always runs, after any
        // reparenting above.
        this.getTransform().localPosition = new Vector3(id * puzzle.scrollerGrid.cellWidth, getTransform().localPosition.y, getTransform().localPosition.z);
    }

    public int[] Neighbors
    {
        get { return _neighbors; }
    }

    public int NeighborsLeft
    {
        get { return _neighbors.Length; }
    }

    public int Depth
    {
        set
        {
            // Each piece takes a band of three depth values, with the sprite one below the widget.
            // Value 0 gives widget 3 and sprite 2; value 1 gives 6 and 5.
            _widget.depth = (value + 1) * 3;
            _sprite.Depth = (value + 1) * 3 - 1;
        }
    }

    public void MarkParentAsChanged()
    {
        NGUITools.MarkParentAsChanged(_widget.cachedGameObject);
    }

    public Vector2 getCoordinates()
    {
        return _coordinates;
    }

    /* 
    * Устанавивает координаты куска пазла.
    * Автоматически корректирует поизицию из себя и позицию всего куска
    */
    public void setCoordinates(int point)
    {
        this.setCoordinates(PuzzleGrid.indexToX(point), PuzzleGrid.indexToY(point));
    }

    /* 
    * Устанавивает координаты куска пазла.
    * Автоматически корректирует поизицию из себя и позицию всего куска
    */
    public void setCoordinates(int x, int y)
    {
        _coordinates.x = x;
        _coordinates.y = y;
        applyCoordinateChange();
    }

    /* 
     * Устанавивает координаты куска пазла.
     * Автоматически корректирует поизицию из себя и позицию всего куска
     */
    public void setCoordinates(Vector2 v)
    {
        _coordinates = v;
        applyCoordinateChange();
    }

    private void applyCoordinateChange()
    {
        // Moves only this piece's transform, and rounds to the nearest cell through
        // coordinatesToPosition.
        this.getTransform().position = PuzzleGrid.coordinatesToPosition(_coordinates);
    }

    /* 
    * Начинает перетаскивание куска пазла вместе с группой
    */
    public void pickUpAt(Vector3 pointerPosition)
    {
        // The first call picks this piece without reparenting it. The group then picks up the rest
        // with the same pointer position.
        if (!_picked)
        {
            pickUpPieceAt(ref pointerPosition, false);
            _group.pickUpAt(ref pointerPosition);
        }
    }

    /* 
    * Выбрасывает кусок пазла на передний план и делает интерактивным
    */
    public void pickUpPieceAt(ref Vector3 pointerPosition, bool isPickedByGroup)
    {
        if (!_picked)
        {
            // The piece is reparented to the overlay only when the group picks it. The flags and
            // drag settings change in every case.
            this.putToOverlay(isPickedByGroup);

            // Keeps the grab point fixed under the pointer; releaseAt adds this offset back to
            // find where the piece itself is.
            draggable.offset = getTransform().position - pointerPosition;
            _picked = true;
        }
    }

    /* 
    * Переносит кусок пазла вместе с группой
    */
    public void moveTo(ref Vector3 pointerPosition)
    {
        if (_picked)
        {
            draggable.dragTo(ref pointerPosition);
            _group.dragTo(ref pointerPosition);
        }
    }

    public void releaseAfterRotation(Vector3 pointerPosition)
    {
        // Uses the raw pointer position with no drag offset to choose the cell that this piece
        // snaps to.
        int referenceGridPosition = PuzzleGrid.closestPointIndex(pointerPosition);

        _easedSnap.snapTo(new Vector2(PuzzleGrid.indexToX(referenceGridPosition), PuzzleGrid.indexToY(referenceGridPosition)));

        PuzzlePiece[] members = _group.getMemberPieces();

        foreach (PuzzlePiece child in members)
        {
            if (child.getID() != this._id)
            {
                child.releaseAfterParentUpdate(referenceGridPosition, _id);
            }
        }

        // Passes how far this piece's snapped cell is from its solved cell, so grouping is tested
        // at that shift.
        _group.catchNeighbors(PuzzleGrid.indexToCoordinates(referenceGridPosition) - PuzzleGrid.indexToCoordinates(this._id));

        puzzle.zUpdate();
    }

    private void releaseAfterParentUpdate(int gridPosition, int parent)
    {
        // The member's solved offset from the parent is rotated back by the group's rotation and
        // added to the parent's cell. Example on a 5-wide grid: parent 6 at (1,1), child 7 at
        // (2,1), so the offset is (1,0). At 90 degrees, rotating by -90 gives about (0,-1), so a
        // parent snapped to (3,2) sends the child to (3,1).
        var newPosition = PuzzleGrid.indexToCoordinates(gridPosition) + PuzzleGrid.RotateCoordinates(-pieceRotation.CurrentRotationInDegrees, PuzzleGrid.indexToCoordinates(this._id) - PuzzleGrid.indexToCoordinates(parent));

        _easedSnap.snapTo(newPosition);
    }

    /* 
    * Отпускает кусок пазла и корректирует его координаты
    */
    public void releaseAt(Vector3 pointerPosition, bool parentScroll)
    {
        if (_picked)
        {
            // This is where the piece's own position would be, since the pointer is offset from
            // it.
            Vector3 tempPos = pointerPosition + draggable.offset;

            // A piece returns to the scroller only when the caller allows it, its position lies
            // inside the scroll mask, and its group has at most one piece. Otherwise the piece
            // snaps to the grid.
            if (parentScroll && isOnScroller(tempPos) && _group.getGroupSize() <= 1)
            {
                this.putToScroller(false);
                SaveGameManager.UpdateAndSave();
            }
            else
            {
                // The nearest cell is taken from the piece's position, not from the pointer.
                int closestGridPositionId = PuzzleGrid.closestPointIndex(tempPos);
                _easedSnap.snapTo(new Vector2(PuzzleGrid.indexToX(closestGridPositionId), PuzzleGrid.indexToY(closestGridPositionId)));

                PuzzlePiece[] members = _group.getMemberPieces();
                foreach (PuzzlePiece child in members)
                {

                    if (child.getID() != this._id)
                    {
                        // Other members snap relative to this piece, but only those still flagged
                        // as picked.
                        child.releaseWhenParentAt(closestGridPositionId, this._id);
                    }

                    // Every member, this piece included, is reparented to the field container.
                    child.putToField(true);
                }

                _group.catchNeighbors(PuzzleGrid.indexToCoordinates(closestGridPositionId) - PuzzleGrid.indexToCoordinates(this._id));

                puzzle.zUpdate();
            }

            // Updates the filter button state whenever a border piece is released, whether it went
            // to the scroller or the field.
            if(isBorderPiece())
            {
                Puzzle.Instance.GetBtnFilter.ChangeStateButtonFilter();
            }

            _picked = false;
        }
    }

    private void releaseWhenParentAt(int gridPosition, int parent)
    {
        if (_picked)
        {
            this.releaseAfterParentUpdate(gridPosition, parent);
            _picked = false;
        }
    }

    /* 
    * Начинает анимацию установки куска пазла
    */
    public void easingStart(Vector2 from, Vector2 to, float duration, Vector2 target)
    {
        isTweenToSnapPosition = true;

        // Coordinates take the target immediately, so reads and saves during the tween already see
        // the destination.
        _coordinates = target;

        snapTarget = target;

        _tweenPosition.tweenFactor = 0;
        _tweenPosition.from = from;
        _tweenPosition.to = to;
        _tweenPosition.duration = duration;
        // SetOnFinished replaces earlier callbacks, so each snap has exactly one finish handler.
        _tweenPosition.SetOnFinished(new EventDelegate(snapToTargetTweenCallback));
        _tweenPosition.from = from * 0.99f;
        _tweenPosition.PlayForward();

    }


    /* 
    * Отправка запроса о вставке куска в пазл.
    * Вызовается по окончании анимации установки.
    */
    private void snapToTargetTweenCallback()
    {
        isTweenToSnapPosition = false;
        this.snapToTarget(snapTarget);
    }

    public void snapToTarget(Vector2 target)
    {
        this.setCoordinates(target);

        // Any group member whose position tween is still enabled counts as moving; depth update
        // and save wait for the last one.
        bool isTweening = false;

        foreach (PuzzlePiece item in _group.getMemberPieces())
        {
            if (item._tweenPosition.enabled)
            {
                isTweening = true;
                break;
            }
        }

        if (!isTweening)
        {
            puzzle.zUpdate();

            // No save is written once the puzzle reports it is finished.
            if (!puzzle.finished())
            {
                SaveGameManager.UpdateAndSave();
            }
        }
    }

    //попытка блокировки куска (нужно вызывать однократно при отпускании)
    private bool tryToLock()
    {
        // The piece is in place when the cell of its current coordinates is its own id. Locking
        // also requires the correct rotation, and it disables dragging.
        bool factIsRightPosition = (PuzzleGrid.coordinatesToIndex(_coordinates) == _id);

        if (factIsRightPosition && pieceRotation.IsRightRotation)
        {
            draggable.disableDrag();
            locked = true;
            return true;
        }

        return false;
    }

    public bool isBorderPiece()
    {
        // A piece is a border piece if it is in the first row, the last row, the first column or
        // the last column. On a 5 by 4 grid, id 16 is in the last row and true; id 7 is false.
        if (this._id < PuzzleGrid.X || this._id >= puzzle.getSize() - PuzzleGrid.X || this._id % PuzzleGrid.X == 0 || (this._id + 1) % PuzzleGrid.X == 0)
            return true;
        else
            return false;
    }

    /* 
    * Устанавливает соседние куски для себя
    */
    public void setNeighbors()
    {
        neighborsMap = PuzzleGrid.getNeighborsMap(this._id);
        // Combines the offsets with this piece's id through ArrayWizard.MassOperation using "+",
        // keeping the offsets in neighborsMap.
        _neighbors = ArrayWizard.MassOperation(neighborsMap, "+", this._id);
    }

    /* 
    * Удаляет ссылку на соседний кусок
    */
    public void removeNeighbor(int neightbor)
    {
        // Removing a neighbor shrinks NeighborsLeft by one when the id was present.
        _neighbors = ArrayWizard.Remove(_neighbors, neightbor);
    }

    /* 
    * Возвращает группу, к которой принадлежит кусок
    */
    public PiecesGroup getGroup()
    {
        return _group;
    }

    public int getGroupID()
    {
        return _group.getID();
    }

    public void setGroup(PiecesGroup group)
    {
        _group = group;
    }

    /*
    * Если isPickedByGroup = false, то группа кусков не вкладывается в новый контейнер,
    * потому что вызывается из метода pickUpAt - он вызывается на одном куске 
    * контейнер будет выбран при передаче в этом метод changeParent = true (вызовом putToContainer)
    */
    private void putToOverlay(bool changeParent)
    {
        if (changeParent)
        {
            this.getTransform().SetParent(puzzle.containerOverlay.transform, true);
            this.MarkParentAsChanged();
        }

        // The same settings as putToField; only the parent container differs.
        setFitModeToField();
        _sprite.UpdateShadow();
        draggable.PuttedToScroller(false);
        onField = true;
        isFiltered = false;
        draggable.enableDrag();
        draggable.UpdateDraggableRestrictions(UIDragDropItem.Restriction.None);
    }


    /* 
    * Размещает кусок на игровом поле
    */
    private void putToField(bool changeParent)
    {
        if (changeParent)
        {
            this.getTransform().SetParent(puzzle.containerField.transform, true);
            this.MarkParentAsChanged();
        }

        setFitModeToField();
        _sprite.UpdateShadow();
        draggable.PuttedToScroller(false);
        onField = true;
        isFiltered = false;
        draggable.enableDrag();
        draggable.UpdateDraggableRestrictions(UIDragDropItem.Restriction.None);
    }

    /* 
    * Убирает кусок в подготовительную область
    */
    private void putToScroller(bool changeParent)
    {
        // With the border filter on, a non-border piece goes to the filter and is always
        // reparented there, whatever changeParent says.
        if (puzzle.BorderFilterToggle.value && !isBorderPiece())
        {
            putToContainer(2, true);
        }
        else
        {

            // Only the stored coordinates change; the transform is not moved here, unlike
            // putToFilter.
            _coordinates = safePosition;

            if (changeParent)
            {
                this.getTransform().SetParent(puzzle.containerScroller.transform, true);
                this.MarkParentAsChanged();
            }

            setFitModeToScroller();
            _sprite.UpdateShadow();
            draggable.PuttedToScroller(true);
            onField = false;
            isFiltered = false;
            draggable.enableDrag();
            // Scroller pieces can be dragged only vertically.
            draggable.UpdateDraggableRestrictions(UIDragDropItem.Restriction.Vertical);
        }
    }

    /* 
    * Убирает кусок в область отфильтрованных кусков
    */
    private void putToFilter(bool changeParent)
    {
        if (changeParent)
        {
            this.getTransform().SetParent(puzzle.containerFilter.transform, true);
            this.MarkParentAsChanged();
        }

        draggable.PuttedToScroller(false);
        onField = false;
        isFiltered = true;
        draggable.disableDrag();
        // Unlike putToScroller, this goes through setCoordinates, so the transform also moves to
        // the cell for safePosition.
        this.setCoordinates(safePosition);
        draggable.UpdateDraggableRestrictions(UIDragDropItem.Restriction.None);
    }

    public void putToContainer(int container, bool changeParent)
    {
        // Codes 0 to 3 match the container values saved by PuzzlePieceState. Any other value does
        // nothing.
        switch (container)
        {
            case 0: { putToField(changeParent); break; }
            case 1: { putToScroller(changeParent); break; }
            case 2: { putToFilter(changeParent); break; }
            case 3: { putToOverlay(changeParent); break; }
        }
    }

    private bool isOnScroller(Vector2 position)
    {
        tempCorners = puzzle.scrollMask.worldCorners;

        // Bounds are inclusive and use the mask's world corners 0 and 2. The Vector3 from
        // releaseAt arrives with its z dropped.
        if (position.x >= tempCorners[0].x && position.x <= tempCorners[2].x &&
           position.y >= tempCorners[0].y && position.y <= tempCorners[2].y)
            return true;
        else
            return false;
    }

    public void Clean()
    {
        _sprite.Clean();
        // Destroys the GameObject at once, together with every component added in the constructor.
        UnityEngine.Object.DestroyImmediate(getGo());
    }

    public void PlayTweenAlpha()
    {
        _tweenAlpha.tweenFactor = 0;
        _tweenAlpha.PlayForward();
    }

    public void ChangeAplha(float alpha)
    {
        getGo().GetComponent<UIWidget>().alpha = alpha;
    }

    // Кастомная кривая для TweenAlpha
    private void CurveTweenAlpa()
    {
        Keyframe[] keyFrames = new Keyframe[3];

        // Alpha stays 0 up to curve time 0.35, then rises to 1 by 0.4.
        keyFrames[0].time = 0f;
        keyFrames[0].value = 0;
        keyFrames[1].time = 0.35f;
        keyFrames[1].value = 0;
        keyFrames[2].time = 0.4f;
        keyFrames[2].value = 1;

        _tweenAlpha.animationCurve.keys = keyFrames;
    }

    // Включает тень по окончании появления куска
    public void OnShadow()
    {
        _sprite.ShadowEnabled = true;
    }


    // Выключает тень куска
    public void OffShadow()
    {
        _sprite.ShadowEnabled = false;
    }

    // Метод запускает анимаию на сработку подсказки
    public void DoFlash()
    {
        _sprite.DoFlash();
    }
}
