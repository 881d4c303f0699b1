// Stand-in for NGUI's UIGrid and UITable: Reposition lays out the (active) children in fixed cells
// (grid) or in rows and columns sized by the children's widgets (table).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical }
	public delegate void OnReposition();

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// <summary>
	/// This stub never reads animateSmoothly, so Reposition always moves each child straight to its
	/// cell; NGUI's UIGrid uses a spring to move the children there when this is set.
	/// </summary>
	public bool animateSmoothly = false;
	public bool hideInactive = true;
	public bool repositionNow = false;
	public OnReposition onReposition;

	protected virtual void Start() { Reposition(); }

	protected virtual void Update()
	{
		if (repositionNow) Reposition();
	}

	public List<Transform> GetChildList() { return ChildList(transform, hideInactive, sorting); }

	/// The children a grid or a table lays out (the active ones unless hideInactive is off), in sorting order.
	static public List<Transform> ChildList(Transform t, bool hideInactive, Sorting sorting)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform c = t.GetChild(i);
			if (!hideInactive || c.gameObject.activeSelf) list.Add(c);
		}
		if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		else if (sorting == Sorting.Horizontal) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else if (sorting == Sorting.Vertical) list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		return list;
	}

	/// Child i goes to cell (i % maxPerLine, i / maxPerLine), rows going down; the block is then shifted by the pivot.
	public virtual void Reposition()
	{
		repositionNow = false;
		List<Transform> list = GetChildList();
		int x = 0, y = 0, maxX = 0, maxY = 0;
		foreach (Transform t in list)
		{
			float depth = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, depth)
				: new Vector3(cellWidth * y, -cellHeight * x, depth);
			maxX = Mathf.Max(maxX, x);
			maxY = Mathf.Max(maxY, y);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}

		if (pivot != UIWidget.Pivot.TopLeft && list.Count > 0)
		{
			Vector2 po = UIWidget.GetPivotOffset(pivot);
			float w = (arrangement == Arrangement.Horizontal ? maxX : maxY) * cellWidth;
			float h = (arrangement == Arrangement.Horizontal ? maxY : maxX) * cellHeight;
			Vector3 shift = new Vector3(-Mathf.Lerp(0f, w, po.x), -Mathf.Lerp(-h, 0f, po.y), 0f);
			foreach (Transform t in list) t.localPosition += shift;
		}
		if (onReposition != null) onReposition();
	}
}

public class UITable : MonoBehaviour
{
	public enum Direction { Down, Up }
	public delegate void OnReposition();

	public int columns = 0;
	public Direction direction = Direction.Down;
	public UIGrid.Sorting sorting = UIGrid.Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public bool hideInactive = true;
	public Vector2 padding = Vector2.zero;
	public bool repositionNow = false;
	public OnReposition onReposition;

	protected virtual void Start() { Reposition(); }

	protected virtual void Update()
	{
		if (repositionNow) Reposition();
	}

	public List<Transform> GetChildList() { return UIGrid.ChildList(transform, hideInactive, sorting); }

	/// The rectangle that the widgets of the child and its descendants cover, in the child's space.
	static public void CalculateBounds(Transform child, out Vector3 min, out Vector3 max)
	{
		bool any = false;
		min = max = Vector3.zero;
		foreach (UIWidget w in child.GetComponentsInChildren<UIWidget>())
		{
			foreach (Vector3 wc in w.worldCorners)
			{
				Vector3 p = child.InverseTransformPoint(wc);
				if (!any) { min = max = p; any = true; }
				else { min = Vector3.Min(min, p); max = Vector3.Max(max, p); }
			}
		}
	}

	/// Rows take the height of their tallest child and columns the width of their widest; padding goes around each cell.
	public virtual void Reposition()
	{
		repositionNow = false;
		List<Transform> list = GetChildList();
		int count = list.Count;
		if (count > 0)
		{
			int cols = columns > 0 ? columns : count;
			int rows = (count + cols - 1) / cols;
			Vector3[] bmin = new Vector3[count], bmax = new Vector3[count];
			float[] colWidth = new float[cols];
			float[] rowHeight = new float[rows];
			for (int i = 0; i < count; ++i)
			{
				Vector3 s = list[i].localScale;
				CalculateBounds(list[i], out bmin[i], out bmax[i]);
				bmin[i] = new Vector3(bmin[i].x * s.x, bmin[i].y * s.y);
				bmax[i] = new Vector3(bmax[i].x * s.x, bmax[i].y * s.y);
				colWidth[i % cols] = Mathf.Max(colWidth[i % cols], bmax[i].x - bmin[i].x);
				rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], bmax[i].y - bmin[i].y);
			}

			float totalWidth = 0f, totalHeight = 0f;
			foreach (float w in colWidth) totalWidth += w + padding.x * 2f;
			foreach (float h in rowHeight) totalHeight += h + padding.y * 2f;
			Vector2 po = UIWidget.GetPivotOffset(pivot);
			float originX = -Mathf.Lerp(0f, totalWidth, po.x);
			float originY = direction == Direction.Down ? Mathf.Lerp(totalHeight, 0f, po.y) : -Mathf.Lerp(0f, totalHeight, po.y);

			float y = 0f;
			for (int r = 0; r < rows; ++r)
			{
				float x = 0f;
				for (int c = 0; c < cols && r * cols + c < count; ++c)
				{
					int i = r * cols + c;
					Transform t = list[i];
					float px = originX + x + padding.x - bmin[i].x;
					float py = direction == Direction.Down ? originY - y - padding.y - bmax[i].y : originY + y + padding.y - bmin[i].y;
					t.localPosition = new Vector3(px, py, t.localPosition.z);
					x += colWidth[c] + padding.x * 2f;
				}
				y += rowHeight[r] + padding.y * 2f;
			}
		}
		if (onReposition != null) onReposition();
	}
}
