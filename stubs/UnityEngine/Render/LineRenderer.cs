// Stand-in for the Unity engine (headless): LineRenderer, a renderer that holds its points, widths and colours.
using System;

namespace UnityEngine
{
	public sealed class LineRenderer : Renderer
	{
		[SerializeField] Vector3[] m_Positions = new Vector3[0];
		[SerializeField] Color m_StartColor = Color.white;
		[SerializeField] Color m_EndColor = Color.white;
		[SerializeField] float m_StartWidth = 1f;
		[SerializeField] float m_EndWidth = 1f;

		public LineRenderer() { useWorldSpace = true; }

		public bool useWorldSpace { get; set; }

		public void SetColors(Color start, Color end) { m_StartColor = start; m_EndColor = end; }
		public void SetWidth(float start, float end) { m_StartWidth = start; m_EndWidth = end; }

		// Keeps the points already set that still fit.
		public void SetVertexCount(int count)
		{
			Vector3[] p = new Vector3[Math.Max(0, count)];
			Array.Copy(m_Positions, p, Math.Min(p.Length, m_Positions.Length));
			m_Positions = p;
		}

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= m_Positions.Length)
			{
				Debug.LogError("LineRenderer.SetPosition index out of bounds!");
				return;
			}
			m_Positions[index] = position;
		}

		internal Vector3 GetPosition(int index) { return m_Positions[index]; }
		internal int vertexCount { get { return m_Positions.Length; } }
	}
}
