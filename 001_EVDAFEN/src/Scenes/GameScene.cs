/*
 * Builds the "Game" scene in code when the engine runs Setup. It makes the interface root and its
 * camera, loads the round prefab and adds the objects the round needs, then loads the menu prefab
 * and fills its containers with every screen and the message popup. The static fields are filled
 * by Setup in a set order, because the builders read them: _context before BuildRound, and _menu,
 * _coinCounter and _uiCamera before BuildStates. Moving any of these steps later than the builder
 * that reads it leaves that builder wiring null references. The layer is set last, so it reaches
 * every object the builders made under the interface.
 */
using UnityEngine;

/// <summary>
/// The scene "Game": the round (from the round prefab) with the objects around it, the interface
/// camera, the menu (from the menu prefab) holding every screen under its StateContainer and the
/// "Message" popup under its PopupContainer, and the in-game HUD on the "Game" screen.
/// </summary>
public static class GameScene
{
	private static GameContext _context;
	private static MenuStateCollection _menu;
	private static Camera _uiCamera;
	private static InventoryCoinCounter _coinCounter;
	/// <summary>
	/// Layer 5 is Unity's built-in "UI" layer; both cameras' culling masks and the friend markers
	/// are keyed to it.
	/// </summary>
	private const int InterfaceLayer = 5;

	public static void Setup()
	{
		var ui = new GameObject("Interface");
		// Orthographic size 10 and depth 1; a camera of higher depth draws after those of lower
		// depth, so the credits camera (depth 2) draws over this one.
		_uiCamera = Scenes.Camera(ui, "_Interface Camera", 10, 1);
		// Made at the scene root (null parent), so it sits outside the interface tree and keeps
		// the default layer.
		Scenes.Add<TransformBistateOffsetManager>(null, "TransformBistateOffsetManager").UICamera = _uiCamera;

		var round = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Round"));
		round.name = "Round";
		// The GameContext lives on a child of the round; BuildGame later climbs to its parent to
		// reach the round, so the context must stay a direct child of the round's root.
		_context = round.GetComponentInChildren<GameContext>();
		// Must follow the line above: BuildRound reads the player, cameras and death line through
		// _context.
		BuildRound(round);

		var menu = (GameObject)Object.Instantiate(Resources.Load("Prefabs/MenuStateCollection"));
		menu.name = "Menu";
		// Parenting under the interface root is what lets the recursive layer change below reach
		// the whole menu.
		menu.transform.parent = ui.transform;
		_menu = menu.GetComponent<MenuStateCollection>();
		// Taken before BuildStates because the booster picker and the post-game coin animation
		// both hold this counter.
		_coinCounter = _menu.CoinCounter;
		_context.MenuStateCollection = _menu;
		_menu.Background.gameObject.AddComponent<GradientFade>();
		BuildStates(_menu.StateContainer);
		BuildMessagePopup(_menu.PopupContainer);
		// The interface is drawn, and its buttons and drags are seen, by the interface camera alone.
		EVDAFEN.GameObjectUtility.SetLayerRecursively(ui, InterfaceLayer);
		// 1 << 5 is 32, a mask with only layer 5 set, so this camera sees nothing of the tower.
		_uiCamera.cullingMask = 1 << InterfaceLayer;
		// Activated only after every screen, the popup and the layer are in place.
		menu.SetActive(true);
	}

