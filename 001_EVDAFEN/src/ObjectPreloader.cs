/*
 * Instantiates listed prefabs in front of a temporary camera so they get rendered, destroys them
 * after one second, and passes particle systems with a positive count to ParticleBurstManager.
 */
using System;
using UnityEngine;

public class ObjectPreloader : MonoBehaviour
{
public GameObject[] GameObjects;
public Texture2D[] Textures;
public Material[] Materials;
public ParticlePreloadSpecification[] ParticleSystems;

GameObject _preloadContainer;

void Awake()
{
	Invoke("Preload", 0f);
	Invoke("Unload", 1f);
}

void Preload()
{
	_preloadContainer = new GameObject("Preload");
	_preloadContainer.AddComponent("Camera");
	// Lowest depth renders first, so other cameras draw over this one.
	_preloadContainer.camera.depth = -100f;

	foreach (var item in GameObjects)
	{
		var instance = (GameObject)Instantiate(item, Vector3.forward * 10f, Quaternion.identity);
		instance.transform.parent = _preloadContainer.transform;
		
		foreach (Transform child in instance.transform)
		{
			child.localPosition = Vector3.zero;
		}
	}

	// Moves camera and instances together, keeping the instances 10 units ahead of the lens.
	_preloadContainer.transform.position = Vector3.right * -500f;


	foreach (var item in ParticleSystems)
	{
		if (item.ParticleSystem != null && item.Count > 0)
		{
			ParticleBurstManager.Instance.Preload(item.ParticleSystem, item.Count);
		}
	}
}

void Unload()
{
	Destroy(_preloadContainer);
}


[Serializable]
public class ParticlePreloadSpecification
{
	public ParticleSystem ParticleSystem;
	public int Count;
}

}
