using EVDAFEN;
using UnityEngine;

/// <summary>
/// The screen after a round ("PostGame"), entered with the round's PostGameParameters: score,
/// floor, and the coins collected flying into the wallet; its PostgameSocialPane refreshes itself
/// on entering. Continue and Play again go through "StuntCashin" when stunts were completed.
/// </summary>
public class PostGameMenuState : MenuState
{
	public tk2dTextMesh ScoreText;
	public tk2dTextMesh FloorText;
	public tk2dTextMesh CoinsText;
	public PostgameCoinsAnimation CoinsAnimation;
	public StuntManager StuntManager;

	protected override void EnterState(object pExtraParameter)
	{
		PostGameParameters parameters = pExtraParameter as PostGameParameters;
		GameResults results = parameters != null && parameters.Results != null ? parameters.Results : new GameResults();

		SetText(ScoreText, results.Score);
		SetText(FloorText, results.Floor);
		SetText(CoinsText, results.CoinsCollected);

		// The round has already added the coins, so the wallet starts where it was before it.
		int balance = PlayerProfileRegistry.Instance.ActiveProfile.CoinBalance;
		CoinsAnimation.ResetTo(balance - results.CoinsCollected, results.CoinsCollected);

		float tweenTime = TweenInBistates();
		Invoke("OnEnteredState", tweenTime);
		Invoke("AnimateCoins", tweenTime);
	}

	private void SetText(tk2dTextMesh pText, int pValue)
	{
		pText.text = TextUtility.FormatInteger(pValue);
		pText.Commit();
	}

	private void AnimateCoins()
	{
		CoinsAnimation.AnimateTo(PlayerProfileRegistry.Instance.ActiveProfile.CoinBalance);
	}

	public override void LeaveState()
	{
		CancelInvoke("AnimateCoins");
		CoinsAnimation.Stop();
		Invoke("OnLeftState", TweenOutBistates());
	}

	private void GoOn(string pNextState)
	{
		if (StuntManager.HasCompletedStunts)
		{
			MenuStateCollection.SwitchToState("StuntCashin", new PostGameParameters { NextState = pNextState });
		}
		else
		{
			MenuStateCollection.SwitchToState(pNextState);
		}
	}

	private void OnContinueButton()
	{
		GoOn("Start");
	}

	private void OnPlayAgainButton()
	{
		GoOn("BoosterSelect");
	}

	protected override void OnBack()
	{
		OnContinueButton();
	}
}
