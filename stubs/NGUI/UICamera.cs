// Replacement for NGUI (headless): UICamera, the input side of NGUI. There is no touch screen:
// the start program taps objects with SimulateTap, which sends OnPress/OnClick to the object's
// components the way NGUI's Notify does; UIEventListener and UIEventTrigger turn those messages
// into the delegates the game sets. Raycast finds the touchable widget under a screen point.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>One touch (or the mouse): where it is and which object it is over / pressed.</summary>
	public class MouseOrTouch
	{
		public Vector2 pos;
		public GameObject current;
		public GameObject pressed;
	}

	public delegate void VoidDelegate(GameObject go);

	/// <summary>Runs for every click, with the clicked object, before it gets OnClick.</summary>
	public static VoidDelegate onClick;

	/// <summary>The UICamera components that are enabled.</summary>
	public static readonly List<UICamera> list = new List<UICamera>();

	/// <summary>The UICamera sending the current event.</summary>
	public static UICamera current;

	/// <summary>The touch being processed while an event is sent (null between events).</summary>
	public static MouseOrTouch currentTouch;

	/// <summary>-1 for the simulated tap; -100 when no touch is being processed.</summary>
	public static int currentTouchID = -100;

	/// <summary>The object found by the last Raycast or under the last tap.</summary>
	public static GameObject hoveredObject;

	static GameObject mSelected;

	/// <summary>The object with input focus; changing it sends OnSelect(false) / OnSelect(true).</summary>
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			var old = mSelected;
			mSelected = value;
			if (old != null) Notify(old, "OnSelect", false);
			if (value != null) Notify(value, "OnSelect", true);
		}
	}

	protected void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	protected void OnDisable() { list.Remove(this); }

	/// <summary>Taps the object as a finger would: press, release, then click, each sent to the
	/// object's components. Nothing reaches an inactive object, or a button set isEnabled = false
	/// (NGUI turns off its collider then). An object of the 3D world (a collider that takes no UI
	/// events) gets a one-finger touch at its screen point instead, for the game's own touch code.</summary>
	public static void SimulateTap(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return;
		if (!IsTouchable(go) && go.GetComponent<Collider>() != null)
		{
			TouchWorld(go);
			return;
		}
		foreach (var b in go.GetComponents<UIButton>()) if (!b.touchable) return;

		var touch = new MouseOrTouch { pos = ScreenPoint(go), current = go, pressed = go };
		current = list.Count > 0 ? list[0] : null;
		currentTouch = touch;
		currentTouchID = -1;
		hoveredObject = go;
		try
		{
			Notify(go, "OnPress", true);
			selectedObject = go;
			Notify(go, "OnPress", false);
			if (onClick != null) onClick(go);
			Notify(go, "OnClick", null);
		}
		finally
		{
			currentTouch = null;
			currentTouchID = -100;
		}
	}

	/// <summary>Sends a message to every component of an active object, as SendMessage does: a
	/// method of that name taking the value, or taking nothing, is called (public or not).</summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		foreach (var mb in go.GetComponents<MonoBehaviour>())
		{
			if (mb == null) continue;
			var m = FindHandler(mb.GetType(), funcName, obj);
			if (m == null) continue;
			try
			{
				m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { obj });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(funcName + " on " + go.name + " failed: " + e.InnerException);
			}
		}
	}

	static readonly Dictionary<string, MethodInfo> mHandlers = new Dictionary<string, MethodInfo>();

	static MethodInfo FindHandler(Type type, string name, object arg)
	{
		string key = type.FullName + ":" + name + ":" + (arg == null ? "" : arg.GetType().FullName);
		MethodInfo found;
		if (mHandlers.TryGetValue(key, out found)) return found;
		for (var t = type; t != null && found == null; t = t.BaseType)
		{
			MethodInfo noArg = null;
			foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (m.Name != name) continue;
				var ps = m.GetParameters();
				if (ps.Length == 0) noArg = m;
				else if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) found = m;
			}
			if (found == null) found = noArg;
		}
		mHandlers[key] = found;
		return found;
	}

	/// <summary>Whether a touchable UI object is under the screen point; sets hoveredObject.</summary>
	public static bool Raycast(Vector3 inPos)
	{
		hoveredObject = FindTouchable(new Vector2(inPos.x, inPos.y));
		return hoveredObject != null;
	}

	/// <summary>Sets touch.current to the touchable UI object under touch.pos (or null).</summary>
	public static void Raycast(MouseOrTouch touch)
	{
		touch.current = FindTouchable(touch.pos);
		hoveredObject = touch.current;
	}

	// The topmost (panel depth, then widget depth) active widget under the point whose object
	// takes touches or has a collider (NGUI's raycast hits any collider, such as a popup's backdrop).
	// Screen pixels map to UI space through the widget's UIRoot: the root's height
	// in virtual pixels spans the screen height, centred.
	static GameObject FindTouchable(Vector2 screen)
	{
		UIWidget best = null;
		int bestPanel = 0;
		foreach (UIWidget w in FindObjectsOfType(typeof(UIWidget)))
		{
			if (!w.enabled || !w.gameObject.activeInHierarchy || (!IsTouchable(w.gameObject) && w.GetComponent<Collider>() == null)) continue;
			var root = NGUITools.FindInParents<UIRoot>(w.gameObject);
			if (root == null || Screen.height <= 0) continue;
			float s = root.activeHeight / (float)Screen.height;
			var p = new Vector3((screen.x - Screen.width * 0.5f) * s, (screen.y - Screen.height * 0.5f) * s, 0f);
			var local = root.transform.TransformPoint(p);
			local = w.transform.InverseTransformPoint(local);
			Vector2 min, max;
			w.GetLocalRect(out min, out max);
			if (local.x < min.x || local.x > max.x || local.y < min.y || local.y > max.y) continue;
			var panel = NGUITools.FindInParents<UIPanel>(w.gameObject);
			int pd = panel != null ? panel.depth : 0;
			if (best == null || pd > bestPanel || (pd == bestPanel && w.depth >= best.depth)) { best = w; bestPanel = pd; }
		}
		return best != null ? best.gameObject : null;
	}

	static bool IsTouchable(GameObject go)
	{
		foreach (var mb in go.GetComponents<MonoBehaviour>())
		{
			if (mb is UIWidgetContainer || mb is UIEventListener || mb is UIEventTrigger || mb is UIDragScrollView || mb is UIInput) return true;
			if (mb != null && !(mb is UIWidget) && (FindHandler(mb.GetType(), "OnClick", null) != null || FindHandler(mb.GetType(), "OnPress", true) != null)) return true;
		}
		return false;
	}

	// Queues a touch at the screen point of the collider's centre, as seen by the enabled world
	// camera (one without a UICamera) of greatest depth that renders the object's layer and has it
	// in view.
	static void TouchWorld(GameObject go)
	{
		var centre = go.GetComponent<Collider>().bounds.center;
		var camera = Camera.allCameras.Where(c => c.GetComponent<UICamera>() == null && (c.cullingMask & (1 << go.layer)) != 0)
			.LastOrDefault(c =>
			{
				var v = c.WorldToViewportPoint(centre);
				return v.z > 0f && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f;
			});
		if (camera == null)
		{
			Debug.LogWarning("No camera has " + go.name + " in view; the touch is not made.");
			return;
		}
		Engine.Tap(camera.WorldToScreenPoint(centre));
	}

	// The object's centre in screen pixels (the inverse of the mapping used by Raycast).
	static Vector2 ScreenPoint(GameObject go)
	{
		var root = NGUITools.FindInParents<UIRoot>(go);
		if (root == null || root.activeHeight <= 0) return Vector2.zero;
		var p = root.transform.InverseTransformPoint(go.transform.position);
		float s = Screen.height / (float)root.activeHeight;
		return new Vector2(p.x * s + Screen.width * 0.5f, p.y * s + Screen.height * 0.5f);
	}
}

/// <summary>Turns the messages an object receives into delegates: UIEventListener.Get(go).onClick += ...</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	protected void OnClick() { if (onClick != null) onClick(gameObject); }
	protected void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }

	/// <summary>The object's listener, added on first use.</summary>
	public static UIEventListener Get(GameObject go)
	{
		var l = go.GetComponent<UIEventListener>();
		return l != null ? l : go.AddComponent<UIEventListener>();
	}
}

/// <summary>Runs EventDelegate lists on the messages its object receives.</summary>
public class UIEventTrigger : MonoBehaviour
{
	/// <summary>The trigger whose lists are running.</summary>
	public static UIEventTrigger current;

	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public List<EventDelegate> onDragOver = new List<EventDelegate>();

	void Run(List<EventDelegate> list)
	{
		if (current != null || !enabled) return;
		current = this;
		try { EventDelegate.Execute(list); }
		finally { current = null; }
	}

	protected void OnPress(bool pressed) { Run(pressed ? onPress : onRelease); }
	protected void OnClick() { Run(onClick); }
	protected void OnDragOver() { Run(onDragOver); }
}
