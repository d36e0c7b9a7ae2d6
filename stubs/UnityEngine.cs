// Stand-in for the Unity engine, which no registry serves: only the members that the scripts
// call, plus the frame loop (Scene.Frame) that the engine runs. It renders nothing; GUI.labels
// keeps what the last frame drew for the host to show.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public static Vector2 zero = new Vector2();
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static implicit operator Vector2(Vector3 v) { return new Vector2 { x = v.x, y = v.y }; }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }
		public override string ToString() { return "(" + x + ", " + y + ", " + width + " x " + height + ")"; }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public class Font { }
	public class GUIStyleState { public Color textColor; }

	public class GUIStyle {
		public int fontSize;
		public Font font;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI {
		public static List<(string text, Rect rect, int fontSize, float alpha)> labels = new List<(string, Rect, int, float)>();
		public static void Label(Rect rect, string text, GUIStyle style) { labels.Add((text, rect, style.fontSize, style.normal.textColor.a)); }
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 1280 x 720 and settable by the host; in Unity, Screen.width and height are
		/// read-only and follow the real window.
		/// </summary>
		public static int width = 1280, height = 720;
	}

	public static class Time {
		/// <summary>
		/// deltaTime stays 1/60 unless set, whereas Unity measures each frame's real duration.
		/// </summary>
		public static float time, deltaTime = 1 / 60f;
	}

	public static class Mathf {
		public static float Abs(float f) { return Math.Abs(f); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	/// <summary>The host sets a click; it lasts one frame.</summary>
	public static class Input {
		public static Vector3 mousePosition;
		public static bool buttonDown;
		public static bool GetMouseButtonDown(int button) { return button == 0 && buttonDown; }
	}

	/// <summary>Ints kept in a small file in the working folder, as a device keeps them between runs.</summary>
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> prefs = File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key) {
			int value;
			prefs.TryGetValue(key, out value);
			return value;
		}

		public static void SetInt(string key, int value) {
			prefs[key] = value;
			// Writes the whole file on every SetInt, whereas Unity keeps changes in memory until
			// PlayerPrefs.Save or quitting.
			File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Application {
		/// <summary>The build's scene list, set by the host.</summary>
		public static List<string> levels = new List<string>();
		public static string loadedLevelName;
		internal static string pending;

		public static void LoadLevel(string name) { pending = name; }
		public static float GetStreamProgressForLevel(string name) { return levels.Contains(name) ? 1 : 0; }
	}

	/// <summary>The scene's objects and the engine's frame loop.</summary>
	public static class Scene {
		public static List<GameObject> objects = new List<GameObject>();

		public static void Frame() {
			List<MonoBehaviour> behaviours = objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour b in behaviours) b.Tick();
			GUI.labels.Clear();
			foreach (MonoBehaviour b in behaviours) b.Call("OnGUI");
			Time.time += Time.deltaTime;
			Input.buttonDown = false;
			if (Application.pending != null) {
				objects.Clear();
				Application.loadedLevelName = Application.pending;
				Application.pending = null;
			}
		}
	}

	public class GameObject {
		public string name, tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;
		public List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Scene.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public static GameObject Find(string name) { return Scene.objects.Find(o => o.name == name && o.activeSelf); }
		public void SetActive(bool value) { activeSelf = value; }
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}
	}

	public class Component {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }

		public T[] GetComponentsInChildren<T>() {
			// Includes inactive objects, unlike Unity's GetComponentsInChildren<T>(), which skips
			// them unless includeInactive is true.
			return Scene.objects.Where(o => o.transform.IsChildOf(transform)).SelectMany(o => o.components.OfType<T>()).ToArray();
		}
	}

	public class Transform : Component {
		public Vector3 position;
		/// <summary>
		/// Only links the object for IsChildOf; position stays the object's own and does not move
		/// with the parent, unlike Unity, where position is a world-space property whose parts
		/// can't be assigned one at a time.
		/// </summary>
		public Transform parent;
		public bool IsChildOf(Transform t) { return this == t || parent != null && parent.IsChildOf(t); }
	}

	public class Camera : Component { }

	public class AudioSource : Component {
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class GUITexture : Component {
		public Rect pixelInset;

		/// <summary>The position in the viewport (0 to 1) times the screen size, plus pixelInset.</summary>
		public Rect GetScreenRect() {
			return new Rect(transform.position.x * Screen.width + pixelInset.x, transform.position.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Component {
		const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		class Routine { public string name; public IEnumerator body; public float wake; }
		List<Routine> routines = new List<Routine>();
		bool started;

		public static void print(object message) { Debug.Log(message); }

		public void StartCoroutine(string methodName) { Run(methodName, (IEnumerator)GetType().GetMethod(methodName, any).Invoke(this, null)); }
		public void StartCoroutine(IEnumerator routine) { Run(null, routine); }
		public void StopCoroutine(string methodName) { routines.RemoveAll(r => r.name == methodName); }

		void Run(string name, IEnumerator body) {
			Routine routine = new Routine { name = name, body = body };
			routines.Add(routine);
			Step(routine);
		}

		void Step(Routine routine) {
			if (!routine.body.MoveNext()) routines.Remove(routine);
			else if (routine.body.Current is WaitForSeconds wait) routine.wake = Time.time + wait.seconds;
		}

		internal void Call(string method) { GetType().GetMethod(method, any)?.Invoke(this, null); }

		/// <summary>Start once, then Update, then the coroutines whose wait has run out.</summary>
		internal void Tick() {
			if (!started) {
				started = true;
				Call("Start");
			}
			Call("Update");
			foreach (Routine routine in routines.ToArray())
				if (routines.Contains(routine) && Time.time >= routine.wake) Step(routine);
		}
	}
}
