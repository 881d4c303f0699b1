/*
 * Lets a puzzle piece be dragged with the pointer, built on NGUI's UIDragDropItem. A press is
 * ignored while disabled, and a drag begins only when the gesture fits the restriction. Drag-drop
 * start hands the pointer to the PuzzlePiece's pickUpAt, and each drag event goes to its moveTo;
 * dragTo then places this transform at pointer plus offset and flags the piece as moved. On
 * release the piece learns whether it landed in the container scroller, and PuttedToScroller
 * resizes the collider to suit. Restriction updates that come before Start are held and applied
 * shortly after.
 */
using UnityEngine;
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(UIDragScrollView))]
[RequireComponent(typeof(UIButtonColor))]
public class Draggable : UIDragDropItem
{
    private const float zMin = -1f;
    private const float zMax = -0.5f;
    public PuzzleStack puzzleStack;
    public PuzzlePiece puzzlePiece;
    private static UIWidget[] siblings = new UIWidget[0];
    public Vector3 offset;

    private Vector3 originalPosition;
    private BoxCollider _collider;
    private UIWidget _widjet;
    private UIButtonColor _button;
    private UIDragDropItem dragPiece;
    private BoxColliderHider colliderHider;
    private bool _picked, _dragged;
    private Vector3 _dragStart;
    private bool _disabled;
    private Vector3 curPosition;
    private Vector3 pointerPosition;
    private Transform oldParent;

    private float _dragTreshold = 0.15f;
    private Vector3 tempPointerPosition = Vector3.one;

    /// <summary>
    /// Whether the draggable piece has been disabled or not.
    /// </summary>
    /// <value><c>true</c> if this instance is disabled; otherwise, <c>false</c>.</value>
    public bool isDisabled
    {
        get { return _disabled; }
    }
    private bool isColliderInit = false;
    /// <summary>
    /// Only the first PuttedToScroller call waits this long; after that, resizes are queued with
    /// zero delay.
    /// </summary>
    private float colliderInvokeTime = 0.01f;

    public void Init(PuzzlePiece puzzlePiece)
    {
        this.puzzlePiece = puzzlePiece;
    }

    protected override void Awake()
    {
        _collider = gameObject.GetComponent<BoxCollider>();
        _widjet = gameObject.GetComponent<UIWidget>();
        // Components are cached before base.Awake runs.
        base.Awake();
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();

        _button = gameObject.GetComponent<UIButtonColor>();
        _button.tweenTarget = gameObject;
        // Zero duration makes the press tint change instantly, with no fade.
        _button.duration = 0;
        _button.defaultColor = Color.white;

        dragPiece = gameObject.GetComponent<UIDragDropItem>();
        // Vertical by default; OnDragStart checks this to tell a piece drag from a horizontal
        // scroller swipe.
        dragPiece.restriction = UIDragDropItem.Restriction.Vertical;
        dragPiece.interactable = true;
        siblings = ArrayWizard.Add(siblings, _widjet);
        colliderHider = gameObject.AddComponent<BoxColliderHider>();
    }

    /// <summary>
    /// Clears the siblings.
    /// </summary>
    public static void clearSiblings()
    {
        siblings = new UIWidget[0];
    }

    /// <summary>
    /// Moves the draggable object to the specificied pointer position.
    /// </summary>
    /// <param name="pointerPosition">Pointe position.</param>
    public void dragTo(ref Vector3 pointerPosition)
    {
        // The offset keeps the grab point under the pointer, so the piece does not jump to center
        // on it.
        curPosition = pointerPosition + offset;
        mTrans.position = curPosition;

        if (!puzzlePiece.moved)
        {
            // mark as moved if it's the first movement since pick up    
            if ((curPosition - originalPosition).magnitude > 0.1f)
            {
                puzzlePiece.moved = true;
            }
        }
    }

    #region Unity Messaging functions
    protected override void OnPress(bool isPressed) {
        // Skipping base.OnPress means a disabled piece never starts a drag.
        if (_disabled)
        {
            return;
        }
        base.OnPress(isPressed);
    }

    /**
	 * Called sometimes when the user is touching the screen in the Draggable area.
	 */

    protected override void OnDrag(Vector2 delta)
    {
        if (!base.interactable)
        {
            return;
        }
        // Only the touch that started this drag may move it; other fingers are ignored.
        if (!mDragging || !enabled || mTouch != UICamera.currentTouch)
        {
            return;
        }

        if (!_disabled && _picked)
        {
            pointerPosition = getPointerPosition();            
            // The piece chooses how to move; PiecesGroup.dragTo, for one, calls dragTo on each
            // member's Draggable.
            puzzlePiece.moveTo(ref pointerPosition);
        }
    }

