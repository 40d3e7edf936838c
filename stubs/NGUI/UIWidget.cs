// Replacement for NGUI (headless): the drawable side of NGUI. UIRect (alpha and anchors), UIWidget
// (size, pivot, depth, colour), UISprite/UITexture/UILabel, UIPanel (depth, clip region), UIRoot,
// UIAtlas and BMFont. Nothing is drawn: each widget holds what is set on it and keeps its
// rectangle so that layout (UIGrid, UITable, UIScrollView, anchors) can work from it.
using System;
using UnityEngine;

/// <summary>Base of widgets and panels: alpha and the four edge anchors.</summary>
public abstract class UIRect : MonoBehaviour
{
	/// <summary>One edge anchor: the edge sits at <see cref="relative"/> (0 = left/bottom, 1 = right/top)
	/// of the target's rectangle plus <see cref="absolute"/> pixels.</summary>
	[Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;
		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public abstract float alpha { get; set; }

	public bool isAnchored
	{
		get { return leftAnchor.target || rightAnchor.target || bottomAnchor.target || topAnchor.target; }
	}

	/// <summary>Places the rectangle from its anchors now.</summary>
	public void UpdateAnchors() { if (isAnchored) OnAnchor(); }

	public void ResetAndUpdateAnchors() { UpdateAnchors(); }

	/// <summary>The UIRoot above this rectangle.</summary>
	public UIRoot root { get { return NGUITools.FindInParents<UIRoot>(gameObject); } }

	/// <summary>Re-aims the anchors at the rectangle as it is now, so UpdateAnchors keeps it.</summary>
	protected void AnchorToCurrentRect()
	{
		var parent = transform.parent;
		Vector2 min, max;
		GetLocalRect(out min, out max);
		Vector3 a = NGUIMath.ToSpace(transform, parent, new Vector3(min.x, min.y, 0f));
		Vector3 b = NGUIMath.ToSpace(transform, parent, new Vector3(max.x, max.y, 0f));
		Reanchor(leftAnchor, parent, true, a.x);
		Reanchor(rightAnchor, parent, true, b.x);
		Reanchor(bottomAnchor, parent, false, a.y);
		Reanchor(topAnchor, parent, false, b.y);
	}

	static void Reanchor(AnchorPoint ap, Transform parent, bool horizontal, float edge)
	{
		if (!ap.target) return;
		ap.absolute = 0;
		ap.absolute = Mathf.RoundToInt(edge - Edge(ap, parent, horizontal));
	}

	/// <summary>Corners (bottom-left, top-right) of this rectangle in its own local space.</summary>
	public abstract void GetLocalRect(out Vector2 min, out Vector2 max);

	/// <summary>Sets the rectangle from its anchor edges, given in the parent's space.</summary>
	protected abstract void ApplyEdges(bool horizontal, float lo, float hi);

	void OnAnchor()
	{
		var parent = transform.parent;
		if (leftAnchor.target && rightAnchor.target)
			ApplyEdges(true, Edge(leftAnchor, parent, true), Edge(rightAnchor, parent, true));
		if (bottomAnchor.target && topAnchor.target)
			ApplyEdges(false, Edge(bottomAnchor, parent, false), Edge(topAnchor, parent, false));
	}

	static float Edge(AnchorPoint ap, Transform parent, bool horizontal)
	{
		var rect = ap.target.GetComponent<UIRect>();
		Vector2 min = Vector2.zero, max = Vector2.zero;
		if (rect != null) rect.GetLocalRect(out min, out max);
		Vector3 a = NGUIMath.ToSpace(ap.target, parent, new Vector3(min.x, min.y, 0f));
		Vector3 b = NGUIMath.ToSpace(ap.target, parent, new Vector3(max.x, max.y, 0f));
		float lo = horizontal ? a.x : a.y, hi = horizontal ? b.x : b.y;
		return Mathf.Lerp(lo, hi, ap.relative) + ap.absolute;
	}

	protected void Update() { if (isAnchored) OnAnchor(); }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public delegate void OnDimensionsChanged();

	/// <summary>Runs when width or height change.</summary>
	public OnDimensionsChanged onChange;

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth;

	public Color color { get { return mColor; } set { mColor = value; } }

	public override float alpha
	{
		get { return mColor.a; }
		set { var c = mColor; c.a = value; mColor = c; }
	}

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

	public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(mPivot); } }

	public virtual int minWidth { get { return 2; } }
	public virtual int minHeight { get { return 2; } }

	public int width
	{
		get { return mWidth; }
		set { SetSize(Math.Max(value, minWidth), mHeight); }
	}

	public int height
	{
		get { return mHeight; }
		set { SetSize(mWidth, Math.Max(value, minHeight)); }
	}

	protected void SetSize(int w, int h)
	{
		if (w == mWidth && h == mHeight) return;
		mWidth = w;
		mHeight = h;
		if (onChange != null) onChange();
	}

	public override void GetLocalRect(out Vector2 min, out Vector2 max)
	{
		Vector2 po = pivotOffset;
		min = new Vector2(-po.x * mWidth, -po.y * mHeight);
		max = new Vector2(min.x + mWidth, min.y + mHeight);
	}

	protected override void ApplyEdges(bool horizontal, float lo, float hi)
	{
		Vector2 po = pivotOffset;
		var pos = transform.localPosition;
		int size = Math.Max(Mathf.RoundToInt(hi - lo), horizontal ? minWidth : minHeight);
		if (horizontal) { pos.x = Mathf.Lerp(lo, hi, po.x); SetSize(size, mHeight); }
		else { pos.y = Mathf.Lerp(lo, hi, po.y); SetSize(mWidth, size); }
		transform.localPosition = pos;
	}

	/// <summary>Bounds of this widget's rectangle in its own local space.</summary>
	public Bounds CalculateBounds()
	{
		Vector2 min, max;
		GetLocalRect(out min, out max);
		var b = new Bounds(new Vector3(min.x, min.y, 0f), Vector3.zero);
		b.Encapsulate(new Vector3(max.x, max.y, 0f));
		return b;
	}

	/// <summary>Snaps position and size to whole pixels (no atlas art is loaded to size from).</summary>
	public virtual void MakePixelPerfect()
	{
		var pos = transform.localPosition;
		pos.x = Mathf.Round(pos.x);
		pos.y = Mathf.Round(pos.y);
		transform.localPosition = pos;
		SetSize(Math.Max(mWidth, minWidth), Math.Max(mHeight, minHeight));
	}

	protected void Start() { OnStart(); }

	/// <summary>Runs once before the first frame, as NGUI's widgets do.</summary>
	protected virtual void OnStart() { }
}

