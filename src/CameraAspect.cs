using UnityEngine;

[RequireComponent(typeof (Camera))]
public class CameraAspect : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Forces a fixed 1600:937.5 ratio, about 1.707, whatever the screen size.
		GetComponent<Camera>().aspect = 1600f/937.5f;
	}
}