    protected override void OnDragStart()
    {
        if (!base.interactable)
        {
            return;
        }
        if (!enabled || mTouch != UICamera.currentTouch)
        {
            return;
        }
        if (restriction != Restriction.None)
        {
            if (restriction == Restriction.Horizontal)
            {
                Vector2 totalDelta = mTouch.totalDelta;
                // Horizontal: the drag is refused when |x| is under half of |y|; delta (3, 10)
                // gives 3 < 5, so no drag.
                if (Mathf.Abs(totalDelta.x) < Mathf.Abs(totalDelta.y * 0.5f))
                {
                    return;
                }
            }
            else if (restriction == Restriction.Vertical)
            {
                Vector2 totalDelta = mTouch.totalDelta;
                // Vertical: the drag is refused when half of |x| exceeds |y|; delta (10, 3) gives
                // 5 > 3, so the gesture is left to the scroll view.
                if (Mathf.Abs(totalDelta.x * 0.5f) > Mathf.Abs(totalDelta.y))
                {
                    return;
                }
            }
            else if (restriction == Restriction.PressAndHold)
            {
                // Press-and-hold never begins from a drag motion.
                return;
            }
        }
        StartDragging();
    }

    // Start dragging instead of drag dropping the Draggable object.
    protected override void OnDragDropStart()
    {
        if (_disabled)
        {
            return;
        }
        base.OnDragDropStart();

        // pickUpAt runs before originalPosition is read, so the move check in dragTo measures from
        // the position after pick-up.
        puzzlePiece.pickUpAt(getPointerPosition());
        originalPosition = mTrans.position;
        puzzlePiece.moved = false;
        _picked = true;
    }

    protected override void OnDragDropRelease(GameObject surface)
    {
        // Saved before base release can change mParent.
        oldParent = mParent;
        base.OnDragDropRelease(surface);
        // The flag tells whether base release parented the piece under the container scroller.
        puzzlePiece.releaseAt(getPointerPosition(), mParent == Puzzle.Instance.containerScroller);
        
        UpdateScrollView();
        _dragged = false;
        _picked = false;
        // Press and touch state are cleared so the next press starts fresh.
        mPressed = false;
        mTouch = null;
    }

    public void UpdateScrollView() {
        if (mDragScrollView != null) {
            // Binds to the scroll view above the new parent, or to null if there is none.
            mDragScrollView.scrollView = GetComponentInParent<UIScrollView>();
        }
    }
    #endregion


    // Returns the current pointer position on the screen in 3D space coordinates.

    private Vector3 getPointerPosition()
    {
        // Z stays 1, the depth used by ScreenToWorldPoint.
        tempPointerPosition.x = Input.mousePosition.x;
        tempPointerPosition.y = Input.mousePosition.y;
        return ServiceLocator.sharedInstance.mainCamera.ScreenToWorldPoint(tempPointerPosition);
    }

    public void PuttedToScroller(bool isOnScroller) {
        // Auto-resize is off on the scroller because the collider is then sized by hand to the
        // grid cell.
        _widjet.autoResizeBoxCollider = !isOnScroller;
        if (isOnScroller) {
            Invoke("ResizeColliderToScrollerSize", colliderInvokeTime);
        } else {
            Invoke("ResizeCollider", colliderInvokeTime);
        }
        if (!isColliderInit)
        {
            isColliderInit = true;
            colliderInvokeTime = 0;
        }
    }

    private void ResizeColliderToScrollerSize() {
        // A square of one cell width; the Vector2 becomes a Vector3 with z = 0.
        _collider.size = Vector2.one * Puzzle.Instance.scrollerGrid.cellWidth;
    }

    private void ResizeCollider()
    {
        _widjet.ResizeCollider();
    }



    public void disableDrag()
    {
        _disabled = true;
    }

    public void enableDrag()
    {
        _disabled = false;
    }

    public bool IsPicked()
    {
        return _picked;
    }
    private UIDragDropItem.Restriction delayedRestriction;

    public void UpdateDraggableRestrictions(UIDragDropItem.Restriction restriction)
    {        
        // dragPiece is set in Start, so a call made earlier stores the value and applies it 0.01 s
        // later.
        if (dragPiece != null) {
            dragPiece.restriction = restriction;
        } else {
            delayedRestriction = restriction;            
            Invoke("DelayedUpdate", 0.01f);
        }
    }

    private void DelayedUpdate() {
        dragPiece.restriction = delayedRestriction;
    }

    private void OnDestroy() {
        // Stops a pending delayed restriction from running after destruction.
        CancelInvoke("DelayedUpdate");
    }
}
