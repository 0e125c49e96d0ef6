// Stands in for a 2D sprite toolkit plug-in's sprite collection: its named sprites, whose index is the sprite id, and its materials.
using System;
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
	public Material[] materials = new Material[0];

	/// <summary>The id of the sprite of this name; 0, the first sprite, when the collection has none of that name.</summary>
	public int GetSpriteIdByName(string pName)
	{
		for (int i = 0; i < spriteDefinitions.Length; i++)
		{
			if (spriteDefinitions[i] != null && spriteDefinitions[i].name == pName)
				return i;
		}
		return 0;
	}
}

[Serializable]
public class tk2dSpriteDefinition
{
	public string name;
}
