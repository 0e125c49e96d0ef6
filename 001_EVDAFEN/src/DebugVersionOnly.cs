using UnityEngine;

public class DebugVersionOnly : MonoBehaviour {
	void Awake() {
		// Hides its object as soon as it wakes, unless this is a debug build.
		if (!Debug.isDebugBuild)
			gameObject.SetActive(false);
	}
}
