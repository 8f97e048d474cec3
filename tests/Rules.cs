/*
 * Timing, scoring and saving rules are checked through the Game driver, mostly by waiting set
 * times and counting printed items. The last test runs Player.Run inside the test process instead,
 * because IABAndroid.paid is a static list that only that process can fill.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// the rules that play rests on
public class Rules {
	[Fact]
	public void ABottleGoesOnlyToWhoWantsItsColour () {
		using (Game game = new Game()) {
			string wish = Regex.Match(game.Do("press Start\nwait 4\nshow"), "(green|brown|blue)drink").Groups[1].Value;
			// Whichever bottle is not the wanted one is pressed, and the glass breaks without an
			// open sound.
			string missed = game.Do("press bot" + (wish == "green" ? "Brn" : "Grn") + "\nswipe 100 250 700 250\nwait 2\nshow");
			Assert.Contains("sound: breakglass", missed);
			Assert.DoesNotContain("sound: open", missed);
			game.Serve();
			Assert.Contains("text Score: 100", game.Do("wait 5\nshow"));
		}
	}

	[Fact]
	public void CustomersComeEveryTenSecondsUpToEight () {
		using (Game game = new Game()) {
			// At 9.5 seconds one customer is seated, and by 10.5 seconds there are two; eight
			// spaces then bring the count to eight.
			Assert.Single(Regex.Matches(game.Do("press Start\nwait 9.5\nshow"), "Stick "));
			Assert.Equal(2, Regex.Matches(game.Do("wait 1\nshow"), "Stick ").Count);
			Assert.Equal(8, Regex.Matches(game.Do(string.Concat(Enumerable.Repeat("key space\n", 8)) + "show"), "Stick ").Count);
		}
	}

	[Fact]
	public void AWaitingCustomerReddensThenLeavesWithAStrike () {
		using (Game game = new Game()) {
			// The value printed after the waiting customer's position must already be a fraction
			// from 0.1 up.
			Assert.Matches(@"Stick \(-4.2, -1, 0\)  \(0\.[1-9]", game.Do("press Start\nwait 10\nshow"));
			string left = game.Do("wait 5\nshow");
			foreach (string shown in new[] { "sound: buzz", "sound: door", "label strike [0 0", "label nostrike [53 0" }) Assert.Contains(shown, left);
			// The first customer has left, leaving only the one who came at ten seconds.
			Assert.Single(Regex.Matches(left, "Stick "));
		}
	}

	[Fact]
	public void ServedCustomersDrinkEachColourLoseTheirHatsAndPassOut () {
		using (Game game = new Game()) {
			string served = game.Do("press Start\nwait 3");
			// Seventy rounds of serving show every drink colour and the helmet achievement, and no
			// glass breaks along the way.
			for (int i = 0; i < 70; i++) served += game.Serve() + game.Do("show");
			foreach (string shown in new[] { "greendrink", "browndrink", "bluedrink", "Achievement Complete! Collect Space Helmet" }) Assert.Contains(shown, served);
			Assert.DoesNotContain("breakglass", served);
			Assert.Contains("sound: slam", game.Do("wait 10"));
		}
	}

	[Fact]
	public void BestScoreIsKeptOnlyWhenBeaten () {
		foreach (int best in new[] { 50, 500 }) {
			using (Game game = new Game("tutorial\t1\nBestScoreTapped\t" + best + "\n")) {
				game.Do("press Start\nwait 4");
				game.Serve();
				Assert.Contains("GAME OVER", game.Do("wait 45\nshow"));
				// With a best score of 50 the 100 just scored is saved; with 500 the old best
				// stays, which is what Math.Max(best, 100) expects.
				Assert.Contains("BestScoreTapped\t" + Math.Max(best, 100), game.Prefs());
			}
		}
	}

	// only a test's own call marks a product paid, so this one plays in the test's process
	[Fact]
	public void PaidRemoveAdsMakesTheGameProForGood () {
		string folder = Directory.CreateTempSubdirectory().FullName;
		// The Player runs in this process, so its working folder and console output are redirected
		// here.
		Directory.SetCurrentDirectory(folder);
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		IABAndroid.paid.Add("toremoveads");
		Player.Run(new StringReader("press Remove Ads\nshow\n"));
		Console.SetOut(console);
		string[] paid = output.ToString().Split("IABAndroid: purchase toremoveads: paid");
		// Splitting on the paid line gives two parts only when that line was printed exactly once.
		Assert.Equal(2, paid.Length);
		Assert.DoesNotContain("Remove Ads", paid[1]);
		using (Game again = new Game(null, folder)) {
			string menu = again.Do("show");
			Assert.DoesNotContain("Remove Ads", menu);
			Assert.DoesNotContain("Restore", menu);
			// A restart in the same folder shows neither purchase button and no interstitial after
			// a full match.
			Assert.DoesNotContain("Interstit", again.Do("press Start\nwait 45\nshow"));
		}
	}
}
