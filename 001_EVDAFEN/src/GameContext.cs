using System;
using System.Collections.Generic;
using UnityEngine;
using EVDAFEN;

/// <summary>
/// The hub of a round: starts it with the next game parameters, drives the level generator's bounds,
/// counts score, multiplier, coins and floors, pauses, and ends the round once when the player falls.
/// </summary>
public class GameContext : MonoBehaviour
{
	public const string PostGameStateName = "PostGame";

	public event Action GameStarting;
	public event Action GameStarted;
	public event Action GameEnded;
	public event Action<bool> PauseChanged;

	/* Scene references */
	public Player Player;
	public TrackingCamera TrackingCamera;
	public LevelGenerator LevelGenerator;
	public PickupGenerator PickupGenerator;
	public RisingDeathLine RisingDeathLine;
	public GameOverDetector GameOverDetector;
	public StuntManager StuntManager;
	public MenuStateCollection MenuStateCollection;
	public Transform BoosterTray;
	public RewardTokenQueue RewardTokenQueue;

	/// <summary>
	/// Floors and backgrounds are built up to this far above the camera.
	/// </summary>
	public float GenerationDistanceAboveCamera = 40;
	public int ScorePerFloor = 10;
	/// <summary>
	/// After a round, each reward token taken is opened this long after the one before.
	/// </summary>
	public float RewardTokenOpeningTime = 0.5f;

	protected bool _isPaused;
	protected bool _isRoundActive;
	protected bool _isPlacedOnFloor;
	protected int _combosThisRound;
	protected int _rewardTokensThisRound;
	protected int _rewardTokensOpened;
	protected GameResults _lastResults;
	protected int _lastLandingLevel;
	protected JumpStreakDetector _jumpStreakDetector = new JumpStreakDetector();
	protected GameParameters _nextGameParameters;
	protected List<BoosterGameplayEffect> _boosterEffects = new List<BoosterGameplayEffect>();
	/// <summary>
	/// Active coin patterns: the height of the next row and the height the pattern ends at.
	/// </summary>
	protected Dictionary<PowerupSpecialCoinPattern, Vector2> _activeCoinPatterns = new Dictionary<PowerupSpecialCoinPattern, Vector2>();

	public bool IsGameOver { get; protected set; }
	public bool IsGameRunning { get; protected set; }
	public bool HasSeenJumpTutorial { get; set; }

	public int ScoreThisRound { get; protected set; }
	public int CoinsCollectedThisRound { get; protected set; }
	public int ScoreMultiplier { get; protected set; }
	public int HighestFloorLevelThisRound { get; protected set; }
	public int TreasureCounter { get; set; }

	public GameParameters CurrentGameParameters { get; protected set; }
	public ITowerLayout TowerLayout { get; protected set; }

	/// <summary>
	/// The parameters the next StartGame is given; the booster picker enables boosters on them.
	/// </summary>
	public GameParameters NextGameParameters
	{
		get
		{
			if (_nextGameParameters == null)
				_nextGameParameters = new GameParameters(CreateTowerLayout());
			return _nextGameParameters;
		}
	}

	/// <summary>
	/// Pausing stops the round's time; PauseChanged is raised on a change only.
	/// </summary>
	public bool IsPaused
	{
		get { return _isPaused; }
		set
		{
			if (_isPaused == value)
				return;
			_isPaused = value;
			Time.timeScale = _isPaused ? 0 : 1;
			if (PauseChanged != null)
				PauseChanged(_isPaused);
		}
	}

	#region Unity
	protected void Awake()
	{
		TowerLayout = new EmptyTowerLayout();
		ScoreMultiplier = 1;
		// No round is in play until the first StartGame.
		IsGameOver = true;
	}

	protected void Start()
	{
		GameOverDetector.PlayerFell += OnPlayerFell;
		LevelGenerator.AllFloorsReady += OnAllFloorsReady;
		Player.Movement.LandedOnFloor += OnLandedOnFloor;
		Player.Movement.ComboProgressed += OnComboProgressed;
		Player.Movement.ComboFinished += OnComboEnded;
		Player.Movement.ComboFailed += OnComboEnded;
		Player.PickupCollector.CollectedCoin += OnCoinCollected;
		Player.PickupCollector.CollectedRewardToken += OnRewardTokenCollected;
		if (StuntManager != null)
			StuntManager.StuntCompleted += OnStuntCompleted;
	}

