/*
 * Rotates an explosion effect randomly at start and destroys the object once its "explo" animation
 * stops.
 */
using System;
using UnityEngine;

public class EffectCtrl : MonoBehaviour
{
	public tk2dSpriteAnimator effect;

	private void Start()
	{
		base.transform.rotation = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(0, 360));
	}

	private void Update()
	{
		if (!this.effect.IsPlaying("explo"))
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
