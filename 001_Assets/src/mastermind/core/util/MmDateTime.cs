using System;

namespace mastermind.core.util
{
	/// <summary>
	/// A point in time as the server counts it: seconds since 1970-01-01 UTC. Now is the
	/// device's clock. A reference type, so "no time" is null.
	/// </summary>
	public class MmDateTime
	{
		private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		private readonly DateTime _dateTime;

		public MmDateTime(long unixTime)
		{
			_dateTime = Epoch.AddSeconds(unixTime);
		}

		public MmDateTime(double unixTime)
		{
			_dateTime = Epoch.AddSeconds(unixTime);
		}

		/// <summary>
		/// An unspecified kind is taken as UTC.
		/// </summary>
		public MmDateTime(DateTime dateTime)
		{
			_dateTime = dateTime.Kind == DateTimeKind.Local ? dateTime.ToUniversalTime() : DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
		}

		public static MmDateTime Now
		{
			get { return new MmDateTime(DateTime.UtcNow); }
		}

		/// <summary>
		/// The time in UTC.
		/// </summary>
		public DateTime DateTime
		{
			get { return _dateTime; }
		}

		/// <summary>
		/// Whole seconds since the epoch (the server's int timestamps).
		/// </summary>
		public int UnixTime
		{
			get { return (int)Math.Floor((_dateTime - Epoch).TotalSeconds); }
		}

		/// <summary>
		/// Seconds since the epoch with the fraction.
		/// </summary>
		public double SecondsSinceEpoch()
		{
			return (_dateTime - Epoch).TotalSeconds;
		}

		public static MmDateTime operator +(MmDateTime a, TimeSpan b)
		{
			return new MmDateTime(a._dateTime + b);
		}

		public static MmDateTime operator -(MmDateTime a, TimeSpan b)
		{
			return new MmDateTime(a._dateTime - b);
		}

		public static TimeSpan operator -(MmDateTime a, MmDateTime b)
		{
			return a._dateTime - b._dateTime;
		}

		public static bool operator <(MmDateTime a, MmDateTime b)
		{
			return a._dateTime < b._dateTime;
		}

		public static bool operator >(MmDateTime a, MmDateTime b)
		{
			return a._dateTime > b._dateTime;
		}

		public static bool operator <=(MmDateTime a, MmDateTime b)
		{
			return a._dateTime <= b._dateTime;
		}

		public static bool operator >=(MmDateTime a, MmDateTime b)
		{
			return a._dateTime >= b._dateTime;
		}

		public override string ToString()
		{
			return _dateTime.ToString("u");
		}
	}
}
