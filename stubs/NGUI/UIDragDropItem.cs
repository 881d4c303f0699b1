// Stand-in for NGUI's UIDragDropItem and UIDragDropContainer: an item that a press and drag pick
// up, move with the touch and release; while it is dragged its scroll view and button are left
// alone. Released over a container, it goes under the container's reparent target.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
	public enum Restriction { None, Horizontal, Vertical, PressAndHold }

	public Restriction restriction = Restriction.None;
	public float pressAndHoldDelay = 1f;
	public bool interactable = true;

	protected Transform mTrans;
	protected Transform mParent;
	protected Collider mCollider;
	protected UIButton mButton;
	protected UIDragScrollView mDragScrollView;
	protected UIGrid mGrid;
	protected UITable mTable;
	protected UICamera.MouseOrTouch mTouch;
	protected bool mPressed = false;
	protected bool mDragging = false;
	protected float mPressTime = 0f;

	protected virtual void Awake()
	{
		mTrans = transform;
		mCollider = GetComponent<Collider>();
	}

	protected virtual void Start()
	{
		mButton = GetComponent<UIButton>();
		mDragScrollView = GetComponent<UIDragScrollView>();
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (!interactable) return;
		if (isPressed)
		{
			if (!mPressed)
			{
				mTouch = UICamera.currentTouch;
				mPressTime = Time.time;
				mPressed = true;
			}
		}
		else if (mPressed && mTouch == UICamera.currentTouch)
		{
			mPressed = false;
			mTouch = null;
		}
	}

	/// With the press-and-hold restriction, holding long enough without moving starts the drag.
	protected virtual void Update()
	{
		if (restriction == Restriction.PressAndHold && mPressed && !mDragging && Time.time - mPressTime >= pressAndHoldDelay)
			StartDragging();
	}

	/// A drag across the restricted direction is left to the scroll view.
	protected virtual void OnDragStart()
	{
		if (!interactable || !enabled || mTouch != UICamera.currentTouch) return;
		Vector2 d = mTouch != null ? mTouch.totalDelta : Vector2.zero;
		if (restriction == Restriction.Horizontal && Mathf.Abs(d.x) < Mathf.Abs(d.y)) return;
		if (restriction == Restriction.Vertical && Mathf.Abs(d.x) > Mathf.Abs(d.y)) return;
		if (restriction == Restriction.PressAndHold) return;
		StartDragging();
	}

	public virtual void StartDragging()
	{
		if (!interactable || mDragging) return;
		mDragging = true;
		if (mTouch != null) mTouch.dragged = gameObject;
		OnDragDropStart();
	}

	protected virtual void OnDrag(Vector2 delta)
	{
		if (!interactable || !mDragging || !enabled || mTouch != UICamera.currentTouch) return;
		OnDragDropMove(delta * UIRoot.GetPixelSizeAdjustment(gameObject));
	}

	protected virtual void OnDragEnd()
	{
		if (!interactable || !enabled || mTouch != UICamera.currentTouch) return;
		StopDragging(UICamera.hoveredObject);
	}

	public void StopDragging(GameObject go)
	{
		if (!mDragging) return;
		mDragging = false;
		OnDragDropRelease(go);
	}

	/// The item leaves the scroll view's and button's control and remembers where it came from.
	protected virtual void OnDragDropStart()
	{
		if (mDragScrollView != null) mDragScrollView.enabled = false;
		if (mButton != null) mButton.isEnabled = false;
		mParent = mTrans.parent;
		mGrid = mParent != null ? mParent.GetComponent<UIGrid>() : null;
		mTable = mParent != null ? mParent.GetComponent<UITable>() : null;
		NGUITools.MarkParentAsChanged(gameObject);
	}

	/// Moves the item by the drag (virtual pixels) in its parent's space.
	protected virtual void OnDragDropMove(Vector2 delta)
	{
		mTrans.localPosition += (Vector3)delta;
	}

	/// Under the container on the surface (or above it), else back under the parent it was taken from;
	/// that parent is now its own, and its layout is redone.
	protected virtual void OnDragDropRelease(GameObject surface)
	{
		UIDragDropContainer container = surface != null ? NGUITools.FindInParents<UIDragDropContainer>(surface) : null;
		if (container != null)
		{
			mTrans.parent = container.reparentTarget != null ? container.reparentTarget : container.transform;
			Vector3 pos = mTrans.localPosition;
			pos.z = 0f;
			mTrans.localPosition = pos;
		}
		else if (mTrans.parent != mParent) mTrans.parent = mParent;
		mParent = mTrans.parent;
		mGrid = mParent != null ? mParent.GetComponent<UIGrid>() : null;
		mTable = mParent != null ? mParent.GetComponent<UITable>() : null;
		if (mButton != null) mButton.isEnabled = true;
		if (mDragScrollView != null) mDragScrollView.enabled = true;
		if (mGrid != null) mGrid.repositionNow = true;
		if (mTable != null) mTable.repositionNow = true;
		NGUITools.MarkParentAsChanged(gameObject);
		OnDragDropEnd();
	}

	protected virtual void OnDragDropEnd() { }
}

/// A surface that takes dropped items: under reparentTarget, or under the container itself if none.
public class UIDragDropContainer : MonoBehaviour
{
	public Transform reparentTarget;
}
