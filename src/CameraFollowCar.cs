using UnityEngine;

public class CameraFollowCar : MonoBehaviour {
    public Transform target;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Keeps the object 10 units behind the target on z so the target stays in view.
        transform.position = new Vector3(target.position.x , target.position.y, target.position.z - 10);
	}
}
