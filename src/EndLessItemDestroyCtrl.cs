/*
 * Destroys this object once the player's car is more than 100 units past it along x.
 */
using System;
using UnityEngine;

public class EndLessItemDestroyCtrl : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		if (Main.GetSingle().gameRunctrl.car.transform.position.x - base.transform.position.x > 100f)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
