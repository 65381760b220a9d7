using UnityEngine;

public class CameraConfig : MonoBehaviour {
	// Use this for initialization
	void Start () {
        // Fixed 5:3 aspect, matching 640x384.
        camera.aspect = 1.6666f;// 640x384
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
