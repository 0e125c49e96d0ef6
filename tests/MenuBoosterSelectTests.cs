using System.Linq;
using EVDAFEN;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class MenuBoosterSelectTests
{
	private readonly MenuStateCollection _menu;
	private readonly BoosterSelectMenuState _picker;

	public MenuBoosterSelectTests()
	{
		MenuTestScene.Reset();
		_menu = MenuTestScene.MakeMenu(("Start", typeof(StartMenuState)), ("BoosterSelect", typeof(BoosterSelectMenuState)), ("Game", typeof(StartMenuState)));
		_picker = _menu.StateContainer.GetComponentsInChildren<BoosterSelectMenuState>(true)[0];
		Transform parent = _picker.transform;
		_picker.BoosterButtonContainer = new GameObject("Buttons");
		_picker.TotalCostText = Add<tk2dTextMesh>(parent);
		_picker.BoosterInfoText = Add<tk2dTextMesh>(parent);
		_picker.EmptyInfoText = Add<tk2dTextMesh>(parent);
		_picker.BoosterInfoIcon = Add<tk2dSprite>(parent);
		_picker.BoosterInfoIcon.collection = Resources.Load<tk2dSpriteCollectionData>("SpriteCollections/Boosters");
		_picker.HaroldBubble = Bistate(parent);
		_picker.TotalCostBox = Bistate(parent);
		_picker.CoinCounter = _menu.CoinCounter;
		_picker.BoosterButtonPrefab = Resources.Load<BoosterSelectButton>("Prefabs/BoosterSelectButton");
		_picker.GameContext = Add<GameContext>(parent);
		_picker.BoosterButtonSpacing = new Vector2(3, 3);
	}

	private static T Add<T>(Transform pParent) where T : Component
	{
		var go = new GameObject(typeof(T).Name);
		go.transform.parent = pParent;
		T component = go.AddComponent<T>();
		if (component is tk2dTextMesh)
		{
			((tk2dTextMesh)(object)component).font = Resources.Load<tk2dFontData>("Fonts/Default");
		}
		return component;
	}

	private static TransformBistate Bistate(Transform pParent)
	{
		var bistate = Add<TransformBistate>(pParent);
		bistate.InState = new TransformBistate.State();
		bistate.OutState = new TransformBistate.State();
		bistate.ExtraStates = new TransformBistate.State[0];
		bistate.ManualControl = true;
		return bistate;
	}

	private BoosterSelectButton Button(string pId)
	{
		return _picker.BoosterButtonContainer.GetComponentsInChildren<BoosterSelectButton>(true).First(b => b.BoosterMetadata.Id == pId);
	}

	private void EnterPicker()
	{
		MenuTestScene.Start(_menu);
		_menu.SwitchToState("BoosterSelect");
		MenuTestScene.Steps(5);
	}

	[Fact]
	public void CoinsAndStockAreTakenOnlyWhenTheGameStarts()
	{
		var boosters = ScriptableDatabase<BoosterDatabase>.Instance.Boosters.Where(b => b.AvailableInPregameMenu && b.AvailableInShop && b.Combination == BoosterCombination.Combinable).Take(2).ToArray();
		PlayerProfile profile = MenuTestScene.Profile;
		profile.GiveBonusCoins(100000);
		profile.BoosterInventory.GiveBoosters(boosters[1].Id, 1);
		EnterPicker();
		int coins = profile.CoinBalance;

		Button(boosters[0].Id).SendMessage("OnClick");
		Button(boosters[1].Id).SendMessage("OnClick");
		Assert.Equal(coins, profile.CoinBalance);
		Assert.Equal(1, profile.BoosterInventory.GetCount(boosters[1].Id));

		_picker.SendMessage("OnStartGameButton");
		Assert.Equal(coins - boosters[0].GetCoinCost(), profile.CoinBalance);
		Assert.Equal(0, profile.BoosterInventory.GetCount(boosters[1].Id));
		MenuTestScene.Steps(5);
		Assert.Equal("Game", _menu.ActiveState.Name);
	}

	[Fact]
	public void PickingABoosterOfAGroupDropsTheOtherOfThatGroup()
	{
		var group = ScriptableDatabase<BoosterDatabase>.Instance.Boosters.Where(b => b.AvailableInPregameMenu && b.AvailableInShop).Take(2).ToArray();
		group[0].Combination = group[1].Combination = BoosterCombination.Shortcut;
		EnterPicker();

		Button(group[0].Id).SendMessage("OnClick");
		Button(group[1].Id).SendMessage("OnClick");

		Assert.False(Button(group[0].Id).IsSelected);
		Assert.True(Button(group[1].Id).IsSelected);
	}

	[Fact]
	public void AForcedUseBoosterIsPickedLockedAndFree()
	{
		var booster = ScriptableDatabase<BoosterDatabase>.Instance.Boosters.First(b => b.AvailableInPregameMenu && b.AvailableInShop);
		MenuTestScene.Profile.BoosterInventory.GiveForcedUseBoosters(booster.Id, 1);
		EnterPicker();
		int coins = MenuTestScene.Profile.CoinBalance;

		Button(booster.Id).SendMessage("OnClick");
		_picker.SendMessage("OnStartGameButton");

		Assert.True(Button(booster.Id).IsSelected);
		Assert.True(Button(booster.Id).IsLocked);
		Assert.Equal(coins, MenuTestScene.Profile.CoinBalance);
		Assert.Equal(0, MenuTestScene.Profile.BoosterInventory.GetCount(booster.Id));
	}
}
