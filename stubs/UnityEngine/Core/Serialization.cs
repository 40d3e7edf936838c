// Stand-in for the Unity engine (headless): the engine's serialized-field rules, used to give a new
// component of the game its default values (empty strings, arrays and lists) and by Instantiate,
// which copies an object's hierarchy and the serialized fields of its components, pointing
// references inside the copied hierarchy at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Decides which fields count as serialized and caches that list per type. The list is used to
	/// fill a new game component's null strings, arrays, lists and class fields with empty values,
	/// and to copy fields during Instantiate. Cloner copies the hierarchy while
	/// Engine.s_Constructing is raised, swapping references to originals for their copies before
	/// the new root is made live.
	/// </summary>
	internal static class Serialization
	{
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		// True for classes of the game (not of this stand-in assembly).
		internal static bool IsProjectType(Type t) { return t.Assembly != typeof(Object).Assembly; }

		internal static bool IsSerializableType(Type t, int depth = 0)
		{
			if (depth > 2) return false;
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			// Any non-generic struct counts here, unlike Unity, which serializes a custom struct
			// only when it is marked [Serializable].
			if (t.IsValueType) return !t.IsGenericType;
			// Nested collections such as int[][] pass this check, unlike Unity, which does not
			// serialize an array or list placed directly inside another.
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), depth + 1);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0], depth + 1);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericType) return false;
			return t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
		}

		// The fields the engine keeps: public or [SerializeField], not static/readonly/[NonSerialized], of a
		// serializable type. For this stand-in's own classes, public auto-properties count as well.
		internal static FieldInfo[] Fields(Type type)
		{
			if (s_Fields.TryGetValue(type, out var found)) return found;
			var list = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !IsSerializableType(f.FieldType)) continue;
					bool kept = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
					if (!kept && !IsProjectType(t) && f.Name.EndsWith(">k__BackingField"))
					{
						var prop = t.GetProperty(f.Name.Substring(1, f.Name.IndexOf('>') - 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
						kept = prop != null && prop.CanWrite;
					}
					if (kept) list.Add(f);
				}
			return s_Fields[type] = list.ToArray();
		}

		// A new game component gets what the engine's serializer would give it: "" for strings, empty
		// arrays and lists, and new instances of [Serializable] classes.
		internal static void InitDefaults(object target, int depth = 0)
		{
			var type = target.GetType();
			if (depth > 3) return;
			foreach (var f in Fields(type))
			{
				if (!IsProjectType(f.DeclaringType) || f.GetValue(target) != null) continue;
				var ft = f.FieldType;
				if (ft == typeof(string)) f.SetValue(target, "");
				else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
				else if (ft.IsGenericType) f.SetValue(target, Activator.CreateInstance(ft));
				else if (!ft.IsValueType && !typeof(Object).IsAssignableFrom(ft) && ft != type)
				{
					var value = New(ft);
					InitDefaults(value, depth + 1);
					f.SetValue(target, value);
				}
			}
		}

		static object New(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true)
				: RuntimeHelpers.GetUninitializedObject(t);
		}

		// Copies the serialized fields of src into dst, mapping objects through map.
		internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth = 0)
		{
			foreach (var f in Fields(src.GetType()))
				f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
			var t = v.GetType();
			if (t.IsValueType || v is string || depth > 8) return v;
			if (v is Array arr)
			{
				var copy = Array.CreateInstance(t.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (v is IList list && t.IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(t);
				foreach (var item in list) copy.Add(CopyValue(item, map, depth + 1));
				return copy;
			}
			if (IsSerializableType(t))
			{
				var copy = New(t);
				CopyFields(v, copy, map, depth + 1);
				return copy;
			}
			return v;
		}
	}

	internal static class Cloner
	{
		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
			var srcRoot = original as GameObject ?? (original as Component)?.gameObject;
			if (srcRoot == null)
			{
				var asset = original.CloneAsset();
				asset.name = original.name + "(Clone)";
				return asset;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root;
			Engine.s_Constructing++;
			try
			{
				root = CopyTree(srcRoot, null, map, pairs);
				foreach (var p in pairs) Serialization.CopyFields(p.Key, p.Value, map);
			}
			finally { Engine.s_Constructing--; }
			root.name = srcRoot.name + "(Clone)";
			var t = root.transform;
			t.localPosition = place ? position : srcRoot.transform.position;
			t.localRotation = place ? rotation : srcRoot.transform.rotation;
			Engine.MakeLive(root);
			return original is Component ? (Object)map[original] : root;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(src.name);
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.layer = src.layer;
			go.tag = src.tag;
			var st = src.transform;
			var t = go.transform;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			t.SetParent(parent, false);
			map[src] = go;
			map[st] = t;
			foreach (var c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (var child in st.m_Children.ToArray())
				CopyTree(child.gameObject, t, map, pairs);
			return go;
		}
	}
}
