// The start: does the engine's part that Unity's scenes would. It builds the end screen's scene,
// runs its frames, clicks where asked and prints what stands on screen and what is handed on.
// Usage: dotnet run --project example -- SCREEN LEVEL SECONDS [X Y]
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program {
	/// <summary>
	/// Parallel to buttonsX: the button at each index sits at that viewport x, all at y -0.2, so on
	/// a 1280 x 720 screen each starts at screen y -208 with its top edge at -80, below the screen.
	/// </summary>
	static readonly string[] buttons = { "replay_lf", "homebtn_lf", "replay_lc", "homebtn_lc", "nextbtn_lc", "ShareBtn", "home_gw" };
	static readonly float[] buttonsX = { 0.35f, 0.65f, 0.2f, 0.4f, 0.6f, 0.8f, 0.5f };

	public static void Main(string[] args) {
		// Missing arguments throw IndexOutOfRangeException and non-numbers FormatException;
		// float.Parse follows the current culture's decimal sign.
		JControlledCar.sceen = int.Parse(args[0]);
		JControlledCar.currentlevel = int.Parse(args[1]);
		JControlledCar.timeseconds = float.Parse(args[2]);
		LevelFinal level = BuildEndScreen();
		// Three seconds at the stub's fixed 1/60 step gives about 180 frames.
		Run(3);
		foreach (GUITexture t in level.GetComponentsInChildren<GUITexture>()) {
			Rect r = t.GetScreenRect();
			// Lists only active textures whose rect overlaps the screen; a page still at viewport
			// x 1.5 starts at 1792, and a star at -0.5 ends at -512, so neither is printed.
			if (t.gameObject.activeSelf && r.x < Screen.width && r.x + r.width > 0 && r.y < Screen.height && r.y + r.height > 0)
				Console.WriteLine("shows " + t.gameObject.name + " at " + r);
		}
		// GUI.labels holds only the last frame's labels, since Scene.Frame clears them before each
		// OnGUI pass.
		foreach (var label in GUI.labels) Console.WriteLine("label \"" + label.text + "\" at " + label.rect + ", size " + label.fontSize + ", alpha " + label.alpha);
		foreach (AudioSource s in level.GetComponentsInChildren<AudioSource>())
			if (s.isPlaying) Console.WriteLine("plays " + s.gameObject.name);
		// These values come from PlayerPrefs.txt in the working folder, so they carry over from
		// earlier runs; a key never set reads 0.
		Console.WriteLine("stored Score " + PlayerPrefs.GetInt(gameEnum.Score) + ", LevelsUnlocked " + PlayerPrefs.GetInt(gameEnum.LevelsUnlocked));
		if (args.Length < 5) return;
		// The click lasts the one frame it runs, and a level load asked for in that frame takes
		// effect at the frame's end.
		Click(float.Parse(args[3]), float.Parse(args[4]));
		Console.WriteLine("level now " + Application.loadedLevelName + "; LoadingFinal.levelName " + LoadingFinal.levelName + ", LevelFinal.nextlevel " + LevelFinal.nextlevel
			+ ", MenuFinal.cameFromLevelCompeter " + MenuFinal.cameFromLevelCompeter + ", waypoints.islanded " + waypoints.islanded);
		// Frames are run only after a load of LoadingFinal; any other destination is just
		// reported.
		if (Application.loadedLevelName == "LoadingFinal") Console.WriteLine("after the loading screen: " + RunLoading());
	}

	/// <summary>The end screen's scene, in the level played, with the build's scene list.</summary>
	public static LevelFinal BuildEndScreen() {
		string played = "LEVEL" + JControlledCar.currentlevel;
		// GetStreamProgressForLevel reports 1 only for names in this list.
		Application.levels = new List<string> { "MenuPage", "LoadingFinal", "SelectPlane", played };
		Application.loadedLevelName = played;
		// Every new GameObject adds itself to Scene.objects, so clearing first keeps an earlier
		// build's objects out of Find and GetComponentsInChildren.
		Scene.objects.Clear();
		GameObject root = new GameObject("LevelFinal");
		LevelFinal level = root.AddComponent<LevelFinal>();
		level.levelfailpage = Texture("forlevelfail", root, 1.5f, 0.5f, "bg");
		level.levelcompletepage = Texture("forlevelcomplete", root, 1.5f, 0.5f, "bg");
		level.gamewinpage = Texture("forgamewin", root, 1.5f, 0.5f, "bg");
		for (int i = 0; i < buttons.Length; i++) Texture(buttons[i], root, buttonsX[i], -0.2f, "Untagged");
		for (int i = 1; i <= 3; i++) {
			Texture(i + "stars", root, -0.5f, 0.75f, "Untagged");
			Texture("stars" + i, root, -0.5f, 0.75f, "Untagged");
		}
		Child("levelfailsounds", root, 0, 0).AddComponent<AudioSource>();
		Child("levelcompletesounds", root, 0, 0).AddComponent<AudioSource>();
		level.levelfailmainpos = Child("levelfailmainpos", root, 0.5f, 0.5f);
		level.lcmainposforlevels = Child("lcmainposforlevels", root, 0.5f, 0.5f);
		level.mainposforgamewin = Child("mainposforgamewin", root, 0.5f, 0.5f);
		level.lcbuttonsmainpos = Child("lcbuttonsmainpos", root, 0.5f, 0.2f);
		level.lcstarsmainpos = Child("lcstarsmainpos", root, 0.5f, 0.75f);
		level.gamewinstarsmainpos = Child("gamewinstarsmainpos", root, 0.5f, 0.75f);
		return level;
	}

	static GameObject Child(string name, GameObject parent, float x, float y) {
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		// Positions are in viewport units, which GetScreenRect multiplies by the screen size.
		child.transform.position = new Vector3(x, y, 0);
		return child;
	}

	/// <summary>A GUITexture with blank 256 x 128 placeholder art.</summary>
	static GameObject Texture(string name, GameObject parent, float x, float y, string tag) {
		GameObject child = Child(name, parent, x, y);
		child.tag = tag;
		// The inset is centred on the position: at x 0.5 on a 1280-wide screen the rect runs from
		// 512 to 768.
		child.AddComponent<GUITexture>().pixelInset = new Rect(-128, -64, 256, 128);
		return child;
	}

	public static void Run(float seconds) {
		for (float t = 0; t < seconds; t += Time.deltaTime) Scene.Frame();
	}

	public static void Click(float x, float y) {
		Input.mousePosition = new Vector3(x, y, 0);
		Input.buttonDown = true;
		Scene.Frame();
	}

	/// <summary>The loading screen's scene: runs its frames until it loads a level, or for one second.</summary>
	public static string RunLoading() {
		new GameObject("LoadingFinal").AddComponent<LoadingFinal>();
		// Runs at most 60 frames, one second at 1/60, and stops once a pending load changes
		// loadedLevelName; a result of LoadingFinal means nothing was loaded.
		for (int i = 0; i < 60 && Application.loadedLevelName == "LoadingFinal"; i++) Scene.Frame();
		return Application.loadedLevelName;
	}
}
