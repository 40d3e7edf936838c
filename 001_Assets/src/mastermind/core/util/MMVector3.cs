using System;
using ProtoBuf;
using UnityEngine;

namespace mastermind.core.util
{
	/// <summary>
	/// A position or direction in the game data and the battle simulation, kept apart from the
	/// engine's Vector3 so that the data library does not depend on the engine's math.
	/// </summary>
	[ProtoContract]
	public struct MMVector3
	{
		[ProtoMember(1)] public float x;
		[ProtoMember(2)] public float y;
		[ProtoMember(3)] public float z;

		public static readonly MMVector3 zero = new MMVector3(0f, 0f, 0f);

		public MMVector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude
		{
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}

		public static MMVector3 operator +(MMVector3 a, MMVector3 b)
		{
			return new MMVector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static MMVector3 operator -(MMVector3 a, MMVector3 b)
		{
			return new MMVector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static MMVector3 operator *(MMVector3 a, float d)
		{
			return new MMVector3(a.x * d, a.y * d, a.z * d);
		}

		public static float Distance(MMVector3 a, MMVector3 b)
		{
			return (a - b).magnitude;
		}

		public static Vector3 ToVector3(MMVector3 value)
		{
			return new Vector3(value.x, value.y, value.z);
		}

		public Vector3 ToVector3()
		{
			return new Vector3(x, y, z);
		}

		/// <summary>
		/// The rotation these Euler angles (degrees) describe.
		/// </summary>
		public Quaternion ToQuaternion()
		{
			return Quaternion.Euler(x, y, z);
		}

		/// <summary>
		/// The point on the ground (height 0) below or above the given one.
		/// </summary>
		public static Vector3 GroundedPosition(Vector3 position)
		{
			return new Vector3(position.x, 0f, position.z);
		}

		public override string ToString()
		{
			return string.Format("({0}, {1}, {2})", x, y, z);
		}
	}

	public static class MMVector3Extensions
	{
		public static MMVector3 ToMMVector3(this Vector3 value)
		{
			return new MMVector3(value.x, value.y, value.z);
		}
	}
}
