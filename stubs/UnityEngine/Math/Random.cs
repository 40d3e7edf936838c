// Stand-in for the Unity engine (headless): Random, a seedable xorshift128 generator so that runs are repeatable.
namespace UnityEngine
{
	public static class Random
	{
		static uint s0, s1, s2, s3;

		static Random() { InitState(0); }

		// Seeds the generator; the same seed gives the same sequence.
		public static void InitState(int seed)
		{
			// Spread the seed over the four state words (Mersenne-style initialisation, as xorshift needs non-zero state).
			s0 = (uint)seed;
			s1 = s0 * 1812433253u + 1u;
			s2 = s1 * 1812433253u + 1u;
			s3 = s2 * 1812433253u + 1u;
			if ((s0 | s1 | s2 | s3) == 0u) s3 = 1u;
		}

		static uint NextUInt()
		{
			uint t = s0 ^ (s0 << 11);
			s0 = s1;
			s1 = s2;
			s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		// A float in [0, 1] inclusive, as the engine gives.
		public static float value { get { return (NextUInt() & 0x7FFFFFu) / (float)0x7FFFFF; } }

		// Float range: min and max inclusive.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// Int range: min inclusive, max exclusive (returns min when max <= min).
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return min + (int)(NextUInt() % (uint)(max - min));
		}
	}
}
