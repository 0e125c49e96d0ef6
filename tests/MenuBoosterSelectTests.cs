/*
 * Builds a three-state menu with MenuTestScene and wires the booster picker's fields with plain
 * objects and loaded resources. The picker is then entered, and two booster buttons are clicked to
 * check that picking one of a group deselects the other. The constructor does all the wiring,
 * since xUnit runs it before each fact, and EnterPicker must come after any change to the booster
 * data.
 */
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
		// Passing true to GetComponentsInChildren includes inactive states, since the picker isn't
		// shown yet.
		_picker = _menu.StateContainer.GetComponentsInChildren<BoosterSelectMenuState>(true)[0];
		Transform parent = _picker.transform;
		// Button spacing, the prefab and every text and icon field are set before the picker is
		// entered.
		_picker.BoosterButtonContainer = new GameObject("Buttons");
		_picker.TotalCostText = MenuTestScene.Add<tk2dTextMesh>(parent);
		_picker.BoosterInfoText = MenuTestScene.Add<tk2dTextMesh>(parent);
		_picker.EmptyInfoText = MenuTestScene.Add<tk2dTextMesh>(parent);
		_picker.BoosterInfoIcon = MenuTestScene.Add<tk2dSprite>(parent);
		_picker.BoosterInfoIcon.collection = Resources.Load<tk2dSpriteCollectionData>("SpriteCollections/Boosters");
		_picker.HaroldBubble = MenuTestScene.Bistate(parent);
		_picker.TotalCostBox = MenuTestScene.Bistate(parent);
		_picker.CoinCounter = _menu.CoinCounter;
		_picker.BoosterButtonPrefab = Resources.Load<BoosterSelectButton>("Prefabs/BoosterSelectButton");
		_picker.GameContext = MenuTestScene.Add<GameContext>(parent);
		_picker.BoosterButtonSpacing = new Vector2(3, 3);
	}

	private BoosterSelectButton Button(string pId)
	{
		// Inactive buttons are searched too. First throws if no button has that id.
		return _picker.BoosterButtonContainer.GetComponentsInChildren<BoosterSelectButton>(true).First(b => b.BoosterMetadata.Id == pId);
	}

	private void EnterPicker()
	{
		MenuTestScene.Start(_menu);
		_menu.SwitchToState("BoosterSelect");
		// Five steps let the switch to the picker finish.
		MenuTestScene.Steps(5);
	}

	[Fact]
	public void PickingABoosterOfAGroupDropsTheOtherOfThatGroup()
	{
		// The first two boosters offered both before a game and in the shop. Giving both the same
		// Combination puts them in one group.
		var group = ScriptableDatabase<BoosterDatabase>.Instance.Boosters.Where(b => b.AvailableInPregameMenu && b.AvailableInShop).Take(2).ToArray();
		group[0].Combination = group[1].Combination = BoosterCombination.Shortcut;
		EnterPicker();

		// Clicks go through SendMessage, so OnClick runs on the button without any touch.
		Button(group[0].Id).SendMessage("OnClick");
		Button(group[1].Id).SendMessage("OnClick");

		Assert.False(Button(group[0].Id).IsSelected);
		Assert.True(Button(group[1].Id).IsSelected);
	}
}