	/// <summary>The objects of the round the prefab leaves out: records, milestones, rewards and effects.</summary>
	private static void BuildRound(GameObject pRound)
	{
		// The scene's tuning: a standing jump clears a floor (4.71 apart), a jump at full run speed
		// about three (the tutorial's first jump).
		var movement = _context.Player.GetComponent<PlayerMovement>();
		movement.JumpSpeed = 26;
		movement.RunSpeed = 30;
		movement.RunAcceleration = 4;
		movement.MaximumHorizontalSpeed = 20;
		movement.JumpHorizontalContribution = 2.2f;
		var camera = _context.TrackingCamera.GetComponentInChildren<Camera>();
		// A half-height of 10 shows 20 units of tower; with floors 4.71 apart that is about 20 /
		// 4.71 ≈ 4.2 floors on screen.
		camera.orthographicSize = 10;
		var deathLine = _context.RisingDeathLine;
		// A straight line from (0, 0) to (1, 1): the curve's output equals its input.
		deathLine.SpeedCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		// The gradient is a child of the death line, so it moves with the line; the line keeps its
		// transform as DeathGradient.
		var gradient = Scenes.Add<MeshRenderer>(deathLine.gameObject, "DeathGradient");
		gradient.sharedMaterial = new Material("DeathGradient");
		gradient.gameObject.AddComponent<RenderQueueOverrider>();
		deathLine.DeathGradient = gradient.transform;

		// Two HiscoreLine objects that differ only in Mode: one for the best floor, one for the
		// average floor.
		var hiscore = Scenes.Add<HiscoreLine>(pRound, "BestLine");
		hiscore.GameContext = _context;
		hiscore.Mode = HiscoreLine.HiscoreLineMode.HighestFloor;
		var average = Scenes.Add<HiscoreLine>(pRound, "AverageLine");
		average.GameContext = _context;
		average.Mode = HiscoreLine.HiscoreLineMode.AverageFloor;

		// One detector is shared, so the coin wall and the confetti react to the same milestones.
		var milestones = Scenes.Add<MilestoneDetector>(pRound, "MilestoneDetector");
		milestones.GameContext = _context;
		var coinWall = Scenes.Add<CoinWallGenerator>(pRound, "CoinWallGenerator");
		coinWall.MilestoneDetector = milestones;
		coinWall.PickupGenerator = _context.PickupGenerator;
		coinWall.Offset = 2;
		var confetti = Scenes.Add<ConfettiGenerator>(pRound, "ConfettiGenerator");
		confetti.GameCamera = camera;
		confetti.MilestoneDetector = milestones;
		confetti.FullFloorParticle = Resources.Load<Transform>("Particles/CoinPickup");

		var tokens = Scenes.Add<RewardTokenGenerator>(pRound, "RewardTokenGenerator");
		tokens.GameContext = _context;
		tokens.PickupPrefab = Resources.Load<RewardTokenPickup>("Pickups/RewardToken");
		// The token generator's settings: a floor of 10, intervals of 5 to 15, a 0.2 chance of a
		// second spawn, with its own interval of 1 to 3.
		tokens.MinimumFloor = 10;
		tokens.MinimumTimeInterval = 5;
		tokens.MaximumTimeInterval = 15;
		tokens.ChanceToDoubleSpawn = 0.2f;
		tokens.MinimumDoubleSpawnTimeInterval = 1;
		tokens.MaximumDoubleSpawnTimeInterval = 3;

		var speedups = Scenes.Add<SpeedupRecordDetector>(pRound, "SpeedupRecordDetector");
		speedups.GameContext = _context;
		speedups.RisingDeathLine = deathLine;

		// The friend markers sit in interface space below the organizer, at the top of the screen; it finds
		// the interface camera by the interface layer, which the tower camera leaves out.
		var friends = Scenes.Add<FriendScoreOrganizer>(pRound, "FriendScoreOrganizer", -4.5f, 7);
		friends.gameObject.layer = InterfaceLayer;
		// ~(1 << 5) clears only bit 5, so the tower camera draws every layer but the interface's.
		// Only the organizer's own object is put on layer 5 here; the round is not under the
		// interface root, so the recursive change in Setup does not reach it.
		camera.cullingMask = ~(1 << InterfaceLayer);
		friends.GameContext = _context;
		friends.IndicatorPrefab = Resources.Load<FriendScoreIndicator>("Prefabs/FriendScoreIndicator");
		friends.PreviewStackCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

		var preloader = Scenes.Add<ObjectPreloader>(pRound, "ObjectPreloader");
		// An empty array, not null, so the preloader has no objects to make but still has a list
		// to walk.
		preloader.GameObjects = new GameObject[0];
		// Five copies of the coin pickup particles, the same resource the confetti uses for full
		// floors.
		preloader.ParticleSystems = new[] {
			new ObjectPreloader.ParticlePreloadSpecification { ParticleSystem = Resources.Load<ParticleSystem>("Particles/CoinPickup"), Count = 5 }
		};
	}

	/// <summary>A screen; with pGetMoreCoins, the coin counter shown on it opens the shop's coin tab.</summary>
	private static T State<T>(GameObject pContainer, string pName, bool pDarkBackground = false, bool pCoinCounter = false, bool pGetMoreCoins = false) where T : MenuState
	{
		// The screen's Name is the same string as its object name; BuildPostGame takes its name
		// from GameContext.PostGameStateName so the context and the screen agree on it.
		var state = Scenes.Add<T>(pContainer, pName);
		state.Name = pName;
		state.WantsDarkBackground = pDarkBackground;
		state.WantsCoinCounter = pCoinCounter;
		state.WantsGetMoreCoinsButton = pGetMoreCoins;
		return state;
	}

	/// <summary>A bistate group of the screen that tweens in and out with it.</summary>
	private static GameObject Panel(MenuState pState, string pName = "Panel")
	{
		var panel = Scenes.Child(pState.gameObject, pName);
		// Not under manual control; the panel sits in place while in and 20 units below while out.
		Scenes.Bistate(panel, 0, -20);
		return panel;
	}

	/// <summary>
	/// The target is the screen's own object, so each message name, such as "OnPlayButton", has to
	/// match a method on that screen's component.
	/// </summary>
	private static tk2dButton Button(GameObject pPanel, MenuState pState, string pName, string pMessage, float pX, float pY, string pLabelId = null)
	{
		return Scenes.Button(pPanel, pName, pState.gameObject, pMessage, pX, pY, pLabelId);
	}

