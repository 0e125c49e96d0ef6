// Stands in for the engine's legacy Animation: clips by name; nothing moves.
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

		public AnimationState this[string pName]
		{
			get
			{
				var clip = m_Animations.FirstOrDefault(c => c != null && c.name == pName);
				return clip == null ? null : new AnimationState { clip = clip, name = pName };
			}
		}

		/// <summary>Plays the named clip; false when there is no such clip.</summary>
		public bool Play(string pName)
		{
			if (this[pName] == null)
			{
				Debug.LogWarning("The animation state " + pName + " could not be played because it couldn't be found!");
				return false;
			}
			return true;
		}
	}
}
