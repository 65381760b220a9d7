// Stand-ins for the services the game calls: no sound device, text renderer, analytics or ad network
// here. Each keeps what it is asked, so a run or a test can see it, and sends nothing anywhere.
using System.Collections.Generic;
using UnityEngine;

// Stand-in for the audio controller: which sounds play, and from when (a delayed one starts later).
public static class AudioController {
	static Dictionary<string, float> playing = new Dictionary<string, float>();

	public static void Play(string name) { Play(name, 1f, 0f); }
	public static void Play(string name, float volume, float delay) { playing[name] = Time.realtimeSinceStartup + delay; }
	public static void PlayMusic(string name, float volume) { Play(name, volume, 0f); }
	public static void Stop(string name) { playing.Remove(name); }
	public static void Stop(string name, float fadeOut) { Stop(name); }

	public static bool IsPlaying(string name) {
		float start;
		return playing.TryGetValue(name, out start) && Time.realtimeSinceStartup >= start - 1e-4f;
	}

	internal static void Clear() { playing.Clear(); }
}

// Stand-in for the text mesh: keeps the text it shows.
public class EasyFontTextMesh : MonoBehaviour {
	public string Text;
}

// Stand-in for the analytics tracker: records each event hit.
public class Analytics {
	public static Analytics gua = new Analytics();
	public List<string> hits = new List<string>();

	public void sendEventHit(string category, string action, string label, int value) { hits.Add(category); }
}

// Stand-in for the ad service: counts the interstitials asked for.
public static class Ads {
	public static int interstitials;

	public static void ShowInterstitial() { interstitials++; }
}
