/*
 * Each frame, while the game is neither over nor paused, checks whether the player is at or below
 * the death line. PlayerFalling listeners may set Cancel; otherwise PlayerFell is raised.
 */
using UnityEngine;
using System;
using System.ComponentModel;

public class GameOverDetector : MonoBehaviour {
	
	public event EventHandler<CancelEventArgs> PlayerFalling;
	public event EventHandler PlayerFell;
	
	public Player Player;
	public GameContext GameContext;
	public RisingDeathLine RisingDeathLine;

	protected void Update() {
		if (!GameContext.IsGameOver && !GameContext.IsPaused) {
			if (Player.Movement.Position.y <= RisingDeathLine.DeathLineHeight) {
				var args = new CancelEventArgs();
				if (PlayerFalling != null) {
					PlayerFalling(this, args);
				}
				if (!args.Cancel) {
					if (PlayerFell != null) {
						PlayerFell(this, EventArgs.Empty);
					}
				}
			}
		}
	}
}
