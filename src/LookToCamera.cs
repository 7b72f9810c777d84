/*
 * Turns this object every frame so that its forward axis points at the main camera.
 */
using UnityEngine;

public class LookToCamera : MonoBehaviour {
				
	void Update () {
		 transform.LookAt(Camera.main.transform);
	}
}
