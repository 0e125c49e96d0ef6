/*
 * Serializable asset set for one floor skin; TreasureFloor reads ExtraAssets by index (the coin
 * prefab at 0, sounds at 1 to 3), and GhostFloor shapes its fade with AnimationCurve.
 */
using System;
using UnityEngine;

[Serializable]
public class FloorSkin
{
	public string Id;
	public Transform[] LeftEndSegments;
	public Transform[] RightEndSegments;
	public Transform[] OneWidthSegments;
	public Transform[] TwoWidthSegments;
	public Transform[] ThreeWidthSegments;
	public Transform[] Signs;
	public AudioClip[] JumpSounds;
	public ParticleSystem DisintegrateParticles;
	public ParticleSystem ShakeParticles;
	public UnityEngine.Object[] ExtraAssets;
	public AnimationCurve AnimationCurve;
}
