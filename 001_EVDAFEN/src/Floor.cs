using System;
using System.Collections.Generic;
using EVDAFEN;
using UnityEngine;

/// <summary>
/// One floor of the tower: its segments, its place (x is the left edge, y the height) and the
/// landing event that the special floor behaviours listen to. Floors are built and pooled by an
/// IFloorGenerator, so a floor is set up again each time it is used.
/// </summary>
public class Floor : MonoBehaviour
{
	/// <summary>
	/// One entry of the floor, left to right; a null Segment is blank spacing.
	/// </summary>
	public class SegmentMetadatum
	{
		public GameObject Segment;
		public int Width;
	}

	public event Action<Player> PlayerLandedOn;

	private GameContext _gameContext;
	private FloorSkin _skin;
	private float _width;
	private float _originalHeight;
	private int _originalLevel;
	private bool _isSolid = true;
	private bool _isDisintegrated;
	private Transform _modelParent;
	private List<SegmentMetadatum> _segmentMetadata = new List<SegmentMetadatum>();

	/// <summary>
	/// The generator that built this floor and takes it back.
	/// </summary>
	public IFloorGenerator Generator { get; set; }

	public GameContext GameContext
	{
		get { return _gameContext; }
	}

	public FloorSkin Skin
	{
		get { return _skin; }
	}

	public List<SegmentMetadatum> SegmentMetadata
	{
		get { return _segmentMetadata; }
	}

	/// <summary>
	/// The segments hang under this child, centred on it, so mirroring flips them in place.
	/// </summary>
	public Transform ModelParent
	{
		get {
			if (_modelParent == null) {
				_modelParent = new GameObject( "Model" ).transform;
				_modelParent.parent = transform;
				_modelParent.localPosition = Vector3.zero;
			}
			return _modelParent;
		}
	}

	public float Height
	{
		get { return transform.localPosition.y; }
	}

	public float OriginalHeight
	{
		get { return _originalHeight; }
	}

	/// <summary>
	/// The layout's level at OriginalHeight, start floor included.
	/// </summary>
	public int OriginalLevel
	{
		get { return _originalLevel; }
	}

	public float Width
	{
		get { return _width; }
	}

	public float Left
	{
		get { return transform.localPosition.x - _width / 2.0f; }
	}

	public float Right
	{
		get { return transform.localPosition.x + _width / 2.0f; }
	}

	public bool IsSolid
	{
		get { return _isSolid; }
		set { _isSolid = value; }
	}

	public bool IsDisintegrated
	{
		get { return _isDisintegrated; }
	}

	/// <summary>
	/// A broken floor, or one resting in its pool, is out of play: nothing lands on it.
	/// </summary>
	public bool IsInPlay
	{
		get { return !_isDisintegrated && gameObject.activeSelf; }
	}

	/// <summary>
	/// Places a floor the generator has just handed out. pPosition.x is the left edge.
	/// </summary>
	public void Setup(GameContext pGameContext, Vector2 pPosition, float pWidth, FloorSkin pSkin)
	{
		_gameContext = pGameContext;
		_skin = pSkin;
		_width = pWidth;
		RestoreDefaults();
		MoveTo( pPosition );
		_originalHeight = pPosition.y;
		_originalLevel = pGameContext.TowerLayout.GetFloorLevelAtHeight( pPosition.y );
	}

	/// <summary>
	/// Makes the floor solid, whole and plain again: the behaviours that a floor description added
	/// are removed at once, so a reused floor handles each landing only once.
	/// </summary>
	public void RestoreDefaults()
	{
		foreach (SpecialFloorBehavior behaviour in GetComponents<SpecialFloorBehavior>()) {
			DestroyImmediate( behaviour );
		}
		PlayerLandedOn = null;
		_isSolid = true;
		_isDisintegrated = false;
		ModelParent.gameObject.SetActive( true );
		SetMirrored( false );
	}

	/// <summary>
	/// Moves the floor so that its left edge is at pPosition.x and its height at pPosition.y.
	/// </summary>
	public void MoveTo(Vector2 pPosition)
	{
		transform.localPosition = new Vector3( pPosition.x + _width / 2.0f, pPosition.y, transform.localPosition.z );
	}

	public void MoveBy(Vector2 pOffset)
	{
		transform.localPosition += new Vector3( pOffset.x, pOffset.y, 0.0f );
	}

	public void SetMirrored(bool pMirrored)
	{
		ModelParent.localScale = new Vector3( pMirrored ? -1.0f : 1.0f, 1.0f, 1.0f );
	}

	/// <summary>
	/// The floor falls apart: its segments go, the skin's particles burst, and it is out of play.
	/// </summary>
	public void Break()
	{
		if (_isDisintegrated) {
			return;
		}
		_isDisintegrated = true;
		ModelParent.gameObject.SetActive( false );
		if (_skin != null && _skin.DisintegrateParticles != null) {
			ParticleBurstManager.Instance.Burst( _skin.DisintegrateParticles, transform.position );
		}
	}

	/// <summary>
	/// A floor in play at or below the hazard's collapse line shakes and breaks.
	/// </summary>
	protected void Update()
	{
		if (_gameContext == null || _isDisintegrated || Height > _gameContext.RisingDeathLine.FloorCollapseHeight) {
			return;
		}
		if (_skin != null && _skin.ShakeParticles != null) {
			ParticleBurstManager.Instance.Burst( _skin.ShakeParticles, transform.position );
		}
		Break();
	}

	public void OnPlayerLandedOn(Player pPlayer)
	{
		if (PlayerLandedOn != null) {
			PlayerLandedOn( pPlayer );
		}
	}

	/// <summary>
	/// Forgets the segments and disposes of their objects, so the floor can be built anew.
	/// </summary>
	public void ClearSegmentMetadata()
	{
		foreach (SegmentMetadatum md in _segmentMetadata) {
			if (md.Segment != null) {
				md.Segment.transform.parent = null;
				Destroy( md.Segment );
			}
		}
		_segmentMetadata.Clear();
	}

	public void AddSegment(GameObject pSegment, int pWidth)
	{
		_segmentMetadata.Add( new SegmentMetadatum { Segment = pSegment, Width = pWidth } );
	}
}
