// Stand-in for NGUI's UIRoot: picks the UI's virtual screen height and scales its transform so
// that height fills 2 world units.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }

	public Scaling scalingStyle = Scaling.Constrained;
	public int manualWidth = 1280;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;
	public bool fitWidth = false;
	public bool fitHeight = true;

	/// The virtual screen height: the real one when flexible, else the manual size fitted to the screen's aspect.
	public int activeHeight
	{
		get
		{
			int sw = Mathf.Max(1, Screen.width), sh = Mathf.Max(1, Screen.height);
			if (scalingStyle == Scaling.Flexible) return Mathf.Clamp(sh, minimumHeight, maximumHeight);
			float aspect = sw / (float)sh;
			if (fitWidth && (!fitHeight || aspect < manualWidth / (float)manualHeight))
				return Mathf.RoundToInt(manualWidth / aspect);
			return manualHeight;
		}
	}

	public float pixelSizeAdjustment { get { return activeHeight / (float)Mathf.Max(1, Screen.height); } }

	static public float GetPixelSizeAdjustment(GameObject go)
	{
		UIRoot root = go != null ? go.GetComponentInParent<UIRoot>() : null;
		return root != null ? root.pixelSizeAdjustment : 1f;
	}

	protected virtual void Start() { UpdateScale(true); }
	protected virtual void Update() { UpdateScale(false); }

	public void UpdateScale(bool updateAnchors = true)
	{
		float s = 2f / activeHeight;
		Transform t = transform;
		if (t.localScale.x != s || t.localScale.y != s) t.localScale = new Vector3(s, s, s);
		if (updateAnchors)
			foreach (UIRect r in GetComponentsInChildren<UIRect>()) r.UpdateAnchors();
	}
}