	protected void Update()
	{
		if (!_isRoundActive)
			return;
		LevelGenerator.HighBound = Mathf.Max(TrackingCamera.transform.localPosition.y, Player.Movement.Position.y) + GenerationDistanceAboveCamera;
		LevelGenerator.LowBound = RisingDeathLine.DeathLineHeight - RisingDeathLine.RecyclingOffset;
		GenerateCoinPatterns();
	}
	#endregion

	/// <summary>
	/// The layout the branding names; the first game climbs it through the tutorial floors.
	/// </summary>
	protected ITowerLayout CreateTowerLayout()
	{
		string name = BrandingManifest<IcyTowerBranding>.Instance.TowerLayoutClass;
		Type type = typeof(ITowerLayout).Assembly.GetType(name) ?? typeof(ITowerLayout).Assembly.GetType("EVDAFEN." + name);
		if (type == null)
		{
			Debug.LogError("No tower layout class " + name);
			return new EmptyTowerLayout();
		}
		var layout = (ITowerLayout)Activator.CreateInstance(type);
		if (PlayerProfileRegistry.Instance.ActiveProfile.AlltimeHighestFloor == 0)
			layout = new TutorialTowerLayout(layout);
		return layout;
	}

	public void StartGame(GameParameters pParameters)
	{
		if (_isRoundActive)
			EndRound(false);
		CancelInvoke("ShowResults");

		var profile = PlayerProfileRegistry.Instance.ActiveProfile;
		CurrentGameParameters = pParameters;
		_nextGameParameters = null;
		TowerLayout = pParameters.TowerLayout;
		TowerLayout.StartFloor = profile.GameplaySettings.StartFloor;

		IsGameOver = false;
		IsGameRunning = false;
		ScoreThisRound = 0;
		CoinsCollectedThisRound = 0;
		ScoreMultiplier = 1;
		_combosThisRound = 0;
		_rewardTokensThisRound = 0;
		_rewardTokensOpened = 0;
		ShowRewardTokens();
		TreasureCounter = 0;
		HighestFloorLevelThisRound = TowerLayout.GetFloorLevelAtHeight(0);
		_lastLandingLevel = HighestFloorLevelThisRound;
		_jumpStreakDetector.Reset();
		_isRoundActive = true;
		_isPlacedOnFloor = false;

		// The player waits, frozen, until the generator has built the first floor to stand on.
		Player.Movement.Reset();
		Player.Movement.IsMovementFrozen = true;
		Player.Controller.IsJumpingFrozen = true;
		Player.PickupCollector.AllowTakingPickups = true;
		// The control chosen in the settings since the last round.
		Player.Controller.UseTouchInput = profile.UseTouchControl;

		// The stunt manager starts its stunts on GameStarting, as the layout allows.
		if (StuntManager != null)
			StuntManager.IsEnabled = TowerLayout.IsStuntManagerEnabled;
		if (GameStarting != null)
			GameStarting();

		LevelGenerator.Restart();
		LevelGenerator.HighBound = GenerationDistanceAboveCamera;
		RisingDeathLine.Restart();

		foreach (string id in pParameters.EnabledBoosters)
		{
			var booster = ScriptableDatabase<BoosterDatabase>.Instance.GetBooster(id);
			if (booster == null || booster.IngameEffect == null)
				continue;
			var effect = (BoosterGameplayEffect)UnityEngine.Object.Instantiate(booster.IngameEffect);
			effect.transform.parent = transform;
			effect.GameContext = this;
			effect.Booster = booster;
			_boosterEffects.Add(effect);
		}

		if (GameStarted != null)
			GameStarted();
	}

	protected void OnAllFloorsReady()
	{
		if (!_isRoundActive || _isPlacedOnFloor || LevelGenerator.Floors.Count == 0)
			return;
		_isPlacedOnFloor = true;
		Player.Movement.IsMovementFrozen = false;
		Player.Movement.PlaceOnFloor(LevelGenerator.Floors.First.Value);
		TrackingCamera.SnapToTarget();
	}

	public void FinishCountdown()
	{
		if (!_isRoundActive || IsGameOver)
			return;
		IsGameRunning = true;
		Player.Controller.IsJumpingFrozen = false;
		// The game screen brings its pause button and touch controls in on an unpause of a running round.
		if (PauseChanged != null)
			PauseChanged(false);
	}

	public void ResumeGame()
	{
		IsPaused = false;
	}

