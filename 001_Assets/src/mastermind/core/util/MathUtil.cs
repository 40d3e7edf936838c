using System;

namespace mastermind.core.util
{
	public static class MathUtil
	{
		/// <summary>
		/// Float comparison that tolerates rounding error: equal within a relative epsilon, or
		/// within an absolute one near zero. float.MinValue, used as an "unset" marker, only
		/// equals itself.
		/// </summary>
		public static bool NearlyEqualf(float a, float b, float epsilon = 1e-5f)
		{
			if (a == b)
			{
				return true;
			}

			float diff = Math.Abs(a - b);
			if (float.IsInfinity(diff) || float.IsNaN(diff))
			{
				return false;
			}

			float largest = Math.Max(Math.Abs(a), Math.Abs(b));
			return diff <= epsilon || diff <= largest * epsilon;
		}

		/// <summary>
		/// The remainder that is never negative, so Mod(-1, 5) gives 4 (for wrapping indices).
		/// </summary>
		public static int Mod(int value, int modulus)
		{
			int result = value % modulus;
			return result < 0 ? result + modulus : result;
		}

		/// <summary>
		/// Rounds to the given number of decimals, halves away from zero (2.25 gives 2.3).
		/// </summary>
		public static float Round(float value, int decimals)
		{
			return (float)Math.Round((double)value, decimals, MidpointRounding.AwayFromZero);
		}

		public static double Round(double value, int decimals)
		{
			return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
		}

		/// <summary>
		/// Rounds to a whole number with the given rule for halves.
		/// </summary>
		public static long Round(double value, MidpointRounding mode)
		{
			return (long)Math.Round(value, mode);
		}
	}
}
