/*
 * Returns the first enabled camera whose culling mask includes the object's layer, skipping any
 * named Preload; otherwise warns and returns null.
 */
using UnityEngine;

using EVDAFEN;

namespace EVDAFEN {
	public static class CameraUtility {
		public static Camera GetFirstCameraFor(GameObject pObject) {
			var cameras = Camera.allCameras;

			foreach (var camera in cameras) {
				if (camera.enabled && ((camera.cullingMask & (1 << pObject.layer)) != 0) && (camera.name != "Preload")) {
					return camera;
				}
			}
			Debug.LogWarning("Could not find camera for object " + pObject.name);

			return null;
		}
	}
}
