// Stands in for the engine's shortcut properties to an object's camera, collider and animation.
namespace UnityEngine
{
	public partial class Component
	{
		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}
	}

	public sealed partial class GameObject
	{
		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}
	}
}
