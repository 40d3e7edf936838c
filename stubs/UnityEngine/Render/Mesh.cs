// Stand-in for the Unity engine (headless): Mesh (the vertex data set on it) and MeshFilter (the mesh an
// object draws; `mesh` gives the object its own copy of the shared mesh, as the engine does).
using System;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		Vector3[] m_Normals = new Vector3[0];
		Vector2[] m_Uv = new Vector2[0];
		int[] m_Triangles = new int[0];

		public Mesh() { }

		internal Mesh(Mesh source)
		{
			name = source.name;
			m_Vertices = (Vector3[])source.m_Vertices.Clone();
			m_Normals = (Vector3[])source.m_Normals.Clone();
			m_Uv = (Vector2[])source.m_Uv.Clone();
			m_Triangles = (int[])source.m_Triangles.Clone();
		}

		// Getters hand out copies, setters keep copies, as the engine does.
		public Vector3[] vertices
		{
			get { return (Vector3[])m_Vertices.Clone(); }
			set { m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
		}
		public Vector3[] normals
		{
			get { return (Vector3[])m_Normals.Clone(); }
			set { m_Normals = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
		}
		public Vector2[] uv
		{
			get { return (Vector2[])m_Uv.Clone(); }
			set { m_Uv = value != null ? (Vector2[])value.Clone() : new Vector2[0]; }
		}
		// Indices must point at existing vertices and come in threes.
		public int[] triangles
		{
			get { return (int[])m_Triangles.Clone(); }
			set
			{
				int[] t = value ?? new int[0];
				if (t.Length % 3 != 0) throw new ArgumentException("Mesh.triangles: the index count must be a multiple of 3");
				foreach (int i in t)
					if (i < 0 || i >= m_Vertices.Length) throw new ArgumentException("Mesh.triangles: index " + i + " is out of the vertex range");
				m_Triangles = (int[])t.Clone();
			}
		}

		public int vertexCount { get { return m_Vertices.Length; } }

		public void Clear()
		{
			m_Vertices = new Vector3[0];
			m_Normals = new Vector3[0];
			m_Uv = new Vector2[0];
			m_Triangles = new int[0];
		}
	}

	public sealed class MeshFilter : Component
	{
		[SerializeField] Mesh m_SharedMesh;
		bool m_OwnsMesh;

		public Mesh sharedMesh
		{
			get { return m_SharedMesh; }
			set { m_SharedMesh = value; m_OwnsMesh = false; }
		}

		public Mesh mesh
		{
			get
			{
				if (!m_OwnsMesh)
				{
					m_SharedMesh = m_SharedMesh != null ? new Mesh(m_SharedMesh) : new Mesh();
					m_OwnsMesh = true;
				}
				return m_SharedMesh;
			}
			set { m_SharedMesh = value; m_OwnsMesh = true; }
		}
	}
}
