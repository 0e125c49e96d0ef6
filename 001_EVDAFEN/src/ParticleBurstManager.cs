using System.Collections;
using System.Collections.Generic;
using EVDAFEN;
using UnityEngine;

/// <summary>
/// Plays one-shot particle effects from a pool of copies per prefab, so a burst does not
/// instantiate anything once its prefab is preloaded. It lives with the scene.
/// </summary>
public class ParticleBurstManager : MonoBehaviour
{
	// A burst's copy goes back to its pool this long after it starts.
	private const float BurstLifetime = 3f;

	private static ParticleBurstManager _instance;
	private readonly Dictionary<ParticleSystem, PrefabPool> _pools = new Dictionary<ParticleSystem, PrefabPool>();

	public static ParticleBurstManager Instance
	{
		get
		{
			if (_instance == null) {
				_instance = new GameObject("ParticleBurstManager").AddComponent<ParticleBurstManager>();
			}
			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;
	}

	/// <summary>
	/// Makes pCount copies of a prefab that has no pool yet.
	/// </summary>
	public void Preload(ParticleSystem pPrefab, int pCount)
	{
		if (!_pools.ContainsKey(pPrefab)) {
			_pools[pPrefab] = new PrefabPool(pPrefab, pCount);
		}
	}

	public void Burst(ParticleSystem pPrefab, Vector3 pPosition)
	{
		Preload(pPrefab, 0);
		PrefabPool pool = _pools[pPrefab];
		var particles = (ParticleSystem)pool.Take();
		particles.transform.position = pPosition;
		particles.Play(true);
		StartCoroutine(RecycleLater(pool, particles));
	}

	private IEnumerator RecycleLater(PrefabPool pPool, ParticleSystem pParticles)
	{
		yield return new WaitForSeconds(BurstLifetime);
		if (pParticles != null) {
			pPool.Recycle(pParticles);
		}
	}
}
