/*
 * Builds the tower as two independent upward streams, floors and background tiles, each with its
 * own cursor height, and recycles both from the bottom. Callers raise HighBound and LowBound;
 * after Restart, each Update generates until both cursors pass HighBound and, only when they have,
 * recycles everything below LowBound and raises AllFloorsReady. Floors and tiles are appended to
 * linked lists in creation order and removed from the front, so the lists work as queues. Floor
 * layout, skins and level numbers come from GameContext.TowerLayout; generators come from a
 * skin-keyed cache or, for special floors, the pooled generators built in Start.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LevelGenerator : MonoBehaviour, EVDAFEN.IFloorProvider {
	public event Action<Floor> FloorCreated;
	public event Action<Floor> FloorDeleted;
	public event Action AllFloorsReady;

	public GameContext GameContext;

	public int AlignFloorsToWallMaximumLevel = 100;
	public float AlignFloorsToWallThreshold = 1.5f;

	/// <summary>
	/// Starts at float.MinValue so nothing is recycled until LowBound is first set.
	/// </summary>
	protected float _lowBound = float.MinValue;
	protected float _highBound = 0;

	protected float _nextFloorHeight = 0;
	protected float _nextBackgroundHeight = -20; // Ensure there's at least a single tile visible initially

	protected Dictionary<FloorSkin, EVDAFEN.IFloorGenerator> _specialFloorGenerators = new Dictionary<FloorSkin, EVDAFEN.IFloorGenerator>();

	/// <summary>
	/// Everything below the lower of the two cursors has been generated; floors generated up to 40
	/// and background up to 35 gives 35.
	/// </summary>
	public float ReadyHeight { get { return Mathf.Min(_nextBackgroundHeight, _nextFloorHeight); } }

	protected int _floorCounter = 0;

	protected LinkedList<Floor> _floors = new LinkedList<Floor>();
	protected LinkedList<BackgroundPiece> _backgrounds = new LinkedList<BackgroundPiece>();

	protected EVDAFEN.TowerPieceGeneratorCache _pieceGeneratorCache;
	protected EVDAFEN.TowerSkinLoader _towerSkinLoader;

	protected GameObject _floorContainer;
	protected GameObject _backgroundContainer;

	void Awake() {
		_pieceGeneratorCache = new EVDAFEN.TowerPieceGeneratorCache();
		_towerSkinLoader = new EVDAFEN.TowerSkinLoader();

		_floorContainer = new GameObject("Floors");
		_floorContainer.transform.parent = transform;

		_backgroundContainer = new GameObject("Background");
		_backgroundContainer.transform.parent = transform;
	}

	void Start() {
		//preload skins
		foreach(var skin in EVDAFEN.BrandingManifest<IcyTowerBranding>.Instance.TowerSkins.Skins) {
			_pieceGeneratorCache.Get(_towerSkinLoader.GetSkin(skin.Id));
		}

		foreach(var skin in EVDAFEN.BrandingManifest<IcyTowerBranding>.Instance.GenericFloors.SpecialFloorSkins) {
			_specialFloorGenerators.Add(skin, new EVDAFEN.PoolingFloorGenerator(skin));
		}
	}

	/// <summary>
	/// Update does nothing until Restart sets this, and nothing here clears it again.
	/// </summary>
	bool _isStarted;

	public void Restart() {
		_isStarted = true;

		// Recycling runs before the cursors are reset, with the sum of both current cursors as the
		// cut-off height.
		RecycleBelowHeight(_nextFloorHeight + _nextBackgroundHeight);

		_highBound = 0;
		_lowBound = float.MinValue;
		_nextBackgroundHeight = -20;
		_nextFloorHeight = 0;
		_floorCounter = 0;

		// Replaces the -20 set just above: after a restart the first background tile is placed 2.5
		// base-skin segment heights up.
		_nextBackgroundHeight = EVDAFEN.BrandingManifest<IcyTowerBranding>.Instance.BaseTowerSkin.BackgroundSegmentHeight * 2.5f;
	}

	void Update() {
		if(_isStarted) {
			// Both streams are generated every frame. Recycling and the ready event wait until
			// both have passed the high bound.
			var allReady = GenerateToHeight(_highBound);

			if(allReady) {
				RecycleBelowHeight(_lowBound);

				if(AllFloorsReady != null)
					AllFloorsReady();
			}
		}
	}

	/// <summary>
	/// Returns false at once without a tower layout. Otherwise it fills floors and then background
	/// up to pHeight, and returns true only if both cursors end strictly above it; a generator that
	/// fails just stops its loop for this frame, and the next Update retries.
	/// </summary>
	protected bool GenerateToHeight(float pHeight) {
		if(GameContext == null || GameContext.TowerLayout == null)
			return false;

		while(_nextFloorHeight <= pHeight) {
			float oldHeight = _nextFloorHeight;
			if(!GenerateFloor())
				break;

			// A generator that reports success without moving its cursor would make this loop run
			// forever, so the loop stops here instead.
			if(_nextFloorHeight == oldHeight) {
				Debug.LogWarning("Sanity check failed - GenerateFloor indicated success, but nothing changed");
				break;
			}
		}

		while(_nextBackgroundHeight <= pHeight) {
			float oldHeight = _nextBackgroundHeight;
			if(!GenerateBackground())
				break;

			if(_nextBackgroundHeight == oldHeight) {
				Debug.LogWarning("Sanity check failed - GenerateBackground indicated success, but nothing changed");
				break;
			}
		}

		return _nextFloorHeight > pHeight && _nextBackgroundHeight > pHeight;
	}

	protected void RecycleBelowHeight(float pHeight) {
		// Pops only from the front and stops at the first floor at or above pHeight, so a lower
		// floor queued behind it stays until that one goes. Listeners get FloorDeleted before the
		// floor is returned to its own generator.
		while(_floors.Count > 0 && _floors.First.Value.Height < pHeight) {
			var floor = _floors.First.Value;
			if(FloorDeleted != null)
				FloorDeleted(floor);
			floor.Generator.RecycleFloor(floor);
			_floors.RemoveFirst();
		}

		while(_backgrounds.Count > 0 && _backgrounds.First.Value.transform.localPosition.y < pHeight) {
			var background = _backgrounds.First.Value;
			// The generator is looked up again from the tile's current height, because tiles store
			// no reference to the generator that made them.
			var generator = GetPieceGeneratorForHeight(background.transform.localPosition.y);
			if(generator != null) {
				generator.RecycleBackground(background);
			} else {
				Debug.LogWarning("Failed to find generator to recycle background item; discarding it instead");
				UnityEngine.Object.Destroy(background.gameObject);
			}

			_backgrounds.RemoveFirst();
		}
	}

	protected bool GenerateBackground() {
		var generator = GetPieceGeneratorForHeight(_nextBackgroundHeight);
		if(generator == null)
			return false;

		var piece = generator.GenerateBackground();
		// The cursor advances by the segment height of the skin at the old cursor, so tiles of
		// different skins stack without gaps.
		var destHeight = generator.Skin.BackgroundSegmentHeight;

		if(!AddBackgroundTile(piece))
			return false;

		_nextBackgroundHeight += destHeight;

		return true;
	}

	protected bool AddBackgroundTile(BackgroundPiece pBackgroundObject) {
		if(pBackgroundObject == null)
			return false;

		pBackgroundObject.transform.parent = _backgroundContainer.transform;
		pBackgroundObject.transform.localPosition = new Vector3(0, _nextBackgroundHeight, 0);

		_backgrounds.AddLast(pBackgroundObject);

		return true;
	}

	protected bool GenerateFloor() {
		var floorDesc = GameContext.TowerLayout.GetFloorDescription(_nextFloorHeight);

		// The layout gives widths in segments. Multiplying by the layout's base segment width
		// gives world units, e.g. 6 segments of width 1 make a floor 6 wide.
		var floorWidth = floorDesc.WidthInSegments * GameContext.TowerLayout.SegmentBaseWidth;

		EVDAFEN.IFloorGenerator generator = null;

		//find floor generator
		if(string.IsNullOrEmpty(floorDesc.Skin)) {
			//standard floor
			var towerSkinGenerator = GetPieceGeneratorForHeight(_nextFloorHeight);
			if(towerSkinGenerator == null)
				return false;

			// A standard floor is built from skin segments, so the skin's segment width must match
			// the layout's, or widths and wall positions would not line up.
			if(towerSkinGenerator.Skin.FloorBaseSegmentWidth != GameContext.TowerLayout.SegmentBaseWidth) {
				Debug.LogError("Skin does not agree with tower layout in floor segment base width");
				return false;
			}

			generator = towerSkinGenerator;
		} else {
			//special floor
			var skin = EVDAFEN.BrandingManifest<IcyTowerBranding>.Instance.GenericFloors.GetSpecialFloorSkin(floorDesc.Skin);
			if(skin != null)
				generator = _specialFloorGenerators[skin];
		}

		if(generator == null)
			return false;

		int floorWidthSegments = floorDesc.WidthInSegments;

		//calculate floors x-position
		float xPos = 0;

		if(floorDesc.WidthInSegments <= 0) {
			xPos = 200;
		} else if(floorDesc.WidthInSegments < GameContext.TowerLayout.FullWidthInSegments) {
			// The gap between the walls in world units. xPos is the floor's left edge, and the
			// random range keeps the whole floor between the walls.
			var wallGap = GameContext.TowerLayout.FullWidthInSegments * GameContext.TowerLayout.SegmentBaseWidth;

			var leftMostFloorPosition = -wallGap / 2;
			var rightMostFloorPosition = leftMostFloorPosition + (wallGap - floorWidth);

			xPos = leftMostFloorPosition + UnityEngine.Random.value * (rightMostFloorPosition - leftMostFloorPosition);

			// Below AlignFloorsToWallMaximumLevel, a floor that lands within the threshold of a
			// wall is snapped to it and widened by whole segments. Example: segment width 1,
			// 20-segment tower, 6-segment floor: leftmost -10, rightmost 4; xPos -8.7 is within
			// 1.5 of -10, so it gains (int)1.3 = 1 segment, becomes 7 wide and moves to -10.
			if(floorDesc.AllowWidthExtension && GameContext.TowerLayout.GetFloorLevelAtHeight(_nextFloorHeight) < AlignFloorsToWallMaximumLevel) {
				if(xPos < leftMostFloorPosition + AlignFloorsToWallThreshold) {
					floorWidthSegments += (int)Mathf.Abs((leftMostFloorPosition - xPos) / GameContext.TowerLayout.SegmentBaseWidth);
					floorWidth = floorWidthSegments * GameContext.TowerLayout.SegmentBaseWidth;
					xPos = leftMostFloorPosition;
				} else if(xPos > rightMostFloorPosition - AlignFloorsToWallThreshold) {
					floorWidthSegments += (int)Mathf.Abs((rightMostFloorPosition - xPos) / GameContext.TowerLayout.SegmentBaseWidth);
					floorWidth = floorWidthSegments * GameContext.TowerLayout.SegmentBaseWidth;
					// Recomputed from the new width so the floor's right edge meets the right
					// wall.
					xPos = leftMostFloorPosition + wallGap - floorWidth;
				}
			}
		} else {
			//centerd normal floor
			xPos = -floorWidth / 2;
		}

		string floorLevelString = string.Empty;

		int floorLevel = GameContext.TowerLayout.GetFloorLevelAtHeight(_nextFloorHeight);

		// Only positive multiples of ten get a label, e.g. level 20 gives "20" and level 15 gives
		// an empty string.
		if(floorLevel > 0 && floorLevel % 10 == 0) {
			floorLevelString = floorLevel.ToString();
		}

		var floor = generator.GenerateFloor(floorWidthSegments, floorLevelString);

		floor.transform.parent = _floorContainer.transform;
		floor.Setup(GameContext, new Vector2(xPos, _nextFloorHeight), floorWidth, generator.FloorSkin);

		floorDesc.PostCreate(floor);

		_floors.AddLast(floor);

		if(FloorCreated != null)
			FloorCreated(floor);

		// The layout chooses the next floor height; GenerateToHeight checks that the cursor
		// actually moved.
		_nextFloorHeight = GameContext.TowerLayout.GetNextFloorHeight(_nextFloorHeight);

		_floorCounter++;

		return true;
	}

	/// <summary>
	/// Height maps to skin name, then to a loaded skin, then to a cached piece generator. Returns
	/// null when there is no layout or the skin cannot be loaded.
	/// </summary>
	protected EVDAFEN.TowerPieceGenerator GetPieceGeneratorForHeight(float pHeight) {
		if(GameContext.TowerLayout == null) {
			return null;
		}

		var skin = GameContext.TowerLayout.GetSkinAtHeight(pHeight);
		var towerSkinObject = _towerSkinLoader.GetSkin(skin);

		if(towerSkinObject == null) {
			return null;
		}

		return _pieceGeneratorCache.Get(towerSkinObject);
	}

	public LinkedList<Floor> Floors { get { return _floors; } }

	/// <summary>
	/// The high bound only moves up; a lower value is ignored.
	/// </summary>
	public float HighBound {
		set {
			if(value > _highBound) {
				_highBound = value;
			}
		}
		get {
			return _highBound;
		}
	}

	public float LowBound {
		set {
			// The low bound only moves up and never past the high bound, e.g. with the high bound
			// at 50, setting 60 is ignored.
			if(value > _lowBound && value <= _highBound) {
				_lowBound = value;
			}
		}
		get {
			return _lowBound;
		}
	}
}
