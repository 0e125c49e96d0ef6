// Stands in for a 2D sprite toolkit plug-in's sprite animation: named clips of sprite frames played at a frame rate.
using System;
using UnityEngine;

public class tk2dSpriteAnimation : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];
}

[Serializable]
public class tk2dSpriteAnimationClip
{
	/// <summary>Loop repeats the frames.</summary>
	public enum WrapMode
	{
		Loop
	}

	public string name;
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public float fps = 30f;
	public WrapMode wrapMode = WrapMode.Loop;
}

[Serializable]
public class tk2dSpriteAnimationFrame
{
	public tk2dSpriteCollectionData spriteCollection;
	public int spriteId;
}
