/*
 * Creates one instance of the full-floor particle effect up front. On each milestone it moves that
 * instance 4 world units above the camera's top edge, replays every particle system under it and
 * plays a sound.
 */
using EVDAFEN;
using Holoville.HOTween.Plugins;
using UnityEngine;

public class ConfettiGenerator : MonoBehaviour
{
	public Camera GameCamera;

	public MilestoneDetector MilestoneDetector;

	public Transform FullFloorParticle;

	private Transform _fullFloorParticle;
	
	public AudioClip SoundEffect;
	
	protected void Awake()
	{
		_fullFloorParticle = (Transform) Instantiate(FullFloorParticle);
		MilestoneDetector.MilestoneReached += OnMilestoneReached;
	}

	protected void OnMilestoneReached(int pMilestone, float pHeight)
	{
		var effectHeight = GetYPosAtTopOfTheScreen() + 4.0f;
		// Only the height is set, so the effect always sits at x = 0 and z = 0.
		_fullFloorParticle.transform.position = Vector3.up * effectHeight;

		var particles = _fullFloorParticle.GetComponentsInChildren<ParticleSystem>();
		foreach (var particle in particles)
		{
			particle.Play();
		}
		
		Audio.Play(SoundEffect);
	}

	protected float GetYPosAtTopOfTheScreen()
	{
		// Passing Screen.height as the screen y gives the top edge in screen coordinates.
		return GameCamera.ScreenToWorldPoint(new Vector3(0, Screen.height, GameCamera.transform.position.z)).y;	
	}
}
