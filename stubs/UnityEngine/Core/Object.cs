// Stand-in for the Unity engine (headless): Object, the base of everything the engine owns.
// Destroyed objects compare equal to null (and are false as a bool), as in the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;

		int m_InstanceId = ++s_NextId;
		string m_Name = "";
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID() { return m_InstanceId; }

		internal Object CloneAsset()
		{
			var copy = (Object)MemberwiseClone();
			copy.m_InstanceId = ++s_NextId;
			return copy;
		}

		public override string ToString() { return m_Destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		public override int GetHashCode() { return m_InstanceId; }

		public override bool Equals(object other)
		{
			var o = other as Object;
			if (o is null && other != null) return false;
			return this == o;
		}

		static bool IsDead(Object o) { return o is null || o.m_Destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xDead = IsDead(x), yDead = IsDead(y);
			if (xDead || yDead) return xDead && yDead;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object exists) { return !IsDead(exists); }

		// Copies the object: a GameObject (or a component's GameObject) with its whole hierarchy,
		// otherwise a copy of the asset's fields.
		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, false, default(Vector3), default(Quaternion));
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		// Destroyed after the current frame's updates (or after t seconds of game time).
		public static void Destroy(Object obj, float t = 0f) { Engine.QueueDestroy(obj, t); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.m_DontDestroyOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			var all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		// Objects of the type on live, active game objects; the array has the requested element type.
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (var go in Engine.LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (var c in go.m_Components)
					if (type.IsInstanceOfType(c) && !c.m_Destroyed) found.Add(c);
			}
			var result = (Object[])Array.CreateInstance(type.IsSubclassOf(typeof(Object)) || type == typeof(Object) ? type : typeof(Object), found.Count);
			for (int i = 0; i < found.Count; i++) result[i] = found[i];
			return result;
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
	}
}
