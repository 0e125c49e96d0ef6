/*
 * Tests that live settings override coin prices when they are served as JSON from a temporary file
 * by a local settings server, and that prices keep their defaults when the server is gone. Dispose
 * stops the server, clears the settings URL and deletes the file, so the next test starts with no
 * URL set.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using EVDAFEN;
using GameServer;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ProfileLiveSettingsTests : IDisposable
{
	private readonly string _file = Path.GetTempFileName();
	private SettingsServer _server;

	public ProfileLiveSettingsTests()
	{
		Engine.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "profile-tests-" + Guid.NewGuid().ToString("N"));
	}

	public void Dispose()
	{
		if (_server != null)
			_server.Dispose();
		LiveSettingsManager.SettingsURL = null;
		File.Delete(_file);
	}

	/// <summary>Steps frames until the settings arrive or the frames run out (10 ms each).</summary>
	private static bool WaitForSettings(int pFrames)
	{
		bool updated = false;
		LiveSettingsManager.Instance.SettingsUpdated += () => updated = true;
		for (int i = 0; i < pFrames && !updated; i++)
		{
			// Each frame is 0.02 seconds of game time plus 10 ms of real sleep for the background
			// fetch, so 300 frames wait at least three seconds of wall time.
			Engine.Step(0.02f);
			Thread.Sleep(10);
		}
		return updated;
	}

	private static int MagnetCost()
	{
		return PowerupDatabase.Instance.Powerups.First(p => p.UpgradeId == Upgrades.Magnet).GetCoinCostForLevel(0);
	}

	[Fact]
	public void PriceOverridesChangeWhatPowerupsAndHatsCost()
	{
		File.WriteAllText(_file, "{\"PriceOverrides\": {\"upgrade.Magnet.0\": 8, \"hat.Cap\": 9}}");
		_server = new SettingsServer(_file);
		LiveSettingsManager.SettingsURL = _server.URL;

		Assert.True(WaitForSettings(300));
		Assert.Equal(8, MagnetCost());
		Assert.Equal(9, HatDatabase.Instance.FindHat("Cap").GetCoinCost());
	}

	[Fact]
	public void WithNoServerTheDefaultsHold()
	{
		_server = new SettingsServer(_file);
		LiveSettingsManager.SettingsURL = _server.URL;
		// The server is disposed before any frame runs, so its URL leads nowhere and the 20-frame
		// wait is expected to end with no update.
		_server.Dispose();

		Assert.False(WaitForSettings(20));
		Assert.Equal(BoosterDatabase.Instance.GetBooster("Kickback").CoinCost, BoosterDatabase.Instance.GetBooster("Kickback").GetCoinCost());
		Assert.Equal(PowerupDatabase.Instance.Powerups.First(p => p.UpgradeId == Upgrades.Magnet).UpgradeLevels[0].CoinCost, MagnetCost());
	}
}
