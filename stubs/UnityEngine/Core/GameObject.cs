// Stand-in for the Unity engine (headless): GameObject, a named node holding components, with a layer,
// a tag and an active flag. Objects built for prefab assets are not live: they get no messages and
// are not found by Find; their copies (Instantiate) are.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Holds an object's components in the order they were attached, with its Transform attached
	/// first by the constructor; every lookup scans that list and returns the first instance of the
	/// asked type. An object built while Engine.Constructing is set stays out of Engine's registry
	/// until it is made live. SetActive reports to Engine only when activeInHierarchy actually
	/// changes.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_Live;
		internal bool m_DontDestroyOnLoad;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			Attach(m_Transform);
			m_Live = !Engine.Constructing;
			if (m_Live) Engine.Register(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (var t in components) AddComponent(t);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }

		public int layer { get; set; }

		/// <summary>
		/// Any string is accepted here, even one never defined as a tag, and null becomes Untagged,
		/// unlike Unity, which throws for a tag that is not defined.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }
		public bool CompareTag(string tag) { return m_Tag == tag; }

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (var t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool wasActive = activeInHierarchy;
			m_ActiveSelf = value;
			bool isActive = activeInHierarchy;
			if (wasActive != isActive) Engine.ActiveChanged(this, isActive);
		}

		// Shortcuts of the engine's old API.
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return m_Transform;
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
			var c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			Serialization.InitDefaults(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (var c in m_Components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (var c in m_Components)
				if (c is T t) return t;
			return default(T);
		}

		public Component[] GetComponents(Type type) { return ToArray(type, m_Components.Where(type.IsInstanceOfType)); }
		public T[] GetComponents<T>() { return m_Components.OfType<T>().ToArray(); }

		// This object and its descendants, depth first; inactive ones only when asked.
		internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			var stack = new Stack<GameObject>();
			stack.Push(this);
			while (stack.Count > 0)
			{
				var go = stack.Pop();
				yield return go;
				var children = go.m_Transform.m_Children;
				for (int i = children.Count - 1; i >= 0; i--)
					if (includeInactive || children[i].m_GameObject.m_ActiveSelf) stack.Push(children[i].m_GameObject);
			}
		}

		IEnumerable<Component> ComponentsInChildren(bool includeInactive)
		{
			return SelfAndDescendants(includeInactive).SelectMany(go => go.m_Components.ToArray());
		}

		public T GetComponentInChildren<T>(bool includeInactive = false) { return ComponentsInChildren(includeInactive).OfType<T>().FirstOrDefault(); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return ToArray(type, ComponentsInChildren(includeInactive).Where(type.IsInstanceOfType));
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return ComponentsInChildren(includeInactive).OfType<T>().ToArray(); }

		static Component[] ToArray(Type type, IEnumerable<Component> items)
		{
			var list = items.ToList();
			var arr = (Component[])Array.CreateInstance(typeof(Component).IsAssignableFrom(type) ? type : typeof(Component), list.Count);
			for (int i = 0; i < list.Count; i++) arr[i] = list[i];
			return arr;
		}

		// Finds an active live object by name, or by a "/"-separated path of names (from a root object
		// when it starts with "/").
		public static GameObject Find(string name)
		{
			if (!name.Contains("/")) return Engine.LiveObjects().FirstOrDefault(go => go.name == name && go.activeInHierarchy);
			bool fromRoot = name.StartsWith("/");
			var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (var first in Engine.LiveObjects())
			{
				if (first.name != parts[0] || (fromRoot && first.m_Transform.m_Parent != null)) continue;
				var t = parts.Length > 1 ? first.m_Transform.Find(parts[1]) : first.m_Transform;
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.LiveObjects().FirstOrDefault(go => go.m_Tag == tag && go.activeInHierarchy);
		}
	}
}
