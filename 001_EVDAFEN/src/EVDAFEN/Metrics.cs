/*
 * Builds analytics events and hands them to FlurryAnalytics. Each event gets a copy of the
 * caller's parameters, plus whichever standard values the flags ask for, read from the active
 * profile. A timed event opened with BeginTimedEvent is closed by name with EndTimedEvent. The
 * segment helpers turn counts into band labels for use as parameter values.
 */
using System;
using System.Collections.Generic;

namespace EVDAFEN
{
	/// <summary>
	/// The game's analytics events, handed to the analytics service with the standard parameters
	/// the caller asks for taken from the active profile.
	/// </summary>
	public static class IcyTowerMetrics
	{
		/// <summary>
		/// Each value is a distinct power of two, so the flags combine with | and are tested with
		/// &amp;; Default is 1|2|4|8 = 15.
		/// </summary>
		[Flags]
		public enum StandardParams
		{
			None = 0,
			Location = 1,
			TotalGamesPlayed = 2,
			CurrentCoins = 4,
			BestFloor = 8,
			Rank = 16,
			ConnectedToFacebook = 32,
			LifetimeCoins = 64,
			PaidTiers = 128,
			StartFloor = 256,
			TotalStuntsCompleted = 512,
			Default = Location | TotalGamesPlayed | CurrentCoins | BestFloor
		}

		/// <summary>
		/// Lower edges of the bands: a value below the first bound falls in a band starting at 0,
		/// and one at or above the last falls in an open "N+" band.
		/// </summary>
		private static readonly int[] SessionFloorsBounds = { 10, 25, 50, 100, 200, 500 };
		private static readonly int[] SpecialBounds = { 1, 2, 3, 5, 10, 20, 50 };

		public static void LogEvent(string pEventName, StandardParams pParams)
		{
			// With no caller parameters, the event carries only the standard values asked for.
			LogEvent(pEventName, new Dictionary<string, string>(), pParams);
		}

		public static void LogEvent(string pEventName, Dictionary<string, string> pParameters)
		{
			// Passing only parameters still adds the Default standard values; pass
			// StandardParams.None to send the parameters alone.
			LogEvent(pEventName, pParameters, StandardParams.Default);
		}

		public static void LogEvent(string pEventName, Dictionary<string, string> pParameters, StandardParams pParams)
		{
			// The false argument logs a plain event; BeginTimedEvent passes true so the service
			// times it until EndTimedEvent.
			FlurryAnalytics.logEvent(pEventName, WithStandardParams(pParameters, pParams), false);
		}

		public static void BeginTimedEvent(string pEventName, StandardParams pParams)
		{
			FlurryAnalytics.logEvent(pEventName, WithStandardParams(new Dictionary<string, string>(), pParams), true);
		}

		public static void EndTimedEvent(string pEventName)
		{
			FlurryAnalytics.endTimedEvent(pEventName);
		}

		public static void LogRealmoneyPurchase(string pSku, int pCoins, int pTier)
		{
			LogEvent("RealmoneyPurchase", new Dictionary<string, string> { { "sku", pSku }, { "coins", pCoins.ToString() }, { "tier", pTier.ToString() } },
				StandardParams.CurrentCoins | StandardParams.PaidTiers | StandardParams.TotalGamesPlayed);
		}

		public static void LogPowerupPurchase(Upgrades pUpgrade, int pLevelBefore, int pPrice)
		{
			LogEvent("PowerupPurchase", new Dictionary<string, string> { { "powerup", pUpgrade.ToString() }, { "level", pLevelBefore.ToString() }, { "price", pPrice.ToString() } },
				StandardParams.CurrentCoins | StandardParams.TotalGamesPlayed);
		}

		/// <summary>
		/// The band a round's floor count falls in, e.g. "10-24" or "500+".
		/// </summary>
		public static string SessionFloorsSegment(int pFloors)
		{
			return Segment(pFloors, SessionFloorsBounds);
		}

		/// <summary>
		/// The band of a small count such as games played with a stunt, e.g. "3-4".
		/// </summary>
		public static string SpecialSegment(int pCount)
		{
			return Segment(pCount, SpecialBounds);
		}

		/// <summary>
		/// Walks the bounds with lower as the current band's start. Example: pValue 3 with
		/// SpecialBounds passes 1 and 2 and then fails 3 &lt; 3, so lower becomes 3; it stops at 5
		/// and returns "3-4". A one-wide band collapses to a single number: 2 gives "2" and 0 gives
		/// "0". Values at or above the last bound give "500+" or "50+", and negative values land in
		/// the first band.
		/// </summary>
		private static string Segment(int pValue, int[] pBounds)
		{
			int lower = 0;
			foreach (int bound in pBounds) {
				if (pValue < bound) {
					return bound - 1 == lower ? lower.ToString() : lower + "-" + (bound - 1);
				}
				lower = bound;
			}
			return lower + "+";
		}

		/// <summary>
		/// Adds the asked-for standard parameters to the caller's own. Rank has no value in the
		/// profile, so it adds nothing.
		/// </summary>
		private static Dictionary<string, string> WithStandardParams(Dictionary<string, string> pParameters, StandardParams pParams)
		{
			// Works on a copy, so the caller's dictionary is not changed; a standard key
			// overwrites a caller key of the same name.
			var result = new Dictionary<string, string>(pParameters);
			PlayerProfile profile = PlayerProfileRegistry.Instance.ActiveProfile;
			if ((pParams & StandardParams.Location) != 0) {
				// Reads "CurrentState" from temporary storage, sending an empty string when
				// nothing is stored.
				result["location"] = uFuga.Storage.temporary.Get("CurrentState", "");
			}
			if ((pParams & StandardParams.TotalGamesPlayed) != 0) {
				result["total_games_played"] = profile.Stats.GamesPlayed.ToString();
			}
			if ((pParams & StandardParams.CurrentCoins) != 0) {
				result["current_coins"] = profile.CoinBalance.ToString();
			}
			if ((pParams & StandardParams.BestFloor) != 0) {
				result["best_floor"] = profile.AlltimeHighestFloor.ToString();
			}
			if ((pParams & StandardParams.ConnectedToFacebook) != 0) {
				result["connected_to_facebook"] = profile.IsConnectedToFacebook.ToString();
			}
			if ((pParams & StandardParams.LifetimeCoins) != 0) {
				result["lifetime_coins"] = profile.LifetimeCoins.ToString();
			}
			if ((pParams & StandardParams.PaidTiers) != 0) {
				result["paid_tier"] = profile.PaidTier.ToString();
			}
			if ((pParams & StandardParams.StartFloor) != 0) {
				result["start_floor"] = profile.StartFloor.ToString();
			}
			if ((pParams & StandardParams.TotalStuntsCompleted) != 0) {
				result["total_stunts_completed"] = profile.StuntsProgress.CompletedStuntsCount.ToString();
			}
			return result;
		}
	}
}
