using System;

namespace EVDAFEN
{
	/// <summary>
	/// Unix time: whole seconds since 1970-01-01 UTC.
	/// </summary>
	public static class DateTimeExtensions
	{
		private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static long ToUnixTime(this DateTime pTime)
		{
			return (long)(pTime.ToUniversalTime() - UnixEpoch).TotalSeconds;
		}

		/// <summary>
		/// The local time of a Unix time, so a local time survives the round trip.
		/// </summary>
		public static DateTime FromUnixTime(this int pSeconds)
		{
			return UnixEpoch.AddSeconds(pSeconds).ToLocalTime();
		}
	}
}
