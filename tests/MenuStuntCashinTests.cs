using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class MenuStuntCashinTests
{
	private class DoneStunt : Stunt
	{
		protected override void OnGameStarted()
		{
		}

		protected override void OnGameEnded()
		{
		}
	}

	public MenuStuntCashinTests()
	{
		MenuTestScene.Reset();
	}

	[Fact]
	public void ACompletedStuntPaysOnceAndCashinGoesOn()
	{
		var menu = MenuTestScene.MakeMenu(("Start", typeof(StartMenuState)), ("StuntCashin", typeof(StuntCashinMenuState)), ("ActiveStunts", typeof(StartMenuState)));
		var cashin = menu.StateContainer.GetComponentsInChildren<StuntCashinMenuState>(true)[0];
		cashin.StuntManager = new GameObject("Stunts").AddComponent<StuntManager>();
		cashin.Items = new StuntListItem[0];
		cashin.RewardText = new GameObject("Reward").AddComponent<tk2dTextMesh>();
		var stunt = new GameObject("Stunt").AddComponent<DoneStunt>();
		stunt.PointValue = 2;
		stunt.IsCompleted = true;
		typeof(StuntManager).GetField("_activeStunts", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(cashin.StuntManager, new List<Stunt> { stunt });
		MenuTestScene.Start(menu);
		int coins = MenuTestScene.Profile.CoinBalance;

		menu.SwitchToState("StuntCashin", new PostGameParameters { NextState = "ActiveStunts" });
		MenuTestScene.Steps(5);
		Assert.Equal(coins + 2 * cashin.CoinsPerPoint, MenuTestScene.Profile.CoinBalance);

		cashin.SendMessage("OnContinueButton");
		MenuTestScene.Steps(5);
		Assert.Equal("ActiveStunts", menu.ActiveState.Name);
		menu.SwitchToState("StuntCashin", new PostGameParameters { NextState = "Start" });
		MenuTestScene.Steps(5);
		Assert.Equal(coins + 2 * cashin.CoinsPerPoint, MenuTestScene.Profile.CoinBalance);
	}
}
