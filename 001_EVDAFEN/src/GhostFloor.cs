/*
 * Fades a floor in and out on a repeating cycle, dims it further with distance from the player,
 * and makes it solid only while some opacity remains. A private copy of the material keeps the
 * alpha change to this floor alone.
 */
using System;
using EVDAFEN;
using UnityEngine;

using Random = UnityEngine.Random;

public class GhostFloor : SpecialFloorBehavior
{
	private const float FadePeriod = 4f;
	private const float VisibleTimeNormalized = 1f; // 1f is all floor fade cycle, 0.5f is half, etc
	private const float MaxAlpha = 0.8f;

	private Material _myMaterial;
	private Material _sharedMaterial;
	private float _fadingTimer;

	protected void Start()
	{
		var level = _myFloor.GameContext.TowerLayout.GetFloorLevelAtHeight(_myFloor.Height);
		// Odd and even levels start half a cycle apart, plus up to a quarter cycle of jitter; for
		// example, level 3 starts between 0.5 and 0.75.
		_fadingTimer = (level % 2) * 0.5f + Random.value * 0.25f;
		
		_sharedMaterial = _myFloor.SegmentMetadata[0].Segment.renderer.sharedMaterial;
		// The copy goes on every segment, so changing its colour leaves other floors that use the
		// shared material untouched.
		_myMaterial = (Material) Instantiate(_sharedMaterial);
		
		for(var i = 0; i < _myFloor.SegmentMetadata.Count; ++i)
			_myFloor.SegmentMetadata[i].Segment.renderer.sharedMaterial = _myMaterial;
	}

	/// <summary>
	/// A floor that stops being a ghost gets the shared material back, and the copy goes.
	/// </summary>
	protected void OnDestroy()
	{
		if(_myMaterial == null)
			return;
		foreach(Floor.SegmentMetadatum md in _myFloor.SegmentMetadata)
			if(md.Segment != null)
				md.Segment.renderer.sharedMaterial = _sharedMaterial;
		Destroy(_myMaterial);
	}

	protected void Update()
	{
		if(_myFloor.GameContext.IsPaused || _myFloor.IsDisintegrated)
			return;
		
		// The timer is a cycle fraction in [0,1), and one full cycle takes FadePeriod seconds,
		// here 4.
		_fadingTimer = (_fadingTimer + Time.deltaTime / FadePeriod) % 1f;

		var fadePercentage = 0f;
		if(_fadingTimer < VisibleTimeNormalized)
		{
			fadePercentage = _myFloor.Skin.AnimationCurve.Evaluate(_fadingTimer / VisibleTimeNormalized);
		}

		var playerHeight = _myFloor.GameContext.Player.Movement.Position.y;
		var distance = Mathf.Abs(playerHeight - _myFloor.Height);
		// Above the floor, visibility drops to zero over 16 units; below it, over only 6, so 3
		// units below keeps half.
		if(playerHeight > _myFloor.Height)
		{
			fadePercentage *= 1f - Mathf.Clamp01(distance / 16f);
		}
		else
		{
			fadePercentage *= 1f - Mathf.Clamp01(distance / 6f);
		}

		_myMaterial.color = new Color(1f, 1f, 1f, MaxAlpha * fadePercentage);
		_myFloor.IsSolid = fadePercentage > 0f;
	}
}
