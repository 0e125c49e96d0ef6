// Stands in for a 2D sprite toolkit plug-in's animated sprite: plays a clip of its animation, showing each frame's sprite in turn on scaled time.
using UnityEngine;

public class tk2dAnimatedSprite : tk2dSprite
{
	public tk2dSpriteAnimation anim;
	public int clipId;
	public float animationSpeed = 1f;

	private tk2dSpriteAnimationClip _clip;
	private float _clipTime;
	private bool _playing;
	private bool _paused;

	/// <summary>The index of the clip of this name in the animation; -1 when there is none.</summary>
	public int GetClipIdByName(string pName)
	{
		if (anim == null)
			return -1;
		for (int i = 0; i < anim.clips.Length; i++)
		{
			if (anim.clips[i].name == pName)
				return i;
		}
		return -1;
	}

	/// <summary>Plays the current clip from its start.</summary>
	public void Play()
	{
		Play(clipId, 0f);
	}

	public void Play(string pName)
	{
		Play(GetClipIdByName(pName), 0f);
	}

	/// <summary>Plays a clip from a time into it (seconds); a clip id the animation does not have stops the sprite.</summary>
	public void Play(int pClipId, float pClipStartTime)
	{
		if (anim == null || pClipId < 0 || pClipId >= anim.clips.Length)
		{
			Stop();
			return;
		}
		clipId = pClipId;
		_clip = anim.clips[pClipId];
		_clipTime = pClipStartTime;
		_playing = true;
		_paused = false;
		ShowFrame();
	}

	public void Stop()
	{
		_playing = false;
		_paused = false;
	}

	public void Pause()
	{
		_paused = true;
	}

	private void Update()
	{
		if (!_playing || _paused)
			return;
		_clipTime += Time.deltaTime * animationSpeed;
		ShowFrame();
	}

	private void ShowFrame()
	{
		int frame = (int)(_clipTime * _clip.fps) % _clip.frames.Length;
		var shown = _clip.frames[frame];
		SwitchCollectionAndSprite(shown.spriteCollection, shown.spriteId);
	}
}
