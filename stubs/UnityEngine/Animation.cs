// Stands in for the engine's legacy Animation: clips by name and which one is playing; nothing moves.
using System.Linq;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
	}

	public sealed class AnimationState
	{
		public AnimationClip clip { get; internal set; }
		public string name { get; internal set; }
	}

	public sealed class Animation : Behaviour
	{
		/// <summary>The clips this animation can play; a clip's name names its state.</summary>
		[SerializeField]
		private AnimationClip[] m_Animations = new AnimationClip[0];
		private string _playing;

		public AnimationState this[string pName]
		{
			get
			{
				var clip = m_Animations.FirstOrDefault(c => c != null && c.name == pName);
				return clip == null ? null : new AnimationState { clip = clip, name = pName };
			}
		}

		public bool isPlaying
		{
			get { return _playing != null; }
		}

		/// <summary>Plays the named clip in place of any other; false when there is no such clip.</summary>
		public bool Play(string pName)
		{
			if (this[pName] == null)
			{
				Debug.LogWarning("The animation state " + pName + " could not be played because it couldn't be found!");
				return false;
			}
			_playing = pName;
			return true;
		}

		public void Stop()
		{
			_playing = null;
		}
	}
}
