/*
 * Shortcut power that, while switched on, holds the player in a frozen umbrella pose, tilts the
 * player sprite and the umbrella with steering input, and counts the coins picked up. SwitchOn
 * shows the umbrella sprites and subscribes to coin pickups. SwitchOff undoes the pose and the
 * subscription, stores the best coin total in the profile stats and hides the sprites.
 */
using UnityEngine;
using EVDAFEN;

public class UmbrellaPower : ShortcutPower
{
	protected Transform _myTransform;
	protected int _coinsCollected;
	
	protected void Awake()
	{
		_myTransform = transform;
		base.Awake();
	}
	
	public override void SwitchOn (Player pPlayer, float pHeight, float pSpeed, bool pMediumMagnet, bool pSpawnCoins)
	{
		base.SwitchOn (pPlayer, pHeight, pSpeed, pMediumMagnet, pSpawnCoins);
		_player.Movement.IsAnimationFrozen = true;
		_player.Sprite.Play(PlayerBodySprite.BodySpriteClipId.HoldUmbrella);
		_player.Sprite.IsMirrored = false;
		
		_player.PickupCollector.CollectedCoin += OnCoinCollected;
		
		foreach(tk2dBaseSprite sprite in GetComponentsInChildren<tk2dBaseSprite>())
		{
			sprite.gameObject.renderer.enabled = true;
		}
	}
	
	protected override void Update()
	{
		base.Update();
		
		if(_player != null)
		{
			if (!_player.GameContext.IsPaused)
			{
				// The angle is in radians, with its sign opposite to the axis: full steering gives
				// 0.15 rad, about 8.6 degrees. The position offset makes the sprite swing about a
				// point halfHeight above its origin rather than about the origin itself.
				float angle = -_player.Controller.HorizontalAxis * 0.15f;
				float halfHeight = _player.Sprite.HalfHeight;
				_player.Sprite.transform.localEulerAngles = new Vector3(0, 0, angle * Mathf.Rad2Deg);
				_player.Sprite.transform.localPosition = new Vector3(Mathf.Sin(angle)*halfHeight, (1-Mathf.Cos(angle))*halfHeight, 0);
				_myTransform.localEulerAngles = _player.Sprite.transform.localEulerAngles;
			}
		}
	}
	
	public override void SwitchOff()
	{
		if(_player != null)
		{
			_player.Sprite.transform.localRotation = Quaternion.identity;
			_player.Sprite.transform.localPosition = Vector3.zero;
		
			_player.PickupCollector.CollectedCoin -= OnCoinCollected;
			// Only a new best is stored, and the counter is reset so the next activation counts
			// from zero.
			PlayerProfileRegistry.Instance.ActiveProfile.Stats.MostCoinsUsingUmbrella = Mathf.Max(PlayerProfileRegistry.Instance.ActiveProfile.Stats.MostCoinsUsingUmbrella, _coinsCollected);
			_coinsCollected = 0;
		}
		
		_myTransform.localRotation = Quaternion.identity;
		
		foreach(tk2dBaseSprite sprite in GetComponentsInChildren<tk2dBaseSprite>())
		{
			sprite.gameObject.renderer.enabled = false;
		}
		
		base.SwitchOff();
	}
	
	private void OnCoinCollected(int pValue)
	{
		_coinsCollected += pValue;
	}
}
