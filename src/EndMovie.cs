/*
 * Ending scene: shakes this object for 5 seconds with sounds, stops the shake sound after 5
 * seconds, loads "gamestart" after 8 and sends a story-ended analytics event.
 */
using UnityEngine;

public class EndMovie : MonoBehaviour
{
	/// <summary>
	/// End and Over are reached by name through AddDelayFunction, so their names must match those
	/// strings.
	/// </summary>
	private void End()
	{
		Application.LoadLevel("gamestart");
	}

	private void Over()
	{
		AudioController.Stop("shake");
	}

	private void Start()
	{
		iTween.ShakePosition(base.gameObject, new Vector3(0.5f, 0.5f, 0f), 5f);
		Main.GetSingle().PlaySoundEffect("shake", 1f, 1f, 0f, 0f);
		Main.GetSingle().timeManager.AddDelayFunction("Over", base.gameObject, 5f);
		Main.GetSingle().PlaySoundEffect("showmonstor", 1f, 1f, 8f, 0f);
		Main.GetSingle().PlaySoundEffect("end", 1f, 1f, 9f, 0f);
		Main.GetSingle().timeManager.AddDelayFunction("End", base.gameObject, 8f);
		Analytics.gua.sendEventHit("StoryEnded", "1", null, -1);
	}
}