	private static void BuildStates(GameObject pContainer)
	{
		// The stunt manager comes from the round's context, so every stunt screen shares the one
		// the round uses.
		var stunts = _context.StuntManager;

		// Start
		var start = State<StartMenuState>(pContainer, "Start", false, true, true);
		var panel = Panel(start);
		Scenes.Add<GameLogo>(panel, "Logo", 0, 6);
		Scenes.Sprite<tk2dSprite>(panel, "Sun", "Interface", 0, 6).gameObject.AddComponent<SimpleSun>();
		Button(panel, start, "Play", "OnPlayButton", 0, 0, "mn_play");
		var shop = Button(panel, start, "Shop", "OnShopButton", 0, -2, "mn_shop");
		// The ball is a text on the shop button, offset up and right; the same object carries both
		// the plain ball and the one the start screen keeps.
		var ball = Scenes.Text(shop.gameObject, "NotificationBall", 2, 0.5f);
		ball.gameObject.AddComponent<NotificationBall>().NumberTextMesh = ball;
		start.ShopNotificationBall = ball.gameObject.AddComponent<MyStuffNotificationBall>();
		Button(panel, start, "Settings", "OnSettingsButton", -3, -4, "mn_settings");
		Button(panel, start, "Stunts", "OnStuntsButton", 3, -4, "mn_stunts");
		BuildCrossPromotion(panel);
		BuildDailyReward(start.gameObject);
		// The trophy case is placed by the interface camera, five trophies to a row, 1.5 units
		// apart each way.
		var trophies = Scenes.Add<TrophyCase>(panel, "Trophies", 0, -7);
		trophies.TrophyPrefab = Resources.Load<tk2dSprite>("Prefabs/Trophy");
		trophies.TrophyCamera = _uiCamera;
		trophies.TrophySpacing = new Vector2(1.5f, 1.5f);
		trophies.MaxTrophiesPerRow = 5;
		start.TrophyCase = trophies;
		Scenes.Text(panel, "Version", 4, -9.5f).gameObject.AddComponent<DebugVersionOnly>();

		BuildBoosterSelect(pContainer);
		BuildGame(pContainer);

		// Kickback
		var kickback = State<KickbackMenuState>(pContainer, "Kickback", true, true);
		kickback.GameContext = _context;
		kickback.GameOverDetector = _context.GameOverDetector;
		panel = Panel(kickback);
		// The Rescue button has no label id, so its only text is the price tag the kickback screen
		// fills in.
		kickback.PriceTag = Scenes.Text(Button(panel, kickback, "Rescue", "OnRescueButton", 0, 0).gameObject, "Price", 0, 0);
		kickback.StockTag = Scenes.Text(panel, "Stock", 0, -1.5f);
		kickback.ProgressBar = Scenes.Add<ProgressBar>(panel, "Timer", 0, 2);
		// The bar sprite is a child of the progress bar's object, so it moves with the timer.
		kickback.ProgressBar.BarSprite = Scenes.Sprite<tk2dSlicedSprite>(kickback.ProgressBar.gameObject, "Bar", "Interface");
		Button(panel, kickback, "Skip", "OnSkip", 0, -4, "gn_no");

		BuildMyStuff(pContainer);

		// Settings
		var settings = State<SettingsMenuState>(pContainer, "Settings", true);
		panel = Panel(settings);
		// Each mark sprite is a child of its own button; the screen keeps the mark's object, which
		// fits showing or hiding it to mark the chosen control.
		settings.TouchSelectedMark = Scenes.Sprite<tk2dSprite>(Button(panel, settings, "Touch", "OnTouchButton", -3, 2, "mn_touch").gameObject, "Selected", "Interface").gameObject;
		settings.TiltSelectedMark = Scenes.Sprite<tk2dSprite>(Button(panel, settings, "Tilt", "OnTiltButton", 3, 2, "mn_tilt").gameObject, "Selected", "Interface").gameObject;
		Button(panel, settings, "Credits", "OnCreditsButton", 0, -1, "mn_credits");
		Button(panel, settings, "Rate", "OnRateButton", -3, -3.5f, "mn_rate");
		Button(panel, settings, "Share", "OnShareButton", 3, -3.5f, "mn_share");
		Button(panel, settings, "Back", "OnBackButton", 0, -6, "mn_back");

		// Credits
		var credits = State<CreditsMenuState>(pContainer, "Credits", true);
		panel = Panel(credits);
		// Depth 2 draws this camera after the interface camera (depth 1). The scissor rectangle is
		// centred: it runs from -0.3 to 0.3 across and -0.4 to 0.4 up, 0.6 by 0.8.
		credits.InternalCamera = Scenes.Camera(credits.gameObject, "CreditsCamera", 10, 2);
		credits.InternalCamera.gameObject.AddComponent<ScissorRectangle>().Rectangle = new Rect(-0.3f, -0.4f, 0.6f, 0.8f);
		credits.TitlePrefab = Resources.Load<tk2dTextMesh>("Prefabs/CreditsTitle");
		credits.TextPrefab = Resources.Load<tk2dTextMesh>("Prefabs/CreditsText");
		credits.FineprintPrefab = Resources.Load<tk2dTextMesh>("Prefabs/CreditsFineprint");
		credits.DraggableContainer = Draggable(credits.gameObject, "Scroll");
		Scenes.Add<ParticleSystem>(credits.gameObject, "Confetti", 0, 10);
		Button(panel, credits, "Back", "OnBackButton", -3, -8, "mn_back");
		Button(panel, credits, "Link", "OnEVDAFENButton", 3, -8, "mn_website");

		// ActiveStunts, BuyoutStunt, StuntCashin
		var active = State<ActiveStuntsMenuState>(pContainer, "ActiveStunts", true);
		panel = Panel(active);
		active.StuntManager = stunts;
		// Three stunt items for the active list and the cash-in list; the buyout screen makes one
		// and takes element 0.
		active.Items = StuntItems(panel, 3);
		Button(panel, active, "Back", "OnBackButton", 0, -6, "mn_back");

		var buyout = State<BuyoutStuntMenuState>(pContainer, "BuyoutStunt", true, true);
		panel = Panel(buyout);
		buyout.StuntManager = stunts;
		buyout.StuntListItem = StuntItems(panel, 1)[0];
		buyout.CoinCostText = Scenes.Text(panel, "Cost", 0, 0);
		buyout.BuyParticles = Scenes.Add<ParticleSystem>(panel, "BuyParticles");
		Button(panel, buyout, "Yes", "OnYesButton", -3, -4, "gn_yes");
		Button(panel, buyout, "No", "OnNoButton", 3, -4, "gn_no");

		var cashin = State<StuntCashinMenuState>(pContainer, "StuntCashin", true, true);
		panel = Panel(cashin);
		cashin.StuntManager = stunts;
		cashin.Items = StuntItems(panel, 3);
		cashin.RewardText = Scenes.Text(panel, "Reward", 0, -2);
		Button(panel, cashin, "Continue", "OnContinueButton", 0, -6, "gn_ok");

		BuildPostGame(pContainer);

		// Pause
		var pause = State<PauseMenuState>(pContainer, "Pause", true);
		pause.GameContext = _context;
		panel = Panel(pause);
		Button(panel, pause, "Resume", "OnResumeButton", 0, 1, "mn_resume");
		Button(panel, pause, "Quit", "OnQuitButton", 0, -2, "mn_quit");
	}

