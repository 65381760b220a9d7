/*
 * The gun prefab carries it; it declares no members.
 */
using UnityEngine;

public class GunCtrl : MonoBehaviour {
}
