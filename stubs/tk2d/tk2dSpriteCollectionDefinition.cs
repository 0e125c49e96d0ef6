// Stands in for a 2D sprite toolkit plug-in's sprite build settings: the option sets a sprite collection's defaults name.
using System;

[Serializable]
public class tk2dSpriteCollectionDefinition
{
	public enum Pad
	{
		Default
	}

	public enum Anchor
	{
		MiddleCenter
	}

	public enum ColliderType
	{
		None
	}
}