	private static void BuildBoosterSelect(GameObject pContainer)
	{
		// All three flags set: dark background, coin counter, and the counter opening the shop's
		// coin tab.
		var picker = State<BoosterSelectMenuState>(pContainer, "BoosterSelect", true, true, true);
		var panel = Panel(picker);
		picker.GameContext = _context;
		picker.CoinCounter = _coinCounter;
		picker.BoosterButtonPrefab = Resources.Load<BoosterSelectButton>("Prefabs/BoosterSelectButton");
		picker.BoosterButtonContainer = Scenes.Child(panel, "Boosters", -3, 4);
		// Booster buttons start from the container at (-3, 4); the spacing moves each one 3 across
		// and 2.5 down.
		picker.BoosterButtonSpacing = new Vector2(3, -2.5f);
		var bubble = Scenes.Child(panel, "HaroldBubble", 0, -3);
		// Both this bubble and the total-cost box are manual bistates with an out place 10 units
		// below.
		picker.HaroldBubble = Scenes.Bistate(bubble, 0, -10, true);
		picker.HaroldBubbleText = Scenes.Text(bubble, "Text", 0, 0, "bs_notenoughcoins");
		picker.BoosterInfoText = Scenes.Text(panel, "Info", 0.5f, 0);
		picker.BoosterInfoIcon = Scenes.Sprite<tk2dSprite>(panel, "Icon", "Boosters", -2, 0);
		picker.EmptyInfoText = Scenes.Text(panel, "Empty", 0, 0, "bs_nothingpicked");
		var cost = Scenes.Child(panel, "TotalCost", 0, -5.5f);
		picker.TotalCostBox = Scenes.Bistate(cost, 0, -10, true);
		picker.TotalCostText = Scenes.Text(cost, "Text");
		picker.BannerPlaceholder = Scenes.Child(panel, "Banner", 0, -9.5f).transform;
		Button(panel, picker, "StartGame", "OnStartGameButton", 0, -7.5f, "mn_play");
		Button(panel, picker, "Shop", "OnShopButton", 3, -5.5f, "mn_shop");
		Button(panel, picker, "Inventory", "OnInventoryButton", -3, -5.5f, "mn_inventory");
		Button(panel, picker, "Back", "OnBackButton", -4, -9, "mn_back");
	}

