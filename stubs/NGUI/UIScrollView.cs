// Stand-in for NGUI's UIScrollView, UIDragScrollView and UICenterOnChild: a drag moves the scroll
// view (and so its content) along its axis, the release leaves momentum that decays each frame,
// and a centring spring brings a chosen child to the middle of the view. No clipping panel.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }
	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public float momentumAmount = 35f;
	public float dampenStrength = 9f;
	public OnDragNotification onDragFinished;
	public OnDragNotification onStoppedMoving;

	public Vector3 currentMomentum = Vector3.zero;

	bool mPressed = false;
	bool mDragStarted = false;
	bool mMoving = false;
	bool mStartSet = false;
	Vector3 mStartPos;
	bool mSpring = false;
	Vector3 mSpringTarget;
	float mSpringStrength;
	OnDragNotification mSpringFinished;

	public bool isDragging { get { return mPressed && mDragStarted; } }

	/// The scroll view's first local position: the content's resting place and, in the parent's space, the view's centre.
	public Vector3 startPosition
	{
		get
		{
			if (!mStartSet) { mStartSet = true; mStartPos = transform.localPosition; }
			return mStartPos;
		}
	}

	/// The middle of the view in world space.
	public Vector3 viewCenter
	{
		get { Transform p = transform.parent; return p != null ? p.TransformPoint(startPosition) : startPosition; }
	}

	protected virtual void Start() { Vector3 s = startPosition; }

	public void Press(bool pressed)
	{
		if (pressed)
		{
			mPressed = true;
			mDragStarted = false;
			mSpring = false;
			currentMomentum = Vector3.zero;
		}
		else if (mPressed)
		{
			mPressed = false;
			if (mDragStarted)
			{
				mDragStarted = false;
				if (onDragFinished != null) onDragFinished();
			}
		}
	}

	/// Moves by the drag (screen pixels) along the allowed axis; the momentum follows the latest moves.
	public void Drag(Vector2 delta)
	{
		if (!mPressed) return;
		mDragStarted = true;
		Vector3 offset = Restrict((Vector3)delta * UIRoot.GetPixelSizeAdjustment(gameObject));
		MoveRelative(offset);
		currentMomentum = Vector3.Lerp(currentMomentum, offset * (momentumAmount / 35f), 0.67f);
	}

	Vector3 Restrict(Vector3 v)
	{
		if (movement == Movement.Horizontal) v.y = 0f;
		else if (movement == Movement.Vertical) v.x = 0f;
		v.z = 0f;
		return v;
	}

	public void MoveRelative(Vector3 relative)
	{
		Vector3 s = startPosition;
		transform.localPosition += relative;
		mMoving = true;
	}

	/// Puts the content back where it started and stops any movement.
	public void ResetPosition()
	{
		mSpring = false;
		currentMomentum = Vector3.zero;
		transform.localPosition = startPosition;
	}

	/// There is no clipping panel, so there are no bounds to pull the content back into.
	public bool RestrictWithinBounds(bool instant) { return false; }

	/// Eases the scroll view to a local position (strength: share of the distance covered per second, roughly).
	public void SpringTo(Vector3 localPos, float strength, OnDragNotification finished)
	{
		currentMomentum = Vector3.zero;
		mSpring = true;
		mSpringTarget = localPos;
		mSpringStrength = strength;
		mSpringFinished = finished;
		mMoving = true;
	}

	protected virtual void Update()
	{
		float dt = Time.deltaTime;
		Transform t = transform;
		if (mSpring)
		{
			Vector3 pos = t.localPosition;
			pos = Vector3.Lerp(pos, mSpringTarget, 1f - Mathf.Exp(-mSpringStrength * dt));
			if ((pos - mSpringTarget).magnitude < 0.01f) pos = mSpringTarget;
			t.localPosition = pos;
			if (pos == mSpringTarget)
			{
				mSpring = false;
				OnDragNotification fin = mSpringFinished;
				mSpringFinished = null;
				if (fin != null) fin();
			}
			else return;
		}
		if (mPressed) return;
		if (currentMomentum.magnitude > 0.01f)
		{
			t.localPosition += currentMomentum * (dt * 30f);
			currentMomentum *= Mathf.Exp(-dampenStrength * dt);
			return;
		}
		currentMomentum = Vector3.zero;
		if (mMoving)
		{
			mMoving = false;
			if (onStoppedMoving != null) onStoppedMoving();
		}
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	bool mPressed = false;

	protected virtual void Start()
	{
		if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
	}

	void OnPress(bool pressed)
	{
		if (scrollView == null || !enabled || !gameObject.activeInHierarchy) return;
		mPressed = pressed;
		scrollView.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (scrollView != null && enabled && gameObject.activeInHierarchy) scrollView.Drag(delta);
	}

	/// A press that started here is released when the drag is taken away (e.g. an item picked up).
	protected virtual void OnDisable()
	{
		if (mPressed && scrollView != null) scrollView.Press(false);
		mPressed = false;
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public float springStrength = 8f;
	public UIScrollView.OnDragNotification onFinished;
	public OnCenterCallback onCenter;

	UIScrollView mScrollView;
	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	UIScrollView scrollView
	{
		get
		{
			if (mScrollView == null)
			{
				mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
				if (mScrollView != null) mScrollView.onDragFinished += OnDragFinished;
			}
			return mScrollView;
		}
	}

	protected virtual void Start() { UIScrollView sv = scrollView; }

	protected virtual void OnDestroy()
	{
		if (mScrollView != null) mScrollView.onDragFinished -= OnDragFinished;
	}

	void OnDragFinished() { if (enabled) Recenter(); }

	/// Centres the active child nearest to the middle of the view.
	public void Recenter()
	{
		UIScrollView sv = scrollView;
		if (sv == null) return;
		Vector3 center = sv.viewCenter;
		Transform best = null;
		float min = float.MaxValue;
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform c = t.GetChild(i);
			if (!c.gameObject.activeInHierarchy) continue;
			float d = (c.position - center).sqrMagnitude;
			if (d < min) { min = d; best = c; }
		}
		if (best != null) CenterOn(best);
	}

	/// Springs the scroll view so the target sits at the middle of the view; onFinished runs when it gets there.
	public void CenterOn(Transform target)
	{
		UIScrollView sv = scrollView;
		if (sv == null || target == null) return;
		Transform st = sv.transform;
		Transform parent = st.parent;
		Vector3 targetPos = parent != null ? parent.InverseTransformPoint(target.position) : target.position;
		Vector3 offset = targetPos - sv.startPosition;
		if (sv.movement == UIScrollView.Movement.Horizontal) offset.y = 0f;
		else if (sv.movement == UIScrollView.Movement.Vertical) offset.x = 0f;
		offset.z = 0f;
		mCenteredObject = target.gameObject;
		sv.SpringTo(st.localPosition - offset, springStrength, onFinished);
		if (onCenter != null) onCenter(mCenteredObject);
	}
}
