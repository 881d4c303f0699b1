// Stand-in for NGUI's EventDelegate: a callback kept in a list and run by Execute.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }

	public bool Execute()
	{
		if (mCallback == null) return false;
		mCallback();
		return true;
	}

	/// Two delegates are the same when they call the same method on the same object.
	public override bool Equals(object obj)
	{
		EventDelegate d = obj as EventDelegate;
		return d != null && (ReferenceEquals(this, d) || (mCallback != null && mCallback == d.mCallback));
	}

	public override int GetHashCode() { return mCallback != null ? mCallback.GetHashCode() : 0; }

	/// Runs every delegate of the list, in order; one that a callback removes is not run.
	static public void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
			if (del != null && list.Contains(del)) del.Execute();
	}

	static public void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null) return;
		list.Clear();
		list.Add(del);
	}

	static public void Add(List<EventDelegate> list, EventDelegate del)
	{
		if (list != null && del != null && !list.Contains(del)) list.Add(del);
	}
}
