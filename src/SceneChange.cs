/*
 * Loads the named scene through Application.LoadLevel, and does nothing more.
 */
using UnityEngine;

public class SceneChange {
	public static void ChangeScene(string name) {
		Application.LoadLevel(name);
	}
}
