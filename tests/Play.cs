using System.IO;
using System.Text.RegularExpressions;
using Xunit;

// one test for each thing a player can do, each through the built Player
public class Play {
	[Fact]
	public void MenuOnFirstStart () {
		// An empty prefs string leaves no tutorial entry, so the game starts as on a first launch.
		using (Game game = new Game("")) {
			string menu = game.Do("wait 3\nshow");
			foreach (string shown in new[] { "First Load Complete", "TapForTap: initialize", "label title", "button Start", "button More Games", "button Rate This App", "button googleplay", "button musicOn", "button Remove Ads", "button Restore" }) Assert.Contains(shown, menu);
			// No customer stick is listed, so the menu shows before any match runs.
			Assert.DoesNotContain("Stick", menu);
		}
	}

	[Fact]
	public void StartAMatch () {
		using (Game game = new Game()) {
			string match = game.Do("press Start\nwait 1\nshow");
			Assert.Contains("Skillz: match begins", match);
			Assert.Contains("text Score: 0", match);
			// Here googleplay is pressed from the pause screen, after pauseT.
			Assert.Contains("Google Play: signed in", game.Do("press pauseT\npress googleplay"));
		}
	}

	[Fact]
	public void Customers () {
		using (Game game = new Game()) {
			string bar = game.Do("press Start\nwait 4\nshow");
			// Four seconds in, one customer sits at x -4.2; its emoticon and sombrero are placed
			// above the stick at the same x.
			Assert.Matches(@"Stick \(-4.2, -1, 0\)", bar);
			Assert.Matches(@"emoticon \(-4.2, 1.5, 0\) (green|brown|blue)drink", bar);
			Assert.Contains("sombrero (-4.2, 0.9, 0)", bar);
		}
	}

	[Fact]
	public void Serve () {
		using (Game game = new Game()) {
			game.Do("press Start\nwait 4");
			// Serve reads the wanted colour from the screen, so this passes whichever drink the
			// customer asks for.
			Assert.Contains("sound: open", game.Serve());
			// One served drink is worth 100 points once the five-second wait has let the score
			// update.
			Assert.Contains("text Score: 100", game.Do("wait 5\nshow"));
		}
	}

	[Fact]
	public void Strikes () {
		using (Game game = new Game()) {
			// The glass is slid at once, before any customer is seated, so it breaks without a
			// buzz.
			string fall = game.Do("press Start\nswipe 100 250 700 250\nwait 1.5");
			Assert.Contains("sound: breakglass", fall);
			Assert.DoesNotContain("buzz", fall);
			Assert.Contains("label strike [0 0", game.Do("wait 1\nshow"));
			// A 30-pixel swipe must not produce a buzz either.
			Assert.DoesNotContain("buzz", game.Do("swipe 300 250 330 250\nwait 3"));
			Assert.Contains("GAME OVER", game.Do("wait 30\nshow"));
		}
	}

	[Fact]
	public void GameOver () {
		using (Game game = new Game()) {
			string over = game.Do("press Start\nwait 45\nshow");
			foreach (string shown in new[] { "label GAME OVER", "label Score: 0", " Interstit: 1", "AdMob: interstitial shown" }) Assert.Contains(shown, over);
			string next = game.Do("press Next\nshow");
			Assert.Contains("Skillz: score 0", next);
			Assert.Contains("Skillz: match begins", game.Do("press Start"));
		}
	}

	[Fact]
	public void Pause () {
		using (Game game = new Game()) {
			string paused = game.Do("press Start\nwait 1\npress pauseT\nshow");
			Assert.Contains("button Resume", paused);
			Assert.DoesNotContain("text Score", paused);
			Assert.Contains("button pauseT", game.Do("press Resume\nshow"));
			// The i key hides the match text without bringing up the Resume button, and pressing
			// it again brings the text back.
			string frozen = game.Do("key i\nshow");
			Assert.DoesNotContain("text Score", frozen);
			Assert.DoesNotContain("Resume", frozen);
			Assert.Contains("text Score", game.Do("key i\nshow"));
		}
	}

	[Fact]
	public void Music () {
		using (Game game = new Game()) {
			// The menu plays one of the saloon tracks, and turning music off then on again starts
			// one once more.
			Assert.Matches("sound: saloon[23]", game.Do("show"));
			Assert.Contains("button musicOff", game.Do("press musicOn\nshow"));
			Assert.Matches("sound: saloon[23]", game.Do("press musicOff"));
		}
	}

