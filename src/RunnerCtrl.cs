using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The endless level's object named "RunnerCtrl": the car's nitro and fuel maxima recorded at race
/// start, and the money its stages pay by distance.
/// </summary>
public class RunnerCtrl : MonoBehaviour {
	public float carmaxboost;
	public float carmaxfuel;
	public List<EndlessItemList> levelList = new List<EndlessItemList>();

	/// <summary>
	/// Each stage whose levelDis the car has passed, measured from the start, pays its leveldismoney.
	/// </summary>
	public int ReturnMoney() {
		float dis = Main.GetSingle().gameRunctrl.car.transform.position.x - Main.GetSingle().gameRunctrl.start.position.x;
		int money = 0;
		for (int i = 0; i < levelList.Count; i++) {
			if (dis >= levelList[i].levelDis) money += levelList[i].leveldismoney;
		}
		return money;
	}
}
