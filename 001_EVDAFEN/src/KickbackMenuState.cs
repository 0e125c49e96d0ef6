/*
 * Offers a paid rescue when the player falls. From game start, PlayerFalling events are cancelled,
 * and the first one switches into this state. EnterState pauses the game and shows either the
 * stock count or a price that doubles per use. It also runs a countdown bar and an OnExpire timer
 * of the same length. Rescuing pays, kicks the player back and resumes the game. Expiry or
 * skipping stops cancelling falls and exits, so the fall can go on.
 */
using System.Collections.Generic;
using EVDAFEN;
using UnityEngine;


public class KickbackMenuState : MenuState
{
	private const string KickbackBoosterId = "Kickback";
	
	public GameContext GameContext;
	public GameOverDetector GameOverDetector;
	
	public tk2dTextMesh PriceTag;	
	public tk2dTextMesh StockTag;
	
	
	public ProgressBar ProgressBar;
	
	private int _useCountThisGame;
	private bool _shouldBlockFalling;
	private bool _shouldSwitchToKickback;
	private bool _usedRescue;
	private bool _pressedSkipButton;
	
	
	#region Unity
	
	private void Start()
	{
		base.Start();
		GameContext.GameStarting += OnGameStarting;
		GameOverDetector.PlayerFalling += OnPlayerFalling;		
	}
	
	private void OnPlayerFalling(object sender, System.ComponentModel.CancelEventArgs e)
	{
		if (_shouldBlockFalling)
		{
			e.Cancel = true;
			
			if (_shouldSwitchToKickback)
			{
				// Cleared so that further falling events, which are still cancelled, do not switch
				// again while the offer is open.
				_shouldSwitchToKickback = false;
				MenuStateCollection.SwitchToState(Name);
			}
		}
	}

	private void OnGameStarting()
	{
		// Each game starts at base price with blocking and switching armed.
		_useCountThisGame = 0;
		_shouldBlockFalling = true;
		_shouldSwitchToKickback = true;
	}
	#endregion
	
	#region MenuState
	protected override void EnterState(object pExtraParameter)
	{
		BoosterMetadata booster = ScriptableDatabase<BoosterDatabase>.Instance.GetBooster(KickbackBoosterId);
		PlayerProfile profile = PlayerProfileRegistry.Instance.ActiveProfile;
		
		if (profile.BoosterInventory.GetCount(KickbackBoosterId) > 0)
		{	
			StockTag.text = StringUtility.FormatInteger(profile.BoosterInventory.GetCount(KickbackBoosterId));	
			StockTag.Commit();
			
			PriceTag.gameObject.SetActive(false);
			StockTag.gameObject.SetActive(true);
			StockTag.CenterLabelAndIcon(new Vector3(0, StockTag.transform.localPosition.y, StockTag.transform.localPosition.z));
		}
		else
		{
			// The price doubles with each rescue this game: a base of 100 gives 100, then 200,
			// then 400.
			int cost = booster.CoinCost * (1 << _useCountThisGame);
			
			PriceTag.text = StringUtility.FormatInteger(cost);
			PriceTag.Commit();
			
			PriceTag.gameObject.SetActive(true);
			StockTag.gameObject.SetActive(false);
			PriceTag.CenterLabelAndIcon(new Vector3(0, PriceTag.transform.localPosition.y, PriceTag.transform.localPosition.z));
		}
		
		// The offer lasts at least 1 second, whatever the live setting says.
		float duration = Mathf.Max(1, LiveSettingsManager.Instance.KickbackTimer);
		_pressedSkipButton = false;
		_usedRescue = false;
		
		ProgressBar.PercentFilled = 1;
		ProgressBar.AnimateTo(0, duration);
		
		this.InvokeRealtime("OnExpire", duration);
		
		GameContext.IsPaused = true;
		this.InvokeRealtime("OnEnteredState", TweenInBistates());
	}	
	
	public override void LeaveState()
	{
		this.InvokeRealtime("OnLeftState", TweenOutBistates());
	}
	#endregion
	
	private void OnRescueButton()
	{
		// Once the offer has expired, the button does nothing; nor while the menu still switches,
		// which would take the payment but refuse the switch back into the game.
		if (!_shouldBlockFalling || MenuStateCollection.IsSwitchingStates)
		{
			return;
		}
		
		BoosterMetadata booster = ScriptableDatabase<BoosterDatabase>.Instance.GetBooster(KickbackBoosterId);
		PlayerProfile profile = PlayerProfileRegistry.Instance.ActiveProfile;
		int cost = booster.CoinCost * (1 << _useCountThisGame);
		
		// Owned stock is used before coins, and then nothing is charged.
		if (profile.BoosterInventory.GetCount(KickbackBoosterId) > 0)
		{
			profile.BoosterInventory.RemoveBoosters(KickbackBoosterId, 1);
			cost = 0;
		}
		else if (profile.CoinBalance >= cost)
		{
			profile.TakeCoins(cost);
		}
		else
		{
			Debug.Log("Not enough gold to save yourself");
			return;
		}
		
		
		// Still blocking, so a later fall can be rescued again.
		_shouldBlockFalling = true;
		_usedRescue = true;
		_useCountThisGame++;
		// The pending expiry is cancelled so it cannot unpause and exit after the resume.
		this.CancelInvokeRealtime("OnExpire");
		
		// log it
		string eventName = "Wings";
		Dictionary<string, string> attributes = new Dictionary<string, string>
		{
			{ "status", "used" },
			{"floors", IcyTowerMetrics.SessionFloorsSegment(GameContext.HighestFloorLevelThisRound).ToString()},
			{ "number_of_uses", _useCountThisGame.ToString() },
		};
		IcyTowerMetrics.LogEvent(eventName, attributes);
		
		GameContext.KickbackPlayer();
		MenuStateCollection.SwitchToState("Game", GamePseudoMenuState.GameAction.Resume);
		
		// For the first second after the rescue, falls are still cancelled but do not reopen this
		// menu.
		uFuga.Instance.Delay(1f, () => {
			_shouldSwitchToKickback = true;
		});
	}
		
	private void OnExpire()
	{	
		// Guard in case the expiry still runs after a rescue.
		if (_usedRescue)
		{
			return;
		}
		
		// With blocking off, the next falling event is not cancelled, so the fall goes ahead.
		_shouldBlockFalling = false;
		GameContext.IsPaused = false;
		MenuStateCollection.ExitState();
		
		// log expiration
		string eventName = "Wings";
		Dictionary<string, string> attributes = new Dictionary<string, string>
		{
			{ "status", _pressedSkipButton? "skipped" : "expired" },
		};
		IcyTowerMetrics.LogEvent(eventName, attributes);
	}
	
	private void OnSkip()
	{
		// Skipping takes the expiry path at once, so the pending expiry is dropped, and is logged as
		// "skipped".
		_pressedSkipButton = true;
		this.CancelInvokeRealtime("OnExpire");
		OnExpire();
	}
	
	protected override void OnBack ()
	{
		OnSkip();
	}
}
