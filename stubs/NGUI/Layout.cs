// Replacement for NGUI (headless): layout and scrolling. UIGrid places children in fixed cells,
// UITable in rows and columns sized by the children's widget bounds; both order the children as
// their sorting says. UIScrollView moves its content and its panel's clip region together.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Child order shared by UIGrid and UITable.</summary>
static class NGUIChildOrder
{
	public static List<Transform> Get(Transform parent, bool hideInactive, int sorting, Comparison<Transform> custom)
	{
		var list = new List<Transform>();
		for (int i = 0; i < parent.childCount; ++i)
		{
			var t = parent.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		// Stable sorts, so equal keys keep the hierarchy order.
		switch (sorting)
		{
			case 1: return list.OrderBy(t => t.name, StringComparer.Ordinal).ToList();
			case 2: return list.OrderBy(t => t.localPosition.x).ToList();
			case 3: return list.OrderByDescending(t => t.localPosition.y).ToList();
			case 4: return custom != null ? list.OrderBy(t => t, Comparer<Transform>.Create(custom)).ToList() : list;
			default: return list;
		}
	}
}

public class UIGrid : UIWidgetContainer
{
	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

	public delegate void OnReposition();

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	/// <summary>Which point of the whole grid sits at the grid's origin.</summary>
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	/// <summary>Cells per row (per column when vertical); 0 = one line.</summary>
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	/// <summary>Set to reposition at the next Update.</summary>
	public bool repositionNow;

	public OnReposition onReposition;
	public Comparison<Transform> onCustomSort;

	protected void Start() { Reposition(); }

	protected void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	/// <summary>The children in layout order: active ones only when hideInactive, sorted as set.</summary>
	public List<Transform> GetChildList()
	{
		return NGUIChildOrder.Get(transform, hideInactive, (int)sorting, onCustomSort);
	}

	public int GetIndex(Transform child) { return GetChildList().IndexOf(child); }

	/// <summary>Places the children cell by cell, left to right then down (top to bottom then right
	/// when vertical), then shifts them all so the grid's pivot point is at the origin.</summary>
	public void Reposition()
	{
		var list = GetChildList();
		int x = 0, y = 0, maxX = 0, maxY = 0;
		foreach (var t in list)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			maxX = Math.Max(maxX, x);
			maxY = Math.Max(maxY, y);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
		if (pivot != UIWidget.Pivot.TopLeft)
		{
			Vector2 po = NGUIMath.GetPivotOffset(pivot);
			float w = (arrangement == Arrangement.Horizontal ? maxX : maxY) * cellWidth;
			float h = (arrangement == Arrangement.Horizontal ? maxY : maxX) * cellHeight;
			float fx = Mathf.Lerp(0f, w, po.x), fy = Mathf.Lerp(-h, 0f, po.y);
			foreach (var t in list)
			{
				var p = t.localPosition;
				t.localPosition = new Vector3(p.x - fx, p.y - fy, p.z);
			}
		}
		if (onReposition != null) onReposition();
	}
}

public class UITable : UIWidgetContainer
{
	public enum Direction { Down, Up }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

	public delegate void OnReposition();

	/// <summary>Children per row; 0 = all in one row.</summary>
	public int columns;
	public Direction direction = Direction.Down;
	public Sorting sorting = Sorting.None;
	/// <summary>Which point of the whole table sits at the table's origin.</summary>
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	/// <summary>Where a child sits inside its cell when it is smaller than the cell.</summary>
	public UIWidget.Pivot cellAlignment = UIWidget.Pivot.TopLeft;
	public bool hideInactive = true;
	/// <summary>Space on each side of every cell.</summary>
	public Vector2 padding = Vector2.zero;
	public bool repositionNow;

	public OnReposition onReposition;
	public Comparison<Transform> onCustomSort;

	protected void Start() { Reposition(); }

	protected void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public List<Transform> GetChildList()
	{
		return NGUIChildOrder.Get(transform, hideInactive, (int)sorting, onCustomSort);
	}

