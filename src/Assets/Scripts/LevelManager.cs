/*
 * Runs a bar game's rounds: static fields carry score, strikes, customer and stool counts,
 * tutorial progress and settings across scene reloads, while instance fields hold screen size and
 * touch state for the current scene. Start sets up the platform plugins once per process, guarded
 * by firstload, and resets the round counters. Update advances the play timer, fires time-based
 * achievements, spawns customers, steps the tutorial and turns a swipe into a thrown bottle of the
 * selected colour. OnGUI draws the drink selector, strike markers and the pause, game-over and
 * debug panels from that same state, sizing every rectangle from SR. At three strikes Update calls
 * endgame, which stops time and records the best score.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelManager : MonoBehaviour
{
	/// <summary>
	/// Bottle spawned by the latest swipe; it is cleared before each swipe so no force is applied
	/// when no bottle was made.
	/// </summary>
	private GameObject newbot;

	[NonSerialized]
	public static  int customers;

	[NonSerialized]
	public static  int stools;

	[NonSerialized]
	public static  bool tutorial;

	/// <summary>
	/// Tutorial step: -1 waits, 0 spawns tut1, 0.5 waits for the green drink button, 1 spawns tut2
	/// and pauses, 1.5 waits for a touch with green selected, 2 finishes, and 100 marks it done.
	/// </summary>
	[NonSerialized]
	public static  float tutStage;

	/// <summary>
	/// Becomes false after the first Start, so later scene loads skip plugin setup and start
	/// unpaused.
	/// </summary>
	[NonSerialized]
	public static  bool firstload;

	/// <summary>
	/// Screen position where the current touch began; the swipe's length and direction are measured
	/// from it.
	/// </summary>
	public Vector2 DeltaMouse;

	/// <summary>
	/// Seconds the current touch has spent moving; longer swipes throw weaker bottles.
	/// </summary>
	public float deltatime;

	public float MouseDist;

	public int Level;

	/// <summary>
	/// Seconds until the next customer spawns; it is reset to 10 on each spawn.
	/// </summary>
	private float countdown;

	[NonSerialized]
	public static  int strikes;

	[NonSerialized]
	public static  string myLog;

	/// <summary>
	/// Selected drink: 0 blue, 1 brown, 2 green.
	/// </summary>
	public int drinkselect;

	public float SW;

	public float SH;

	/// <summary>
	/// Mean of screen width and height, used as the unit for all GUI sizes: on a 1280x720 screen SR
	/// is 1000, so a strike icon is SR/12, about 83 px.
	/// </summary>
	public float SR;

	public Texture2D strike;

	public Texture2D nostrike;

	public Texture2D botBrn;

	public Texture2D botBrnS;

	public Texture2D botBlu;

	public Texture2D botBluS;

	public Texture2D botGrn;

	public Texture2D botGrnS;

	private Texture2D trophy;

	public Texture2D pauseT;

	public Texture2D musicOn;

	public Texture2D musicOff;

	public Texture2D title;

	public GUISkin buttonskin;

	public GameObject tut1;

	public GameObject tut2;

	[NonSerialized]
	public static  int score;

	[NonSerialized]
	public static  int bestscore;

	public Texture2D buttontex;

	public bool gameover;

	[NonSerialized]
	public static  bool playmusic;

	public AudioClip click;

	public AudioClip buzz;

	private bool menuopen;

	private bool gameovermenu;

	private bool debugmenu;

	[NonSerialized]
	public static  string debugpass;

	public Vector2 scrollPosition;

	[NonSerialized]
	public static  float timer;

	[NonSerialized]
	public static  float roundTimer;

	public GameObject GooglePlayPlugin;

	public GameObject GameCenterPlugin;

	[NonSerialized]
	public static  GameObject social;

	public GameObject StoreKit;

	public GameObject IABListener;

	public GameObject IABManager;

	public GameObject skilzDelegate;

	public GameObject skilzManager;

	[NonSerialized]
	public static  GameObject admob;

	public GameObject AdMobPlugin;

	private bool debugmode;

	private bool debugunlock;

	[NonSerialized]
	public static  bool isPro;

	/// <summary>
	/// Toggled by the i key; it pauses time without opening the menu and hides the title and store
	/// buttons.
	/// </summary>
	private bool freeze;

	public  LevelManager()
	{
		Level = 1;
		countdown = 10;
		scrollPosition = Vector2.zero;
	}

	/// <summary>
	/// Static values are set once per process and survive scene reloads, unlike the instance fields
	/// set in the constructor.
	/// </summary>
	static  LevelManager()
	{
		tutorial = true;
		tutStage = -1;
		firstload = true;
		myLog = string.Empty;
		playmusic = true;
		debugpass = string.Empty;
	}

	public virtual System.Collections.IEnumerator Start()
	{
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		trophy = (Texture2D) Resources.Load("googleplay");
		// A scene reloaded after the first load resumes time, while the first load opens paused
		// with the menu up.
		if (!firstload) Time.timeScale = 1;
		if (firstload)
		{
			Time.timeScale = 0;
			menuopen = true;
			gameover = true;
			if (PlayerPrefs.HasKey("BestScoreTapped")) bestscore = PlayerPrefs.GetInt("BestScoreTapped");
			// Pro counts only when the stored identifier equals this device's, as written by
			// newPro.
			if (PlayerPrefs.HasKey("ProVersion") && SystemInfo.deviceUniqueIdentifier == PlayerPrefs.GetString("TOFCpV")) isPro = true;
			social = (GameObject) Instantiate(GooglePlayPlugin, Vector3.zero, Quaternion.identity);
			Instantiate(skilzManager, Vector3.zero, Quaternion.identity);
			if (!isPro)
			{
				Instantiate(IABListener, Vector3.zero, Quaternion.identity);
				Instantiate(IABManager, Vector3.zero, Quaternion.identity);
			}
			if (!isPro) admob = (GameObject) Instantiate(AdMobPlugin, Vector3.zero, Quaternion.identity);
			TapForTap.initialize("YOUR_TAPFORTAP_APP_ID");
			if (!isPro) TapForTap.PrepareInterstitial();
			TapForTap.PrepareAppWall();
			firstload = false;
			Debug.Log("First Load Complete");
		}
		timer = 0;
		SW = Screen.width;
		SH = Screen.height;
		SR = (SW + SH) / 2;
		Level = 1;
		score = 0;
		strikes = 0;
		customers = 0;
		stools = 0;
		// A saved tutorial key means it was finished before; otherwise the coroutine waits a
		// second and then sets stage 0, which Update picks up to spawn tut1.
		if (PlayerPrefs.HasKey("tutorial")) tutorial = false;
		else
		{
			tutStage = -1;
			yield return new WaitForSeconds(1);
			tutStage = 0;
		}
	}

	public virtual void Awake()
	{
		Application.targetFrameRate = 30;
	}

	public virtual void OnGUI()
	{
		GUI.skin = buttonskin;
		// The selector shows while time runs, during the tutorial, or when frozen; the selected
		// drink is drawn as a plain label with its highlighted texture, and the other two are
		// drawn as buttons.
		if (Time.timeScale == 1 || tutorial || freeze)
		if (!menuopen)
		{
			if (drinkselect == 0) GUI.Label(new Rect(SW / 2 - SR / 6 / 2, SH - SR / 8, SR / 6, SR / 8), botBluS);
			else if (GUI.Button(new Rect(SW / 2 - SR / 6 / 2, SH - SR / 8, SR / 6, SR / 8), botBlu)) drinkselect = 0;
			if (drinkselect == 1) GUI.Label(new Rect(SW / 2 - SR / 6 - SR / 6 / 2, SH - SR / 8, SR / 6, SR / 8), botBrnS);
			else if (GUI.Button(new Rect(SW / 2 - SR / 6 - SR / 6 / 2, SH - SR / 8, SR / 6, SR / 8), botBrn)) drinkselect = 1;
			if (drinkselect == 2) GUI.Label(new Rect(SW / 2 + SR / 6 / 2, SH - SR / 8, SR / 6, SR / 8), botGrnS);
			else if (GUI.Button(new Rect(SW / 2 + SR / 6 / 2, SH - SR / 8, SR / 6, SR / 8), botGrn))
			{
				drinkselect = 2;
				// Choosing green at stage 0.5 moves the tutorial on to stage 1.
				if (tutStage == 0.5f) tutStage = 1;
			}
		}
		// Three fixed slots along the top left; slot n shows a strike once strikes reaches n.
		if (strikes < 1) GUI.Label(new Rect(0, 0, SR / 12, SR / 12), nostrike);
		else GUI.Label(new Rect(0, 0, SR / 12, SR / 12), strike);
		if (strikes < 2) GUI.Label(new Rect(SR / 12, 0, SR / 12, SR / 12), nostrike);
		else GUI.Label(new Rect(SR / 12, 0, SR / 12, SR / 12), strike);
		if (strikes < 3) GUI.Label(new Rect(SR / 12 * 2, 0, SR / 12, SR / 12), nostrike);
		else GUI.Label(new Rect(SR / 12 * 2, 0, SR / 12, SR / 12), strike);
		if (gameovermenu)
		{
			// Font sizes scale with SR, so text keeps its proportion at any resolution.
			GUI.skin.button.fontSize = GUI.skin.label.fontSize = GUI.skin.box.fontSize = GUI.skin.textField.fontSize = GUI.skin.textArea.fontSize = (int) (SR / 20);
			GUI.color = Color.red;
			GUI.Label(new Rect(SW / 2 - SR / 2 / 2, SR / 10 * 1.5f, SR / 2, SR / 10), "GAME OVER");
			GUI.color = Color.white;
			GUI.skin.button.fontSize = GUI.skin.label.fontSize = GUI.skin.box.fontSize = GUI.skin.textField.fontSize = GUI.skin.textArea.fontSize = (int) (SR / 25);
			GUI.Label(new Rect(SW / 2 - SR / 2, SR / 10 * 2.5f, SR, SR / 10), "Score: " + score);
			GUI.skin.button.fontSize = GUI.skin.label.fontSize = GUI.skin.box.fontSize = GUI.skin.textField.fontSize = GUI.skin.textArea.fontSize = (int) (SR / 30);
			if (GUI.Button(new Rect(SW / 2 - SR / 3 / 2, SR / 10 * 4, SR / 3, SR / 10), "Next"))
			{
				audio.PlayOneShot(click);
				gameovermenu = false;
				Skillz.sendScore(score);
				// Sends the score, then ExitSkillz swaps the game-over panel for the main menu.
				ExitSkillz();
			}
			if (GUI.Button(new Rect(SW / 2 - SR / 3 / 2, SR / 10 * 5.5f, SR / 3, SR / 10), "More Games"))
			{
				audio.PlayOneShot(click);
				TapForTap.ShowAppWall();
			}
			if (GUI.Button(new Rect(SW - SR / 12, SH - SR / 12, SR / 12, SR / 12), trophy))
			{
				audio.PlayOneShot(click);
				if (social)
				if (Social.localUser.authenticated) Social.ShowAchievementsUI();
				else social.SendMessage("Authenticate");
			}
		}
		GUI.skin.button.fontSize = GUI.skin.label.fontSize = GUI.skin.box.fontSize = GUI.skin.textField.fontSize = GUI.skin.textArea.fontSize = (int) (SR / 35);
		// The pause button shows only during live play, so a click always pauses.
		if (!gameover && Time.timeScale == 1 && !tutorial)
		if (GUI.Button(new Rect(SW - SR / 12, SH - SR / 12, SR / 12, SR / 12), pauseT))
		{
			audio.PlayOneShot(click);
			if (Time.timeScale == 1)
			{
				Time.timeScale = 0;
				menuopen = true;
			}
			else
			{
				Time.timeScale = 1;
				menuopen = false;
			}
		}
		if (menuopen)
		{
			if (playmusic) if (GUI.Button(new Rect(SW - SR / 12 * 2.5f, SH - SR / 12, SR / 12, SR / 12), musicOn)) playmusic = false;
			if (!playmusic) if (GUI.Button(new Rect(SW - SR / 12 * 2.5f, SH - SR / 12, SR / 12, SR / 12), musicOff)) playmusic = true;
		}
		// The title is shown whenever play is not running, unless the i key froze it.
		if (gameover || menuopen || Time.timeScale == 0)
		if (!freeze) GUI.Label(new Rect(SW / 2 - SR / 1.5f / 2, 1, SR / 1.5f, SR / 5), title);
		if (Time.timeScale == 0 && !isPro && !freeze)
		if (GUI.Button(new Rect(0, Screen.height - SR / 12, SR / 4, SR / 12), "Remove Ads"))
		{
			audio.PlayOneShot(click);
			IABAndroid.purchaseProduct("toremoveads");
		}
		if (menuopen)
		{
			// Start and Resume share one rectangle; gameover decides which of the two is drawn.
			if (gameover)
			if (GUI.Button(new Rect(SW / 2 - SR / 3 / 2, SR / 10 * 2.5f, SR / 3, SR / 10), "Start"))
			{
				audio.PlayOneShot(click);
				Skillz.StartSkillzActivity();
			}
			if (!gameover)
			if (GUI.Button(new Rect(SW / 2 - SR / 3 / 2, SR / 10 * 2.5f, SR / 3, SR / 10), "Resume"))
			{
				menuopen = false;
				audio.PlayOneShot(click);
				Time.timeScale = 1;
			}
			if (GUI.Button(new Rect(SW / 2 - SR / 3 / 2, SR / 10 * 5.5f, SR / 3, SR / 10), "More Games"))
			{
				audio.PlayOneShot(click);
				TapForTap.ShowAppWall();
			}
			if (GUI.Button(new Rect(SW / 2 - SR / 3 / 2, SR / 10 * 4, SR / 3, SR / 10), "Rate This App"))
			{
				audio.PlayOneShot(click);
				Application.OpenURL("market://details?id=com.Dallebex.Passout");
			}
			if (GUI.Button(new Rect(SW - SR / 12, SH - SR / 12, SR / 12, SR / 12), trophy))
			{
				audio.PlayOneShot(click);
				if (Social.localUser.authenticated) Social.ShowAchievementsUI();
				else social.SendMessage("Authenticate");
			}
		}
		// Once unlocked, the debug panel shows the text collected by UpdateLog.
		if (debugmenu)
		if (debugunlock)
		{
			GUI.Box(new Rect(0, 0, SW, SH - SR / 10), string.Empty);
			GUI.Box(new Rect(0, 0, SW, SH - SR / 10), string.Empty);
			GUI.Label(new Rect(0, 0, SW, SH - SR / 10), "Created by Alex Sample:\n\n" + myLog);
			if (GUI.Button(new Rect(SR / 4, SH - SR / 10, SR / 4, SR / 10), "Close"))
			{
				debugmenu = false;
				audio.PlayOneShot(click);
			}
			GUI.color = Color.white;
		}
		if (debugmenu)
		if (!debugunlock)
		{
			// The entry is checked against a fixed string; a wrong entry closes the prompt.
			debugpass = GUI.TextField(new Rect(0, Screen.height / 2, Screen.width, SR / 20), debugpass);
			if (GUI.Button(new Rect(0, Screen.height / 2 + SR / 20, SR / 3, SR / 10), "OK"))
			if (debugpass == "passout") debugunlock = true;
			else
			{
				debugunlock = false;
				debugmenu = false;
			}
		}
		GUI.skin.button.fontSize = GUI.skin.label.fontSize = GUI.skin.box.fontSize = GUI.skin.textField.fontSize = GUI.skin.textArea.fontSize = (int) (SR / 55);
		if (Time.timeScale == 0 && !isPro && !freeze)
		if (GUI.Button(new Rect(Screen.width / 2 - SR / 8 / 2, Screen.height - SR / 18, SR / 8, SR / 18), "Restore"))
		{
			audio.PlayOneShot(click);
			IABAndroid.restoreTransactions();
		}
	}

	public virtual void Update()
	{
		// Play time accumulates only outside the tutorial.
		if (!tutorial) timer += 1 * Time.deltaTime;
		// For example, a timer of 137 gives Round(13.7) = 14, then 1.4, then 0.7.
		roundTimer = Mathf.Round(timer / 10) / 10 / 2;
		// Each minute mark from one to five sends its achievement once, while its flag is unset
		// and Achievements.dispachmnt is clear.
		if (timer >= 60 && !Achievements.onemin && !Achievements.dispachmnt) GameObject.FindWithTag("MainCamera").SendMessage("complete", "onemin");
		if (timer >= 120 && !Achievements.twomin && !Achievements.dispachmnt) GameObject.FindWithTag("MainCamera").SendMessage("complete", "twomin");
		if (timer >= 180 && !Achievements.threemin && !Achievements.dispachmnt) GameObject.FindWithTag("MainCamera").SendMessage("complete", "threemin");
		if (timer >= 240 && !Achievements.fourmin && !Achievements.dispachmnt) GameObject.FindWithTag("MainCamera").SendMessage("complete", "fourmin");
		if (timer >= 300 && !Achievements.fivemin && !Achievements.dispachmnt) GameObject.FindWithTag("MainCamera").SendMessage("complete", "fivemin");
		if (stools == 8 && !Achievements.fullbar && !Achievements.dispachmnt && !tutorial) GameObject.FindWithTag("MainCamera").SendMessage("complete", "fullbar");
		if (Achievements.Hat1 && Achievements.Hat2 && Achievements.Hat3 && Achievements.Hat4 && Achievements.Hat5 && Achievements.Hat6 && Achievements.Hat7 && Achievements.Hat8 && Achievements.Hat9 && Achievements.Hat10 && !Achievements.AllHats && !Achievements.dispachmnt) GameObject.FindWithTag("MainCamera").SendMessage("complete", "allhats");
		// Rebuilds the size unit when the resolution or orientation changes.
		if (SW != Screen.width || SH != Screen.height || SR != (SW + SH) / 2)
		{
			SW = Screen.width;
			SH = Screen.height;
			SR = (SW + SH) / 2;
		}
		if (Input.GetKeyDown("i"))
		if (Time.timeScale == 1)
		{
			Time.timeScale = 0;
			freeze = true;
		}
		else
		{
			Time.timeScale = 1;
			freeze = false;
		}
		countdown -= 1 * Time.deltaTime;
		if (strikes >= 3 && Time.timeScale != 0) endgame();
		// A customer spawns when none exist, when the countdown has run out outside tutorial
		// stages 0 to 4, or when space is pressed, but only below 8 customers and while time runs.
		if (customers == 0 || ((countdown <= 0 && (tutStage < 0 || tutStage > 4)) || Input.GetKeyDown("space")))
		if (customers < 8 && Time.timeScale == 1)
		{
			customers++;
			countdown = 10;
			Instantiate(Resources.Load("Prefabs/StickMan"), new Vector3(0, -3, 11.5f), Quaternion.identity);
		}
		if (tutorial)
		{
			if (tutStage == 0)
			{
				Instantiate(tut1, new Vector3(0, -1.5f, 0), Quaternion.identity);
				tutStage = 0.5f;
			}
			if (tutStage == 1)
			{
				Instantiate(tut2, new Vector3(0, -1.35f, 0), Quaternion.identity);
				Time.timeScale = 0;
				tutStage = 1.5f;
			}
			if (tutStage == 2)
			{
				PlayerPrefs.SetInt("tutorial", 1);
				tutorial = false;
				tutStage = 100;
			}
		}
		// Tapping ten times with a second finger opens the debug prompt.
		if (Input.touchCount > 1)
		if (Input.GetTouch(1).tapCount >= 10)
		if (!debugmenu) debugmenu = true;
		// Touches in the bottom SR/8 strip belong to the drink buttons, so they do not start,
		// extend or end a swipe.
		if (Input.touchCount > 0)
		if (Input.GetTouch(0).phase == TouchPhase.Began)
		if (Input.GetTouch(0).position.y > SR / 8)
		{
			// At stage 1.5, touching with green selected resumes time and finishes the tutorial on
			// the next frame.
			if (tutorial)
			if (tutStage == 1.5f)
			if (drinkselect == 2)
			{
				Time.timeScale = 1;
				tutStage = 2;
			}
			DeltaMouse = Input.GetTouch(0).position;
			deltatime = 0;
		}
		if (Input.touchCount > 0)
		if (Input.GetTouch(0).phase == TouchPhase.Moved)
		if (Input.GetTouch(0).position.y > SR / 8) deltatime += 1 * Time.deltaTime;
		if (Input.touchCount > 0)
		if (Input.GetTouch(0).phase == TouchPhase.Ended)
		if (Input.GetTouch(0).position.y > SR / 8)
		{
			MouseDist = Vector2.Distance(DeltaMouse, Input.GetTouch(0).position);
			// Swipes shorter than 15 px are ignored as taps.
			if (MouseDist >= 15)
			{
				newbot = null;
				if (Time.timeScale == 1)
				{
					if (drinkselect == 0)
					{
						newbot = (GameObject) Instantiate(Resources.Load("Prefabs/BlueBottle"), new Vector3(0, -0.75f, 0), Quaternion.identity);
						newbot.name = "BlueBottle";
					}
					if (drinkselect == 1)
					{
						newbot = (GameObject) Instantiate(Resources.Load("Prefabs/BrownBottle"), new Vector3(0, -0.75f, 0), Quaternion.identity);
						newbot.name = "BrownBottle";
					}
					if (drinkselect == 2)
					{
						newbot = (GameObject) Instantiate(Resources.Load("Prefabs/GreenBottle"), new Vector3(0, -0.75f, 0), Quaternion.identity);
						newbot.name = "GreenBottle";
					}
				}
				if (newbot != null)
				{
					// A rightward swipe spawns the bottle at x = -7.5 and pushes it right; a
					// leftward one spawns it at 7.5 and pushes it left. The force is MouseDist
					// times (2 - deltatime): a 300 px swipe that moved for 0.5 s gives 450.
					if (DeltaMouse.x < Input.mousePosition.x)
					{
						var leftPosition = newbot.transform.position;
						leftPosition.x = -7.5f;
						newbot.transform.position = leftPosition;
						newbot.rigidbody.AddForce(MouseDist * (2f - deltatime), 0, 0);
					}
					if (DeltaMouse.x > Input.mousePosition.x)
					{
						newbot.rigidbody.AddForce(-MouseDist * (2f - deltatime), 0, 0);
						var rightPosition = newbot.transform.position;
						rightPosition.x = 7.5f;
						newbot.transform.position = rightPosition;
					}
				}
			}
		}
	}

	/// <summary>
	/// On resume, it asks the social object to sign in again if the player is not signed in.
	/// </summary>
	public virtual void OnApplicationPause(bool p)
	{
		if (!p)
		if (!Social.localUser.authenticated)
		if (social) social.SendMessage("Authenticate");
	}

	/// <summary>
	/// Reloading the scene keeps the static fields, and Start then resets the round counters.
	/// </summary>
	public virtual void StartNewGame()
	{
		gameover = false;
		menuopen = false;
		Application.LoadLevel("scene");
		if (Social.localUser.authenticated) social.SendMessage("LoadScores");
	}

	/// <summary>
	/// The score is reported before bestscore is updated, because both checks compare against the
	/// old best.
	/// </summary>
	public virtual void endgame()
	{
		Time.timeScale = 0;
		gameover = true;
		gameovermenu = true;
		if (Social.localUser.authenticated)
		if (score > bestscore) social.SendMessage("ReportScore", score);
		if (score > bestscore)
		{
			bestscore = score;
			PlayerPrefs.SetInt("BestScoreTapped", bestscore);
		}
		if (!isPro)
		{
			// An integer Range(0, 2) returns 0 or 1, so an interstitial is shown about half the
			// time.
			var interstitialRoll = UnityEngine.Random.Range(0, 2);
			Debug.Log(" Interstit: " + interstitialRoll + " ");
			UpdateLog(" Interstit: " + interstitialRoll + " ");
			if (interstitialRoll == 1)
			if (gameovermenu) admob.SendMessage("ShowInterstitial");
		}
	}

	public virtual void UpdateLog(string line)
	{
		// The log is cleared once it exceeds 1100 characters, and then the new line is appended.
		if (myLog.Length > 1100) myLog = string.Empty;
		myLog += line;
	}

	public virtual System.Collections.IEnumerator PlayStrikeSound()
	{
		// The volume is lowered for the buzz and restored after 0.9 s.
		audio.volume = 0.6f;
		audio.PlayOneShot(buzz);
		yield return new WaitForSeconds(0.9f);
		audio.volume = 1;
	}

	public virtual void newPro()
	{
		isPro = true;
		PlayerPrefs.SetInt("ProVersion", 1);
		// Stores this device's identifier, which Start compares before restoring pro status.
		PlayerPrefs.SetString("TOFCpV", SystemInfo.deviceUniqueIdentifier);
	}

	public virtual void ExitSkillz()
	{
		gameovermenu = false;
		menuopen = true;
	}

	public virtual void OnApplicationQuit()
	{
		Skillz.AbortGame();
	}
}