	/// <summary>The "Game" screen, standing for the round among the screens, with the in-game HUD.</summary>
	private static void BuildGame(GameObject pContainer)
	{
		// No flags: the round shows through with no dark background and no coin counter.
		var game = State<GamePseudoMenuState>(pContainer, "Game");
		game.GameContext = _context;
		var hud = game.gameObject;
		// The pause button targets the HUD object itself, which is the Game screen, so
		// OnPauseButtonClicked goes to GamePseudoMenuState.
		var pause = Scenes.Button(hud, "Pause", hud, "OnPauseButtonClicked", 5, 9);
		game.PauseButton = Scenes.Bistate(pause.gameObject, 3, 0);
		// The controls sit at the bottom (y = -9) and tween 5 further down when out; the screen
		// drives them by hand.
		game.OnScreenControls = Scenes.Bistate(Scenes.Child(hud, "OnScreenControls", 0, -9), 0, -5, true);

		var score = Scenes.Text(hud, "Score", -4, 9);
		score.gameObject.AddComponent<ScoreCounter>().GameContext = _context;
		var coins = Scenes.Text(hud, "Coins", 0, 9);
		var coinCounter = coins.gameObject.AddComponent<IngameCoinCounter>();
		coinCounter.GameContext = _context;
		coinCounter.MultiplierLabel = Scenes.Text(coins.gameObject, "Multiplier", 1.5f, 0);
		var multiplier = Scenes.Text(hud, "ScoreMultiplier", -4, 8);
		var multiplierText = multiplier.gameObject.AddComponent<ScoreMultiplierText>();
		multiplierText.GameContext = _context;
		multiplierText.MultiplierSounds = new[] { new AudioClip { name = "Audio/multiplier" } };

		var countdown = Scenes.Text(hud, "Countdown", 0, 2).gameObject.AddComponent<StartGameCountdown>();
		countdown.GameContext = _context;
		countdown.Particles = Scenes.Add<ParticleSystem>(countdown.gameObject, "Particles");
		// Each pair of colours is set in one chained assignment, so each pair is a single solid
		// colour.
		countdown.ReadyColor1 = countdown.ReadyColor2 = Color.yellow;
		countdown.GoColor1 = countdown.GoColor2 = Color.green;

		var help = Scenes.Child(hud, "HelpText", 0, -6);
		Scenes.Bistate(help, 0, -10, true);
		Scenes.Text(help, "Text");
		var helpText = help.AddComponent<IngameHelpText>();
		helpText.GameContext = _context;
		helpText.SecondsUntilShow = 5;

		var stuntInfo = Scenes.Add<PregameStuntInfo>(hud, "PregameStuntInfo", 0, 5);
		stuntInfo.IsEnabled = true;
		stuntInfo.GameContext = _context;
		stuntInfo.StuntManager = _context.StuntManager;
		stuntInfo.StuntText = Scenes.Text(stuntInfo.gameObject, "Text", 1, 0);
		stuntInfo.Icon = Scenes.Sprite<tk2dSprite>(stuntInfo.gameObject, "Icon", "Stunts", -3, 0);
		stuntInfo.ShowForSeconds = 3;

		// The detectors belong to the round; what they show is on the HUD.
		var round = _context.transform.parent.gameObject;
		var highscore = Scenes.Add<HighscoreDetector>(round, "HighscoreDetector");
		highscore.GameContext = _context;
		highscore.GameCamera = _context.TrackingCamera.GetComponentInChildren<Camera>();
		var popup = Scenes.Text(hud, "HighscorePopup", 0, 4, "ig_highscore").gameObject;
		highscore.Popup = Scenes.Bistate(popup, 0, 20, true);
		// The detector tweens the popup out as soon as it is in; it stays up for the out state's delay.
		highscore.Popup.OutState.TransitionDelay = 2;
		popup.AddComponent<TransformBistateParticleEffect>().ParticleSystem = Scenes.Add<ParticleSystem>(popup, "Particles");
		highscore.HighscoreParticles = Resources.Load<Transform>("Particles/PowerupPickup");

		var beatFriend = Scenes.Child(hud, "BeatFriendPopup", 0, 6);
		Scenes.Bistate(beatFriend, 0, 10, true);
		var beat = beatFriend.AddComponent<BeatFriendPopup>();
		beat.GameContext = _context;
		beat.HighscoreDetector = highscore;
		beat.Portrait = Scenes.Add<MeshRenderer>(beatFriend, "Portrait", -3, 0);
		beat.Portrait.sharedMaterial = new Material("Portrait");
		beat.Text = Scenes.Text(beatFriend, "Text", 1, 0);
		beat.MaximumTextWidth = 8;

		var warning = Scenes.Add<WarningSign>(hud, "WarningSign", 0, 3);
		warning.Text = Scenes.Text(warning.gameObject, "Text");
		warning.Sprite = Scenes.Sprite<tk2dSprite>(warning.gameObject, "Sign", "Interface");
		var hurry = Scenes.Add<DeathLineHurryUpEffects>(round, "DeathLineHurryUpEffects");
		hurry.GameContext = _context;
		hurry.DeathLine = _context.RisingDeathLine;
		hurry.WarningSign = warning;
		hurry.GameCamera = _context.TrackingCamera;
		hurry.DustParticles = Resources.Load<ParticleSystem>("Particles/FloorShake");
		hurry.StoneParticles = Resources.Load<ParticleSystem>("Particles/FloorDisintegrate");

		var queue = Scenes.Add<RewardTokenQueue>(hud, "RewardTokens", 4, 7.5f);
		queue.TokenPrefab = Resources.Load<Transform>("Prefabs/RewardTokenIcon");
		queue.TokenScale = Vector3.one;
		queue.Spacing = 0.8f;
		_context.RewardTokenQueue = queue;
		// The booster tray is moved from the round onto the HUD; the position is set after
		// parenting, so (-4, 7) is relative to the HUD.
		_context.BoosterTray.parent = hud.transform;
		_context.BoosterTray.localPosition = new Vector3(-4, 7, 0);
		var meter = Scenes.Sprite<tk2dSprite>(hud, "HeightMeter", "Interface", -5.5f, 0);
		meter.gameObject.AddComponent<MeshFilter>().sharedMesh = Scenes.Quad(0.3f, 12);
		meter.gameObject.AddComponent<VerticalPercentageMeter>();
	}

