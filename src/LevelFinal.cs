/*
 * Drives the end-of-level screen. Start reads JControlledCar.sceen to pick one of three panels (1,
 * 2 or 3), plays its sound, and slides the panel and its buttons into place with staggered iTween
 * moves; panels 2 and 3 also slide in a star graphic. showRating turns the elapsed time into a
 * star count and a level score, and for panel 2 that score is added to the saved total and the
 * unlocked level is raised. OnGUI fades in the total and level score labels. Update passes each
 * click to clickcontrol, which loads the menu, replays, moves on to the next step, or shares.
 */
using UnityEngine;
using System.Collections;

public class LevelFinal : MonoBehaviour {
	
	/// <summary>
	/// Working values for buttoncalculations: each call overwrites them, and resolutionIndependent
	/// reads widthDivisor and heightDivisor right after it.
	/// </summary>
	private float aspectRatio;
	private float scaledWidth;
	private float widthDivisor;
	private float heightDivisor;
	public Camera cam;
	public GameObject levelfailpage;
	public GameObject levelcompletepage;
	public GameObject gamewinpage;
	
	GUITexture[] allscreens;
	GUITexture[] levelfailTextures;
	GUITexture[] levelcompleteTextures;
	GUITexture[] gamewinTextures;
	
	GameObject pagesmainposs;
	GameObject pagesleftposs;
	GameObject pagesrightposs;
	
	/// <summary>
	/// These are static, so they outlive the scene load. Start sets nextlevel to
	/// JControlledCar.currentlevel and unlocklevel to one more, and the next button adds one to
	/// nextlevel.
	/// </summary>
	public static int nextlevel;
	public static int unlocklevel;
	/// <summary>
	/// Saved total score, read at the end of Start after any level score has been added.
	/// </summary>
	int ScoreTOTALRAVI;
	/// <summary>
	/// Set by showRating to 100, 200 or 500 and drawn by OnGUI. It stays 0 on panel 1, where
	/// showRating is not called.
	/// </summary>
	int levelscore;
	public static bool levelcomplete;
	public static int maxunlocked;
	private  bool scoreDelay;
	public Font scoreFont;
	/// <summary>
	/// Shared by both OnGUI labels; OnGUI sets its size, colour and font again on every call.
	/// </summary>
	private  GUIStyle textStyle = new GUIStyle();
	private float _totalSecs = 0;
	/// <summary>
	/// The three star flags start false, and showRating sets exactly one of them for any finite
	/// time.
	/// </summary>
	private bool draw2Stars = false;
	private bool draw3Stars = false;
	private bool draw1Stars = false;
	private GUITexture onestar;
	private GUITexture twostar;
	private GUITexture threestar;
	
	public GameObject backGround;
	                    
	public GameObject levelfailmainpos;
	public GameObject levelfailrightpos;
	public GameObject levelfailbuttonsmainpos;
	public GameObject levelfailbuttonsdownpos;
	public GameObject levelfaildownstripmainpos;
	public GameObject levelfaildownstripdownpos;
	public GameObject levelfailupstripmainpos;
	public GameObject levelfailupstripuppos;
	
	public GameObject lcmainposforlevels;
	public GameObject lcrightposforlevels;
	public GameObject lcdownstripmainpos;
	public GameObject lcdownstripdownpos;
	public GameObject lcupstripmainpos;
	public GameObject lcupstripuppos;
	public GameObject lcbuttonsmainpos;
	public GameObject lcbuttonsdownpos;
	public GameObject lcstarsmainpos;
	public GameObject lcstarsleftpos;
	
	
	public GameObject gwdownstripmainpos;
	public GameObject gwdownstripdownpos;
	public GameObject gwupstripmainpos;
	public GameObject gwupstripuppos;
	public GameObject mainposforgamewin;
	public GameObject rightposforgamewin;
	public GameObject gamewinbuttonsmainpos;
	public GameObject gamewinbuttonsdownpos;
	public GameObject gamewinstarsmainpos;
	public GameObject gamewinstarsleftpos;
	
