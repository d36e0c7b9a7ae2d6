/*
 * Holds one static flag that the host prints after a click.
 */
using UnityEngine;

public class MenuFinal : MonoBehaviour {
	
	public static bool cameFromLevelCompeter;
}
