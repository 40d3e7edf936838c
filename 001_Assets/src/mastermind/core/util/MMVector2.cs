using ProtoBuf;

namespace mastermind.core.util
{
	/// <summary>
	/// A point on a plane, e.g. camera pan bounds on the ground (x and world z).
	/// </summary>
	[ProtoContract]
	public struct MMVector2
	{
		[ProtoMember(1)] public float x;
		[ProtoMember(2)] public float y;

		public MMVector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public override string ToString()
		{
			return string.Format("({0}, {1})", x, y);
		}
	}
}
