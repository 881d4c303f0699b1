// Stand-in for NGUI's NGUITools: helpers to add, destroy and reparent UI objects.
using UnityEngine;

static public class NGUITools
{
	/// Inclusive of max, unlike the integer Random.Range.
	static public int RandomRange(int min, int max)
	{
		if (min == max) return min;
		return Random.Range(min, max + 1);
	}

	static public GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		Attach(parent, go);
		return go;
	}

	/// Instantiates the prefab under the parent with a reset local transform, on the parent's layer.
	static public GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		Attach(parent, go);
		return go;
	}

	static void Attach(GameObject parent, GameObject go)
	{
		if (go == null || parent == null) return;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	/// A game object leaves its parent at once, so layouts rebuilt this frame no longer count it.
	static public void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	static public void DestroyImmediate(Object obj)
	{
		if (obj != null) Object.DestroyImmediate(obj);
	}

	/// Tells the widgets under the object that their parent changed: anchored ones are placed again.
	static public void MarkParentAsChanged(GameObject go)
	{
		if (go == null) return;
		foreach (UIRect r in go.GetComponentsInChildren<UIRect>()) r.ResetAndUpdateAnchors();
	}

	static public T FindInParents<T>(GameObject go) where T : Component
	{
		return go != null ? go.GetComponentInParent<T>() : null;
	}
}
