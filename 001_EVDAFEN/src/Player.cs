using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's root: reaches its movement, controller, pickup collector and body sprite, and the
/// powers switched on for it.
/// </summary>
public class Player : MonoBehaviour
{
	public GameContext GameContext;

	[HideInInspector]
	public List<Power> ActivePowers = new List<Power>();

	protected PlayerMovement _movement;
	protected PlayerController _controller;
	protected PlayerPickupCollector _pickupCollector;
	protected PlayerBodySprite _sprite;

	/// <summary>
	/// Found on first use, because other objects' Awake already reach it.
	/// </summary>
	public PlayerMovement Movement
	{
		get
		{
			if (_movement == null)
				_movement = GetComponent<PlayerMovement>();
			return _movement;
		}
	}

	public PlayerController Controller
	{
		get
		{
			if (_controller == null)
				_controller = GetComponent<PlayerController>();
			return _controller;
		}
	}

	public PlayerPickupCollector PickupCollector
	{
		get
		{
			if (_pickupCollector == null)
				_pickupCollector = GetComponent<PlayerPickupCollector>();
			return _pickupCollector;
		}
	}

	public PlayerBodySprite Sprite
	{
		get
		{
			if (_sprite == null)
				_sprite = GetComponentInChildren<PlayerBodySprite>();
			return _sprite;
		}
	}

	protected void Awake()
	{
		// Nothing else sets the controller's context.
		Controller.GameContext = GameContext;
	}
}