	private GameObject levelfailsounds;
	private GameObject levelcompletesounds;
	/// <summary>
	/// Opacity of the score labels, raised from 0 towards 1 in OnGUI.
	/// </summary>
	private float labelAlpha;
	void Start () {
		labelAlpha = 0;
		IntegerAdsManager.Instance.ShowAd(GameState.LEVEL_COMPLETE);
		print("levels startttttttttttttttt");
		
		levelfailsounds = GameObject.Find("levelfailsounds");
		levelcompletesounds = GameObject.Find("levelcompletesounds");
		
		// Both sounds are stopped first, so only the one chosen below plays.
		levelfailsounds.audio.Stop();
		levelcompletesounds.audio.Stop();
		
		// The texture arrays must be filled before resolutionIndependent runs, because it walks
		// allscreens.
		allscreens = transform.GetComponentsInChildren<GUITexture>();
		levelfailTextures = levelfailpage.transform.GetComponentsInChildren<GUITexture>();
		levelcompleteTextures = levelcompletepage.transform.GetComponentsInChildren<GUITexture>();
		gamewinTextures = gamewinpage.transform.GetComponentsInChildren<GUITexture>();
		
		resolutionIndependent();
		pagesmainposs = GameObject.Find("pagesmainposs");
		pagesleftposs = GameObject.Find("pagesleftposs");
		pagesrightposs = GameObject.Find("pagesrightposs");
		
		// JControlledCar.sceen picks the panel: 1 plays the fail sound and panel, 2 the
		// level-complete panel, 3 the game-win panel. These are separate ifs, but sceen can match
		// only one of them.
		if(JControlledCar.sceen ==1)
		{
			StartCoroutine("foradlvlfail");
			
			levelfailsounds.audio.Play();
			
			// The panel starts after 0.5 s and moves for 1 s, and the buttons follow at 1 s and
			// 1.2 s. Both fail buttons take their height from lcbuttonsmainpos.
			iTween.MoveTo(GameObject.Find("forlevelfail").gameObject,iTween.Hash("x",levelfailmainpos.transform.position.x, "time",1, "delay",0.5,"easetype", "easeOutExpo" ));
			iTween.MoveTo(GameObject.Find("replay_lf").gameObject,iTween.Hash("y",lcbuttonsmainpos.transform.position.y, "time",0.6f, "delay",1,"easetype", "easeOutExpo" ));
			iTween.MoveTo(GameObject.Find("homebtn_lf").gameObject,iTween.Hash("y",lcbuttonsmainpos.transform.position.y, "time",0.6f, "delay",1.2, "easetype", "easeOutExpo" ));
		}
		if(JControlledCar.sceen  == 2)
		{
			StartCoroutine("foradlvlcomplete");
			levelcompletesounds.audio.Play();
			// Buttons start at 1.2, 1.4, 1.6 and 1.8 s, so they drop in one after another once the
			// panel is moving.
			iTween.MoveTo(GameObject.Find("forlevelcomplete").gameObject,iTween.Hash("x",lcmainposforlevels.transform.position.x, "time",1, "delay",0.5,"easetype", "easeOutExpo" ));
			iTween.MoveTo(GameObject.Find("replay_lc").gameObject,iTween.Hash("y",lcbuttonsmainpos.transform.position.y, "time",0.6f, "delay",1.2,"easetype", "easeOutExpo" ));
			iTween.MoveTo(GameObject.Find("homebtn_lc").gameObject,iTween.Hash("y",lcbuttonsmainpos.transform.position.y, "time",0.6f, "delay",1.4, "easetype", "easeOutExpo" ));
			iTween.MoveTo(GameObject.Find("nextbtn_lc").gameObject,iTween.Hash("y",lcbuttonsmainpos.transform.position.y, "time",0.6f, "delay",1.6, "easetype", "easeOutExpo" ));

			// ShareBtn goes to a fixed y of 0.35 instead of to a marker's position.
			iTween.MoveTo(GameObject.Find("ShareBtn").gameObject,iTween.Hash("y",0.35f, "time",0.6f, "delay",1.8, "easetype", "easeOutExpo" ));
			
			levelcomplete = true;
			
			// For example, finishing level 4 gives nextlevel 4 and unlocklevel 5.
			nextlevel = JControlledCar.currentlevel;
			unlocklevel = nextlevel;
			unlocklevel += 1;
			
			// All three star images are sized and hidden first. This inset is set after
			// resolutionIndependent, so it replaces that scaling. On a 1280 by 720 screen it is
			// about 267 by 81 pixels, offset by -128 and about -37.
			onestar = GameObject.Find("1stars").guiTexture;
			onestar.pixelInset = new Rect(-Screen.width/10f, -Screen.width/35f, Screen.width/4.8f,Screen.height/8.88f);
			onestar.gameObject.SetActive(false);
			
			twostar = GameObject.Find("2stars").guiTexture;
			twostar.pixelInset = new Rect(-Screen.width/10f, -Screen.width/35f, Screen.width/4.8f,Screen.height/8.88f);
			twostar.gameObject.SetActive(false);
			
			threestar = GameObject.Find("3stars").guiTexture;
			threestar.pixelInset = new Rect(-Screen.width/10f, -Screen.width/35f, Screen.width/4.8f,Screen.height/8.88f);
			threestar.gameObject.SetActive(false);
			
			showRating();
			
			// Only the star image that matches showRating's result is shown, and it slides in at 2
			// s, after the last button.
			if(draw1Stars)
			{
				onestar.pixelInset = new Rect(-Screen.width/10f, -Screen.width/35f, Screen.width/4.8f,Screen.height/8.88f);
				onestar.gameObject.SetActive(true);
				iTween.MoveTo(GameObject.Find("1stars").gameObject,iTween.Hash("x",lcstarsmainpos.transform.position.x, "time",0.6f, "delay",2.0,"easetype", "easeOutExpo" ));
			}
			
			else if(draw2Stars)
			{
				twostar.pixelInset = new Rect(-Screen.width/10f, -Screen.width/35f, Screen.width/4.8f,Screen.height/8.88f);
				twostar.gameObject.SetActive(true);
				iTween.MoveTo(GameObject.Find("2stars").gameObject,iTween.Hash("x",lcstarsmainpos.transform.position.x, "time",0.6f, "delay",2.0,"easetype", "easeOutExpo" ));
			}
			
			else if(draw3Stars)
			{
				threestar.pixelInset = new Rect(-Screen.width/10f, -Screen.width/35f, Screen.width/4.8f,Screen.height/8.88f);
				threestar.gameObject.SetActive(true);
				iTween.MoveTo(GameObject.Find("3stars").gameObject,iTween.Hash("x",lcstarsmainpos.transform.position.x, "time",0.6f, "delay",2.0,"easetype", "easeOutExpo" ));
			}
			
			// The level score is added to the saved total each time this panel opens, so replaying
			// a level adds it again.
			PlayerPrefs.SetInt(gameEnum.Score,PlayerPrefs.GetInt(gameEnum.Score) + levelscore);
			// Levels unlocked only grows: with 7 stored, finishing level 4 (unlocklevel 5) leaves
			// it at 7.
			if(unlocklevel > PlayerPrefs.GetInt(gameEnum.LevelsUnlocked))
			{
				PlayerPrefs.SetInt(gameEnum.LevelsUnlocked, unlocklevel);
			}
			print(PlayerPrefs.GetInt(gameEnum.LevelsUnlocked));
		}
		if(JControlledCar.sceen ==3)
		{
			levelcompletesounds.audio.Play();
			iTween.MoveTo(GameObject.Find("forgamewin").gameObject,iTween.Hash("x",mainposforgamewin.transform.position.x, "time",1, "delay",0.5,"easetype", "easeOutExpo" ));
			iTween.MoveTo(GameObject.Find("home_gw").gameObject,iTween.Hash("y",lcbuttonsmainpos.transform.position.y, "time",0.6f, "delay",1, "easetype", "easeOutExpo" ));
			
			// Game win reads its own star objects and only resizes and activates the one chosen by
			// showRating.
			onestar = GameObject.Find("stars1").guiTexture;
			twostar = GameObject.Find("stars2").guiTexture;
			threestar = GameObject.Find("stars3").guiTexture;
			showRating();
			
			if(draw1Stars)
			{
				onestar.pixelInset = new Rect(-Screen.width/10f, -Screen.width/35f, Screen.width/4.8f,Screen.height/8.88f);
				onestar.gameObject.SetActive(true);
				iTween.MoveTo(GameObject.Find("stars1").gameObject,iTween.Hash("x",gamewinstarsmainpos.transform.position.x, "time",0.6f, "delay",1.2,"easetype", "easeOutExpo" ));
			}
			
			else if(draw2Stars)
			{
				twostar.pixelInset = new Rect(-Screen.width/10f, -Screen.width/35f, Screen.width/4.8f,Screen.height/8.88f);
				twostar.gameObject.SetActive(true);
				iTween.MoveTo(GameObject.Find("stars2").gameObject,iTween.Hash("x",gamewinstarsmainpos.transform.position.x, "time",0.6f, "delay",1.2, "easetype", "easeOutExpo" ));
			}
			
			else if(draw3Stars)
			{
				threestar.pixelInset = new Rect(-Screen.width/10f, -Screen.width/35f, Screen.width/4.8f,Screen.height/8.88f);
				threestar.gameObject.SetActive(true);
				iTween.MoveTo(GameObject.Find("stars3").gameObject,iTween.Hash("x",gamewinstarsmainpos.transform.position.x, "time",0.6f, "delay",1.2, "easetype", "easeOutExpo" ));
			}
		}
		print("kaya");
		// This is read after the panel-2 addition, so it holds the new total.
		ScoreTOTALRAVI= PlayerPrefs.GetInt(gameEnum.Score);
		Debug.Log(PlayerPrefs.GetInt(gameEnum.Score) + "ne bondha");
		print("Score" + ScoreTOTALRAVI);
	}
	
