// Stand-in for NGUI's UIRect and UIWidget: a rectangle with size, pivot, depth, color/alpha and
// anchors to other rectangles; no rendering.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public class AnchorPoint
	{
		public Transform target;
		public float relative = 0f;
		public int absolute = 0;
		[System.NonSerialized] public UIRect rect;

		public AnchorPoint(float relative) { this.relative = relative; }

		public void Set(float relative, float absolute)
		{
			this.relative = relative;
			this.absolute = Mathf.FloorToInt(absolute + 0.5f);
		}

		public void Set(Transform target, float relative, float absolute)
		{
			this.target = target;
			Set(relative, absolute);
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	GameObject mGo;
	Transform mTrans;

	public GameObject cachedGameObject { get { if (mGo == null) mGo = gameObject; return mGo; } }
	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	public abstract float alpha { get; set; }
	public abstract Vector3[] worldCorners { get; }

	public bool isAnchored
	{
		get { return leftAnchor.target != null || rightAnchor.target != null || topAnchor.target != null || bottomAnchor.target != null; }
	}

	/// Fills the target: every side follows the same side of t.
	public void SetAnchor(Transform t)
	{
		leftAnchor.Set(t, 0f, 0f);
		rightAnchor.Set(t, 1f, 0f);
		bottomAnchor.Set(t, 0f, 0f);
		topAnchor.Set(t, 1f, 0f);
		ResetAndUpdateAnchors();
	}

	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		Transform t = go != null ? go.transform : null;
		leftAnchor.Set(t, 0f, left);
		rightAnchor.Set(t, 1f, right);
		bottomAnchor.Set(t, 0f, bottom);
		topAnchor.Set(t, 1f, top);
		ResetAndUpdateAnchors();
	}

	public void ResetAnchors()
	{
		foreach (AnchorPoint a in new[] { leftAnchor, rightAnchor, bottomAnchor, topAnchor })
			a.rect = a.target != null ? a.target.GetComponent<UIRect>() : null;
	}

	public void UpdateAnchors() { if (isAnchored) OnAnchor(); }

	public void ResetAndUpdateAnchors() { ResetAnchors(); UpdateAnchors(); }

	protected abstract void OnAnchor();

	/// The anchor's edge position, in the space of this rectangle's parent: x for a left/right anchor, y for bottom/top.
	protected float GetAnchorEdge(AnchorPoint a, bool horizontal)
	{
		Vector3[] corners;
		UIRect r = a.rect != null ? a.rect : a.target.GetComponent<UIRect>();
		UIRoot root = a.target.GetComponent<UIRoot>();
		if (r != null) corners = r.worldCorners;
		else if (root != null)
		{
			float h = root.activeHeight;
			float w = Screen.height > 0 ? h * Screen.width / Screen.height : h;
			Transform rt = root.transform;
			corners = new Vector3[] { rt.TransformPoint(new Vector3(-w / 2, -h / 2)), rt.TransformPoint(new Vector3(-w / 2, h / 2)),
				rt.TransformPoint(new Vector3(w / 2, h / 2)), rt.TransformPoint(new Vector3(w / 2, -h / 2)) };
		}
		else
		{
			Vector3 p = a.target.position;
			corners = new Vector3[] { p, p, p, p };
		}
		Transform parent = cachedTransform.parent;
		Vector3 min = parent != null ? parent.InverseTransformPoint(corners[0]) : corners[0];
		Vector3 max = parent != null ? parent.InverseTransformPoint(corners[2]) : corners[2];
		return horizontal ? Mathf.Lerp(min.x, max.x, a.relative) + a.absolute : Mathf.Lerp(min.y, max.y, a.relative) + a.absolute;
	}
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }
	public delegate void OnRenderCallback(Material mat);

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public bool autoResizeBoxCollider = false;
	public OnRenderCallback mOnRender;

	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;
	AspectRatioSource mKeepAspect = AspectRatioSource.Free;
	float mAspect = 1f;

	public override float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public int width
	{
		get { return mWidth; }
		set
		{
			// This stub stores any width as given, even zero or negative, while NGUI's UIWidget
			// raises a width below its minimum width to that minimum.
			mWidth = value;
			if (mKeepAspect == AspectRatioSource.BasedOnWidth) mHeight = Mathf.RoundToInt(mWidth / mAspect);
			OnSizeChanged();
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			mHeight = value;
			if (mKeepAspect == AspectRatioSource.BasedOnHeight) mWidth = Mathf.RoundToInt(mHeight * mAspect);
			OnSizeChanged();
		}
	}

	public AspectRatioSource keepAspectRatio
	{
		get { return mKeepAspect; }
		set
		{
			if (value != AspectRatioSource.Free && mKeepAspect == AspectRatioSource.Free && mHeight != 0) mAspect = mWidth / (float)mHeight;
			mKeepAspect = value;
		}
	}

	public float aspectRatio
	{
		get { return mKeepAspect == AspectRatioSource.Free ? (mHeight != 0 ? mWidth / (float)mHeight : 0f) : mAspect; }
		set { mAspect = value; }
	}

	public void SetDimensions(int w, int h)
	{
		mWidth = w;
		mHeight = h;
		OnSizeChanged();
	}

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	/// (0,0) is the bottom-left corner, (1,1) the top-right one.
	public Vector2 pivotOffset { get { return GetPivotOffset(pivot); } }

	static public Vector2 GetPivotOffset(Pivot pv)
	{
		Vector2 v = Vector2.zero;
		if (pv == Pivot.Top || pv == Pivot.Center || pv == Pivot.Bottom) v.x = 0.5f;
		else if (pv == Pivot.TopRight || pv == Pivot.Right || pv == Pivot.BottomRight) v.x = 1f;
		if (pv == Pivot.Left || pv == Pivot.Center || pv == Pivot.Right) v.y = 0.5f;
		else if (pv == Pivot.TopLeft || pv == Pivot.Top || pv == Pivot.TopRight) v.y = 1f;
		return v;
	}

	/// Bottom-left, top-left, top-right, bottom-right, in the widget's own space.
	public Vector3[] localCorners
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * mWidth, y0 = -po.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
			return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}

	public override Vector3[] worldCorners
	{
		get
		{
			Vector3[] c = localCorners;
			Transform t = cachedTransform;
			for (int i = 0; i < 4; ++i) c[i] = t.TransformPoint(c[i]);
			return c;
		}
	}

	void OnSizeChanged()
	{
		if (autoResizeBoxCollider) ResizeCollider();
	}

	/// Makes the box collider cover the widget's rectangle.
	public void ResizeCollider()
	{
		// Only a 3D BoxCollider is fitted in this stub; NGUI also fits a BoxCollider2D on the
		// widget.
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null) return;
		Vector3[] c = localCorners;
		box.center = (c[0] + c[2]) * 0.5f;
		box.size = new Vector3(mWidth, mHeight, 0f);
	}

	protected virtual void Start()
	{
		if (isAnchored) ResetAndUpdateAnchors();
		if (autoResizeBoxCollider) ResizeCollider();
	}

	public virtual void Update() { UpdateAnchors(); }

	/// Places the sides that have a target on the target's edges; a side without one keeps the size.
	protected override void OnAnchor()
	{
		Transform t = cachedTransform;
		Vector2 po = pivotOffset;
		Vector3 pos = t.localPosition;
		float left = pos.x - po.x * mWidth, right = left + mWidth;
		float bottom = pos.y - po.y * mHeight, top = bottom + mHeight;

		if (leftAnchor.target != null) left = GetAnchorEdge(leftAnchor, true);
		if (rightAnchor.target != null) right = GetAnchorEdge(rightAnchor, true);
		else if (leftAnchor.target != null) right = left + mWidth;
		if (leftAnchor.target == null && rightAnchor.target != null) left = right - mWidth;

		if (bottomAnchor.target != null) bottom = GetAnchorEdge(bottomAnchor, false);
		if (topAnchor.target != null) top = GetAnchorEdge(topAnchor, false);
		else if (bottomAnchor.target != null) top = bottom + mHeight;
		if (bottomAnchor.target == null && topAnchor.target != null) bottom = top - mHeight;

		int w = Mathf.RoundToInt(right - left), h = Mathf.RoundToInt(top - bottom);
		if (w != mWidth) width = w;
		if (h != mHeight) height = h;
		t.localPosition = new Vector3(left + po.x * mWidth, bottom + po.y * mHeight, pos.z);
	}
}
