/*
 * Pickup that drifts upward in an endless tween until a layer-8 collider touches it while the game
 * state is run. On contact it fades out and grows, plays the "eat" sound, and refills the car's
 * boost or fuel to the maxima that GameRunCtrl stored on RunnerCtrl. The isOver flag makes each
 * pickup take effect only once.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using UnityEngine;

public class EndLessItem1 : MonoBehaviour
{
	public bool isOver;

	public string itemname = "nos";

	private void EndAnimat()
	{
		// Killing the transform tweens stops the endless rise from StartAnimat before the fade
		// starts.
		HOTween.Kill(base.transform);
		HOTween.To(base.GetComponent<tk2dSprite>(), 1f, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f)).Prop("scale", new Vector3(2f, 2f, 2f)).Delay(0f).UpdateType(UpdateType.Update).Ease(EaseType.EaseOutExpo));
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (this.isOver)
		{
			return;
		}
		if (Main.GetSingle().gameRunctrl.gameState != GameRunCtrl.run)
		{
			return;
		}
		if (other.gameObject.layer != 8)
		{
			return;
		}
		this.isOver = true;
		this.EndAnimat();
		Main.GetSingle().PlaySoundEffect2("eat");
		// A value of "nos" refills boost and "fuel" refills fuel; any other value only plays the
		// pickup effect and sound.
		if (this.itemname == "nos")
		{
			Main.GetSingle().gameRunctrl.car.boostTime = GameObject.Find("RunnerCtrl").GetComponent<RunnerCtrl>().carmaxboost;
		}
		if (this.itemname != "fuel")
		{
			return;
		}
		Main.GetSingle().gameRunctrl.car.fuel = GameObject.Find("RunnerCtrl").GetComponent<RunnerCtrl>().carmaxfuel;
	}

	private void Start()
	{
		this.StartAnimat();
	}

	private void StartAnimat()
	{
		// Relative move of 10 on y per second; Incremental looping starts each cycle from the last
		// end point, so the item keeps rising.
		HOTween.To(base.transform, 1f, new TweenParms().Prop("position", new PlugVector3Y(10f, true), true).Delay(0f).UpdateType(UpdateType.Update).Loops(-1, LoopType.Incremental).Ease(EaseType.EaseInOutSine));
	}
}
