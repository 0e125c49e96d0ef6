using UnityEngine;

public class QualitySetter : MonoBehaviour
{
public Material[] FontMaterials;

public int MaxLimit = (int)QualityLevel.Simple;
public int MaxScreenHeight = 1536;

// Use this for initialization
void Awake()
{
	DontDestroyOnLoad(this.gameObject);
	CheckQuality();

	foreach (var material in FontMaterials)
	{
		var mainTexture = material.mainTexture as Texture2D;
		// Negative bias samples sharper mip levels for text. Each material needs a Texture2D main
		// texture.
		mainTexture.mipMapBias = -1f;
	}
}

// Update is called once per frame
void Update()
{
	CheckQuality();
}

void CheckQuality()
{
}
}
