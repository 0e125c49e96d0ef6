/*
 * Gives the player a one-time rescue from falling. When the game-over check reports a fall, it
 * spawns a rescue power that lifts the player, and it cancels the game over while that power runs.
 * Once the power expires, it is destroyed and the booster is used up.
 */
using System.ComponentModel;
using UnityEngine;
using EVDAFEN;

public class KickbackBooster : BoosterGameplayEffect {
	
	public ShortcutPower RescuePower;
	public bool EnableMagnetEffect;
	
	protected ShortcutPower _rescuePower;
	protected bool _isAvailable = true;

	protected void Start() {
		base.Start();
		PlayerProfileRegistry.Instance.ActiveProfile.Stats.BoosterUsesKickback++;
		
		GameContext.GameOverDetector.PlayerFalling += OnPlayerFalling;
	}
	
	protected void Update() {
		if (_rescuePower != null && _rescuePower.HasExpired) {
			Destroy(_rescuePower.gameObject);
			_isAvailable = false;
		}
	}

	public void ActivateBoosterEffect(Player pPlayer) {
		// The lift reaches 10 units past the floor-collapse height, but never less than 45. For
		// example, a player at y 100 with collapse height 120 gives 120 - 100 + 10 = 30, which is
		// raised to 45.
		float height = pPlayer.GameContext.RisingDeathLine.FloorCollapseHeight - 
			pPlayer.Movement.Position.y + 10f;
		if (height < 45) {
			height = 45;
		}
		_rescuePower = Instantiate(RescuePower) as ShortcutPower;
		_rescuePower.transform.parent = pPlayer.transform;
		_rescuePower.SwitchOn(pPlayer, height, 90, EnableMagnetEffect, false);
	}
	
	protected void OnPlayerFalling(object pSender, CancelEventArgs pArgs) {
		if (_isAvailable) {
			if (_rescuePower == null) {
				ActivateBoosterEffect(GameContext.Player);
				HideIcon();
			}
			if (!_rescuePower.HasExpired) {
				pArgs.Cancel = true;
			}
		}
	}
	
	protected void OnDestroy() {
		GameContext.GameOverDetector.PlayerFalling -= OnPlayerFalling;
	}
}
