// Stand-in for the ad and share service: it shows no ad and shares nothing, and only reports
// through Debug.Log what it was asked.
using UnityEngine;

public enum GameState { LEVEL_COMPLETE }

public class IntegerAdsManager {
	public static readonly IntegerAdsManager Instance = new IntegerAdsManager();

	public void ShowAd(GameState state) { Debug.Log("IntegerAdsManager: ShowAd " + state); }
	public void Share() { Debug.Log("IntegerAdsManager: Share"); }
}
