namespace Assets.scripts.mastermind.hol.common
{
	/// <summary>
	/// Easing curves over time t of duration d, going from b by a change of c.
	/// </summary>
	public static class TweenFunctions
	{
		public static double Linear(double t, double b, double c, double d)
		{
			return c * t / d + b;
		}

		public static double CubicEaseOut(double t, double b, double c, double d)
		{
			t = t / d - 1;
			return c * (t * t * t + 1) + b;
		}

		public static double QuartEaseOut(double t, double b, double c, double d)
		{
			t = t / d - 1;
			return -c * (t * t * t * t - 1) + b;
		}
	}
}