	/// <summary>Lays the children out in rows of <see cref="columns"/>: each column as wide and each
	/// row as high as its largest child (measured by its widgets), rows going down (or up).</summary>
	public void Reposition()
	{
		var list = GetChildList();
		int n = list.Count;
		int cols = columns > 0 ? columns : Math.Max(1, n);
		int rows = (n + cols - 1) / cols;
		var b = new Bounds[n];
		var colW = new float[cols];
		var rowH = new float[Math.Max(rows, 1)];
		for (int i = 0; i < n; ++i)
		{
			b[i] = NGUIMath.CalculateRelativeWidgetBounds(list[i], list[i]);
			colW[i % cols] = Math.Max(colW[i % cols], b[i].size.x);
			rowH[i / cols] = Math.Max(rowH[i / cols], b[i].size.y);
		}
		Vector2 ca = NGUIMath.GetPivotOffset(cellAlignment);
		float totalW = 0f, totalH = 0f;
		foreach (var w in colW) totalW += w + padding.x * 2f;
		foreach (var h in rowH) totalH += h + padding.y * 2f;
		float yOff = 0f;
		for (int r = 0, i = 0; r < rows; ++r)
		{
			float xOff = 0f;
			for (int c = 0; c < cols && i < n; ++c, ++i)
			{
				var t = list[i];
				var p = t.localPosition;
				float left = xOff + padding.x + (colW[c] - b[i].size.x) * ca.x;
				p.x = left - b[i].min.x;
				if (direction == Direction.Down)
				{
					float top = -(yOff + padding.y) - (rowH[r] - b[i].size.y) * (1f - ca.y);
					p.y = top - b[i].max.y;
				}
				else
				{
					float bottom = yOff + padding.y + (rowH[r] - b[i].size.y) * ca.y;
					p.y = bottom - b[i].min.y;
				}
				t.localPosition = p;
				xOff += colW[c] + padding.x * 2f;
			}
			yOff += rowH[r] + padding.y * 2f;
		}
		if (pivot != UIWidget.Pivot.TopLeft && n > 0)
		{
			Vector2 po = NGUIMath.GetPivotOffset(pivot);
			float fx = Mathf.Lerp(0f, totalW, po.x);
			float fy = direction == Direction.Down ? Mathf.Lerp(-totalH, 0f, po.y) : Mathf.Lerp(0f, totalH, po.y);
			foreach (var t in list)
			{
				var p = t.localPosition;
				t.localPosition = new Vector3(p.x - fx, p.y - fy, p.z);
			}
		}
		if (onReposition != null) onReposition();
	}
}

/// <summary>Scrolls its children inside its panel's clip region: moving the content by d moves the
/// clip offset by -d, so the visible window stays where it is on screen.</summary>
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

	public Movement movement = Movement.Horizontal;
	/// <summary>Which side of the content ResetPosition brings into view.</summary>
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	/// <summary>Keep the content covering the view (see UpdatePosition).</summary>
	public bool restrictWithinPanel = true;
	/// <summary>Directions allowed with Movement.Custom (x, y non-zero = allowed).</summary>
	public Vector2 customMovement = new Vector2(1f, 0f);

	UIPanel mPanel;
	Bounds mBounds;
	bool mCalculatedBounds;

	public UIPanel panel
	{
		get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; }
	}

	public bool canMoveHorizontally
	{
		get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); }
	}

	public bool canMoveVertically
	{
		get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); }
	}

	/// <summary>Bounds of the content's widgets in the scroll view's space (kept until invalidated).</summary>
	public Bounds bounds
	{
		get
		{
			if (!mCalculatedBounds)
			{
				mCalculatedBounds = true;
				mBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
			}
			return mBounds;
		}
	}

	public void InvalidateBounds() { mCalculatedBounds = false; }

	/// <summary>Measures the content again and shows its contentPivot side.</summary>
	public void ResetPosition()
	{
		mCalculatedBounds = false;
		Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
		SetDragAmount(pv.x, 1f - pv.y, false);
	}

	/// <summary>Shows the content at x (0 = left .. 1 = right) and y (0 = top .. 1 = bottom) of its scroll range.</summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		if (panel == null) return;
		var b = bounds;
		// Empty content (no widgets measured) does not move, as in NGUI.
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;
		var clip = panel.finalClipRegion;
		float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
		float ox = Mathf.Lerp(b.min.x + hx, b.max.x - hx, x);
		float oy = Mathf.Lerp(b.max.y - hy, b.min.y + hy, y);
		MoveRelative(new Vector3(canMoveHorizontally ? clip.x - ox : 0f, canMoveVertically ? clip.y - oy : 0f, 0f));
	}

	/// <summary>Moves the content by relative (in the view's parent space) and the clip region back.</summary>
	public void MoveRelative(Vector3 relative)
	{
		if (relative.x == 0f && relative.y == 0f) return;
		transform.localPosition = transform.localPosition + relative;
		if (panel == null) return;
		var co = panel.clipOffset;
		co.x -= relative.x;
		co.y -= relative.y;
		panel.clipOffset = co;
	}

	/// <summary>After content or view changes: moves the content back so it covers the view, if restricted.</summary>
	public void UpdatePosition()
	{
		if (restrictWithinPanel) RestrictWithinBounds(true);
	}

	/// <summary>Moves the content the least amount that makes it cover the view (content smaller than the
	/// view is aligned to its contentPivot side); returns whether it moved.</summary>
	public bool RestrictWithinBounds(bool instant)
	{
		if (panel == null) return false;
		var b = bounds;
		var clip = panel.finalClipRegion;
		Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
		float sx = canMoveHorizontally ? Shift(b.min.x, b.max.x, clip.x - clip.z * 0.5f, clip.x + clip.z * 0.5f, pv.x) : 0f;
		float sy = canMoveVertically ? Shift(b.min.y, b.max.y, clip.y - clip.w * 0.5f, clip.y + clip.w * 0.5f, pv.y) : 0f;
		if (sx == 0f && sy == 0f) return false;
		MoveRelative(new Vector3(-sx, -sy, 0f));
		return true;
	}

	// How far the view must shift so that [cmin, cmax] stays inside the content [bmin, bmax].
	static float Shift(float bmin, float bmax, float cmin, float cmax, float pivot)
	{
		if (bmax - bmin < cmax - cmin) return Mathf.Lerp(bmin - cmin, bmax - cmax, pivot);
		if (cmin < bmin) return bmin - cmin;
		if (cmax > bmax) return bmax - cmax;
		return 0f;
	}
}
