// Stand-in for the iTween library, written from this project's calls: a shake moves its target by
// random offsets within the amounts for its time, then puts it back; a looping one runs until stopped
// by name. Not iTween's code; only the members the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum LoopType { none, loop, pingPong }

	static List<iTween> shakes = new List<iTween>();
	string tweenName;
	Vector3 amount, origin;
	float time, elapsed;
	bool isLocal, loop, ignoreTimeScale;

	// Readies a target for tweens; this stand-in needs nothing ready.
	public static void Init(GameObject target) { }

	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void ShakePosition(GameObject target, Vector3 amount, float time) {
		ShakePosition(target, Hash("amount", amount, "time", time));
	}

	public static void ShakePosition(GameObject target, Hashtable args) {
		iTween shake = target.AddComponent<iTween>();
		shake.amount = args.Contains("amount") ? (Vector3)args["amount"] : new Vector3(Number(args, "x"), Number(args, "y"), Number(args, "z"));
		shake.time = Number(args, "time");
		shake.tweenName = args["name"] as string;
		shake.isLocal = true.Equals(args["islocal"]);
		shake.loop = LoopType.loop.Equals(args["looptype"]);
		shake.ignoreTimeScale = true.Equals(args["ignoretimescale"]);
		shake.origin = shake.isLocal ? target.transform.localPosition : target.transform.position;
		shakes.Add(shake);
	}

	public static void StopByName(string name) {
		foreach (iTween shake in shakes.ToArray()) if (shake.tweenName == name) shake.Stop();
	}

	static float Number(Hashtable args, string key) { return args.Contains(key) ? Convert.ToSingle(args[key]) : 0f; }

	void Update() {
		if (!shakes.Contains(this)) return; // stopped: it waits for its Destroy without moving the target
		elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (elapsed >= time && !loop) { Stop(); return; }
		Place(origin + new Vector3(UnityEngine.Random.Range(-amount.x, amount.x), UnityEngine.Random.Range(-amount.y, amount.y), UnityEngine.Random.Range(-amount.z, amount.z)));
	}

	void Stop() {
		if (this) Place(origin);
		shakes.Remove(this);
		Destroy(this);
	}

	void Place(Vector3 p) {
		if (isLocal) transform.localPosition = p;
		else transform.position = p;
	}
}
