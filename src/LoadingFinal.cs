/*
 * Each frame checks how far the scene named by the static levelName has streamed. At full progress
 * it starts a single coroutine, guarded by the loading flag, which loads that scene after a
 * zero-second wait.
 */
using UnityEngine;
using System.Collections;

public class LoadingFinal : MonoBehaviour {
	
	float min;
	bool loading;
	public static string levelName = string.Empty;
	private float angle = 10f;
	private Vector2 deltaPivot = Vector2.zero;	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
		angle += 100 * Time.deltaTime;
		float num = Application.GetStreamProgressForLevel(levelName);
		
		if(min <= num)
		{
			min = min + (0.25f);

		}

		if(!loading && Application.GetStreamProgressForLevel(levelName) == 1)
		{
			loading = true;
			StartCoroutine(wait());
		}
	}
	IEnumerator wait ()
	{
		yield return new WaitForSeconds(0f);
		Application.LoadLevel(levelName);
		
	}
}