	/// <summary>
	/// Sorts the absolute value of JControlledCar.timeseconds into three bands: up to 40 s gives
	/// three stars and 500, over 40 up to 130 gives two and 200, and over 130 gives one and 100.
	/// For example, 75 s lands in the middle band for 200 points, and -30 becomes 30 and gets three
	/// stars.
	/// </summary>
	void showRating()
	{
		print("On ShowRating Fun");
		_totalSecs = Mathf.Abs (JControlledCar.timeseconds);
		print("time" + _totalSecs);
		if(_totalSecs > 40f && _totalSecs <= 130f) 
		{
			draw2Stars = true; 
			levelscore = 200;
		}
		else if(_totalSecs > 130f)
		{
			draw1Stars = true;
			levelscore = 100;
		} 
		else if( _totalSecs <= 40f)
		{
			print("GREAT.....SHOW 5 STARS");
			draw3Stars = true;
			levelscore = 500;
		} 
	}
	
	IEnumerator foradlvlfail ()
	{
		yield return new WaitForSeconds(1.7f);
		StopCoroutine("foradlvlfail");
	}
	
	IEnumerator foradlvlcomplete ()
	{
		yield return new WaitForSeconds(2f);
		StopCoroutine("foradlvlcomplete");
	}
	
	/// <summary>
	/// OnGUI can run more than once per frame, so the fade speed depends on how often it is called.
	/// Starting from 0, 400 calls bring labelAlpha to 1, after which it stops rising.
	/// </summary>
	void OnGUI()
	{
		// Font size follows screen width by integer division: a width of 1280 gives 40.
		int w = (Screen.width / 32);
		textStyle.fontSize = w;
		
		if(labelAlpha<1)
		{
			labelAlpha = labelAlpha + 0.0025f;
		}
		textStyle.normal.textColor = new Color(1,1,1,labelAlpha);
		textStyle.font = scoreFont;                            
		// Labels show only for panels 2 and 3. GUI rects count y from the top, so the level score
		// (at 0.465 of the height) sits above the saved total (at about 0.645).
		if(JControlledCar.sceen == 2 ||JControlledCar.sceen == 3)  
		{ 
			GUI.Label(new Rect(Screen.width/2.2f,Screen.height/1.55f,200, 100),PlayerPrefs.GetInt(gameEnum.Score).ToString(),textStyle) ; 
			GUI.Label(new Rect(Screen.width/2.2f,Screen.height/2.15f,200, 100),levelscore.ToString(),textStyle) ; 
		}
	}
	
