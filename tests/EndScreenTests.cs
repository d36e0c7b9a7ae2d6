/*
 * Builds the end screen through Program on a fixed 1000 x 600 screen, with the stored Score and
 * LevelsUnlocked set first. Each test then runs three seconds of frames and checks texture rects,
 * labels, sounds, stored prefs, or where a click leads. All state is static and shared: the scene
 * list, the screen size, the JControlledCar fields and the PlayerPrefs.txt file. Each test
 * therefore rebuilds and resets it, and the tests run one at a time.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EndScreenTests {
	
	/// <summary>Shows end screen SCREEN of level 4 on a 1000 x 600 screen, after three seconds of frames.</summary>
	static void Show(int screen, float seconds, int score, int unlocked) {
		// SetInt writes the shared file at once, so both keys are set here to keep a test from
		// seeing values an earlier test stored.
		PlayerPrefs.SetInt(gameEnum.Score, score);
		PlayerPrefs.SetInt(gameEnum.LevelsUnlocked, unlocked);
		Screen.width = 1000;
		Screen.height = 600;
		JControlledCar.sceen = screen;
		JControlledCar.currentlevel = 4;
		JControlledCar.timeseconds = seconds;
		Program.BuildEndScreen();
		Program.Run(3);
	}
	
	/// <summary>
	/// Find returns only active objects, so asking for a hidden texture throws
	/// NullReferenceException.
	/// </summary>
	static Rect At(string name) { return GameObject.Find(name).guiTexture.GetScreenRect(); }
	
	static void ClickOn(string name) {
		Rect r = At(name);
		// Clicks the rect's centre, in the same pixel space as GetScreenRect: a rect (400, 70,
		// 200, 100) is clicked at (500, 120).
		Program.Click(r.x + r.width / 2, r.y + r.height / 2);
	}
	
	[Fact]
	public void FailScreenSlidesInAndPlaysWithoutStoring() {
		Show(1, 35, 700, 3);
		Assert.Equal(new Rect(0, 0, 1000, 600), At("forlevelfail"));
		// 70 matches 0.2 * 600 - 50: the height of lcbuttonsmainpos, less half of a 100-pixel-high
		// button.
		Assert.Equal(70, At("replay_lf").y, 3);
		Assert.Equal(70, At("homebtn_lf").y, 3);
		Assert.True(GameObject.Find("levelfailsounds").audio.isPlaying);
		Assert.Equal(700, PlayerPrefs.GetInt(gameEnum.Score));
		Assert.Equal(3, PlayerPrefs.GetInt(gameEnum.LevelsUnlocked));
	}
	
	[Fact]
	public void LevelCompleteRatesScoresAndUnlocks() {
		Show(2, 100, 700, 3);
		Assert.Equal(400, At("2stars").x, 3);
		// Find gives null for inactive objects, so this checks that the other ratings are hidden.
		Assert.Null(GameObject.Find("1stars"));
		Assert.Null(GameObject.Find("3stars"));
		// 900 is the stored 700 plus the 200 a 100-second flight earns (see RatingEdges); 5 is
		// level 4 plus one.
		Assert.Equal(900, PlayerPrefs.GetInt(gameEnum.Score));
		Assert.Equal(5, PlayerPrefs.GetInt(gameEnum.LevelsUnlocked));
	}
	
	[Fact]
	public void GameWinShowsPageHomeButtonAndRating() {
		Show(3, 35, 0, 0);
		Assert.Equal(new Rect(0, 0, 1000, 600), At("forgamewin"));
		Assert.Equal(70, At("home_gw").y, 3);
		Assert.Equal(400, At("stars3").x, 3);
		// These stars' right edges stay left of the screen, so they are not seen.
		Assert.True(At("stars1").x + At("stars1").width < 0);
		Assert.True(At("stars2").x + At("stars2").width < 0);
	}
	
	[Fact]
	public void ScoreLabelsDrawOnLevelCompleteOnly() {
		Show(2, 35, 100, 0);
		// With Score 100 and a 35-second flight rated 500, the labels read 100 + 500 = 600 and
		// then 500.
		Assert.Equal(new[] { "600", "500" }, GUI.labels.ConvertAll(l => l.text));
		Assert.All(GUI.labels, l => Assert.Equal(31, l.fontSize));
		Show(1, 35, 100, 0);
		// The fail screen draws no label, and Scene.Frame clears the previous screen's labels.
		Assert.Empty(GUI.labels);
	}
	
	[Fact]
	public void ButtonsDoWhatClickcontrolSays() {
		Show(2, 35, 0, 0);
		ClickOn("homebtn_lc");
		Assert.Equal("MenuPage", Application.loadedLevelName);
		
		Show(1, 35, 0, 0);
		ClickOn("replay_lf");
		Assert.Equal("LoadingFinal", Application.loadedLevelName);
		Assert.Equal("LEVEL4", LoadingFinal.levelName);
		
		Show(2, 35, 0, 0);
		ClickOn("nextbtn_lc");
		Assert.Equal("LoadingFinal", Application.loadedLevelName);
		Assert.Equal("SelectPlane", LoadingFinal.levelName);
		Assert.Equal(5, LevelFinal.nextlevel);
		Assert.True(MenuFinal.cameFromLevelCompeter);
		
		Show(2, 35, 0, 0);
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		// The stub's Share only logs through Console, so output is captured, and restored before
		// asserting so that failures print normally.
		Console.SetOut(output);
		ClickOn("ShareBtn");
		Console.SetOut(console);
		Assert.Contains("IntegerAdsManager: Share", output.ToString());
		
		Show(2, 35, 0, 0);
		// This point hits no button, so no level is loaded.
		Program.Click(10, 590);
		Assert.Equal("LEVEL4", Application.loadedLevelName);
	}
	
	[Fact]
	public void ButtonsScaleToScreenWidthAndPagesCoverIt() {
		Show(2, 35, 0, 0);
		Assert.Equal(new Rect(-100, -50, 200, 100), GameObject.Find("replay_lc").guiTexture.pixelInset);
		Assert.Equal(new Rect(0, 0, 1000, 600), At("forlevelcomplete"));
	}
	
	[Fact]
	public void LoadingScreenLoadsOnlyALevelInTheBuild() {
		Show(2, 35, 0, 0);
		ClickOn("replay_lc");
		Assert.Equal("LEVEL4", Program.RunLoading());
		
		Show(2, 35, 0, 0);
		ClickOn("replay_lc");
		// Without LEVEL4 in the list, GetStreamProgressForLevel gives 0, and the loading screen
		// stays through its 60 frames.
		Application.levels.Remove("LEVEL4");
		Assert.Equal("LoadingFinal", Program.RunLoading());
	}
	
	/// <summary>
	/// Edges are inclusive: 40 seconds still earns 3 stars and 130 still 2, while a negative time
	/// rates as 3 stars.
	/// </summary>
	[Theory]
	[InlineData(40f, "3stars", 500)]
	[InlineData(40.5f, "2stars", 200)]
	[InlineData(130f, "2stars", 200)]
	[InlineData(130.5f, "1stars", 100)]
	[InlineData(-35f, "3stars", 500)]
	public void RatingEdges(float seconds, string stars, int score) {
		Show(2, seconds, 0, 0);
		Assert.NotNull(GameObject.Find(stars));
		Assert.Equal(score, PlayerPrefs.GetInt(gameEnum.Score));
	}
	
	[Fact]
	public void HigherUnlockedLevelStays() {
		// A stored value above level 4 plus one is kept.
		Show(2, 35, 0, 9);
		Assert.Equal(9, PlayerPrefs.GetInt(gameEnum.LevelsUnlocked));
	}
}