	private static void BuildMyStuff(GameObject pContainer)
	{
		var myStuff = State<MyStuffMenuState>(pContainer, "MyStuff", true, true, true);
		var panel = Panel(myStuff);
		myStuff.StuntManager = _context.StuntManager;
		var tabs = Scenes.Add<TabbedContainer>(panel, "Tabs");
		myStuff.TabbedContainer = tabs;
		tabs.TabStrip = Scenes.Add<TabStrip>(tabs.gameObject, "TabStrip", 0, 7);
		// The order of these names fixes the tab order and must match the page indices set below.
		// For i = 2 the tab is "ClothesTab" at x = -4.5 + 3 × 2 = 1.5, labelled "ms_tab_clothes";
		// the four tabs sit at -4.5, -1.5, 1.5 and 4.5.
		string[] names = { "Powerups", "Boosters", "Clothes", "Coins" };
		tabs.TabStrip.Tabs = new TabButton[names.Length];
		tabs.TabPages = new TabPage[names.Length];
		// One overlay under the panel, shared by the powerups and coins pages.
		var overlay = (LoadingOverlayBehaviour)Object.Instantiate(Resources.Load<LoadingOverlayBehaviour>("Prefabs/LoadingOverlay"));
		overlay.transform.parent = panel.transform;
		for (int i = 0; i < names.Length; i++)
		{
			var tab = (TabButton)Object.Instantiate(Resources.Load<TabButton>("Prefabs/TabButton"));
			tab.name = names[i] + "Tab";
			tab.transform.parent = tabs.TabStrip.transform;
			tab.transform.localPosition = new Vector3(-4.5f + 3 * i, 0, 0);
			tab.Camera = _uiCamera;
			tabs.TabStrip.Tabs[i] = tab;
			// Passing true also finds labels on inactive objects, so every label of the tab prefab
			// gets the id.
			foreach (var label in tab.GetComponentsInChildren<tk2dTextMesh>(true))
				label.text = "ms_tab_" + names[i].ToLower();
		}
		// Index i here must be the page for names[i], since the tab strip and the pages are
		// matched by position.
		tabs.TabPages[0] = Page<PowerupsTabPage>(tabs, "Powerups");
		tabs.TabPages[1] = Page<BoostersTabPage>(tabs, "Boosters");
		tabs.TabPages[2] = Page<ClothesTabPage>(tabs, "Clothes");
		tabs.TabPages[3] = Page<CoinsTabPage>(tabs, "Coins");
		var powerups = (PowerupsTabPage)tabs.TabPages[0];
		powerups.MyStuffMenuState = myStuff;
		powerups.LoadingOverlay = overlay;
		((CoinsTabPage)tabs.TabPages[3]).LoadingOverlay = overlay;
		// The debug upgrade text gets a box collider and a button that looks through the interface
		// camera.
		var upgrade = Scenes.Text(powerups.gameObject, "DebugUpgrade", 5, 6).gameObject;
		upgrade.AddComponent<BoxCollider>();
		upgrade.AddComponent<UpgradePickupButton>().viewCamera = _uiCamera;
		Button(panel, myStuff, "Back", "OnBackButton", -4, -9, "mn_back");
	}

