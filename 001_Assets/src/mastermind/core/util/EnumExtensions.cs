using System;

namespace mastermind.core.util
{
	/// <summary>
	/// Flag tests and edits for [Flags] enums, so callers read "flags.Has(x)" and
	/// "flags = flags.Include(x)".
	/// </summary>
	public static class EnumExtensions
	{
		public static bool Has<T>(this T value, T flag) where T : struct, Enum
		{
			long bits = Convert.ToInt64(flag);
			return (Convert.ToInt64(value) & bits) == bits;
		}

		public static T Include<T>(this T value, T flag) where T : struct, Enum
		{
			return (T)Enum.ToObject(typeof(T), Convert.ToInt64(value) | Convert.ToInt64(flag));
		}

		public static T Remove<T>(this T value, T flag) where T : struct, Enum
		{
			return (T)Enum.ToObject(typeof(T), Convert.ToInt64(value) & ~Convert.ToInt64(flag));
		}
	}
}
