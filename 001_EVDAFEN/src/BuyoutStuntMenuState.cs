/*
 * Lets the player pay coins to complete a stunt at once. EnterState takes the Stunt passed in and
 * shows its price. OnYesButton charges that price, force-completes the stunt, tells the
 * StuntManager and logs a metric. It then switches to the stunt cash-in screen after 0.6 s. If the
 * player is short of coins, only the buy-coins hint is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using EVDAFEN;


public class BuyoutStuntMenuState : MenuState
{
	public AudioClip PurchaseSoundEffect;
	public AudioClip CantAffordSoundEffect;
	
	public StuntManager StuntManager;
	public StuntListItem StuntListItem;
	public tk2dTextMesh CoinCostText;
	public ParticleSystem BuyParticles;
	
	private	Stunt _stunt;

	private bool _blockButtons;

	protected int UnlockCoinCost
	{
		get
		{
			// The price rises by a fixed amount per point of the stunt. For example, a base of 50
			// and 10 per point gives 80 for a 3-point stunt. The stunt is looked up again by its
			// id.
			return ScriptableDatabase<StuntDatabase>.Instance.BuyoutCoinCostBase + ScriptableDatabase<StuntDatabase>.Instance.FindStunt(_stunt.Id).PointValue * ScriptableDatabase<StuntDatabase>.Instance.BuyoutCoinCostPerPoint;
		}
	}

	
	protected override void EnterState(object pExtraParameter)
	{
		// Entering with anything but a Stunt keeps the stunt from the previous entry, so the first
		// entry needs one.
		if (pExtraParameter is Stunt)
		{
			_stunt = pExtraParameter as Stunt;
			StuntListItem.Stunt = _stunt;
		}
		
		_blockButtons = false;
		
		CoinCostText.text = TextUtility.FormatInteger(UnlockCoinCost);
		CoinCostText.Commit();
		Invoke("OnEnteredState", TweenInBistates());
	}

	public override void LeaveState()
	{
		Invoke("OnLeftState", TweenOutBistates());
	}

	protected void OnYesButton()
	{
		if (_blockButtons) return;
		
		var profile = PlayerProfileRegistry.Instance.ActiveProfile;

		if (profile.CoinBalance >= UnlockCoinCost)
		{
			profile.TakeCoins(UnlockCoinCost);
			_stunt.ForceComplete();
			StuntManager.SignalStuntSkipped(_stunt);
			
			// Set after paying, so taps during the 0.6 s delay cannot charge again or leave
			// through No or Back.
			_blockButtons = true;
		
			Audio.Play(PurchaseSoundEffect);
			BuyParticles.Play(true);
			
			Invoke("GotoStuntCashIn", 0.6f);
			
			string eventName = "Stunt_Skipped";
			Dictionary<string, string> attributes = new Dictionary<string, string> {
				{ "Stunt_ID", _stunt.Id },
				{ "Cost", UnlockCoinCost.ToString() },
				{ "Games_Played_With", profile.StuntsProgress.GetGamesPlayed(_stunt.Id).ToString() },
			};
			IcyTowerMetrics.LogEvent(eventName, attributes);
		}
		else
		{
			IAPManager.Instance.ShowBuyCoinsHint(UnlockCoinCost);
		}
	}
	
	protected void GotoStuntCashIn()
	{
		MenuStateCollection.SwitchToState("StuntCashin", new PostGameParameters { NextState = "ActiveStunts" });
	}

	protected override void OnBack ()
	{
		OnNoButton();
	}
	
	protected void OnNoButton()
	{
		if (!_blockButtons)
		{
			MenuStateCollection.SwitchToState("ActiveStunts", null);
		}	
	}
}
