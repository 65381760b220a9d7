using UnityEngine;

/// <summary>
/// The board of a part's tiers, parked off screen until shown.
/// </summary>
public class ModuleBroad : MonoBehaviour {
	public ModuleItem[] list;

	public void Show() {
		transform.localPosition = new Vector3(0f, 0f, 0f);
	}
}
