// Stand-ins for the phone's plug-ins that the scripts call: TapForTap ads, Skillz tournaments,
// IABAndroid billing, and the Google Play games and AdMob plug-in objects. They print what they are asked.
using System.Collections.Generic;
using UnityEngine;

// TapForTap ads
public static class TapForTap {
	public static void initialize (string appId) {
		Debug.Log("TapForTap: initialize " + appId);
	}

	public static void PrepareInterstitial () {
		Debug.Log("TapForTap: interstitial prepared");
	}

	public static void PrepareAppWall () {
		Debug.Log("TapForTap: app wall prepared");
	}

	public static void ShowAppWall () {
		Debug.Log("TapForTap: app wall shown");
	}
}

// Skillz tournaments: a match begins at once, as Skillz's delegate begins it
public static class Skillz {
	public static void StartSkillzActivity () {
		Debug.Log("Skillz: match begins");
		GameObject.FindWithTag("MainCamera").SendMessage("StartNewGame");
	}

	public static void sendScore (int score) {
		Debug.Log("Skillz: score " + score);
	}

	public static void AbortGame () {
		Debug.Log("Skillz: game aborted");
	}
}

// Google Play billing: answers unpaid; only a test's own call puts a product in paid
public static class IABAndroid {
	public static List<string> paid = new List<string>();

	public static void purchaseProduct (string product) {
		Answer("purchase " + product, paid.Contains(product));
	}

	public static void restoreTransactions () {
		Answer("restore", paid.Count > 0);
	}

	static void Answer (string asked, bool isPaid) {
		Debug.Log("IABAndroid: " + asked + (isPaid ? ": paid" : ": unpaid"));
		if (isPaid) GameObject.FindWithTag("MainCamera").SendMessage("newPro");
	}
}

// The Google Play games plug-in object (LevelManager.GooglePlayPlugin)
public class GooglePlayPlugin : MonoBehaviour {
	public virtual void Authenticate () {
		Social.localUser.authenticated = true;
		Debug.Log("Google Play: signed in");
		GameObject.FindWithTag("MainCamera").SendMessage("CheckAchievements");
	}

	public virtual void LoadAchievements () {
		Debug.Log("Google Play: achievements loaded");
	}

	public virtual void ReportAchievement (string id) {
		Debug.Log("Google Play: achievement " + id);
	}

	public virtual void ReportScore (int score) {
		Debug.Log("Google Play: score " + score);
	}

	public virtual void LoadScores () {
		Debug.Log("Google Play: scores loaded");
	}
}

// The AdMob plug-in object (LevelManager.AdMobPlugin)
public class AdMobPlugin : MonoBehaviour {
	public virtual void ShowInterstitial () {
		Debug.Log("AdMob: interstitial shown");
	}
}
