using System;
using System.IO;
using EVDAFEN;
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
	public void AMaxStatisticKeepsTheBestAndIsSavedOnPause()
	{
		var stats = StatsManager.Instance;
		_ = uFuga.Instance; // the host object that passes the pause on
		stats.Set("test_highest_floor", 12, StatsManager.TYPE.INT, StatsManager.SORT.MAX);
		stats.Set("test_highest_floor", 7, StatsManager.TYPE.INT, StatsManager.SORT.MAX);
		Assert.Equal("12", stats.GetBest("test_highest_floor"));
		Assert.True(stats.IsRecord("test_highest_floor"));

		UnityEngine.Engine.SetApplicationPaused(true);
		Assert.Equal("12%2%1", new PersistentStorage("uFugaStatistics").Get("test_highest_floor"));
	}
}