	private static T Page<T>(TabbedContainer pTabs, string pName) where T : TabPage
	{
		// Every page gets the menu, its container and a scrolling foldout list 13 high with 0.2
		// between items.
		var page = Scenes.Add<T>(pTabs.gameObject, pName);
		page.Menu = _menu;
		page.TabbedContainer = pTabs;
		var list = Scenes.Add<MyStuffFoldoutList>(page.gameObject, "List", 0, 5);
		list.ItemPanelPrefab = Resources.Load<ShopItemPanel>("Prefabs/ShopItemPanel");
		list.InformationPanelPrefab = Resources.Load<InformationPanel>("Prefabs/InformationPanel");
		list.DraggableContainer = Draggable(list.gameObject, "Scroll");
		list.ApertureHeight = 13;
		list.Spacing = 0.2f;
		// The list is set by reflection on a public field named "InventoryList"; if a page type
		// has no such public instance field, GetField returns null and the call throws.
		typeof(T).GetField("InventoryList").SetValue(page, list);
		return page;
	}

	private static DraggableContainer Draggable(GameObject pParent, string pName)
	{
		var container = Scenes.Add<DraggableContainer>(pParent, pName);
		container.ViewCamera = _uiCamera;
		return container;
	}

	private static StuntListItem[] StuntItems(GameObject pPanel, int pCount)
	{
		var items = new StuntListItem[pCount];
		for (int i = 0; i < pCount; i++)
		{
			items[i] = (StuntListItem)Object.Instantiate(Resources.Load<StuntListItem>("Prefabs/StuntListItem"));
			items[i].name = "Stunt" + (i + 1);
			items[i].transform.parent = pPanel.transform;
			// Items stack down from y = 4 in steps of 2.5: three items sit at 4, 1.5 and -1.
			items[i].transform.localPosition = new Vector3(0, 4 - 2.5f * i, 0);
		}
		return items;
	}

	private static void BuildPostGame(GameObject pContainer)
	{
		var post = State<PostGameMenuState>(pContainer, GameContext.PostGameStateName, true, true, true);
		var panel = Panel(post);
		post.StuntManager = _context.StuntManager;
		post.ScoreText = Scenes.Text(panel, "Score", 0, 7);
		post.FloorText = Scenes.Text(panel, "Floor", 0, 6);
		post.CoinsText = Scenes.Text(panel, "Coins", 0, 5);
		var animation = Scenes.Add<PostgameCoinsAnimation>(panel, "CoinsAnimation");
		post.CoinsAnimation = animation;
		// The coins fly from the post-game coins text to the shared coin counter on the menu.
		animation.MovementPath = new[] { post.CoinsText.transform, _coinCounter.transform };
		// The destination icon is added as a child of the coin counter, 1 unit to its left.
		animation.DestinationIcon = Scenes.Sprite<tk2dSprite>(_coinCounter.gameObject, "Icon", "Interface", -1, 0);
		animation.CoinCounter = _coinCounter;
		animation.AnimatedCoinPrefab = Resources.Load<tk2dAnimatedSprite>("Prefabs/AnimatedCoin");
		post.CoinsAnimation = animation;
		Button(panel, post, "Continue", "OnContinueButton", -3, -8, "gn_ok");
		Button(panel, post, "PlayAgain", "OnPlayAgainButton", 3, -8, "mn_play");

		// The social pane holds both the leaderboard tray and the connect pane; the connect button
		// sends OnFacebookButton to the pane.
		var social = Scenes.Add<PostgameSocialPane>(panel, "Social", 0, 0);
		social.MenuState = post;
		var tray = Scenes.Add<LeaderboardTray>(social.gameObject, "Leaderboard");
		tray.IconPrefab = Resources.Load<LeaderboardFriendIcon>("Prefabs/LeaderboardFriendIcon");
		tray.PlacementPrefab = Resources.Load<LeaderboardFriendPlacement>("Prefabs/LeaderboardFriendPlacement");
		// The leaderboard scrolls in a draggable container seen through the interface camera, with
		// a 10-unit aperture and 3 between entries.
		tray.Container = Draggable(tray.gameObject, "Scroll");
		tray.LoadingSpinner = Scenes.Sprite<tk2dSprite>(tray.gameObject, "Spinner", "Interface").gameObject.AddComponent<LoadingSpinner>();
		tray.CantConnectText = Scenes.Text(tray.gameObject, "CantConnect", 0, 0, "mn_leaderboard_cantconnect");
		tray.ApertureSize = 10;
		tray.Spacing = 3;
		social.LeaderboardTray = tray;
		social.PlzConnectPane = Scenes.Child(social.gameObject, "PlzConnect", 0, 0);
		social.PlzConnectRewardsContainer = Scenes.Child(social.PlzConnectPane, "Rewards", 0, 1);
		social.PlzConnectCoinRewardText = Scenes.Text(social.PlzConnectRewardsContainer, "Coins");
		social.PlzConnectButton = Scenes.Button(social.PlzConnectPane, "Facebook", social.gameObject, "OnFacebookButton", 0, -1, "mn_facebook").gameObject;
	}

