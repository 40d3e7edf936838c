// Replacement for NGUI (headless): NGUITools (child creation, destruction, layers, cameras, screen
// values) and NGUIMath (pivots, widget bounds) as the game calls them.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	static float mSoundVolume = 1f;

	/// <summary>Volume of UI sounds, 0..1. No sound is played headless; the setting is kept.</summary>
	public static float soundVolume { get { return mSoundVolume; } set { mSoundVolume = Mathf.Clamp01(value); } }

	public static Vector2 screenSize { get { return new Vector2(Screen.width, Screen.height); } }

	/// <summary>Screen pixels per virtual UI pixel: screen height over the UIRoot's height (1 without a root).</summary>
	public static float Scale
	{
		get
		{
			var root = Object.FindObjectOfType<UIRoot>();
			if (root == null || root.activeHeight <= 0 || Screen.height <= 0) return 1f;
			return Screen.height / (float)root.activeHeight;
		}
	}

	/// <summary>A new empty child of parent, on its layer.</summary>
	public static GameObject AddChild(GameObject parent)
	{
		var go = new GameObject();
		Attach(parent, go);
		return go;
	}

	/// <summary>A copy of prefab placed under parent at its origin, unscaled, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var go = Object.Instantiate(prefab) as GameObject;
		Attach(parent, go);
		return go;
	}

	/// <summary>A new child of parent holding a new T, named after T.</summary>
	public static T AddChild<T>(GameObject parent) where T : Component
	{
		var go = AddChild(parent);
		go.name = typeof(T).Name;
		return go.AddComponent<T>();
	}

	static void Attach(GameObject parent, GameObject go)
	{
		if (go == null || parent == null) return;
		var t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	/// <summary>Destroys an object; a GameObject (or a Transform's GameObject) leaves its parent at
	/// once, so loops over the parent's children see it gone before the end-of-frame destroy.</summary>
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		if (obj is Transform) obj = ((Transform)obj).gameObject;
		var go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	/// <summary>Puts the object and everything under it on the layer.</summary>
	public static void SetLayer(GameObject go, int layer)
	{
		if (go == null) return;
		go.layer = layer;
		var t = go.transform;
		for (int i = 0; i < t.childCount; ++i) SetLayer(t.GetChild(i).gameObject, layer);
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	/// <summary>The nearest T on the object or its parents.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (var t = go != null ? go.transform : null; t != null; t = t.parent)
		{
			var c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}

	/// <summary>The camera that draws the layer: a UICamera's camera first, then any enabled camera.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		Camera any = null;
		foreach (var uic in UICamera.list)
		{
			var cam = uic.GetComponent<Camera>();
			if (cam != null && (cam.cullingMask & mask) != 0) return cam;
		}
		foreach (Camera cam in Object.FindObjectsOfType(typeof(Camera)))
		{
			if ((cam.cullingMask & mask) != 0) return cam;
			if (any == null) any = cam;
		}
		return Camera.main != null ? Camera.main : any;
	}
}

public static class NGUIMath
{
	/// <summary>Pivot as a fraction of the rectangle: x 0 = left .. 1 = right, y 0 = bottom .. 1 = top.</summary>
	public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		var v = Vector2.zero;
		if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
		else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
		if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
		else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
		return v;
	}

	/// <summary>A point of from's local space in to's local space (world space when to is null).</summary>
	public static Vector3 ToSpace(Transform from, Transform to, Vector3 p)
	{
		var world = from.TransformPoint(p);
		return to != null ? to.InverseTransformPoint(world) : world;
	}

	/// <summary>World-space bounds of the active widgets under t (t's own position when it has none).</summary>
	public static Bounds CalculateAbsoluteWidgetBounds(Transform t)
	{
		return CalculateWidgetBounds(t, null);
	}

	/// <summary>Bounds of the active widgets under content, in relativeTo's space.</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		return CalculateWidgetBounds(content, relativeTo);
	}

	static Bounds CalculateWidgetBounds(Transform content, Transform space)
	{
		bool any = false;
		var b = new Bounds(ToSpace(content, space, Vector3.zero), Vector3.zero);
		foreach (var w in content.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			Vector2 min, max;
			w.GetLocalRect(out min, out max);
			var a = ToSpace(w.transform, space, new Vector3(min.x, min.y, 0f));
			var c = ToSpace(w.transform, space, new Vector3(max.x, max.y, 0f));
			if (!any) { b = new Bounds(a, Vector3.zero); any = true; }
			else b.Encapsulate(a);
			b.Encapsulate(c);
		}
		return b;
	}
}
