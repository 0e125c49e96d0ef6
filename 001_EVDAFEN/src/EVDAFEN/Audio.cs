using System.Collections.Generic;
using UnityEngine;

namespace EVDAFEN
{
	/// <summary>
	/// Plays sound effects and music. A named channel plays one sound at a time: a new sound on it
	/// replaces the old one. Sound output is the engine's; this keeps what each channel plays.
	/// Missing clips and empty choices are ignored, since most clip fields are optional.
	/// </summary>
	public static class Audio
	{
		private static readonly Dictionary<string, AudioClip> _channels = new Dictionary<string, AudioClip>();
		private static AudioClip _music;

		static Audio()
		{
			Engine.Resetting += () => {
				_channels.Clear();
				_music = null;
			};
		}

		public static void Play(AudioClip pClip)
		{
			Play(null, pClip, Vector3.zero, false);
		}

		public static void Play(string pChannel, AudioClip pClip, Transform pSource = null, bool pLoop = false)
		{
			Play(pChannel, pClip, pSource != null ? pSource.position : Vector3.zero, pLoop);
		}

		public static void PlayRandom(AudioClip[] pClips)
		{
			PlayRandom(null, pClips, Vector3.zero);
		}

		public static void PlayRandom(AudioClip[] pClips, Transform pSource)
		{
			PlayRandom(null, pClips, pSource);
		}

		public static void PlayRandom(string pChannel, AudioClip[] pClips, Transform pSource)
		{
			PlayRandom(pChannel, pClips, pSource != null ? pSource.position : Vector3.zero);
		}

		public static void PlayRandom(string pChannel, AudioClip[] pClips, Vector3 pPosition)
		{
			if (pClips != null) {
				Play(pChannel, pClips.Choose(), pPosition, false);
			}
		}

		public static void Stop(string pChannel)
		{
			_channels.Remove(pChannel);
		}

		/// <summary>
		/// With no sound output there is nothing to fade: the channel stops at once.
		/// </summary>
		public static void FadeOutAndStop(string pChannel, float pTime)
		{
			Stop(pChannel);
		}

		public static void PlayMusic(AudioClip pClip)
		{
			if (pClip != null) {
				_music = pClip;
			}
		}

		private static void Play(string pChannel, AudioClip pClip, Vector3 pPosition, bool pLoop)
		{
			// A sound without a channel plays over everything and is not kept.
			if (pClip == null || pChannel == null) {
				return;
			}
			_channels[pChannel] = pClip;
		}
	}
}
