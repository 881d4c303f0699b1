// Stand-in for NGUI's UIButtonColor and UIButton: a pressable button that tints its target widget
// per state, swaps its sprites and runs its onClick list when clicked.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;
	/// <summary>
	/// NGUI tweens the colour over this many seconds; this stub never reads it, so every change
	/// lands at once.
	/// </summary>
	public float duration = 0.2f;

	protected State mState = State.Normal;
	protected UIWidget mWidget;
	protected Color mDefaultColor = Color.white;
	protected bool mInitDone = false;

	public Color defaultColor
	{
		get { if (!mInitDone) OnInit(); return mDefaultColor; }
		set { if (!mInitDone) OnInit(); mDefaultColor = value; if (mState == State.Normal) ApplyColor(value); }
	}

	public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

	protected virtual void Awake() { if (!mInitDone) OnInit(); }

	protected virtual void OnInit()
	{
		mInitDone = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		// Only a widget's colour is picked up; NGUI also falls back to a renderer's material
		// colour or a light's.
		mWidget = tweenTarget.GetComponent<UIWidget>();
		if (mWidget != null) mDefaultColor = mWidget.color;
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (!isEnabled) return;
		// On release NGUI goes back to Hover while a mouse still rests on the button; here it
		// always returns to Normal.
		SetState(isPressed ? State.Pressed : State.Normal, false);
	}

	/// Tints the target for the state at once (no tweening here); the widget keeps its alpha.
	public virtual void SetState(State state, bool instant)
	{
		if (!mInitDone) OnInit();
		mState = state;
		switch (state)
		{
			case State.Hover: ApplyColor(hover); break;
			case State.Pressed: ApplyColor(pressed); break;
			case State.Disabled: ApplyColor(disabledColor); break;
			default: ApplyColor(mDefaultColor); break;
		}
	}

	void ApplyColor(Color c)
	{
		if (tweenTarget == null) return;
		if (mWidget == null || mWidget.gameObject != tweenTarget) mWidget = tweenTarget.GetComponent<UIWidget>();
		if (mWidget == null) return;
		c.a = mWidget.color.a;
		mWidget.color = c;
	}
}

public class UIButton : UIButtonColor
{
	static public UIButton current;

	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
	public Sprite hoverSprite2D;
	public Sprite pressedSprite2D;
	public Sprite disabledSprite2D;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	string mNormalSprite;
	Sprite mNormalSprite2D;
	UISprite mSprite;
	UI2DSprite mSprite2D;

	/// Enabled when the component is and its collider (if any) accepts touches; setting it switches the collider.
	public override bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			// Only a 3D collider is looked at; NGUI also checks a Collider2D.
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	public Sprite normalSprite2D
	{
		get { if (!mInitDone) OnInit(); return mNormalSprite2D; }
		set { if (!mInitDone) OnInit(); mNormalSprite2D = value; if (mState == State.Normal) SetSprite(value); }
	}

	protected override void OnInit()
	{
		base.OnInit();
		mSprite = tweenTarget.GetComponent<UISprite>();
		mSprite2D = tweenTarget.GetComponent<UI2DSprite>();
		if (mSprite != null) mNormalSprite = mSprite.spriteName;
		if (mSprite2D != null) mNormalSprite2D = mSprite2D.sprite2D;
	}

	protected virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		switch (state)
		{
			case State.Hover: SetSprite(hoverSprite); SetSprite(hoverSprite2D); break;
			case State.Pressed: SetSprite(pressedSprite); SetSprite(pressedSprite2D); break;
			case State.Disabled: SetSprite(disabledSprite); SetSprite(disabledSprite2D); break;
			default: SetSprite(mNormalSprite); SetSprite(mNormalSprite2D); break;
		}
	}

	void SetSprite(string sp)
	{
		if (mSprite != null && !string.IsNullOrEmpty(sp)) mSprite.spriteName = sp;
	}

	void SetSprite(Sprite sp)
	{
		if (mSprite2D != null && sp != null) mSprite2D.sprite2D = sp;
	}
}
