using UnityEngine;

/// <summary>
/// The pause screen ("Pause"). It opens when the round is paused while the game state is showing
/// (the pause button, the back key, the application pausing); the kickback offer pauses from its
/// own state and so does not open it. Resume and Quit go back to "Game" with a GameAction.
/// </summary>
public class PauseMenuState : MenuState
{
	public GameContext GameContext;

	private void Awake()
	{
		GameContext.PauseChanged += OnPauseChanged;
	}

	private void OnPauseChanged(bool pIsPaused)
	{
		if (pIsPaused && MenuStateCollection.ActiveState is GamePseudoMenuState)
		{
			MenuStateCollection.SwitchToState(Name);
		}
	}

	// The round's time stands still while paused, so the waits are on real time.
	protected override void EnterState(object pExtraParameter)
	{
		this.InvokeRealtime("OnEnteredState", TweenInBistates());
	}

	public override void LeaveState()
	{
		this.InvokeRealtime("OnLeftState", TweenOutBistates());
	}

	private void OnResumeButton()
	{
		MenuStateCollection.SwitchToState("Game", GamePseudoMenuState.GameAction.Resume);
	}

	private void OnQuitButton()
	{
		MenuStateCollection.SwitchToState("Game", GamePseudoMenuState.GameAction.Quit);
	}

	protected override void OnBack()
	{
		OnResumeButton();
	}
}
