using UnityEngine;

public class DebugVersionOnly : MonoBehaviour {
	void Awake() {
		// Always hides its object as soon as it wakes.
		gameObject.SetActive(false);
	}
}
