// Stand-in for NGUI's UICamera and UIEventListener: the host names the object that a click or a
// drag lands on (UICamera.Click / UICamera.Drag) and the events are sent to it as messages
// (OnPress, OnClick, OnDragStart, OnDrag, OnDragEnd, OnDrop) and to the static delegates. No
// physics: the object under a drag's release point is the one whose box collider holds it on screen.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 lastPos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public GameObject pressed;
		public GameObject current;
		public GameObject dragged;
		public bool dragStarted;
	}

	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	static public VoidDelegate onClick;
	static public BoolDelegate onPress;

	/// The touch being processed while an event is sent; null between events.
	static public MouseOrTouch currentTouch;
	/// The object under the pointer when a drag ends (receives OnDrop); null if none.
	static public GameObject hoveredObject;

	static public void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		if (obj == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	/// Objects that are inactive or whose collider is off take no touches.
	static bool Accepts(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		Collider col = go.GetComponent<Collider>();
		return col == null || col.enabled;
	}

	/// Of the box colliders under the screen point (EngineHost.CollidersAt), the one with the highest widget
	/// depth; the dragged object is left out (NGUI's drag-and-drop item turns its collider off while dragged).
	static GameObject Raycast(Vector2 pos, GameObject dragged)
	{
		GameObject hit = null;
		int hitDepth = int.MinValue;
		foreach (BoxCollider box in EngineHost.CollidersAt(pos))
		{
			if (box.gameObject == dragged) continue;
			UIWidget w = box.GetComponent<UIWidget>();
			int depth = w != null ? w.depth : 0;
			if (depth > hitDepth) { hit = box.gameObject; hitDepth = depth; }
		}
		return hit;
	}

	static MouseOrTouch Begin(GameObject go)
	{
		MouseOrTouch t = new MouseOrTouch();
		t.pos = t.lastPos = Input.mousePosition;
		t.pressed = t.current = go;
		currentTouch = t;
		Notify(go, "OnPress", true);
		if (onPress != null) onPress(go, true);
		return t;
	}

	static void End(GameObject go, MouseOrTouch t)
	{
		currentTouch = t;
		Notify(go, "OnPress", false);
		if (onPress != null) onPress(go, false);
		currentTouch = null;
	}

	/// A press and release on the object, then OnClick.
	static public void Click(GameObject go)
	{
		if (!Accepts(go)) return;
		MouseOrTouch t = Begin(go);
		End(go, t);
		currentTouch = t;
		Notify(go, "OnClick", null);
		if (onClick != null) onClick(go);
		currentTouch = null;
	}

	/// A press on the object, a drag by delta screen pixels in the given number of moves, one frame each (the mouse follows), and a release, a frame each.
	static public void Drag(GameObject go, Vector2 delta, int steps = 5)
	{
		if (!Accepts(go)) return;
		if (steps < 1) steps = 1;
		MouseOrTouch t = Begin(go);
		EngineHost.SetMouse(new Vector3(t.pos.x, t.pos.y, 0f), true);
		EngineHost.Step(); // the frame the pointer goes down
		Vector2 step = delta / steps;
		for (int i = 0; i < steps; ++i)
		{
			currentTouch = t;
			t.lastPos = t.pos;
			t.pos += step;
			t.delta = step;
			t.totalDelta += step;
			EngineHost.SetMouse(new Vector3(t.pos.x, t.pos.y, 0f), true);
			if (!t.dragStarted)
			{
				t.dragStarted = true;
				t.dragged = go;
				Notify(go, "OnDragStart", null);
			}
			currentTouch = t;
			Notify(go, "OnDrag", step);
			currentTouch = null;
			EngineHost.Step();
		}
		currentTouch = t;
		hoveredObject = Raycast(t.pos, t.dragged);
		Notify(go, "OnDragEnd", null);
		currentTouch = t;
		if (hoveredObject != null) Notify(hoveredObject, "OnDrop", go);
		End(go, t);
		EngineHost.SetMouse(new Vector3(t.pos.x, t.pos.y, 0f), false);
		EngineHost.Step(); // the frame it comes up
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }

	static public UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
