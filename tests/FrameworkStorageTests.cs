/*
 * Tests of saved storage, integer formatting and statistics. Each test resets the engine and
 * points the persistent data folder at a new temporary folder. No saved file therefore carries
 * over from one test, or one run, into another.
 */
using System;
using System.IO;
using EVDAFEN;
using EVDAFEN.JSON;
using Xunit;

[Collection("Engine")]
public class FrameworkStorageTests
{
	public FrameworkStorageTests()
	{
		UnityEngine.Engine.Reset();
		UnityEngine.Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "EVDAFEN-tests-" + Guid.NewGuid().ToString("N"));
	}

	[Fact]
	public void StorageSavedIsReadBackByANewInstance()
	{
		var store = new PersistentStorage("TestStore");
		store.Set("coins", "12", true);
		store.Set("name", "a \"quoted\" name", true);
		store.Save();

		// A fresh instance of the same name must read the values from what Save wrote, quotes
		// included.
		var reread = new PersistentStorage("TestStore");
		Assert.Equal("12", reread.Get("coins"));
		Assert.Equal("a \"quoted\" name", reread.Get("name"));
	}

	[Fact]
	public void IntegersAreGroupedAsTheStringsTableSays()
	{
		Assert.Equal("1,234,567", StringUtility.FormatInteger(1234567));
	}

	[Fact]
	public void ABareNumberDecodesTheLargestLongIsGroupedWholeAndAMinStatisticKeepsTheLeast()
	{
		Assert.Equal(42, (int)JValue.Decode("42"));
		Assert.Equal(-12.75, (double)JValue.Decode("  -12.75 "));

		// long.MaxValue has 19 digits, more than a double holds exactly (as a double it would end
		// in 808). The grouping must therefore work on the whole integer.
		Assert.Equal("9,223,372,036,854,775,807", StringUtility.FormatInteger(long.MaxValue));

		var stats = StatsManager.Instance;
		stats.Set("test_fastest_climb", 42, StatsManager.TYPE.TIME, StatsManager.SORT.MIN);
		stats.Set("test_fastest_climb", 30, StatsManager.TYPE.TIME, StatsManager.SORT.MIN);
		stats.Set("test_fastest_climb", 35, StatsManager.TYPE.TIME, StatsManager.SORT.MIN);
		// The best of 42, 30 and 35 under MIN is 30, shown in TIME form as 00:30.
		Assert.Equal("00:30", stats.GetBest("test_fastest_climb"));
		Assert.True(stats.IsRecord("test_fastest_climb"));
	}

	[Fact]
	public void AMaxStatisticKeepsTheBestAndIsSavedOnPause()
	{
		var stats = StatsManager.Instance;
		_ = uFuga.Instance; // the host object that passes the pause on
		stats.Set("test_highest_floor", 12, StatsManager.TYPE.INT, StatsManager.SORT.MAX);
		stats.Set("test_highest_floor", 7, StatsManager.TYPE.INT, StatsManager.SORT.MAX);
		Assert.Equal("12", stats.GetBest("test_highest_floor"));
		Assert.True(stats.IsRecord("test_highest_floor"));

		UnityEngine.Engine.SetApplicationPaused(true);
		// The pause must already have written the statistic, read back here by a fresh storage of
		// the statistics' name.
		Assert.Equal("12%2%1", new PersistentStorage("uFugaStatistics").Get("test_highest_floor"));
	}
}
