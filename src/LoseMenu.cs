/*
 * Pauses the game and drops the losing panel from 25 above to its place with an overshooting ease,
 * in unscaled time so it moves while paused.
 */
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// The championship's losing panel.
/// </summary>
public class LoseMenu : MonoBehaviour {
	public void Show() {
		Time.timeScale = 0f;
		transform.localPosition = new Vector3(0, 25, 0);
		HOTween.To(transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseOutBack).UpdateType(UpdateType.TimeScaleIndependentUpdate));
	}
}
