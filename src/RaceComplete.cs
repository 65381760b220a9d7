/*
 * The race-complete menu's component, with no members.
 */
using UnityEngine;

public class RaceComplete : MonoBehaviour {
}
