// Stand-in for the Unity engine (headless): GL immediate-mode drawing. Nothing is drawn; the vertices
// and colour of the last finished batch are kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GL
	{
		public const int TRIANGLES = 4;
		public const int TRIANGLE_STRIP = 5;
		public const int QUADS = 7;
		public const int LINES = 1;

		static readonly List<Vector3> s_Building = new List<Vector3>();
		static int s_Mode = -1;

		internal static Color currentColor { get; private set; }
		internal static int lastMode { get; private set; }
		internal static Vector3[] lastVertices { get; private set; }

		public static void Begin(int mode)
		{
			if (s_Mode >= 0) throw new InvalidOperationException("GL.Begin called inside GL.Begin/GL.End");
			s_Mode = mode;
			s_Building.Clear();
		}

		public static void Color(Color c) { currentColor = c; }

		public static void Vertex3(float x, float y, float z)
		{
			if (s_Mode < 0) throw new InvalidOperationException("GL.Vertex3 called outside GL.Begin/GL.End");
			s_Building.Add(new Vector3(x, y, z));
		}

		public static void End()
		{
			if (s_Mode < 0) throw new InvalidOperationException("GL.End called without GL.Begin");
			lastMode = s_Mode;
			lastVertices = s_Building.ToArray();
			s_Mode = -1;
		}
	}
}
