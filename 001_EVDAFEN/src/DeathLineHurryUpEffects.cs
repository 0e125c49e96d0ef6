/*
 * Drives the warning feedback around the rising death line. When a speed increase comes within 1.5
 * seconds, it plays an anticipation sound, starts a long weak shake and loads a random warning
 * text. When the line starts rising or speeds up, it plays a strong shake and both sounds, shows
 * the warning, and fires particle bursts at the player's height. OnSpeedIncreased clears
 * _preShakeActive so that the next approach can warn again.
 */
using System.Collections;
using EVDAFEN;
using UnityEngine;
using Random = UnityEngine.Random;

public class DeathLineHurryUpEffects : MonoBehaviour
{
	public GameContext GameContext;

	public RisingDeathLine DeathLine;

	public WarningSign WarningSign;

	public TrackingCamera GameCamera;

	public ParticleSystem DustParticles;

	public ParticleSystem StoneParticles;

	public AudioClip AnticipationSound;

	public AudioClip RumbleSound;

	public AudioClip SwoopSound;
	
	public float ParticleSpawnOffset;

	/// <summary>
	/// Set once the anticipation cue has played for the coming increase, so the repeated imminent
	/// events do not restart it.
	/// </summary>
	protected bool _preShakeActive;

	protected ParticleSystem _dustParticlesInstance;

	protected ParticleSystem _stoneParticlesInstance;

	protected int _shakesCount;

	protected void Start()
	{
		DeathLine.SpeedIncreaseImminent += OnSpeedIncreaseImminent;
		DeathLine.StartedRising += OnStartedRising;
		DeathLine.SpeedIncreased += OnSpeedIncreased;
		
		_dustParticlesInstance = (ParticleSystem) Instantiate(DustParticles);
		_stoneParticlesInstance = (ParticleSystem) Instantiate(StoneParticles);
		_dustParticlesInstance.transform.parent = transform;
		_stoneParticlesInstance.transform.parent = transform;
		
		// The first rise shows the fixed first-warning text, and later rises use whichever text
		// OnSpeedIncreaseImminent prepared.
		WarningSign.Prepare("ig_hurry_first");
	}

	protected void OnStartedRising()
	{
		UpdateParticleLocation();

		GameCamera.Shake(1.4f, 0.3f);

		Audio.Play(RumbleSound);
		Audio.Play(SwoopSound);
		
		WarningSign.Show();

		StartCoroutine(SpawnDust(_dustParticlesInstance, 1));
		StartCoroutine(SpawnDust(_stoneParticlesInstance, 1));
		// Resetting the count here makes the first speed increase after a rise count as 1.
		_shakesCount = 0;
	}
	
	protected void OnSpeedIncreased()
	{
		UpdateParticleLocation();

		GameCamera.Shake(1.4f, 0.3f);

		Audio.Play(RumbleSound);
		Audio.Play(SwoopSound);

		WarningSign.Show();

		_preShakeActive = false;
		_shakesCount++;

		StartCoroutine(SpawnDust(_dustParticlesInstance, 1));
		// Stone bursts grow with the number of increases: counts 1 and 2 give 2 bursts, 3 and 4
		// give 3, and 5 or more give 4.
		StartCoroutine(SpawnDust(_stoneParticlesInstance, 2+Mathf.Min(2, Mathf.FloorToInt((_shakesCount-1)/2f))));
	}

	private void UpdateParticleLocation()
	{
		_dustParticlesInstance.transform.localPosition = new Vector3(0, GameContext.Player.Movement.Position.y + ParticleSpawnOffset, 3);
		_stoneParticlesInstance.transform.localPosition = new Vector3(0, GameContext.Player.Movement.Position.y + ParticleSpawnOffset, 6);
	}
	
	protected void OnSpeedIncreaseImminent(float pTimeToIncrease)
	{
		if (!_preShakeActive && pTimeToIncrease <= 1.5f)
		{
			Audio.Play(AnticipationSound);
			GameCamera.Shake(120f, 0.05f);
			_preShakeActive = true;

			// Random.Range with integer bounds excludes the upper bound, so the suffix is 0 to 5.
			WarningSign.Prepare("ig_hurry_generic" + Random.Range(0, 6));
		}
	}

	/// <summary>
	/// Restarts the system pAmount times, 0.1 seconds apart. It then turns off emission on the
	/// system and on its direct children only.
	/// </summary>
	protected IEnumerator SpawnDust(ParticleSystem pSystem, int pAmount)
	{
		pSystem.enableEmission = true;

		for (int i = 0; i < pAmount; i++)
		{
			pSystem.Stop(true);
			pSystem.Play(true);

			yield return new WaitForSeconds(0.1f);
		}

		pSystem.enableEmission = false;
		foreach (Transform sub in pSystem.transform)
		{
			var sys = sub.gameObject.GetComponent<ParticleSystem>();
			if (sys != null)
			{
				sys.enableEmission = false;
			}
		}
	}
}
