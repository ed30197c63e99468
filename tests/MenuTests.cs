/*
 * Checks the menu flow through the Game helper. Each test starts one or more fresh games and sends
 * text commands such as click, type, wait and show. It then matches the printed screen, the whole
 * console output, static members read by reflection, or the prefs file. Restart tests pass one
 * temp prefs file to two games in turn, disposing the first before the second starts, so the
 * second reads only what the first saved.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class MenuTests
{
	[Fact]
	public void StartGoesFromTheSplashToTheLoginMenuWithAnimatedTitlesAndMenuMusic()
	{
		using var game = new Game();
		Assert.Contains("splash Splash", game.Output);
		Assert.Contains("[sound] menuMusic", game.Output);
		string screen = game.Run("show");
		Assert.Contains("panel menu_0_Login", screen);
		Assert.Contains("sprite Title_1: Title1", screen);
	}

	/// <summary>
	/// Turns a space-separated list of keys into click commands, so "Up B" becomes "click
	/// Konami_Up", "click Konami_B".
	/// </summary>
	static string[] Konami(string keys) => keys.Split(' ').Select(k => "click Konami_" + k).ToArray();

	/// <summary>
	/// Uses a new game for each sequence, so no partly entered code carries over from an earlier
	/// attempt; the result is the static KonamiCodeActive, called through reflection.
	/// </summary>
	static bool Unlocks(string keys)
	{
		using var game = new Game();
		game.Run("click Button_Info");
		game.Run(Konami(keys));
		return game.Call("KonamiCodeManager", "KonamiCodeActive");
	}

	/// <summary>
	/// Runs the given commands first, then walks to car select and shows the screen twice; both the
	/// Turkish title sprite and the YARIŞ race label must appear.
	/// </summary>
	static void AssertTurkish(Game game, params string[] first)
	{
		string s = game.Run(first.Concat(new[] { "show", "click Button_Login", "click Button_NameOK", "show" }).ToArray());
		Assert.Contains("sprite Title_1: TitleVur", s);
		Assert.Contains("label Button_Race: YARIŞ", s);
	}

	[Fact]
	public void MenusSwitchPanelsForwardAndBack()
	{
		using var game = new Game();
		string[] taps = { "Login", "NameOK", "BackToName", "BackToLogin", "Language", "LangBack", "Info", "InfoBack" };
		// Joins each tap's visible panels with "+", so two panels showing at once, such as
		// "1_EnterName+2_SelectCar", break the equality; each tap must leave exactly the one
		// expected panel.
		Assert.Equal("1_EnterName 2_SelectCar 1_EnterName 0_Login 8_LangSelection 0_Login 9_Info 0_Login", string.Join(" ", taps.Select(t =>
			string.Join("+", Regex.Matches(game.Run("click Button_" + t, "show"), @"panel menu_(\w+)").Select(m => m.Groups[1].Value)))));
	}

	[Fact]
	public void TypedNameIsCutToTenRacesAndComesBackOnTheNextStart()
	{
		string prefs = Path.GetTempFileName();
		using (var game = new Game("--prefs", prefs))
			Assert.Contains("car Schumacher lap", game.Run("click Button_Login", "type Input_Name Schumacher1990", "click Button_NameOK", "click Button_Race", "wait 0.1", "show"));
		using (var game = new Game("--prefs", prefs))
			Assert.Contains("label Input_Name: Schumacher\n", game.Run("click Button_Login", "show"));
	}

	[Fact]
	public void MusicAndSfxMuteStayMutedAfterARestart()
	{
		string prefs = Path.GetTempFileName();
		using (var game = new Game("--prefs", prefs))
		{
			string s = game.Run("click Button_MusicMute", "show");
			Assert.Contains("menuMusic muted motor", s);
			Assert.Contains("Button_MusicMute 0.3", s);
			Assert.Contains("sfx muted", game.Run("click Button_SFXMute", "show"));
		}
		using (var game = new Game("--prefs", prefs))
		{
			Assert.Matches("sound music menuMusic muted .* sfx muted", game.Run("click Button_Language", "show"));
			// Output covers the whole second run from start-up, so no [sound] line may have been
			// printed at any point; the saved mute has to hold before the menu music would start.
			Assert.DoesNotContain("[sound]", game.Output);
		}
	}

	[Fact]
	public void LanguageButtonSwitchesTitlesAndTextsIsSavedAndDeviceLanguageIsTheDefault()
	{
		string prefs = Path.GetTempFileName();
		using (var game = new Game("--prefs", prefs))
			AssertTurkish(game, "click Button_Language", "click Lang_Turkce", "click Button_LangBack");
		using (var game = new Game("--prefs", prefs))
			AssertTurkish(game);
		using (var game = new Game("--language", "Turkish"))
			AssertTurkish(game);
	}

	[Fact]
	public void SecretCodeOnTheInfoScreenTurnsCarZeroIntoTheSpecialCar()
	{
		using var game = new Game();
		game.Run("click Button_Info");
		game.Run(Konami("Up Up Down Down Left Right Left Right B A"));
		Assert.Contains("sprite GarageCar_00_Car: CarF1", game.Run("click Button_InfoBack", "click Button_Login", "click Button_NameOK", "show", "click Button_Race", "wait 0.1"));
		// Also reads the private sRenderer field of the static CarsManager.carMaster, so the
		// sprite swap holds on the car object and not only on screen.
		Assert.Equal("CarF1", (string)Game.Field(game.Static("CarsManager", "carMaster"), "sRenderer").sprite.name);
	}

	[Fact]
	public void LinksAnalyticsMessagePanelAndPingLabel()
	{
		using var game = new Game();
		string s = game.Run("click Button_Info", "click Button_LikeUs", "click Button_FollowUs", "click Button_MoreGames");
		// Each of the three link buttons must print one [url] line using a fb, twitter or market
		// scheme.
		Assert.Equal(3, Regex.Matches(s, @"\[url\] (fb|twitter|market)://").Count);
		game.Call("AnalyticsManager", "SendEvent", "race_start");
		Assert.Contains("[analytics] race_start", game.Output);
		s = game.Run("click Button_InfoBack", "click Button_Login", "click Button_NameOK", "click Button_Shop", "click Shop_InApp1", "show");
		Assert.Contains("panel BatchMessage\n", s);
		Assert.Contains("label BatchMessageLabel: Shop Item Clicked", s);
		Assert.DoesNotContain("panel BatchMessage\n", game.Run("click Button_BatchClose", "show"));
		// After 22 seconds of racing, the ping label must hold a whole number.
		Assert.Matches(@"label PingText: \d+\n", game.Run("click Button_ShopClose", "click Button_Race", "wait 22", "show"));
	}

	[Fact]
	public void MessagePushedByTheBackendShowsInTheMessagePanelUntilClosed()
	{
		// A game started without --message must show no message panel; it is disposed before the
		// game with a message starts.
		using (var quiet = new Game()) Assert.DoesNotContain("panel BatchMessage\n", quiet.Run("show"));
		using var game = new Game("--message", "Double coins this weekend");
		string s = game.Run("show");
		Assert.Contains("panel BatchMessage\n", s);
		Assert.Contains("label BatchMessageLabel: Double coins this weekend\n", s);
		Assert.DoesNotContain("panel BatchMessage\n", game.Run("click Button_BatchClose", "show"));
	}

	[Fact]
	public void DefaultNameGetsANumberAndASavedLongNameIsCutAtStart()
	{
		using (var game = new Game())
			Assert.Matches(@"^Gripati\d{1,2}$", (string)game.Call("CarSelectManager", "GetPlayerName"));
		string prefs = Path.GetTempFileName();
		// Writes the prefs file by hand as key, tab, value, newline; the seventeen-character saved
		// name must show cut to "AlexanderT".
		File.WriteAllText(prefs, "PlayerEnteredName\tAlexanderTheGreat\n");
		using (var game = new Game("--prefs", prefs))
			Assert.Contains("label Input_Name: AlexanderT\n", game.Run("click Button_Login", "show"));
	}

	[Fact]
	public void SecretCodeStartsOverOnAWrongButton()
	{
		// An extra B breaks the code, but the next two sequences must still unlock. This holds
		// only if, after a wrong button, the latest buttons that begin the code still count. After
		// "Up Up Up", the last two Ups stay matched. After "Up Up Down Up", the last Up starts a
		// new match.
		Assert.False(Unlocks("Up Up Down Down Left Right Left Right B B A"));
		Assert.True(Unlocks("Up Up Up Down Down Left Right Left Right B A"));
		Assert.True(Unlocks("Up Up Down Up Up Down Down Left Right Left Right B A"));
	}

	[Fact]
	public void LanguageChoiceIsSavedAndAnnouncedToTheLanguageButtons()
	{
		using var game = new Game();
		string s = game.Run("click Button_Language", "click Lang_Deutsch", "show");
		// The chosen language's button is drawn at 1 and the others at 0.6; the prefs file must
		// then hold LanguageSelection with the value 11.
		Assert.Contains("sprite Lang_English: Lang_English 0.6", s);
		Assert.Contains("sprite Lang_Deutsch: Lang_Deutsch 1", s);
		Assert.Contains("LanguageSelection\t11", File.ReadAllText(game.Prefs));
	}
}
