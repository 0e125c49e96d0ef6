// Stands in for a 2D sprite toolkit plug-in's camera: the last one woken is reachable as inst, with the engine camera on its object.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	public static tk2dCamera inst;

	public Camera mainCamera;

	static tk2dCamera()
	{
		Engine.Resetting += () => inst = null;
	}

	private void Awake()
	{
		inst = this;
		mainCamera = GetComponent<Camera>();
	}
}
