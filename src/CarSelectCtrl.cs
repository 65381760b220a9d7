using System;
using UnityEngine;

/// <summary>
/// The garage page: the cars, the one selected, and its upgrade sprites.
/// </summary>
public class CarSelectCtrl : MonoBehaviour {
	[Serializable]
	public class CarItem {
		public CarData cardata;
	}
	public CarItem[] cars;
	public int nowIndex;
	public UpLevelSpriteCtrl[] upLevelSprites;

	/// <summary>
	/// Reads back the cars that Main.Save wrote and makes the selected one the current car.
	/// </summary>
	void Start () {
		Main.GetSingle().carselect = this;
		for (int i = 0; i < cars.Length; i++) {
			if (ES2.Exists("story.txt?tag=car" + i)) cars[i].cardata = ES2.Load<CarData>("story.txt?tag=car" + i);
		}
		Main.GetSingle().carid = nowIndex;
		Main.GetSingle().nowcarData = cars[nowIndex].cardata;
		FreshList();
	}

	public void FreshList() {
		for (int i = 0; i < upLevelSprites.Length; i++) {
			upLevelSprites[i].Fresh();
		}
	}
}
