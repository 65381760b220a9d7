using UnityEngine;

/// <summary>
/// The not-enough-money notice of the garage, parked off screen until shown.
/// </summary>
public class NeedMoreCash : MonoBehaviour {
	static NeedMoreCash single;

	void Awake () {
		single = this;
		transform.localPosition = new Vector3(0f, -10000f, 0f);
	}

	public static void Show() {
		single.transform.localPosition = new Vector3(0f, 0f, 0f);
	}
}
