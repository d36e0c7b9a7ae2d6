// Replacement for the iTween tweening plug-in, which no registry serves: Hash and MoveTo only.
// MoveTo adds a behaviour that slides the object's "x" or "y" to the given value over "time"
// seconds after "delay" seconds, easing out exponentially (the one "easetype" the scripts use).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	Hashtable args;
	Vector3 start;
	float elapsed;

	public static Hashtable Hash(params object[] args) {
		Hashtable table = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) {
		target.AddComponent<iTween>().args = args;
	}

	float Get(string key) { return Convert.ToSingle(args[key] ?? 0); }

	float Ease(float from, string key, float t) {
		return args.ContainsKey(key) ? from + (Get(key) - from) * (t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t)) : from;
	}

	void Start() {
		start = transform.position;
	}

	void Update() {
		elapsed += Time.deltaTime;
		float t = Math.Min(1, (elapsed - Get("delay")) / Get("time"));
		if (t <= 0) return;
		transform.position.x = Ease(start.x, "x", t);
		transform.position.y = Ease(start.y, "y", t);
	}
}
