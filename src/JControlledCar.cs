using UnityEngine;

public class JControlledCar : MonoBehaviour {
	
	/// <summary>
	/// The end screen to show: 1 fail, 2 level complete, 3 game win.
	/// </summary>
	public static int sceen;
	public static int currentlevel;
	/// <summary>
	/// The flight time, in seconds.
	/// </summary>
	public static float timeseconds;
}
