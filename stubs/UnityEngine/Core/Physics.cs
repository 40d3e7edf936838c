// Stand-in for the Unity engine (headless): colliders as boxes around their shapes, and Physics.Raycast /
// SphereCastAll as ray tests against the world bounds of the enabled colliders on active objects.
// Layer names: the engine's built-in ones plus those the game asks for.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Turns each enabled collider into the world-axis box that encloses its transformed local box,
	/// then tests rays against those boxes. Only hits within maxDistance and on layers in the mask
	/// are kept, nearest first. LayerMask maps names to layer numbers through a fixed table.
	/// </summary>
	public struct LayerMask
	{
		static readonly string[] s_Names = new string[32];

		static LayerMask()
		{
			s_Names[0] = "Default"; s_Names[1] = "TransparentFX"; s_Names[2] = "Ignore Raycast"; s_Names[4] = "Water"; s_Names[5] = "UI";
			s_Names[8] = "Ground"; s_Names[9] = "UI Vfx"; s_Names[10] = "Popup UI"; s_Names[11] = "Tutorial UI";
		}

		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

		public static int NameToLayer(string layerName) { return Array.IndexOf(s_Names, layerName); }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider?.transform; } }
	}

	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		// The collider's shape as a box in its own space.
		internal virtual Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.zero); } }

		public Bounds bounds
		{
			get
			{
				var local = LocalBox;
				var t = transform;
				Vector3 lo = t.TransformPoint(local.center), hi = lo;
				for (int i = 0; i < 8; i++)
				{
					var e = local.size * 0.5f;
					var p = t.TransformPoint(local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
					lo = new Vector3(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y), Math.Min(lo.z, p.z));
					hi = new Vector3(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y), Math.Max(hi.z, p.z));
				}
				var b = new Bounds((lo + hi) * 0.5f, hi - lo);
				return b;
			}
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			var b = bounds;
			Vector3 lo = b.center - b.size * 0.5f, hi = b.center + b.size * 0.5f;
			return new Vector3(Math.Clamp(position.x, lo.x, hi.x), Math.Clamp(position.y, lo.y, hi.y), Math.Clamp(position.z, lo.z, hi.z));
		}
	}

	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Center;
		[SerializeField] Vector3 m_Size = Vector3.one;
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }
		internal override Bounds LocalBox { get { return new Bounds(center, size); } }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;

		internal override Bounds LocalBox
		{
			get
			{
				float d = radius * 2f, h = Math.Max(height, d);
				return new Bounds(center, new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d));
			}
		}
	}

	public class CharacterController : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		internal override Bounds LocalBox { get { return new Bounds(center, new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f)); } }
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = -1;

		static IEnumerable<RaycastHit> Hits(Ray ray, float radius, float maxDistance, int layerMask)
		{
			foreach (var c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				var b = c.bounds;
				if (radius > 0f) b = new Bounds(b.center, b.size + new Vector3(radius, radius, radius) * 2f);
				if (b.IntersectRay(ray, out var d) && d <= maxDistance)
					yield return new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
			}
		}

		/// <summary>
		/// Here a ray that starts inside a box hits it at distance 0, unlike Unity, whose raycasts
		/// do not detect a collider that contains their origin; hits are also tested against boxes,
		/// not the true shapes.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = Hits(ray, 0f, maxDistance, layerMask).OrderBy(h => h.distance).ToList();
			hitInfo = hits.FirstOrDefault();
			return hits.Count > 0;
		}

		public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Hits(ray, radius, maxDistance, layerMask).OrderBy(h => h.distance).ToArray();
		}
	}
}