	/// <summary>
	/// A user request pauses only a running round; the application pausing also pauses the countdown.
	/// The pause screen opens on PauseChanged.
	/// </summary>
	public bool TryPause(bool pUserRequested)
	{
		if (!_isRoundActive || IsGameOver || IsPaused || (pUserRequested && !IsGameRunning))
			return false;
		IsPaused = true;
		return true;
	}

	/// <summary>
	/// Ends the round without results; the coins collected so far are kept.
	/// </summary>
	public void AbortGame()
	{
		if (_isRoundActive)
			EndRound(false);
	}

	public void KickbackPlayer()
	{
		var booster = ScriptableDatabase<BoosterDatabase>.Instance.GetBooster("Kickback");
		var effect = (KickbackBooster)UnityEngine.Object.Instantiate(booster.IngameEffect);
		effect.transform.parent = transform;
		effect.GameContext = this;
		effect.Booster = booster;
		_boosterEffects.Add(effect);
		effect.ActivateBoosterEffect(Player);
	}

	protected void OnPlayerFell(object pSender, EventArgs pArgs)
	{
		if (_isRoundActive && !IsGameOver)
			EndRound(true);
	}

	protected void EndRound(bool pWithResults)
	{
		_isRoundActive = false;
		IsGameOver = true;
		IsGameRunning = false;
		IsPaused = false;
		float delay = pWithResults ? Player.Movement.FallToDeath() : 0;
		// With or without results, the player stops and takes nothing more.
		Player.Movement.IsMovementFrozen = true;
		Player.PickupCollector.AllowTakingPickups = false;
		// A distance no jump has ends the streak in progress, so it is recorded too.
		_jumpStreakDetector.RegisterJump(0);
		RisingDeathLine.StopRising();

		if (GameEnded != null)
			GameEnded();

		foreach (var effect in _boosterEffects)
		{
			if (effect != null)
				UnityEngine.Object.Destroy(effect.gameObject);
		}
		_boosterEffects.Clear();
		foreach (Transform icon in BoosterTray)
			UnityEngine.Object.Destroy(icon.gameObject);

		var profile = PlayerProfileRegistry.Instance.ActiveProfile;
		if (pWithResults)
		{
			_lastResults = new GameResults {
				Score = ScoreThisRound,
				Floor = HighestFloorLevelThisRound,
				CoinsCollected = CoinsCollectedThisRound,
				NumberOfCombos = _combosThisRound,
				RewardTokensCollected = _rewardTokensThisRound,
				CompletedStunts = StuntManager != null && StuntManager.HasCompletedStunts
			};
			profile.RegisterGameResults(_lastResults);
			var leaderboards = new LeaderboardSubmitter();
			leaderboards.SubmitTopFloor(_lastResults.Floor);
			leaderboards.SubmitCoinsCollected(_lastResults.CoinsCollected);
			leaderboards.SubmitAlltimeCoinsCollected(profile.LifetimeCoins);
			profile.StuntsProgress.IncreaseGamesPlayed();
			Invoke("ShowResults", delay);
		}
		PlayerProfileRegistry.Instance.SaveProfiles();
	}

	/// <summary>
	/// Once the fall has played, the reward tokens taken are opened one by one, then the post-game
	/// screen gets the results.
	/// </summary>
	protected void ShowResults()
	{
		if (_rewardTokensOpened < _rewardTokensThisRound)
		{
			OpenRewardToken();
			Invoke("ShowResults", RewardTokenOpeningTime);
			return;
		}
		if (MenuStateCollection != null && _lastResults != null)
			MenuStateCollection.SwitchToState(PostGameStateName, new PostGameParameters { Results = _lastResults, RewardTokensOpened = _rewardTokensOpened });
	}

	/// <summary>
	/// Gives one reward drawn by weight: a trophy the player doesn't own yet, or its coins when
	/// every trophy is owned or the reward is coins.
	/// </summary>
	protected void OpenRewardToken()
	{
		_rewardTokensOpened++;
		ShowRewardTokens();
		var profile = PlayerProfileRegistry.Instance.ActiveProfile;
		RewardTokenDatabase.Reward reward = ScriptableDatabase<RewardTokenDatabase>.Instance.DrawReward();
		var trophies = new List<string>();
		if (reward.IsTrophy)
		{
			foreach (CollectibleDatabase.CollectibleData collectible in ScriptableDatabase<CollectibleDatabase>.Instance.Collectibles)
			{
				if (!profile.CollectibleInventory.HasCollectible(collectible.Id))
					trophies.Add(collectible.Id);
			}
		}
		if (trophies.Count > 0)
			profile.CollectibleInventory.GiveCollectible(trophies[UnityEngine.Random.Range(0, trophies.Count)]);
		else
			profile.GiveBonusCoins(reward.Coins);
		if (StuntManager != null)
			StuntManager.CashedRewardToken();
		PlayerProfileRegistry.Instance.SaveProfiles();
	}

