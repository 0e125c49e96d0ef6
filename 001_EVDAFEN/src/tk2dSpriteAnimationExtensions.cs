using UnityEngine;

public static class tk2dSpriteAnimationExtensions
{
	/// <summary>
	/// A copy of the animation as a component on pTarget, with its own clips and frames, so the
	/// copy's frames can be changed without touching the original.
	/// </summary>
	public static tk2dSpriteAnimation Clone(this tk2dSpriteAnimation pAnimation, GameObject pTarget)
	{
		var copy = pTarget.AddComponent<tk2dSpriteAnimation>();
		copy.clips = new tk2dSpriteAnimationClip[pAnimation.clips.Length];
		for (int i = 0; i < pAnimation.clips.Length; i++)
		{
			var clip = pAnimation.clips[i];
			var frames = new tk2dSpriteAnimationFrame[clip.frames.Length];
			for (int f = 0; f < frames.Length; f++)
			{
				// A missing frame stays missing; the caller reports it.
				if (clip.frames[f] != null)
					frames[f] = new tk2dSpriteAnimationFrame { spriteCollection = clip.frames[f].spriteCollection, spriteId = clip.frames[f].spriteId };
			}
			copy.clips[i] = new tk2dSpriteAnimationClip { name = clip.name, fps = clip.fps, wrapMode = clip.wrapMode, frames = frames };
		}
		return copy;
	}
}
