/*
 * The saw1 and saw2 prefabs carry it; it has no members.
 */
using UnityEngine;

public class SawCtrl : MonoBehaviour {
}