	[Fact]
	public void Tutorial () {
		using (Game game = new Game("")) {
			// The tutorial text is not shown at 0.5 seconds but is shown by 1.1 seconds.
			Assert.DoesNotContain("text Tap the colored bottle", game.Do("press Start\nwait 0.5\nshow"));
			Assert.Contains("text Tap the colored bottle", game.Do("wait 0.6\nshow"));
			// While the tutorial waits, a tap leaves the game frozen, with no score shown, until
			// the green bottle is pressed.
			string frozen = game.Do("wait 3\ntap 400 300\nshow");
			Assert.Contains("greendrink", frozen);
			Assert.DoesNotContain("text Score", frozen);
			Assert.Contains("text Now swipe", game.Do("press botGrn\nshow"));
			string goes = game.Do("tap 400 300\nshow");
			Assert.Contains("text Score: 0", goes);
			Assert.DoesNotContain("text Now swipe", goes);
			// Reopening the same folder keeps the saved tutorial flag, so the hint does not come
			// back.
			using (Game again = new Game(null, game.folder)) Assert.DoesNotContain("Tap the colored", again.Do("press Start\nwait 2\nshow"));
		}
	}

	[Fact]
	public void Achievements () {
		// Each space key adds a customer, as the customer-cap rule test shows, so seven presses
		// fill the bar.
		string fullBar = "press Start\n" + string.Concat(System.Linq.Enumerable.Repeat("key space\n", 7)) + "wait 5\nshow";
		using (Game game = new Game()) {
			string won = game.Do(fullBar);
			Assert.Contains("button Achievement Complete! Fill The Bar", won);
			Assert.Contains("Stick (4.2, -1, 0)", won);
			Assert.Contains("sound: yay", won);
			// Filling the bar releases exactly 20 balloons, and all of them are gone two seconds
			// later.
			Assert.Equal(20, Regex.Matches(won, "balloon ").Count);
			Assert.DoesNotContain("balloon ", game.Do("wait 2\nshow"));
			Assert.Contains("achievements UI", game.Do("press Achievement"));
			// The achievement is saved in the folder, so earning it again on a restart shows no
			// banner.
			using (Game again = new Game(null, game.folder)) Assert.DoesNotContain("Fill The Bar", again.Do(fullBar));
		}
	}

	[Fact]
	public void RemoveAdsAndRestoreUnpaid () {
		using (Game game = new Game()) {
			string asked = game.Do("press Remove Ads\npress Restore\nshow");
			Assert.Contains("IABAndroid: purchase toremoveads: unpaid", asked);
			Assert.Contains("IABAndroid: restore: unpaid", asked);
			// Neither purchase nor restore is paid, so the Remove Ads button stays.
			Assert.Contains("button Remove Ads", asked);
		}
	}

	[Fact]
	public void SignIn () {
		using (Game game = new Game()) {
			string signed = game.Do("press googleplay");
			Assert.Contains("Google Play: signed in", signed);
			Assert.Contains("Google Play: achievements loaded", signed);
			// Once signed in, a second press of googleplay opens the achievements UI instead of
			// signing in again.
			Assert.Contains("achievements UI", game.Do("press googleplay"));
			Assert.Contains("Google Play: scores loaded", game.Do("press Start"));
		}
		// Sending away to a fresh game also signs in.
		using (Game game = new Game()) Assert.Contains("Google Play: signed in", game.Do("away"));
	}

	[Fact]
	public void DebugLog () {
		using (Game game = new Game()) {
			// After sign-in, taps2 10 brings up a text field.
			Assert.Contains("field ", game.Do("press googleplay\ntaps2 10\nshow"));
			Assert.Contains("label Created by Alex Sample:   / Checking Achievements...", game.Do("type passout\npress OK\nshow"));
			Assert.DoesNotContain("Created by", game.Do("press Close\nshow"));
		}
		// Without sign-in the same taps show no field.
		using (Game game = new Game()) Assert.DoesNotContain("field ", game.Do("taps2 10\ntype pass\npress OK\nshow"));
	}

	[Fact]
	public void RateAndMoreGames () {
		using (Game game = new Game()) {
			Assert.Contains("open market://details?id=com.Dallebex.Passout", game.Do("press Rate This App"));
			Assert.Contains("TapForTap: app wall shown", game.Do("press More Games"));
		}
	}

	[Fact]
	public void Quit () {
		// Closing the Player's input makes it exit, and on the way out it aborts the Skillz game.
		using (Game game = new Game()) Assert.Contains("Skillz: game aborted", game.Quit());
	}
}
