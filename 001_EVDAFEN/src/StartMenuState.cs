using UnityEngine;

/// <summary>
/// The title screen ("Start"): from here a game (through the booster picker), the shop, the
/// settings and the active stunts are reached.
/// </summary>
public class StartMenuState : MenuState
{
	public MyStuffNotificationBall ShopNotificationBall;

	protected override void EnterState(object pExtraParameter)
	{
		if (ShopNotificationBall != null)
			ShopNotificationBall.Refresh();
		Invoke("OnEnteredState", TweenInBistates());
	}

	public override void LeaveState()
	{
		Invoke("OnLeftState", TweenOutBistates());
	}

	protected override void OnBack()
	{
	}

	private void OnPlayButton()
	{
		MenuStateCollection.SwitchToState("BoosterSelect");
	}

	private void OnShopButton()
	{
		MenuStateCollection.SwitchToState("MyStuff", new MyStuffMenuState.Parameters { StartingTab = MyStuffMenuState.PowerupTabPageIndex });
	}

	private void OnSettingsButton()
	{
		MenuStateCollection.SwitchToState("Settings");
	}

	private void OnStuntsButton()
	{
		MenuStateCollection.SwitchToState("ActiveStunts");
	}
}
