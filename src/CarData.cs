using System;

/// <summary>
/// One car's parts and upgrade levels. Level arrays are indexed by the matching now...Level field.
/// </summary>
[Serializable]
public class CarData {
	public string carName;
	public bool isUnlock;

	public float firstgas;
	public float addgas;
	public int nowgasLevel;

	public bool weaponEquip;
	public int nowweaponLevel;

	public bool gunEquip;
	public int firstGun;
	public int addGun;
	public int nowgunLevel;

	public float[] engineLevelData;
	public int nowengineLevel;
	public bool[] engineLevelUnlock;
	public int[] engineLevelMoney;
	public string[] engineLevelName;

	public bool boostEquip;
	public float firstTime;
	public float addTime;
	public int nowboostLevel;

	public float[] wheelLevelData;
	public int nowwheelLevel;

	public float[] gearboxLevelData;
	public int nowgearboxLevel;
}
