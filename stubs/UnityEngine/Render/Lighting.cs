// Stand-in for the Unity engine (headless): scene lighting settings (ambient light, lightmaps), held as set.
namespace UnityEngine
{
	public enum LightmapsMode
	{
		Single = 0,
		Dual = 1,
		Directional = 2
	}

	public sealed class LightmapData
	{
		public Texture2D lightmapFar { get; set; }
		public Texture2D lightmapNear { get; set; }
	}

	public sealed class LightmapSettings : Object
	{
		static LightmapData[] s_Lightmaps = new LightmapData[0];

		// The engine keeps its own copy of the array.
		public static LightmapData[] lightmaps
		{
			get { return (LightmapData[])s_Lightmaps.Clone(); }
			set { s_Lightmaps = value != null ? (LightmapData[])value.Clone() : new LightmapData[0]; }
		}

		public static LightmapsMode lightmapsMode { get; set; }
	}

	public sealed class RenderSettings : Object
	{
		static Color s_AmbientLight = new Color(0.2f, 0.2f, 0.2f, 1f);

		public static Color ambientLight { get { return s_AmbientLight; } set { s_AmbientLight = value; } }
	}
}
