/*
 * Keeps paired background tiles leapfrogging around a tracked camera so the scenery repeats along
 * x. Each index i pairs a tile in bgLeftList with one in bgRightList and a trigger distance in
 * changeDisList[i]. DealBg runs once in Start and then every frame. When the camera gets far
 * enough past a tile, that tile jumps over its partner and the two swap lists, so index i keeps
 * naming the current left and right tile.
 */
using UnityEngine;
using System.Collections.Generic;

public class BgManager : MonoBehaviour {
    public Transform cameraTarget;
    public List<Transform> bgLeftList = new List<Transform>();
    public List<Transform> bgRightList = new List<Transform>();
    
    private Vector3 savePosition;
    private Transform saveTransform;
    public List<float> changeDisList = new List<float>();
    public bool isrun;
	/// <summary>
	/// With isrun set, Start finds the camera by the object name "CarCamera". Otherwise
	/// cameraTarget must be assigned in the inspector, and DealBg returns early while it is null.
	/// </summary>
	void Start () {
	    // get camera
        if (isrun)
        {
            cameraTarget = GameObject.Find("CarCamera").transform;
        }
        DealBg();
	}
	
	void Update () {
        DealBg();
	}
    
    void DealBg() {
        if (!cameraTarget)
        {
            return;
        }
        
        // bgRightList and changeDisList need at least as many entries as bgLeftList, since all
        // three are indexed by i.
        for(int i = 0; i < bgLeftList.Count; i++) {
            // if camera is right
            if (cameraTarget.position.x - bgLeftList[i].position.x >= changeDisList[i]) {
                // set bg
                // move left to right
                savePosition = bgLeftList[i].transform.position;
                // The left tile jumps to the far side of its partner by twice their gap. With left
                // at 0, right at 20 and distance 30, a camera at x=30 sends the left tile to 40,
                // giving left=20 and right=40 after the swap.
                savePosition.x = savePosition.x + 2 * (bgRightList[i].position.x - bgLeftList[i].position.x);
                bgLeftList[i].position = savePosition;
                
                if (bgLeftList[i].gameObject.GetComponent<BgItemsCtrl>())
                {
                    bgLeftList[i].gameObject.GetComponent<BgItemsCtrl>().Reset();
                }
                    
                
                // change transform
                saveTransform = bgLeftList[i];
                
                bgLeftList[i] = bgRightList[i];
                
                // The swap keeps bgLeftList[i] as the tile with the smaller x.
                bgRightList[i] = saveTransform;
            }
        }
        
        for(int i = 0; i < bgRightList.Count; i++) {
            // if camera is left
            if (bgRightList[i].position.x - cameraTarget.position.x >= changeDisList[i]) {
                // set bg
                // move right to left
                savePosition = bgRightList[i].transform.position;
                // This is the mirror case: with right at 40, left at 20 and distance 30, a camera
                // back at x=10 sends the right tile to 0, and the two then swap.
                savePosition.x = savePosition.x - 2 * (bgRightList[i].position.x - bgLeftList[i].position.x);
                bgRightList[i].position = savePosition;
                
                
                if (bgRightList[i].gameObject.GetComponent<BgItemsCtrl>())
                {
                    bgRightList[i].gameObject.GetComponent<BgItemsCtrl>().Reset();
                }
                
                // change transform
                saveTransform = bgLeftList[i];
                
                bgLeftList[i] = bgRightList[i];
                
                bgRightList[i] = saveTransform;
            }
        }
    }
}
