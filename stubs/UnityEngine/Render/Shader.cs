// Stand-in for the Unity engine (headless): Shader, a named shader object; Find hands out one object per name.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		internal Shader(string shaderName) { name = shaderName; }

		// Every shader name is known to the headless engine: there is nothing to compile.
		public static Shader Find(string name)
		{
			if (name == null) return null;
			Shader shader;
			if (!s_Shaders.TryGetValue(name, out shader))
			{
				shader = new Shader(name);
				s_Shaders[name] = shader;
			}
			return shader;
		}
	}
}
