/*
 * The win menu's component, with no members.
 */
using UnityEngine;

public class WinMenu : MonoBehaviour {
}
