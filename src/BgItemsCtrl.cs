/*
 * Scatters the background sprites over anchor transforms, each at a different random anchor, with
 * a random sprite, size and mirroring.
 */
using UnityEngine;
using System.Collections.Generic;
public class BgItemsCtrl : MonoBehaviour {
	public List<Transform> positionList=new List<Transform>();
	public List<Transform> useList=new List<Transform>();
	public tk2dSprite[] itemList;
	public float minSize;
	public float maxSize=10f;
	public int itemRangeMin ;
	public int itemRangeMax ;
	int ran;
	float scaleRan=1f;
	void Start () {
		Reset ();
	}
	public void Reset(){
		// Returns the anchors used last time to the pool, so each call can choose from all of
		// them.
		positionList.AddRange(useList);
		useList.Clear();
		for(int i=0;i<itemList.Length;i++){
			ran=Random.Range(0,positionList.Count);
			scaleRan=Random.Range(minSize,maxSize);
			itemList[i].transform.localPosition=positionList[ran].localPosition;
			// Integer Random.Range excludes its max, so adding 1 makes itemRangeMax a possible
			// pick.
			itemList[i].SetSprite("item"+Random.Range(itemRangeMin,itemRangeMax+1));
			// Only 6 to 9 pass, so 40% keep a positive scale and 60% are mirrored.
			if(Random.Range(0,10)>5)itemList[i].scale=new Vector3(scaleRan,scaleRan,scaleRan);
			else itemList[i].scale=new Vector3(-scaleRan,scaleRan,scaleRan);
			useList.Add(positionList[ran]);
			positionList.RemoveAt(ran);
		}
	}
}
