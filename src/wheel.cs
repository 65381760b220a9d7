using UnityEngine;

/// <summary>
/// Keeps a wheel sprite on its physics body, never higher on its suspension than maxDis.
/// </summary>
public class wheel : MonoBehaviour {
	public Transform Target;
	public float maxDis;

	void Update () {
		transform.position = Target.position;
		transform.rotation = Target.rotation;
		if (transform.localPosition.y > maxDis) {
			transform.localPosition = new Vector3(transform.localPosition.x, maxDis, transform.localPosition.z);
		}
	}
}
