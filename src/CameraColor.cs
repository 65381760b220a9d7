using UnityEngine;

public class CameraColor : MonoBehaviour {
    public Color cameracolor;
    public GameObject bg;
    public GameObject funnel;
	// Use this for initialization
	void Start () {
	
	}
    /// <summary>
    /// Looks up the tk2dCamera object by name on each call; that object must exist in the scene.
    /// </summary>
    public void ChangeColor()
    {
        GameObject.Find("tk2dCamera").camera.backgroundColor = cameracolor;
    }
	// Update is called once per frame
	void Update () {

    }
}
