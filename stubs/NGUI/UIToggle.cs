// Stand-in for NGUI's UIToggle: a checkbox or, with a group number, one option of a radio group;
// a click flips it and a change runs onChange with UIToggle.current set.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	static public List<UIToggle> list = new List<UIToggle>();
	static public UIToggle current;

	public int group = 0;
	public bool startsActive = false;
	public bool optionCanBeNone = false;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive = true;
	bool mStarted = false;

	/// Before Start the value only sets startsActive; in a group an option is switched off only by another one.
	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value || optionCanBeNone) Set(value);
		}
	}

	protected virtual void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	protected virtual void OnDisable() { list.Remove(this); }

	protected virtual void Start()
	{
		if (mStarted) return;
		mIsActive = !startsActive;
		mStarted = true;
		Set(startsActive);
	}

	protected virtual void OnClick()
	{
		if (!enabled) return;
		Collider col = GetComponent<Collider>();
		if (col != null && !col.enabled) return;
		value = !value;
	}

	public void Set(bool state)
	{
		if (!mStarted)
		{
			mIsActive = state;
			startsActive = state;
			return;
		}
		if (mIsActive == state) return;
		if (group != 0 && state)
		{
			foreach (UIToggle t in list.ToArray())
				if (t != this && t != null && t.group == group) t.Set(false);
		}
		mIsActive = state;
		UIToggle prev = current;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = prev; }
	}
}
