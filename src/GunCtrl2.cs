/*
 * Added to the gun prefab alongside GunCtrl; it has no members.
 */
using UnityEngine;

public class GunCtrl2 : MonoBehaviour {
}
