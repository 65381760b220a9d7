using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Delayed calls by SendMessage, and slow motion.
/// </summary>
public class TimeManager : MonoBehaviour {
	class DelayFunction {
		public string method;
		public GameObject target;
		public float time;
	}
	List<DelayFunction> delayList = new List<DelayFunction>();
	float slowTime;

	/// <summary>
	/// Calls method on target once, after the delay in game time.
	/// </summary>
	public void AddDelayFunction(string method, GameObject target, float seconds) {
		delayList.Add(new DelayFunction { method = method, target = target, time = seconds });
	}

	/// <summary>
	/// Slows the game to scale for the given seconds of real time, then brings it back to 1.
	/// </summary>
	public void SlowMotion(float scale, float seconds, float speed) {
		Time.timeScale = scale;
		slowTime = seconds;
	}

	void Update () {
		if (slowTime > 0) {
			slowTime -= Time.unscaledDeltaTime;
			if (slowTime <= 0) Time.timeScale = 1f;
		}
		foreach (DelayFunction f in delayList.ToArray()) {
			f.time -= Time.deltaTime;
			if (f.time > 0) continue;
			delayList.Remove(f);
			if (f.target) f.target.SendMessage(f.method);
		}
	}
}
