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
}
