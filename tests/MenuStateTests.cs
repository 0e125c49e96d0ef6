/*
 * Builds small menus with MenuTestScene and checks starting, switching, going back and popup
 * blocking.
 */
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class MenuStateTests
{
	public MenuStateTests()
	{
		MenuTestScene.Reset();
	}

	[Fact]
	public void TheStartingStateIsEnteredAndASwitchDuringASwitchIsDropped()
	{
		var menu = MenuTestScene.MakeMenu(("Start", typeof(StartMenuState)), ("A", typeof(StartMenuState)), ("B", typeof(StartMenuState)));
		MenuTestScene.Start(menu);
		Assert.Equal("Start", menu.ActiveState.Name);

		// The second switch is asked for while the first is still running, so it is dropped: A
		// ends active and Start is the previous state.
		menu.SwitchToState("A");
		menu.SwitchToState("B");
		MenuTestScene.Steps(5);

		Assert.Equal("A", menu.ActiveState.Name);
		Assert.Equal("Start", menu.PreviousStateName);
	}

	[Fact]
	public void BackFromTheShopGoesToTheStateItCameFrom()
	{
		var menu = MenuTestScene.MakeMenu(("Start", typeof(StartMenuState)), ("Settings", typeof(StartMenuState)), ("MyStuff", typeof(MyStuffMenuState)));
		// The fewest parts MyStuffMenuState needs: a stunt manager, and a tabbed container with an
		// empty tab strip and one page.
		var shop = menu.StateContainer.GetComponentsInChildren<MyStuffMenuState>(true)[0];
		shop.StuntManager = shop.gameObject.AddComponent<StuntManager>();
		shop.TabbedContainer = shop.gameObject.AddComponent<TabbedContainer>();
		shop.TabbedContainer.TabStrip = shop.gameObject.AddComponent<TabStrip>();
		shop.TabbedContainer.TabStrip.Tabs = new TabButton[0];
		shop.TabbedContainer.TabPages = new[] { new GameObject("Page").AddComponent<TabPage>() };
		MenuTestScene.Start(menu);

		menu.SwitchToState("Settings");
		MenuTestScene.Steps(5);
		menu.SwitchToState("MyStuff");
		MenuTestScene.Steps(5);
		// Back from the shop returns to Settings, the state the shop was entered from.
		shop.SendMessage("OnBackButton");
		MenuTestScene.Steps(5);

		Assert.Equal("Settings", menu.ActiveState.Name);
	}

	[Fact]
	public void APopupBlocksClicksUntilItIsHidden()
	{
		var menu = MenuTestScene.MakeMenu(("Start", typeof(StartMenuState)), ("Message", typeof(StartMenuState)));
		MenuTestScene.Start(menu);

		menu.ShowPopup("Message");
		Assert.True(menu.PopupClickBlocker.activeSelf);
		Assert.Equal("Message", menu.ActivePopup.Name);

		// ActivePopup clears at once, but the click blocker only turns off after frames have run.
		menu.HidePopup();
		Assert.Null(menu.ActivePopup);
		MenuTestScene.Steps(2);
		Assert.False(menu.PopupClickBlocker.activeSelf);
	}
}
