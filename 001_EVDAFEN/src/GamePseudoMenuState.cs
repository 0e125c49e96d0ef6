/*
 * Menu state that stands for the running game. Entering it with no GameAction starts a new game
 * from GameContext.NextGameParameters. It waits for GameStarted, which shows the controls and
 * picks music. Entering with Resume or Quit continues or aborts a paused game. Pause changes hide
 * or show the pause button and touch controls, and the app being sent to the background tries to
 * pause.
 */
using System;
using UnityEngine;
using EVDAFEN;

public class GamePseudoMenuState : MenuState
{
	public enum GameAction
	{
		Resume, 
		Quit,
	}

	public GameContext GameContext;	
	public TransformBistate PauseButton;
	public TransformBistate OnScreenControls;
	
	/// <summary>
	/// -1 means no clip has played yet, so the first pick may be any clip.
	/// </summary>
	protected int _lastIngameMusicClip = -1;

	#region Unity
	protected void Awake()
	{
		GameContext.PauseChanged += OnPauseChanged;
		uFuga.onApplicationPause += OnApplicationPause;
	}
	
	protected void Start()
	{
		base.Start();
		OnScreenControls.SnapOut();
	}
	
	protected void OnDestroy()
	{
		// The pause event is static: a handler left behind would reach a destroyed round.
		uFuga.onApplicationPause -= OnApplicationPause;
	}
	
	protected void OnApplicationPause(bool pOnPause)
	{
		if (pOnPause)
		{
			GameContext.TryPause(false);
		}
	}
	
	protected override void OnBack()
	{
		GameContext.TryPause(true);
	}
	
	private void OnPauseChanged(bool pIsPaused)
	{
		if (pIsPaused)
		{
			PauseButton.TweenOut();
			OnScreenControls.TweenOut();
		}
		else if (GameContext.IsGameRunning)
		{
			PauseButton.TweenIn();
			if (PlayerProfileRegistry.Instance.ActiveProfile.UseTouchControl) {
				OnScreenControls.TweenIn();
			}
		}
	}
	
	
	#endregion
	
	#region MenuState
	protected override void EnterState(object pExtraParameter)
	{
		// Reported as entered at once, without waiting for any tween.
		OnEnteredState();
		
		if (GameContext == null) {
			return;
		}
		
		if (pExtraParameter is GameAction)
		{
			GameAction action = (GameAction)pExtraParameter;
			switch (action)
			{
			case GameAction.Resume:
				TweenInBistates();
				GameContext.ResumeGame();
				break;
			case GameAction.Quit:
				GameContext.AbortGame();
				MenuStateCollection.SwitchToState("Start");
				break;
			}
		}
		else
		{
			// OnGameStarted unsubscribes itself, so each entry reacts to one start only.
			GameContext.GameStarted += OnGameStarted;
			GameContext.StartGame(GameContext.NextGameParameters);
		}
	}
	
	protected void StartIngameMusic()
	{
		if (BrandingManifest<IcyTowerBranding>.Instance.IngameMusic.Length > 0)
		{
			int nextClipIndex = _lastIngameMusicClip;
			// With more than one clip, the pick is rerolled until it differs from the last one.
			// For example, last = 2 of 4 rerolls any 2. With one clip, index 0 is kept.
			while (nextClipIndex < 0 || (BrandingManifest<IcyTowerBranding>.Instance.IngameMusic.Length > 1 && nextClipIndex == _lastIngameMusicClip))
			{
				nextClipIndex = UnityEngine.Random.Range(0, BrandingManifest<IcyTowerBranding>.Instance.IngameMusic.Length);
			}
		 
			Audio.PlayMusic(BrandingManifest<IcyTowerBranding>.Instance.IngameMusic[nextClipIndex]);
			_lastIngameMusicClip = nextClipIndex;
		}
	}
	
	protected void OnGameStarted()
	{
		TweenInBistates();
		GameContext.GameStarted -= OnGameStarted;
		GameContext.IsPaused = false;
		StartIngameMusic();
	}
	
	public void OnPauseButtonClicked()
	{
		GameContext.TryPause(true);
	}

	public override void LeaveState()
	{
		this.InvokeRealtime("OnLeftState", TweenOutBistates());
	}
	
	#endregion
}
