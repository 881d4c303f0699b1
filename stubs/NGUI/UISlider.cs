// Stand-in for NGUI's UIProgressBar and UISlider: a 0..1 value, optionally snapped to steps, that
// runs onChange when it changes; dragging the slider moves the value by the drag over its width.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public delegate void OnDragFinished();

	static public UIProgressBar current;

	public Transform thumb;
	public int numberOfSteps = 0;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public OnDragFinished onDragFinished;

	[SerializeField] protected float mValue = 1f;

	public float value
	{
		get
		{
			if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return mValue;
		}
		set
		{
			float before = this.value;
			mValue = Mathf.Clamp01(value);
			if (before == this.value || current != null) return;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = null; }
		}
	}
}

public class UISlider : UIProgressBar
{
	protected virtual void OnDrag(Vector2 delta)
	{
		if (!enabled) return;
		UIWidget w = GetComponent<UIWidget>();
		float size = w != null && w.width > 0 ? w.width : 100f;
		value = mValue + delta.x * UIRoot.GetPixelSizeAdjustment(gameObject) / size;
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (!isPressed && enabled && onDragFinished != null) onDragFinished();
	}
}