public abstract class UIBasicSprite : UIWidget
{
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	[SerializeField] protected Flip mFlip = Flip.Nothing;
	[SerializeField] protected float mFillAmount = 1f;

	public Flip flip { get { return mFlip; } set { mFlip = value; } }

	/// <summary>Filled part of the sprite, 0..1.</summary>
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] bool mEncoding = true;
	public int spacingY;

	/// <summary>Text as set, with colour codes.</summary>
	public string text
	{
		get { return mText; }
		set
		{
			value = value ?? "";
			if (value == mText) return;
			mText = value;
			ProcessText();
		}
	}

	public int fontSize { get { return mFontSize; } set { mFontSize = Math.Max(1, value); ProcessText(); } }

	public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; ProcessText(); } }

	/// <summary>Whether [rrggbb] / [-] colour codes are read as codes (else shown as typed).</summary>
	public bool supportEncoding { get { return mEncoding; } set { mEncoding = value; ProcessText(); } }

	/// <summary>Text as shown: without colour codes when encoding is on.</summary>
	public string processedText { get { return mEncoding ? StripCodes(mText) : mText; } }

	/// <summary>Measures the text and resizes the label where its overflow lets it grow. Glyphs are
	/// taken as half the font size wide (no font is loaded); lines are fontSize + spacingY high.</summary>
	public void ProcessText()
	{
		float charW = mFontSize * 0.5f;
		int lineH = mFontSize + spacingY;
		string[] lines = processedText.Split('\n');
		if (mOverflow == Overflow.ResizeFreely)
		{
			int longest = 0;
			foreach (var l in lines) longest = Math.Max(longest, l.Length);
			SetSize(Math.Max(minWidth, Mathf.CeilToInt(longest * charW)), Math.Max(minHeight, lines.Length * lineH - spacingY));
		}
		else if (mOverflow == Overflow.ResizeHeight)
		{
			int perLine = Math.Max(1, (int)(mWidth / charW));
			int count = 0;
			foreach (var l in lines) count += Math.Max(1, (l.Length + perLine - 1) / perLine);
			SetSize(mWidth, Math.Max(minHeight, count * lineH - spacingY));
		}
	}

	static string StripCodes(string s)
	{
		if (s.IndexOf('[') < 0) return s;
		var sb = new System.Text.StringBuilder(s.Length);
		for (int i = 0; i < s.Length; ++i)
		{
			if (s[i] == '[')
			{
				int end = s.IndexOf(']', i);
				if (end > i && IsCode(s.Substring(i + 1, end - i - 1))) { i = end; continue; }
			}
			sb.Append(s[i]);
		}
		return sb.ToString();
	}

	static bool IsCode(string c)
	{
		if (c == "-" || c == "b" || c == "/b" || c == "i" || c == "/i" || c == "u" || c == "/u" || c == "s" || c == "/s" || c == "sub" || c == "/sub" || c == "sup" || c == "/sup" || c == "/url" || c.StartsWith("url=")) return true;
		if (c.Length != 6 && c.Length != 8) return false;
		foreach (char ch in c) if (!Uri.IsHexDigit(ch)) return false;
		return true;
	}
}