	private static void BuildCrossPromotion(GameObject pPanel)
	{
		var promo = Scenes.Add<CrossPromotionButton>(pPanel, "CrossPromotion", 0, -9);
		// Made with no target and no message.
		promo.Button = Scenes.Button(promo.gameObject, "Button", null, null, 0, 0);
		// Scenes.Button builds the button on a tk2dSlicedSprite, so this lookup finds the sprite
		// it made.
		promo.Sprite = promo.Button.GetComponent<tk2dSlicedSprite>();
		promo.ButtonText = Scenes.Text(promo.Button.gameObject, "Text");
		promo.Icon = Scenes.Add<MeshRenderer>(promo.gameObject, "Icon", -2, 0);
	}

	/// <summary>The daily reward: the tiles of yesterday, today and tomorrow in the player's streak.</summary>
	private static void BuildDailyReward(GameObject pState)
	{
		var row = Scenes.Add<DailyRewardRow>(pState, "DailyReward", 0, 3);
		// Seven reward amounts, one for each day of the streak.
		row.DayRewards = new[] { 100, 150, 200, 250, 300, 400, 500 };
		// Three tiles 4 units apart: yesterday at -4, today at 0, tomorrow at 4.
		row.Tiles = new[] { DailyRewardTile(row.gameObject, "Yesterday", -4), DailyRewardTile(row.gameObject, "Today", 0), DailyRewardTile(row.gameObject, "Tomorrow", 4) };
	}

	/// <summary>A daily reward tile: one variant per state; only the current (collectable) one has a button.</summary>
	private static DailyRewardButton DailyRewardTile(GameObject pRow, string pName, float pX)
	{
		var tile = Scenes.Child(pRow, pName, pX, 0);
		// A manual bistate whose out place is 12 units to the right.
		Scenes.Bistate(tile, 12, 0, true);
		var reward = tile.AddComponent<DailyRewardButton>();
		// This order fixes the order of StateButtons; each state's container is named from the
		// enum, as in "Current".
		var states = new[] { DailyRewardButton.State.Previous, DailyRewardButton.State.Current, DailyRewardButton.State.Next };
		reward.StateButtons = new DailyRewardButton.StateButton[states.Length];
		for (int i = 0; i < states.Length; i++)
		{
			var container = Scenes.Child(tile, states[i].ToString());
			// Only the Current state gets a Collect button; it sends OnCollect to the tile, which
			// carries the DailyRewardButton. The other states keep a null button and a null button
			// text.
			var button = states[i] == DailyRewardButton.State.Current ? Scenes.Button(container, "Collect", tile, "OnCollect", 0, -1) : null;
			reward.StateButtons[i] = new DailyRewardButton.StateButton {
				State = states[i],
				Container = container,
				ValueText = Scenes.Text(container, "Value", 0, 0.5f),
				DescriptionText = Scenes.Text(container, "Description", 0, 1.2f),
				SmallIconSprite = Scenes.Sprite<tk2dSprite>(container, "SmallIcon", "Interface", -1, 0),
				LargeIconSprite = Scenes.Sprite<tk2dSprite>(container, "LargeIcon", "Interface", 0, 0),
				Button = button,
				ButtonTextMesh = button == null ? null : Scenes.Text(button.gameObject, "Text"),
			};
		}
		return reward;
	}

	private static void BuildMessagePopup(GameObject pContainer)
	{
		var popup = State<MessagePopup>(pContainer, "Message");
		// The head is placed from HeadHighPosition, read right after the popup component is added,
		// so it is that field's starting value.
		var head = Scenes.Child(popup.gameObject, "TalkingHead", 0, popup.HeadHighPosition);
		Scenes.Bistate(head, 0, -20, true);
		var talking = head.AddComponent<TutorialTalkingHead>();
		talking.Text = Scenes.Text(head, "Text", 0, 2);
		talking.WordWrapWidth = 9;
		talking.CharactersPerSecond = 60;
		popup.TalkingHead = talking;
		var icon = Scenes.Child(popup.gameObject, "IconContainer", 0, 5);
		popup.IconContainer = Scenes.Bistate(icon, 0, 20, true);
		popup.Icon = Scenes.Sprite<tk2dSprite>(icon, "Icon", "Shop");
		popup.Buttons = new tk2dButton[2];
		popup.ButtonTexts = new tk2dTextMesh[2];
		for (int i = 0; i < 2; i++)
		{
			// Two buttons at x = -3 + 6 × i, so -3 and 3; button i sends "Button0Clicked" or
			// "Button1Clicked" to the popup.
			popup.Buttons[i] = Scenes.Button(popup.gameObject, "Button" + i, popup.gameObject, "Button" + i + "Clicked", -3 + 6 * i, -7);
			Scenes.Bistate(popup.Buttons[i].gameObject, 0, -10, true);
			popup.ButtonTexts[i] = Scenes.Text(popup.Buttons[i].gameObject, "Text");
		}
	}
}
