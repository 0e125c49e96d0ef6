using UnityEngine;
using EVDAFEN;

/// <summary>
/// The title screen ("Start"): from here a game (through the booster picker), the shop, the
/// settings and the active stunts are reached.
/// </summary>
public class StartMenuState : MenuState
{
	public MyStuffNotificationBall ShopNotificationBall;
	public TrophyCase TrophyCase;

	private void Awake()
	{
		if (TrophyCase != null)
			TrophyCase.TrophyClicked += OnTrophyClicked;
	}

	protected override void EnterState(object pExtraParameter)
	{
		if (ShopNotificationBall != null)
			ShopNotificationBall.Refresh();
		// Trophies earned since the screen was last shown come in.
		if (TrophyCase != null)
			TrophyCase.Refresh();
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

	/// <summary>
	/// A pressed trophy shows its name and description in the message popup.
	/// </summary>
	private void OnTrophyClicked(CollectibleDatabase.CollectibleData pTrophy)
	{
		string text = LanguageManager.Instance.GetText(pTrophy.NameStringId) + "\n" + LanguageManager.Instance.GetText(pTrophy.DescriptionStringId);
		MenuStateCollection.ShowPopup("Message", MessagePopup.Parameters.MakeMessage(text, null));
	}

	private void OnStuntsButton()
	{
		MenuStateCollection.SwitchToState("ActiveStunts");
	}
}
