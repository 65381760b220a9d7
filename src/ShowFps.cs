using UnityEngine;

/// <summary>
/// Frames per second, measured over half a second of real time.
/// </summary>
public class ShowFps : MonoBehaviour {
	public float f_Fps;
	int frames;
	float lastTime;

	void Start () {
		lastTime = Time.realtimeSinceStartup;
	}

	void Update () {
		frames++;
		if (Time.realtimeSinceStartup - lastTime >= 0.5f) {
			f_Fps = frames / (Time.realtimeSinceStartup - lastTime);
			frames = 0;
			lastTime = Time.realtimeSinceStartup;
		}
	}
}