	void Update()
	{
		// Only the frame in which the primary button is pressed counts, so holding it down fires
		// once.
		if(Input.GetMouseButtonDown(0))
		{
			clickcontrol(Input.mousePosition);
		}
	}

	/// <summary>
	/// Every button is looked up by name and tested on its own, with no else, so a point inside two
	/// overlapping rects triggers both. The Vector3 mouse position is converted to a Vector2, which
	/// drops z.
	/// </summary>
	void clickcontrol(  Vector2 position)
	{
		if(GameObject.Find("homebtn_lf").guiTexture.GetScreenRect().Contains(position))
		{
			Application.LoadLevel("MenuPage");
		}

		if(GameObject.Find("replay_lf").guiTexture.GetScreenRect().Contains(position))
		{
			// Replay reloads the current level through the loading scene, so level 3 gives LEVEL3;
			// waypoints.islanded is cleared first.
			LoadingFinal.levelName = "LEVEL" + JControlledCar.currentlevel;
			waypoints.islanded = false;
			Application.LoadLevel("LoadingFinal");
		}
		
		if(GameObject.Find("ShareBtn").guiTexture.GetScreenRect().Contains(position))
		{
			IntegerAdsManager.Instance.Share();
		}
		if(GameObject.Find("homebtn_lc").guiTexture.GetScreenRect().Contains(position))
		{
			Application.LoadLevel("MenuPage");
		}
		if(GameObject.Find("replay_lc").guiTexture.GetScreenRect().Contains(position))
		{
			LoadingFinal.levelName = "LEVEL" + JControlledCar.currentlevel;
			waypoints.islanded = false;
			Application.LoadLevel("LoadingFinal");
			
		} 
		
		if(GameObject.Find("nextbtn_lc").guiTexture.GetScreenRect().Contains(position))
		{
			// Next raises nextlevel and sets MenuFinal.cameFromLevelCompeter, then goes through
			// the loading scene to SelectPlane rather than straight to a level.
			nextlevel = nextlevel + 1 ;
			MenuFinal.cameFromLevelCompeter= true; 
			waypoints.islanded = false;
			LoadingFinal.levelName = "SelectPlane" ;
			waypoints.islanded = false;
			Application.LoadLevel("LoadingFinal");
		} 	
		if(GameObject.Find("home_gw").guiTexture.GetScreenRect().Contains(position))
		{
			Application.LoadLevel("MenuPage");
		} 
	}
	