/// <summary>Groups widgets: a depth for sorting, an alpha, and a clip region that scroll views move.</summary>
public class UIPanel : UIRect
{
	public delegate void OnClippingMoved(UIPanel panel);

	/// <summary>Runs when clipOffset changes.</summary>
	public OnClippingMoved onClipMove;

	[SerializeField] int mDepth;
	[SerializeField] float mAlpha = 1f;
	[SerializeField] Vector2 mClipOffset = Vector2.zero;
	/// <summary>Clip region in panel space: centre x, y and width, height (0 = the whole screen).</summary>
	[SerializeField] Vector4 mClipRange = Vector4.zero;

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set
		{
			if (mClipOffset == value) return;
			mClipOffset = value;
			if (onClipMove != null) onClipMove(this);
		}
	}

	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }

	/// <summary>Width of the visible area: the clip region, or the screen when not clipping.</summary>
	public float width { get { return mClipRange.z > 0f ? mClipRange.z : Screen.width; } }
	public float height { get { return mClipRange.w > 0f ? mClipRange.w : Screen.height; } }

	/// <summary>Visible area in panel space, offset included: centre x, y, width, height.</summary>
	public Vector4 finalClipRegion
	{
		get { return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, width, height); }
	}

	/// <summary>Sets the clip region: centre x, y in panel space, width and height (rounded to even
	/// whole pixels, at least 2); anchors are moved to match.</summary>
	public void SetRect(float x, float y, float width, float height)
	{
		int w = Math.Max(2, (Mathf.RoundToInt(width) >> 1) << 1);
		int h = Math.Max(2, (Mathf.RoundToInt(height) >> 1) << 1);
		mClipRange = new Vector4(Mathf.Round(x), Mathf.Round(y), w, h);
		if (isAnchored) AnchorToCurrentRect();
	}

	public override void GetLocalRect(out Vector2 min, out Vector2 max)
	{
		var c = finalClipRegion;
		min = new Vector2(c.x - c.z * 0.5f, c.y - c.w * 0.5f);
		max = new Vector2(c.x + c.z * 0.5f, c.y + c.w * 0.5f);
	}

	protected override void ApplyEdges(bool horizontal, float lo, float hi)
	{
		var pos = transform.localPosition;
		var r = mClipRange;
		if (horizontal) { r.x = (lo + hi) * 0.5f - pos.x - mClipOffset.x; r.z = hi - lo; }
		else { r.y = (lo + hi) * 0.5f - pos.y - mClipOffset.y; r.w = hi - lo; }
		mClipRange = r;
	}
}

/// <summary>Top of an NGUI hierarchy; its height in virtual pixels sets the UI scale.</summary>
public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	public int activeHeight { get { return manualHeight > 0 ? manualHeight : Screen.height; } }
}

/// <summary>A sprite sheet; sprites name their art by spriteName, which is all the headless game needs.</summary>
public class UIAtlas : MonoBehaviour { }

/// <summary>Bitmap font data held by UIFontIntermediary (not read by the game's code).</summary>
[Serializable]
public class BMFont { }
