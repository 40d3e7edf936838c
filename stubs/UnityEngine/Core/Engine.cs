// Stand-in for the Unity engine (headless): the frame loop and the small entry point for drivers
// (the player in stubs/UnityPlayer, and tests).
//   Engine.Initialize(assetsRoot, dataFolder)  resets the world; assetsRoot is the 001_Assets folder
//   Engine.LoadScene(name)                      builds Scenes/<name>.json now (false if missing)
//   Engine.Step(frames) / Engine.RunFor(s)      runs frames; each frame advances game time by FrameStep
//   Engine.SetPaused(bool)                      sends OnApplicationPause; Engine.IsQuitting after Application.Quit
//   Engine.Tap(screenPoint), Engine.PressKey(k) input for the next frames
//   Engine.SendMessage(object, method, arg)     a native plugin's UnitySendMessage, delivered next frame
// A frame: Start for new behaviours, Update, coroutines, LateUpdate, destroys, queued scene
// loads, end-of-frame coroutines. Web requests started in a frame are awaited at the start of the next,
// so a run repeats frame for frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static string AssetsRoot { get; private set; }
		public static string DataFolder { get; private set; }
		/// <summary>
		/// Every frame adds exactly this step to game time, 1/30 s by default, however long the
		/// frame really takes, whereas Unity advances time by the measured frame duration.
		/// </summary>
		public static float FrameStep = 1f / 30f;
		public static bool IsQuitting { get; private set; }

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<KeyValuePair<string, AsyncOperation>> s_SceneQueue = new List<KeyValuePair<string, AsyncOperation>>();
		static readonly List<Action> s_Messages = new List<Action>();
		static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static int s_Constructing;

		// ---- driver API ----

		public static void Initialize(string assetsRoot, string dataFolder)
		{
			s_Objects.Clear(); s_Behaviours.Clear(); s_PendingStart.Clear(); s_Coroutines.Clear();
			s_DestroyQueue.Clear(); s_SceneQueue.Clear(); s_Messages.Clear(); s_Constructing = 0;
			IsQuitting = false;
			AssetsRoot = Path.GetFullPath(assetsRoot);
			DataFolder = Path.GetFullPath(dataFolder);
			Directory.CreateDirectory(DataFolder);
			Time.Reset();
			Input.Reset();
			Resources.Reset();
			Application.Reset();
			AndroidJavaObject.Reset();
		}

		public static bool LoadScene(string name) { return Listings.BuildScene(name); }

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames && !IsQuitting; i++) Frame();
		}

		public static void RunFor(float seconds) { Step(Math.Max(1, (int)Math.Ceiling(seconds / FrameStep - 1e-4))); }

		public static void SetPaused(bool paused) { Broadcast("OnApplicationPause", paused); }

		// Input for the coming frames: a tap (a touch) at a screen point, a key press.
		public static void Tap(Vector2 screenPosition) { Input.QueueTap(screenPosition); }
		public static void PressKey(KeyCode key) { Input.QueueKey(key); }

		// The behaviours of the active object of that name get the call at the start of the next frame.
		public static void SendMessage(string objectName, string method, string arg)
		{
			s_Messages.Add(() =>
			{
				var go = GameObject.Find(objectName);
				if (go != null) foreach (var mb in go.GetComponents<MonoBehaviour>()) Call(mb, method, arg, true);
			});
		}

		// ---- world ----

		internal static bool Constructing { get { return s_Constructing > 0; } }

		internal static void Register(GameObject go) { s_Objects.Add(go); }

		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (var go in s_Objects.ToArray())
				if (!go.m_Destroyed) yield return go;
		}

		// go, then the descendants reached through active children (all descendants when includeInactive).
		internal static List<GameObject> Subtree(GameObject go, bool includeInactive)
		{
			var list = new List<GameObject> { go };
			for (int i = 0; i < list.Count; i++)
				foreach (var c in list[i].m_Transform.m_Children)
					if (includeInactive || c.m_GameObject.m_ActiveSelf) list.Add(c.m_GameObject);
			return list;
		}

		// Makes a finished (constructed) hierarchy live and wakes it if active.
		internal static void MakeLive(GameObject root)
		{
			foreach (var go in Subtree(root, true))
			{
				if (go.m_Live) continue;
				go.m_Live = true;
				Register(go);
			}
			if (root.activeInHierarchy) Activate(root);
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (!go.m_Live) return;
			if (active) Activate(go);
			else Deactivate(go);
		}

		static void Activate(GameObject go)
		{
			foreach (var g in Subtree(go, false))
				foreach (var c in g.m_Components.ToArray())
					if (c is MonoBehaviour mb) Wake(mb);
		}

		static void Deactivate(GameObject go)
		{
			foreach (var g in Subtree(go, false))
				foreach (var c in g.m_Components.ToArray())
					if (c is MonoBehaviour mb)
					{
						if (mb.m_OnEnableCalled)
						{
							mb.m_OnEnableCalled = false;
							Call(mb, "OnDisable");
						}
						StopCoroutines(mb, x => true);
					}
		}

		static void Wake(MonoBehaviour mb)
		{
			if (mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) return;
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				s_Behaviours.Add(mb);
				Call(mb, "Awake");
				if (mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) return;
			}
			if (mb.m_Enabled && !mb.m_OnEnableCalled)
			{
				mb.m_OnEnableCalled = true;
				Call(mb, "OnEnable");
			}
			QueueStart(mb);
		}

		static void QueueStart(MonoBehaviour mb)
		{
			if (mb.m_Started || mb.m_StartQueued) return;
			mb.m_StartQueued = true;
			s_PendingStart.Add(mb);
		}

		internal static void ComponentAdded(Component c)
		{
			if (c is MonoBehaviour mb && c.m_GameObject.m_Live && c.m_GameObject.activeInHierarchy) Wake(mb);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			var mb = b as MonoBehaviour;
			if (mb == null || !mb.m_Awoken || mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) return;
			if (mb.m_Enabled && !mb.m_OnEnableCalled)
			{
				mb.m_OnEnableCalled = true;
				Call(mb, "OnEnable");
				QueueStart(mb);
			}
			else if (!mb.m_Enabled && mb.m_OnEnableCalled)
			{
				mb.m_OnEnableCalled = false;
				Call(mb, "OnDisable");
			}
		}

		// ---- messages ----

		// A method of the behaviour's class (or its bases, any visibility) with that name and parameter count.
		internal static MethodInfo FindMethod(Type type, string name, int argc)
		{
			var key = (type, name, argc);
			if (s_Methods.TryGetValue(key, out var found)) return found;
			for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc && !m.IsGenericMethodDefinition);
				if (found != null) break;
			}
			s_Methods[key] = found;
			return found;
		}

		static bool Call(MonoBehaviour mb, string name, object arg = null, bool withArg = false)
		{
			var m = FindMethod(mb.GetType(), name, withArg ? 1 : 0);
			if (m == null && withArg) m = FindMethod(mb.GetType(), name, 0);
			if (m == null) return false;
			try
			{
				var result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
				// Any message whose method returns an IEnumerator is started as a coroutine here,
				// Awake and Update included. Unity runs Start that way but does not let Awake or
				// Update act as coroutines.
				if (result is IEnumerator routine) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return true;
		}

		static void Broadcast(string name, object arg = null, bool withArg = true)
		{
			foreach (var mb in s_Behaviours.ToArray())
				if (!mb.m_Destroyed) Call(mb, name, arg, withArg && arg != null);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (owner.m_Destroyed || !owner.m_GameObject.m_Live || !owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { m_Owner = owner, m_Root = routine };
			c.m_Stack.Push(routine);
			s_Coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			while (!c.m_Done)
			{
				var top = c.m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(c);
					return;
				}
				if (c.m_Done) return;
				if (!more)
				{
					c.m_Stack.Pop();
					if (c.m_Stack.Count == 0) { Finish(c); return; }
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator nested) { c.m_Stack.Push(nested); continue; }
				c.m_Wait = y;
				c.m_YieldFrame = Time.frameCount;
				if (y is WaitForSeconds w) c.m_WaitUntil = Time.time + w.m_Seconds;
				return;
			}
		}

		static void Finish(Coroutine c)
		{
			c.m_Done = true;
			s_Coroutines.Remove(c);
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			var w = c.m_Wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || Time.frameCount <= c.m_YieldFrame) return false;
			if (w is WaitForSeconds) return Time.time >= c.m_WaitUntil;
			if (w is Coroutine other) return other.m_Done;
			if (w is WWW www) return www.isDone;
			if (w is AsyncOperation op) return op.isDone;
			// Any other yielded value resumes at the next frame's pass after Update, as null does.
			// No FixedUpdate step runs here, so a value that waits for one in Unity waits only a
			// frame.
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var c in s_Coroutines.ToArray())
			{
				if (c.m_Done) continue;
				var owner = c.m_Owner;
				if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy) { Finish(c); continue; }
				if (Ready(c, endOfFrame)) Advance(c);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (var c in s_Coroutines.ToArray())
				if (c.m_Owner == (object)owner && which(c)) Finish(c);
		}

		// ---- Destroy ----

		internal static void QueueDestroy(Object obj, float delay)
		{
			if (obj is null || obj.m_Destroyed) return;
			s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void ProcessDestroys()
		{
			var due = s_DestroyQueue.Where(p => p.Value <= Time.time).ToList();
			s_DestroyQueue.RemoveAll(p => p.Value <= Time.time);
			foreach (var p in due) DestroyNow(p.Key);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.m_Destroyed) return;
			if (obj is GameObject go)
			{
				var all = Subtree(go, true);
				foreach (var g in all)
					foreach (var c in g.m_Components.ToArray())
						if (c is MonoBehaviour mb && mb.m_OnEnableCalled) { mb.m_OnEnableCalled = false; Call(mb, "OnDisable"); }
				foreach (var g in all)
					foreach (var c in g.m_Components.ToArray())
						if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) Call(mb, "OnDestroy");
				foreach (var g in all)
				{
					foreach (var c in g.m_Components) MarkDestroyed(c);
					g.m_Destroyed = true;
				}
				go.m_Transform.m_Parent?.m_Children.RemoveAll(t => ReferenceEquals(t, go.m_Transform));
				go.m_Transform.m_Parent = null;
			}
			else if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
			}
			else if (obj is Component comp)
			{
				if (comp is MonoBehaviour mb)
				{
					if (mb.m_OnEnableCalled) { mb.m_OnEnableCalled = false; Call(mb, "OnDisable"); }
					if (mb.m_Awoken) Call(mb, "OnDestroy");
				}
				MarkDestroyed(comp);
				comp.m_GameObject?.m_Components.RemoveAll(x => ReferenceEquals(x, comp));
			}
			else obj.m_Destroyed = true;
		}

		static void MarkDestroyed(Component c)
		{
			c.m_Destroyed = true;
			if (c is MonoBehaviour mb)
			{
				StopCoroutines(mb, x => true);
			}
		}

		// ---- scenes and quitting ----

		internal static AsyncOperation QueueScene(string name)
		{
			var op = new AsyncOperation();
			s_SceneQueue.Add(new KeyValuePair<string, AsyncOperation>(name, op));
			return op;
		}

		internal static bool LoadingLevel { get { return s_SceneQueue.Count > 0; } }

		static void BuildQueuedScenes()
		{
			while (s_SceneQueue.Count > 0)
			{
				var p = s_SceneQueue[0];
				s_SceneQueue.RemoveAt(0);
				Listings.BuildScene(p.Key);
				p.Value.m_Done = true;
			}
		}

		internal static void Quit()
		{
			if (IsQuitting) return;
			Broadcast("OnApplicationQuit", null, false);
			IsQuitting = true;
		}

		// ---- the frame ----

		static void Frame()
		{
			Time.Advance(FrameStep);
			WWW.CompleteStarted();
			Input.BeginFrame();
			var messages = s_Messages.ToArray();
			s_Messages.Clear();
			foreach (var message in messages) message();

			while (true)
			{
				s_PendingStart.RemoveAll(mb => mb.m_Destroyed);
				var batch = s_PendingStart.Where(mb => mb.m_Enabled && mb.m_GameObject.activeInHierarchy).ToList();
				if (batch.Count == 0) break;
				var set = new HashSet<MonoBehaviour>(batch, ReferenceEqualityComparer.Instance);
				s_PendingStart.RemoveAll(set.Contains);
				foreach (var mb in batch)
				{
					mb.m_StartQueued = false;
					if (mb.m_Destroyed || mb.m_Started) continue;
					mb.m_Started = true;
					Call(mb, "Start");
				}
			}

			// Frames send only Update and LateUpdate. Unlike Unity, there is no FixedUpdate,
			// physics, OnGUI or rendering pass between them.
			RunUpdates("Update");
			RunCoroutines(false);
			RunUpdates("LateUpdate");
			ProcessDestroys();
			// Every queued load, asynchronous ones included, is built and marked done within this
			// same frame, while Unity can spread an asynchronous load over several frames.
			BuildQueuedScenes();
			RunCoroutines(true);
			ProcessDestroys();

			s_Objects.RemoveAll(go => go.m_Destroyed);
			s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
		}

		static void RunUpdates(string message)
		{
			foreach (var mb in s_Behaviours.ToArray())
				if (!mb.m_Destroyed && mb.m_Started && mb.m_Enabled && mb.m_GameObject.activeInHierarchy)
					Call(mb, message);
		}
	}
}
