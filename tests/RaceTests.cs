/*
 * Checks racing through the Game helper. Start logs in as Alice and presses Race with Random
 * seeded to 1, so bot names and other draws repeat from run to run. Practice also goes offline,
 * forces shields from bonus boxes and waits through the start countdown. Tests advance simulated
 * time with wait or Player.Wait and read the screen with regexes. Through dynamic access to
 * statics such as CarsManager.carMaster and CarsManager.cars, they also check positions, angles,
 * laps, ranks and the saved prefs file.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class RaceTests
{
	static Game Start(bool offline = false, string prefs = null)
	{
		// A null prefs path makes Game create a new temp file; with --offline, pressing Race opens
		// the practice popup instead of a room.
		var g = offline ? new Game("--offline", "--prefs", prefs) : new Game("--prefs", prefs);
		// Seeds Random before the Race click, so every random draw made after it follows the same
		// sequence in each run.
		g.Call("UnityEngine.Random", "InitState", 1);
		g.Run("click Button_Login", "type Input_Name Alice", "click Button_NameOK", "click Button_Race");
		return g;
	}

	static Game Practice(string prefs = null)
	{
		var g = Start(true, prefs);
		// No weapons: every bonus box gives a shield, so a race's outcome rests on the driving.
		g.SetStatic("ParseManager", "BonusSelectionWeight", new[] { 0, 0, 0, 0, 1, 0 });
		// The extra half second past the countdown puts the race in the Playing state, as the
		// offline test shows Countingdown at 0.1 seconds and Playing three seconds later.
		g.Run("click Button_PracticeYes", "wait 3.5");
		return g;
	}

	/// <summary>
	/// Takes the last match, so a screen holding several values after the same text yields the
	/// newest. For example, "Race starts in 12.5" with before "Race starts in " gives 12.5; a minus
	/// sign is allowed.
	/// </summary>
	static float Num(string screen, string before) => float.Parse(Regex.Matches(screen, Regex.Escape(before) + @"(-?[\d.]+)").Last().Groups[1].Value);

	static dynamic Me(Game g) => g.Static("CarsManager", "carMaster");

	/// <summary>
	/// Maps eulerAngles.z from 0..360 onto -180..180. For example, 350 gives (530 % 360) - 180 =
	/// -10, so turning right reads as negative.
	/// </summary>
	static float Angle(Game g) => (Me(g).transform.eulerAngles.z + 180) % 360 - 180;

	// Steers the player's car toward its next checkpoint, as a player would, until the screen shows the text.
	static string SteerUntil(Game g, string text)
	{
		string s = "";
		for (int i = 0; i < 600 && !s.Contains(text); i++)
		{
			dynamic me = Me(g), p = me.transform.position, t = g.Call("CheckPointManager", "GetCheckpoint", me.lastCheckpoint + 1).position;
			// Gives the turn needed in degrees: the bearing to the checkpoint minus 90, since
			// heading 0 faces up, minus the car's heading. Adding 900 keeps the remainder positive
			// before it is shifted into -180..180. For example, a target straight up with heading
			// 0 gives 900 % 360 - 180 = 0. A target to the left, at a bearing of 180, gives 990 %
			// 360 - 180 = 90, which steers left.
			double d = (Math.Atan2(t.y - p.y, t.x - p.x) * 180 / Math.PI - 90 - me.transform.eulerAngles.z + 900) % 360 - 180;
			// Within ±8 degrees neither touch is held, so the car drives straight instead of
			// twitching.
			g.SetStatic("CarPlayer", "leftTouch", d > 8);
			g.SetStatic("CarPlayer", "rightTouch", d < -8);
			g.Player.Wait(0.1f);
			if (i % 5 == 4) s = g.Run("show");
		}
		return s;
	}

	/// <summary>
	/// Collects the name of every car line that ends in the given kind, "ai" for computer cars or
	/// "me" for the player.
	/// </summary>
	static string[] Cars(string screen, string kind) => Regex.Matches(screen, @"car (\w+) .* " + kind).Select(m => m.Groups[1].Value).ToArray();

	[Fact]
	public void OnlineRaceCreatesARoomFillsItWithNamedBotsAndStartsAfterTheCountdown()
	{
		using var g = Start();
		string s = g.Run("wait 1", "show");
		Assert.Contains("[photon] created room", g.Output);
		// The player's own car is listed first in rank, on lap 1 of 3, at grid spot (33, -3).
		Assert.Contains("car Alice lap 1/3 rank 1. pos (33.0, -3.0) me", s);
		Assert.Contains("label WaitSlot_0_Name: Alice", s);
		float left = Num(s, "Race starts in ");
		s = g.Run("wait 18.5", "show");
		// After 18.5 seconds of waiting, the shown countdown must have fallen by more than 17.
		Assert.True(Num(s, "Race starts in ") < left - 17);
		// Each of the three bots must have a letters-only name taken from BotNames.txt and sit in
		// its own waiting slot, one through three.
		string[] names = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "BotNames.txt")), bots = Cars(s, "ai");
		Assert.Equal(3, bots.Length);
		for (int i = 0; i < 3; i++)
		{
			Assert.Matches("^[A-Za-z]+$", bots[i]);
			Assert.Contains(bots[i], names);
			Assert.Contains($"label WaitSlot_{i + 1}_Name: {bots[i]}", s);
		}
		s = g.Run("wait 1", "show");
		Assert.Contains("state Countingdown", s);
		Assert.Contains("lights red", s);
		Assert.Contains("lights red orange green", g.Run("wait 2", "show"));
		Assert.Contains("state Playing", s = g.Run("wait 1", "show"));
		Assert.Matches(@"countdown3[\s\S]*countdown2[\s\S]*countdown1[\s\S]*countdown0", g.Output);
		Assert.Contains("panel InGameGUI", s);
	}

	[Fact]
	public void OfflinePracticeStartsAtOnceWithComputerCarsOrGoesBackToCarSelect()
	{
		using var g = Start(true);
		Assert.Contains("panel practicePopup", g.Run("show"));
		string s = g.Run("click Button_PracticeNo", "show");
		Assert.Contains("panel menu_2_SelectCar", s);
		Assert.DoesNotContain("panel practicePopup", s);
		s = g.Run("click Button_Race", "click Button_PracticeYes", "wait 0.1", "show");
		Assert.Contains("state Countingdown", s);
		Assert.Equal(3, Cars(s, "ai").Length);
		// The three computer cars fill the other grid spots beside and behind the player's (33,
		// -3).
		foreach (string grid in new[] { "(27.0, -3.0) ai", "(33.0, -8.0) ai", "(27.0, -8.0) ai" })
			Assert.Contains(grid, s);
		Assert.Contains("state Playing", g.Run("wait 3", "show"));
	}

	[Fact]
	public void TouchArrowsSteerTheCarWhichThrustsSkidsAndIsFollowedByCameraAndSound()
	{
		using var g = Practice();
		string s = g.Run("wait 1", "show");
		// With no input, after one second the car has moved up, and the motor pitch is above 1
		// while skid and particles stay at 0.
		Assert.True(Me(g).transform.position.y > 0);
		Assert.True(Num(s, "motor pitch ") > 1);
		Assert.Equal(0, Num(s, "skid volume "));
		Assert.Equal(0, Num(s, "particles "));
		s = g.Run("press Arrow_Left", "wait 0.5", "show");
		float left = Angle(g);
		// Holding left for half a second must turn the car more than 30 degrees counter-clockwise,
		// start skid sound and particles, and leave marks under Skid/SkidLeft.
		Assert.True(left > 30);
		Assert.True(Num(s, "skid volume ") > 0);
		Assert.True(Num(s, "particles ") > 0);
		Assert.True(Me(g).transform.Find("Skid").Find("SkidLeft").childCount > 0);
		g.Run("release Arrow_Left", "press Arrow_Right", "wait 0.5");
		Assert.True(Angle(g) < left - 30);
		dynamic cam = g.Static("UnityEngine.Camera", "main").transform.position, car = Me(g).transform.position;
		// The camera must sit exactly over the car in x and y.
		Assert.Equal((float)car.x, (float)cam.x);
		Assert.Equal((float)car.y, (float)cam.y);
	}

	[Fact]
	public void ComputerCarsDriveThroughTheCheckpointsAndCompleteLaps()
	{
		using var g = Practice();
		g.Run("wait 28");
		// Selects the computer cars from CarsManager.cars by their carAI flag; after 28 seconds,
		// each must report playerLap exactly 1.
		var ai = ((System.Collections.IEnumerable)g.Static("CarsManager", "cars")).Cast<dynamic>().Where(c => (bool)c.carAI).ToList();
		Assert.NotEmpty(ai);
		foreach (dynamic car in ai) Assert.Equal(1, (int)car.playerLap);
	}

	[Fact]
	public void LapsRanksAndAWonRaceFinishedByLapsPayingPointsAndCountingOneWin()
	{
		using var g = Practice();
		// Set after Practice has started, so this race counts two laps and the label reads "1/2".
		g.SetStatic("ParseManager", "Race_LapMax", 2);
		Assert.Contains("label Label_Lap: 1/2", SteerUntil(g, "Label_Lap"));
		Assert.Contains("label Label_Lap: 2/2", SteerUntil(g, "Label_Lap: 2/2"));
		// Sorts the cars by rank text such as "1." and "2.". The ranks must then read "1.2.3." and
		// so on with no gap or repeat, and playerRacePos must not rise from one rank to the next.
		var ranked = ((System.Collections.IEnumerable)g.Static("CarsManager", "cars")).Cast<dynamic>().OrderBy(c => (string)c.rankUser.rankLabel.text).ToList();
		Assert.Equal(string.Concat(ranked.Select((c, i) => i + 1 + ".")), string.Concat(ranked.Select(c => (string)c.rankUser.rankLabel.text)));
		for (int i = 1; i < ranked.Count; i++) Assert.True(ranked[i - 1].playerRacePos >= ranked[i].playerRacePos);
		string s = SteerUntil(g, " me finished");
		Assert.Contains("state Finished", s);
		Assert.Contains("finish 1. Alice", s);
		// A win pays ten points per other car; with four cars, for example, 3 * 10 = 30.
		int points = (ranked.Count - 1) * 10;
		Assert.Contains("label LabelMatchCoin: " + points, s);
		g.Run("wait 2");
		// The file is read only after two more seconds have passed; it must hold the points total,
		// the coin total and one win, each line ending in a newline.
		foreach (string saved in new[] { "TotalPoint\t" + points, "CoinTotal\t" + points, "WinCount\t1" })
			Assert.Contains(saved + "\n", File.ReadAllText(g.Prefs));
		var posts = Regex.Matches(g.Run("click Prize_FBShare", "click Prize_Tweet"), @"\[share\] .* cars in ([\d.]+) seconds");
		Assert.Equal(2, posts.Count);
		// Both share posts must quote Alice's finish time, equal to two decimal places.
		foreach (Match post in posts) Assert.Equal(Num(s, "finish 1. Alice "), float.Parse(post.Groups[1].Value), 2);
	}

	[Fact]
	public void FinishCountdownEndsTheRaceOnAFinishScreenWithRankingsPrizesAndTheGameOverAd()
	{
		using var g = Practice();
		g.SetStatic("ParseManager", "Race_LapMax", 1);
		string s = g.Run("wait 22", "show");
		Assert.Contains("state Playing", s);
		// The finish countdown label must drop by exactly 2 over a two-second wait.
		Assert.Equal(Num(s, "Label_FinishCountdown: ") - 2, Num(g.Run("wait 2", "show"), "Label_FinishCountdown: "));
		s = g.Run("wait 10", "show");
		Assert.Contains("panel FinishScreen", s);
		Assert.Matches(@"finish 1\. \w+ [\d.]+\nfinish 2\. \w+ [\d.]+\nfinish 3\. \w+ [\d.]+\n", s);
		// Alice is never steered here, so she must not finish; the lose sound plays, she earns no
		// match coins, and the game-over interstitial ad is shown.
		Assert.DoesNotMatch(@"finish \d\. Alice", s);
		Assert.Contains("[sound] finishLose", g.Output);
		Assert.Contains("label LabelMatchCoin: 0", s);
		Assert.Contains("[ad] interstitial ADMOB_GAME_OVER_INTERSTITIAL_AD_UNIT_ID shown", g.Output);
		s = g.Run("click Prize_FBShare", "click Prize_FBShare", "click Prize_VideoAd", "show");
		Assert.Contains("[share] facebook", s);
		Assert.Contains("[ad] rewarded", s);
		// After the share clicks, the Facebook share prize is drawn at 0.5, and the prefs file
		// holds CoinTotal 20 with no WinCount line.
		Assert.Contains("sprite Prize_FBShare: Prize_FBShare 0.5", s);
		string prefs = File.ReadAllText(g.Prefs);
		Assert.Contains("CoinTotal\t20\n", prefs);
		Assert.DoesNotContain("WinCount", prefs);
		Assert.Contains("panel menu_2_SelectCar", g.Run("click Button_Restart", "wait 1", "show"));
	}

	[Fact]
	public void TutorialHidesTwentySecondsIntoTheFirstRaceAndNeverShowsAgain()
	{
		string prefs;
		using (var g = Practice())
		{
			// At 19 seconds into the first race the tutorial is up; by 23 seconds it is gone. A
			// second race with the same prefs file starts without it.
			Assert.Contains("panel Tutorial", g.Run("wait 19", "show"));
			Assert.DoesNotContain("panel Tutorial", g.Run("wait 4", "show"));
			prefs = g.Prefs;
		}
		using var again = Practice(prefs);
		string s = again.Run("show");
		Assert.Contains("state Playing", s);
		Assert.DoesNotContain("panel Tutorial", s);
	}

	[Fact]
	public void PauseResumesReturnsToMenuRestartsAndTheWaitingRoomCanBeLeft()
	{
		using (var online = Start())
		{
			// Leaving the waiting room must print that the Photon room was left and go back to car
			// select.
			string w = online.Run("wait 1", "click Button_WaitReturn", "show");
			Assert.Contains("[photon] left room", online.Output);
			Assert.Contains("panel menu_2_SelectCar", w);
			Assert.DoesNotContain("panel menu_3_WaitStart", w);
		}
		using var g = Practice();
		Assert.Contains("panel PausePopup", g.Run("click Button_Pause", "show"));
		Assert.DoesNotContain("panel PausePopup", g.Run("click Button_Resume", "show"));
		// Restarting from pause must return to car select with Alice's car gone.
		string s = g.Run("click Button_Pause", "click Button_PauseRestart", "wait 1", "show");
		Assert.Contains("panel menu_2_SelectCar", s);
		Assert.DoesNotContain("car Alice", s);
		// Picks the first garage car and races again. Returning to the menu from pause must then
		// reset the race state to NotStarted on the login panel.
		s = g.Run("click GarageCar_00", "click Button_Race", "click Button_PracticeYes", "wait 3.5", "click Button_Pause", "click Button_PauseReturnMenu", "wait 1", "show");
		Assert.Contains("state NotStarted", s);
		Assert.Contains("panel menu_0_Login", s);
	}
}
