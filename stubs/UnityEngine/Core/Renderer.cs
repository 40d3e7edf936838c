// Stand-in for the Unity engine (headless): Renderer and its mesh kinds, plain objects holding their
// materials and settings. As in the engine, reading `material` gives this renderer its own copy of the
// shared material (a blank material when it has none); nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material[] m_Materials = new Material[0];
		bool m_OwnsMaterial;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public int lightmapIndex { get; set; } = -1;
		public Vector4 lightmapTilingOffset { get; set; }

		// A box of the object's scale around its position.
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { m_Materials = new[] { value }; m_OwnsMaterial = false; }
		}


		public Material material
		{
			get
			{
				if (!m_OwnsMaterial)
				{
					if (m_Materials.Length == 0) m_Materials = new[] { new Material(Shader.Find("")) };
					for (int i = 0; i < m_Materials.Length; i++)
						if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]);
					m_OwnsMaterial = true;
				}
				return m_Materials[0];
			}
			set
			{
				m_Materials = new[] { value };
				m_OwnsMaterial = true;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
	}
}
