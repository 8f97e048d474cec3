/*
 * Tracks which achievements are unlocked, records new unlocks and reports them to a social
 * service, and celebrates each unlock on screen. Start rebuilds the static flags from saved
 * preferences, and other objects then call complete by name through SendMessage. complete saves
 * the key, sets the matching flag and calls display, which spawns balloons and plays a sound. When
 * no user is signed in, display also starts a banner that Update slides in and out and OnGUI draws
 * as a button. The static flags and dispachmnt are shared with other scripts, which read them
 * before asking for an unlock.
 */
using UnityEngine;
using System;

[Serializable]
public class Achievements : MonoBehaviour {
	[NonSerialized]
	public static bool fullbar = false;
	
	[NonSerialized]
	public static bool Hat1 = false;
	
	[NonSerialized]
	public static bool Hat2 = false;
	
	[NonSerialized]
	public static bool Hat3 = false;
	
	[NonSerialized]
	public static bool Hat4 = false;
	
	[NonSerialized]
	public static bool Hat5 = false;
	
	[NonSerialized]
	public static bool Hat6 = false;
	
	[NonSerialized]
	public static bool Hat7 = false;
	
	[NonSerialized]
	public static bool Hat8 = false;
	
	[NonSerialized]
	public static bool Hat9 = false;
	
	[NonSerialized]
	public static bool Hat10 = false;
	
	[NonSerialized]
	public static bool AllHats = false;
	
	[NonSerialized]
	public static bool onemin = false;
	
	[NonSerialized]
	public static bool twomin = false;
	
	[NonSerialized]
	public static bool threemin = false;
	
	[NonSerialized]
	public static bool fourmin = false;
	
	[NonSerialized]
	public static bool fivemin = false;
	
	/// <summary>
	/// Text of the banner currently being shown, set by display.
	/// </summary>
	private string line = string.Empty;
	
	[NonSerialized]
	public static bool dispachmnt = false;
	
	/// <summary>
	/// Direction of banner motion: 1 moves it down into view, -1 moves it back up, and 0 means it
	/// has stopped.
	/// </summary>
	private int way = 1;
	
	/// <summary>
	/// Vertical position of the banner's top edge in GUI pixels, starting above the visible screen.
	/// </summary>
	private float DY = -100;
	
	private float SW = Screen.width;
	
	private float SH = Screen.height;
	
	private float SR = (Screen.width + Screen.height) / 2f;
	
	public GUISkin Dskin = null;
	
	public GameObject balloon = null;
	
	public AudioClip yay = null;
	
	/// <summary>
	/// Only the presence of a key is checked, so any stored value counts as unlocked.
	/// </summary>
	public virtual void  Start () {
		if (PlayerPrefs.HasKey("fullbar")) {
			fullbar = true;
		}
		if (PlayerPrefs.HasKey("hat1")) {
			Hat1 = true;
		}
		if (PlayerPrefs.HasKey("hat2")) {
			Hat2 = true;
		}
		if (PlayerPrefs.HasKey("hat3")) {
			Hat3 = true;
		}
		if (PlayerPrefs.HasKey("hat4")) {
			Hat4 = true;
		}
		if (PlayerPrefs.HasKey("hat5")) {
			Hat5 = true;
		}
		if (PlayerPrefs.HasKey("hat6")) {
			Hat6 = true;
		}
		if (PlayerPrefs.HasKey("hat7")) {
			Hat7 = true;
		}
		if (PlayerPrefs.HasKey("hat8")) {
			Hat8 = true;
		}
		if (PlayerPrefs.HasKey("hat9")) {
			Hat9 = true;
		}
		if (PlayerPrefs.HasKey("hat10")) {
			Hat10 = true;
		}
		if (PlayerPrefs.HasKey("allhats")) {
			AllHats = true;
		}
		if (PlayerPrefs.HasKey("onemin")) {
			onemin = true;
		}
		if (PlayerPrefs.HasKey("twomin")) {
			twomin = true;
		}
		if (PlayerPrefs.HasKey("threemin")) {
			threemin = true;
		}
		if (PlayerPrefs.HasKey("fourmin")) {
			fourmin = true;
		}
		if (PlayerPrefs.HasKey("fivemin")) {
			fivemin = true;
		}

		// Reads the screen size again at startup so the banner layout matches the current screen;
		// SR is the mean of width and height.
		SW = Screen.width;
		SH = Screen.height;
		SR = (SW + SH) / 2;
	}
	
	public virtual void  OnGUI () {
		GUI.skin = Dskin;
		// All text styles share one size scaled to the screen, for example a 1000x600 screen gives
		// SR 800 and a font size of 800/35 = 22 after truncation.
		GUI.skin.button.fontSize = GUI.skin.label.fontSize = GUI.skin.box.fontSize = GUI.skin.textField.fontSize = GUI.skin.textArea.fontSize = ((int)(SR / 35));
		// The button is half the screen wide with its left edge at SW/4, which centres it, and
		// SR/10 tall. It is only drawn while a banner is active.
		if (dispachmnt && GUI.Button(new Rect(SW / 2 - SW / 2 / 2, DY, SW / 2, SR / 10), line)) {
			// Pauses game time before opening the platform's achievements screen.
			Time.timeScale = 0;
			Social.ShowAchievementsUI();
		}
	}
	