	/// <summary>
	/// The HUD's row shows the tokens taken this round and not opened yet.
	/// </summary>
	protected void ShowRewardTokens()
	{
		if (RewardTokenQueue != null)
			RewardTokenQueue.ShowTokens(_rewardTokensThisRound - _rewardTokensOpened);
	}

	protected void OnLandedOnFloor(Floor pFloor)
	{
		int level = TowerLayout.GetFloorLevelAtHeight(pFloor.OriginalHeight);
		if (!_isRoundActive || IsGameOver)
			return;
		_jumpStreakDetector.RegisterJump(level - _lastLandingLevel);
		_lastLandingLevel = level;
		if (level <= HighestFloorLevelThisRound)
			return;
		ScoreThisRound += (level - HighestFloorLevelThisRound) * ScorePerFloor * ScoreMultiplier;
		HighestFloorLevelThisRound = level;
	}

	/// <summary>
	/// Each combo jump of the running combo adds one to the score multiplier.
	/// </summary>
	protected void OnComboProgressed(int pComboJumps, int pComboFloors)
	{
		ScoreMultiplier = 1 + pComboJumps;
	}

	protected void OnComboEnded(int pComboJumps, int pComboFloors)
	{
		_combosThisRound++;
		ScoreMultiplier = 1;
	}

	protected void OnCoinCollected(int pValue)
	{
		if (!_isRoundActive)
			return;
		CoinsCollectedThisRound += pValue;
		PlayerProfileRegistry.Instance.ActiveProfile.GiveCoins(pValue);
	}

	protected void OnRewardTokenCollected()
	{
		_rewardTokensThisRound++;
		ShowRewardTokens();
	}

	protected void OnStuntCompleted(Stunt pStunt)
	{
		PlayerProfileRegistry.Instance.ActiveProfile.StuntsProgress.CompleteStunt(pStunt.Id, pStunt.WasSkipped);
		PlayerProfileRegistry.Instance.SaveProfiles();
	}

	public void OnPowerSwitchedOn(Power pPower)
	{
		if (!Player.ActivePowers.Contains(pPower))
			Player.ActivePowers.Add(pPower);
	}

	public void OnPowerSwitchedOff(Power pPower)
	{
		Player.ActivePowers.Remove(pPower);
	}

	/// <summary>
	/// Lays rows of coins from the player up pHeight along the pattern's path (the tower's middle for
	/// the shortcut, both walls for wall walking), built as the climb reaches them.
	/// </summary>
	public void ActivateCoinPattern(PowerupSpecialCoinPattern pPattern, float pHeight)
	{
		float from = Player.Movement.Position.y + TowerLayout.CoinRowSpacing;
		_activeCoinPatterns[pPattern] = new Vector2(from, from + pHeight);
	}

	public void DeactivateCoinPattern(PowerupSpecialCoinPattern pPattern)
	{
		_activeCoinPatterns.Remove(pPattern);
	}

	protected void GenerateCoinPatterns()
	{
		float wallX = (TowerLayout.FullWidthInSegments * 0.5f - 1) * TowerLayout.SegmentBaseWidth;
		foreach (var pattern in new List<PowerupSpecialCoinPattern>(_activeCoinPatterns.Keys))
		{
			var rows = _activeCoinPatterns[pattern];
			while (rows.x <= rows.y && rows.x <= LevelGenerator.HighBound)
			{
				if (pattern == PowerupSpecialCoinPattern.Shortcut) {
					PickupGenerator.GenerateCoin(new Vector2(0, rows.x));
				} else {
					PickupGenerator.GenerateCoin(new Vector2(-wallX, rows.x));
					PickupGenerator.GenerateCoin(new Vector2(wallX, rows.x));
				}
				rows.x += TowerLayout.CoinRowSpacing;
			}
			_activeCoinPatterns[pattern] = rows;
		}
	}
}
