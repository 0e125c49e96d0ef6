using EVDAFEN;
using UnityEngine;

/// <summary>
/// Pays the completed stunts ("StuntCashin"): CoinsPerPoint coins for each point of each completed
/// stunt, which then leave the active list, so a stunt pays once. Continue goes to
/// PostGameParameters.NextState, or "Start" when there is none.
/// </summary>
public class StuntCashinMenuState : MenuState
{
	public StuntManager StuntManager;
	public StuntListItem[] Items;
	public tk2dTextMesh RewardText;
	public int CoinsPerPoint = 100;
	public AudioClip CashinSound;

	private string _nextState;

	protected override void EnterState(object pExtraParameter)
	{
		PostGameParameters parameters = pExtraParameter as PostGameParameters;
		_nextState = parameters != null && !string.IsNullOrEmpty(parameters.NextState) ? parameters.NextState : "Start";

		int coins = 0;
		int i = 0;
		foreach (Stunt stunt in StuntManager.CompletedStunts)
		{
			coins += stunt.PointValue * CoinsPerPoint;
			if (i < Items.Length)
			{
				Items[i].gameObject.SetActive(true);
				Items[i].Stunt = stunt;
				i++;
			}
		}
		for (; i < Items.Length; i++)
		{
			Items[i].gameObject.SetActive(false);
		}

		if (coins > 0)
		{
			PlayerProfileRegistry.Instance.ActiveProfile.GiveBonusCoins(coins);
			Audio.Play(CashinSound);
		}
		StuntManager.RemoveCompletedStunts();
		PlayerProfileRegistry.Instance.SaveProfiles();

		RewardText.text = TextUtility.FormatInteger(coins);
		RewardText.Commit();

		Invoke("OnEnteredState", TweenInBistates());
	}

	public override void LeaveState()
	{
		Invoke("OnLeftState", TweenOutBistates());
	}

	private void OnContinueButton()
	{
		MenuStateCollection.SwitchToState(_nextState);
	}

	protected override void OnBack()
	{
		OnContinueButton();
	}
}