	/// <summary>
	/// Resizes each GUITexture under this object. Those tagged bg fill the whole screen, centred on
	/// their anchor. The rest are scaled from their designed size, passing 1280 as pageres and 480
	/// as minscreen, so they track screen width.
	/// </summary>
	void resolutionIndependent()
	{
		foreach(GUITexture b in allscreens) 
		{
			if(b.gameObject.tag != "bg")
			{
				buttoncalculations(b.pixelInset.width,b.pixelInset.height,1280,480);
				// Scales the button to the screen width while keeping its aspect ratio, and
				// centres it on its anchor. For a button 256 wide and 128 high, widthDivisor is 480
				// divided by 96, which is 5, and heightDivisor is 10. On a 1000 px screen that gives 200 by
				// 100.
				b.pixelInset = new Rect(-(Screen.width/widthDivisor) /2f, -(Screen.width/heightDivisor)/2f , Screen.width/widthDivisor, Screen.width/heightDivisor); 
			}
			else
			{
				// The negative half-size offset centres the full-screen rect on the anchor.
				// Division is integer, so an odd width such as 1281 gives -640.
				b.pixelInset = new Rect( -Screen.width/2, -Screen.height/2, Screen.width,Screen.height); 
			}
		}
	}
	/// <summary>
	/// This is float division, so a zero height gives an infinite ratio and therefore an infinite
	/// heightDivisor.
	/// </summary>
	void calcAspectRatio(float buttonwidth , float buttonheight)
	{ 
		aspectRatio = buttonwidth/buttonheight;
	}
	/// <summary>
	/// Scales the designed width by minscreen over pageres, which is 0.375 for the values
	/// resolutionIndependent passes.
	/// </summary>
	void calcScaledWidth(float buttonwidth, float pageres,float minscreen)
	{   
		scaledWidth = ((buttonwidth*minscreen)/pageres) ;
	}
	/// <summary>
	/// How many times the scaled width fits into minscreen; the rect width is then Screen.width
	/// divided by this.
	/// </summary>
	void calcWidthDivisor(float minscreen,float scaledWidth)
	{   
		widthDivisor = minscreen / scaledWidth ;
	}
	/// <summary>
	/// Multiplying by width over height makes Screen.width/heightDivisor equal the rect width
	/// divided by the aspect ratio, so the height keeps the designed proportion.
	/// </summary>
	void calcHeightDivisor()
	{   
		heightDivisor = aspectRatio * widthDivisor;  
	}
	/// <summary>
	/// The order matters. heightDivisor needs both aspectRatio and widthDivisor, and widthDivisor needs scaledWidth, so the
	/// steps must run in this sequence.
	/// </summary>
	void buttoncalculations(float buttonwidth,float buttonheight,float pageres,float minscreen)
	{
		calcAspectRatio(buttonwidth,buttonheight);
		calcScaledWidth(buttonwidth,pageres,minscreen);
		calcWidthDivisor(minscreen,scaledWidth);
		calcHeightDivisor();
	} 
}
