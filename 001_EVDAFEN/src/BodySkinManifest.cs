using UnityEngine;

/// <summary>
/// A body skin: the animation every layer plays, and the sprite collections of its layers.
/// </summary>
public class BodySkinManifest : ScriptableObject
{
	public tk2dSpriteAnimation Animation;
	public tk2dSpriteCollectionData ColorizedBodySprite;
	public tk2dSpriteCollectionData ColorizedOverlaySprite;
	public tk2dSpriteCollectionData StaticBodySprite;
}
