// Stands in for the engine's ParticleSystem: it keeps its settings and shows no particles.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		[SerializeField]
		private bool _playOnAwake = true;
		[SerializeField]
		private bool _enableEmission = true;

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

		public void Play()
		{
			Play(true);
		}

		public void Play(bool pWithChildren)
		{
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool pWithChildren)
		{
		}

		/// <summary>Removes the particles shown; there are none to remove.</summary>
		public void Clear(bool pWithChildren)
		{
		}
	}
}
