// Stands in for the engine's ParticleSystem: it remembers whether it plays and emits, and shows no particles.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		[SerializeField]
		private bool _playOnAwake = true;
		[SerializeField]
		private bool _enableEmission = true;
		// Null until Play or Stop is called: until then it plays if it plays on awake and is active.
		private bool? _playing;

		public bool playOnAwake
		{
			get { return _playOnAwake; }
			set { _playOnAwake = value; }
		}

		public bool enableEmission
		{
			get { return _enableEmission; }
			set { _enableEmission = value; }
		}

		public bool isPlaying
		{
			get { return gameObject.activeInHierarchy && (_playing ?? _playOnAwake); }
		}

		public void Play()
		{
			Play(true);
		}

		/// <summary>Plays this system, and those of its children when asked.</summary>
		public void Play(bool pWithChildren)
		{
			foreach (var system in Systems(pWithChildren))
				system._playing = true;
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool pWithChildren)
		{
			foreach (var system in Systems(pWithChildren))
				system._playing = false;
		}

		/// <summary>Removes the particles shown; there are none to remove.</summary>
		public void Clear(bool pWithChildren)
		{
		}

		private ParticleSystem[] Systems(bool pWithChildren)
		{
			return pWithChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		}
	}
}