	public virtual void  Update () {
		if (dispachmnt) {
			// With SR 800, the banner starts at -80, moves down at 50 pixels per second until it
			// passes 81, then returns until it is below -81. That is about 3.2 seconds each way,
			// after which the banner is switched off.
			DY += 50 * way * Time.deltaTime;
			if (DY > 1 + SR / 10) {
				way = -1;
			}
			if (DY < -1 - SR / 10) {
				way = 0;
				dispachmnt = false;
			}
		}
	}

	/// <summary>
	/// Does nothing unless a user is signed in, then logs progress through the main camera and asks
	/// LevelManager.social to load achievements.
	/// </summary>
	public virtual void CheckAchievements(){
		if (Social.localUser.authenticated) {
			GameObject.FindWithTag("MainCamera").SendMessage("UpdateLog", " / Checking Achievements...");
			LevelManager.social.SendMessage("LoadAchievements");
		}
	}

	public virtual void complete(string achievement) {
		// The preference is written under the short name before it is rewritten below, which
		// matches the keys that Start checks.
		PlayerPrefs.SetInt(achievement, 100);
		if (achievement == "fullbar") {
			fullbar = true;
			display("Achievement Complete!\nFill The Bar");
			achievement = "ACHIEVEMENT_ID_FULLBAR";
		}
		// Each matching branch replaces achievement with its ID string, so none of the later
		// comparisons can match again. A name that matches no branch sets no flag, shows nothing
		// and is reported unchanged.
		if (achievement == "hat1") {
			Hat1 = true;
			display("Achievement Complete!\nCollect the Cowboy Hat");
			achievement = "ACHIEVEMENT_ID_HAT1";
		}
		if (achievement == "hat2") {
			Hat2 = true;
			display("Achievement Complete!\nCollect the Felt Hat");
			achievement = "ACHIEVEMENT_ID_HAT2";
		}
		if (achievement == "hat3") {
			Hat3 = true;
			display("Achievement Complete!\nCollect the Helmet");
			achievement = "ACHIEVEMENT_ID_HAT3";
		}
		if (achievement == "hat4") {
			Hat4 = true;
			display("Achievement Complete!\nCollect the Horns");
			achievement = "ACHIEVEMENT_ID_HAT4";
		}
		if (achievement == "hat5") {
			Hat5 = true;
			display("Achievement Complete!\nCollect the Pilot Hat");
			achievement = "ACHIEVEMENT_ID_HAT5";
		}
		if (achievement == "hat6") {
			Hat6 = true;
			display("Achievement Complete!\nCollect the Sombrero");
			achievement = "ACHIEVEMENT_ID_HAT6";
		}
		if (achievement == "hat7") {
			Hat7 = true;
			display("Achievement Complete!\nCollect the Straw Hat");
			achievement = "ACHIEVEMENT_ID_HAT7";
		}
		if (achievement == "hat8") {
			Hat8 = true;
			display("Achievement Complete!\nCollect the Sunglasses");
			achievement = "ACHIEVEMENT_ID_HAT8";
		}
		if (achievement == "hat9") {
			Hat9 = true;
			display("Achievement Complete!\nCollect the Top Hat");
			achievement = "ACHIEVEMENT_ID_HAT9";
		}
		if (achievement == "hat10") {
			Hat10 = true;
			display("Achievement Complete!\nCollect Space Helmet");
			achievement = "ACHIEVEMENT_ID_HAT10";
		}
		if (achievement == "allhats") {
			AllHats = true;
			display("Achievement Complete!\nCollect All the Hats");
			achievement = "ACHIEVEMENT_ID_ALLHATS";
		}
		if (achievement == "onemin") {
			onemin = true;
			display("Achievement Complete!\nPlay for One Minute");
			achievement = "ACHIEVEMENT_ID_ONEMIN";
		}
		if (achievement == "twomin") {
			twomin = true;
			display("Achievement Complete!\nPlay for Two Minutes");
			achievement = "ACHIEVEMENT_ID_TWOMIN";
		}
		if (achievement == "threemin") {
			threemin = true;
			display("Achievement Complete!\nPlay for Three Minutes");
			achievement = "ACHIEVEMENT_ID_THREEMIN";
		}
		if (achievement == "fourmin") {
			fourmin = true;
			display("Achievement Complete!\nPlay for Four Minutes");
			achievement = "ACHIEVEMENT_ID_FOURMIN";
		}
		if (achievement == "fivemin") {
			fivemin = true;
			display("Achievement Complete!\nPlay for Five Minutes");
			achievement = "ACHIEVEMENT_ID_FIVEMIN";
		}
		// The flag and the saved key are set whether or not the user is signed in; only the report
		// to the social service needs a signed-in user.
		if (Social.localUser.authenticated) {
			LevelManager.social.SendMessage("ReportAchievement", achievement);
		}
	}
	
	public virtual void display(string disline) {
		// The banner appears only for users who are not signed in. The balloons and the sound
		// below play in both cases.
		if (!Social.localUser.authenticated) {
			way = 1;
			dispachmnt = true;
			this.line = disline;
			// Placing the banner exactly one banner height above the screen lets the slide in
			// Update begin from just out of view.
			this.DY = 0 - SR / 10;
		}
		for (var i = 0; i < 20; i++) {
			// The integer overload of Random.Range excludes the upper bound, so the 20 balloons
			// spawn at whole x values from -10 to 9, at a height of 7.
			Instantiate(balloon, new Vector3(UnityEngine.Random.Range(-10, 10), 7, 0), Quaternion.identity);
		}
		audio.PlayOneShot(yay);
	}
}
