/*
 * Serializable record, editable in the Inspector, pairing two ints with item and monster prefab
 * arrays.
 */
using System;
using UnityEngine;

[Serializable]
public class EndlessItemList
{
	public int levelDis;

	public int leveldismoney;

	public GameObject[] levelitemList;

	public GameObject[] monstorList;
}
