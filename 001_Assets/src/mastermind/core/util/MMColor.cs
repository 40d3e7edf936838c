using ProtoBuf;
using UnityEngine;

namespace mastermind.core.util
{
	/// <summary>
	/// A colour in the game data, channels from 0 to 1; alpha defaults to opaque.
	/// </summary>
	[ProtoContract]
	public struct MMColor
	{
		[ProtoMember(1)] public float r;
		[ProtoMember(2)] public float g;
		[ProtoMember(3)] public float b;
		[ProtoMember(4)] public float? a;

		public MMColor(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color ToColor(MMColor color)
		{
			return new Color(color.r, color.g, color.b, color.a ?? 1f);
		}
	}
}
