/*
 * Drives the game through the scripted Game harness to check race rules: bonus pickups and their
 * effects, kills and their saved total, drafting, obstacle hits, checkpoint order and the
 * countdowns. Most tests start from Practice and then reach live objects by name or through static
 * fields. Run takes text commands such as click, type, wait and show, and returns the printed
 * output that the assertions search. Reflection and dynamic let tests read or write private state
 * directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;

public class RuleTests
{
	/// <summary>
	/// Seeding the random generator with 1 keeps random draws the same across runs. The clicks go
	/// through login and naming into a practice race, and the short final wait lets the scene
	/// advance before a test acts.
	/// </summary>
	static Game Practice()
	{
		var g = new Game("--offline");
		g.Call("UnityEngine.Random", "InitState", 1);
		g.Run("click Button_Login", "type Input_Name Bob", "click Button_NameOK", "click Button_Race", "click Button_PracticeYes", "wait 0.1");
		return g;
	}

	/// <summary>
	/// First throws when no live object has that name, so a renamed scene object fails the test
	/// here.
	/// </summary>
	static dynamic Obj(Game g, string name) => Objs(g).First(o => o.name == name);
	static dynamic Get(Game g, dynamic o, string type) => o.GetComponent(g.Type(type));
	/// <summary>
	/// Keeps the entries of CarsManager.cars whose carAI is true and returns their CarController
	/// components in list order, so ai[0], ai[1] and ai[2] below are the first three AI cars.
	/// </summary>
	static List<dynamic> Ai(Game g) => ((IEnumerable)g.Static("CarsManager", "cars")).Cast<dynamic>().Where(c => c.carAI).Select(c => Get(g, c, "CarController")).ToList();

	/// <summary>
	/// Walks from the runtime type up through its base types, checking only the fields each type
	/// declares itself, because a private field of a base class is not found through the derived
	/// type. If no type in the chain has the field, t becomes null and the next GetField call
	/// throws NullReferenceException.
	/// </summary>
	static void Set(object o, string field, object v)
	{
		for (var t = o.GetType(); ; t = t.BaseType)
			if (t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is FieldInfo f) { f.SetValue(o, v); return; }
	}

	/// <summary>
	/// Pickups is an enum nested in BonusPickupController, hence the + in the type name, and
	/// Enum.Parse throws for a name the enum lacks.
	/// </summary>
	static object Bonus(Game g, string name) => Enum.Parse(g.Type("BonusPickupController+Pickups"), name);
	/// <summary>
	/// Puts a bonus straight into the singleton's private activePickup, so a test can use any bonus
	/// without driving over a box.
	/// </summary>
	static void Hold(Game g, string bonus) => Set(g.Static("BonusPickupController", "Instance"), "activePickup", Bonus(g, bonus));

	static List<dynamic> Objs(Game g) => ((IEnumerable)g.Static("UnityEngine.Engine", "Objects")).Cast<dynamic>().ToList();
	static string Items(Game g) => string.Join(" ", Objs(g).Select(o => (string)o.name));

	[Fact]
	public void BonusBoxGivesABonusInTheHudAndEachUseTakesEffectAsAiCarsUseTheirs()
	{
		using var g = Practice();
		// After five seconds of racing, the HUD must not yet show the used-bonus sprite state.
		Assert.DoesNotContain("sprite ActiveBonus: ActivateB 1", g.Run("wait 5", "show"));
		// The meteor sounds when it strikes, after its flight.
		foreach (var (bonus, sound, seen, flight) in new[] { ("Mine", "[sound] mineLay", "PickupItem_Mine", 0f), ("Oil", "[sound] oilDrop", "PickupItem_Oil", 0f), ("Booster", "[sound] nosStart", "me boost", 0f),
			("Shield", "[sound] shieldActivate", "me shield", 0f), ("Rocket", "[sound] missileShoot", "PickupItem_Rocket", 0f), ("Meteor", "[sound] meteorExplosion", "Meteor(Clone)", 1.5f) })
		{
			Hold(g, bonus);
			string s = g.Run("click Button_UseBonus", "show");
			Assert.Contains("sprite ActiveBonus: ActivateB 1", s);
			// The effect shows either in the show output, as the player's boost or shield state,
			// or as a spawned object among the live names.
			Assert.Contains(seen, s + Items(g));
			// For Meteor, waiting its 1.5-second flight brings the strike sound; for every other
			// bonus, wait 0 adds nothing.
			Assert.Contains(sound, s + g.Run("wait " + flight));
		}
		// Within twenty more seconds, the AI cars' own bonus use must produce at least one of
		// these five sounds.
		Assert.Matches(@"\[sound\] (mineLay|oilDrop|nosStart|shieldActivate|missileShoot)", g.Run("wait 20"));
	}

	[Fact]
	public void MineRocketAndMeteorHitsAreListedAndThePlayersKillsCountedAndSaved()
	{
		string prefs;
		using (var g = Practice())
		{
			// Four seconds takes the race past its start countdown, which reaches Playing about
			// 3.5 seconds into practice.
			g.Run("wait 4");
			var ai = Ai(g);
			// Mine targets the first AI car and Rocket the second, so each kill has its own
			// victim.
			foreach (var (bonus, i) in new[] { ("Mine", 0), ("Rocket", 1) })
			{
				Hold(g, bonus);
				g.Run("click Button_UseBonus", "wait 0.2");
				// Last picks the item just spawned, since older items of the same kind may still
				// be present.
				var item = Objs(g).Last(o => o.name.StartsWith("PickupItem_" + bonus));
				// A tree is no car: the item stays for the car it meets next.
				item.SendMessage("OnTriggerEnter2D", Get(g, Obj(g, "Tree"), "UnityEngine.Collider2D"));
				item.SendMessage("OnTriggerEnter2D", Get(g, ai[i], "UnityEngine.Collider2D"));
			}
			Assert.DoesNotContain("NullReferenceException", g.Output);
			Hold(g, "Meteor");
			// The first wait lets the earlier hits settle, and the second covers the meteor's
			// 1.5-second flight before show.
			string s = g.Run("wait 1.5", "click Button_UseBonus", "wait 1.5", "show");
			Assert.Matches(@"kill Bob > \w+ PickBomb", s);
			Assert.Matches(@"kill Bob > \w+ PickRocket", s);
			Assert.Matches(@"kill Bob > \w+ PickMeteor", s);
			Assert.Equal(5, g.Call("KillsManager", "GetKillsOnMatch"));
			// Prefs is read before the game is disposed, and a new Game loads it to prove the kill
			// total was stored under TotalKill.
			prefs = g.Prefs;
		}
		using var again = new Game("--prefs", prefs);
		Assert.Equal(5, again.Call("CryptoPlayerPrefs", "GetInt", "TotalKill", 0));
	}

	[Fact]
	public void ACarCloseBehindAnotherIsLighterWhileInItsDraft()
	{
		using var g = Practice();
		// rival is the first AI car's transform and is placed rather than driven, so its distance
		// ahead is exact.
		dynamic me = g.Static("CarsManager", "carMaster"), rival = Ai(g)[0].transform, body = Get(g, me, "UnityEngine.Rigidbody2D");
		// The rival 3 ahead of the player's car stands in its draft trigger.
		rival.position = me.transform.position + me.transform.up * 3;
		Assert.Matches("car Bob .* me draft", g.Run("wait 0.1", "show"));
		// Inside the draft, mass drops from 1500 to 1200; at 8 units ahead the rival is out of the
		// trigger, so mass returns to 1500.
		Assert.Equal(1200f, body.mass);
		rival.position = me.transform.position + me.transform.up * 8;
		g.Run("wait 0.1");
		Assert.Equal(1500f, body.mass);
	}

	[Fact]
	public void HittingATreeTireAndBarrelPlaysTheirSoundsAndTheTreeThrowsParticles()
	{
		using var g = Practice();
		// Seven seconds of the seeded practice run bring hits on all three obstacle kinds.
		string s = g.Run("wait 7", "show");
		foreach (var o in new[] { "Tree", "Tire", "Barrel" }) Assert.Contains("[sound] carHit" + o, s);
		Assert.Matches(@"particles Tree: \d+", s);
	}

	[Fact]
	public void CheckpointsTakeTheNextAndUpToFourBeyondNotBackOrFarAndTheFinishLineAddsALap()
	{
		using var g = Practice();
		dynamic me = g.Static("CarsManager", "carMaster");
		// Each pair is a checkpoint touched and the expected playerRacePos afterwards. A
		// checkpoint is accepted only from pos+1 to pos+5, so from 0, checkpoint 6 is refused, 5
		// is taken and 3 is ignored. From 5, 6 is taken; then 12 is refused, 11 is taken and 13 is
		// taken. Checkpoint 0, the finish line, gives 1000 and one lap.
		foreach (var (cp, pos) in new[] { (6, 0), (5, 5), (3, 5), (6, 6), (12, 6), (11, 11), (13, 13), (0, 1000) })
		{
			me.SendMessage("OnTriggerEnter2D", Get(g, Obj(g, $"CheckPoint_{cp:00}"), "UnityEngine.Collider2D"));
			Assert.Equal(pos, me.playerRacePos);
		}
		Assert.Equal(1, me.playerLap);
	}

	[Fact]
	public void BonusPickNeverGivesAWeightZeroBonusAndABoxGivesNothingWhileOneIsHeld()
	{
		using var g = Practice();
		dynamic pick = g.Static("BonusPickupController", "Instance"), box = Get(g, Obj(g, "BonusBox_1"), "UnityEngine.Collider2D");
		// Two of the six weights are zero. With 300 draws, each nonzero bonus is almost sure to
		// appear, and Booster and Mine must never appear.
		g.SetStatic("ParseManager", "BonusSelectionWeight", new[] { 0, 3, 0, 2, 3, 3 });
		var m = pick.GetType().GetMethod("_SelectRandomPickup", BindingFlags.Instance | BindingFlags.NonPublic);
		// Distinct and OrderBy turn the draws into a sorted set of names, which is compared in
		// order with the expected array.
		var drawn = Enumerable.Range(0, 300).Select(i => m.Invoke(pick, null).ToString()).Distinct().OrderBy(n => n);
		Assert.Equal(new[] { "Meteor", "Oil", "Rocket", "Shield" }, drawn);
		Hold(g, "Rocket");
		// While Rocket is held, a box leaves it unchanged and keeps its collider enabled; with
		// None held, the box gives a bonus and disables itself.
		g.Static("CarsManager", "carMaster").SendMessage("OnTriggerEnter2D", box);
		Assert.Equal(Bonus(g, "Rocket"), Game.Field(pick, "activePickup"));
		Assert.True(box.enabled);
		Hold(g, "None");
		g.Static("CarsManager", "carMaster").SendMessage("OnTriggerEnter2D", box);
		Assert.NotEqual(Bonus(g, "None"), Game.Field(pick, "activePickup"));
		Assert.False(box.enabled);
	}

	[Fact]
	public void BoostsAddUpOilRestartsShieldInvincibilityAndFinishDeflectAndARocketSparesItsOwner()
	{
		using var g = Practice();
		dynamic car = Get(g, g.Static("CarsManager", "carMaster"), "CarController");
		var ai = Ai(g);
		int id = ai[0].GetComponent(g.Type("PhotonView")).viewID;
		// CollideEffect_Rocket takes the firing car's view id: the car's own id returns null,
		// while any other id returns a result.
		Assert.Null(ai[0].CollideEffect_Rocket(id));
		Assert.NotNull(ai[0].CollideEffect_Rocket(id + 1));
		// Right after the rocket hit, ai[0] also gets null from a mine, as do a shielded car and a
		// finished car.
		Assert.Null(ai[0].CollideEffect_Mine());
		ai[1].BonusItemEffect_Shield();
		Assert.Null(ai[1].CollideEffect_Mine());
		Set(ai[2], "playerFinished", true);
		Assert.Null(ai[2].CollideEffect_Mine());
		// Timeline from the first boost: boost stays on at 7 and 9.5 seconds and is off by 11.5,
		// so the two boosts add up. The second oil, at 3 seconds, keeps rotationMultiplier at 1.5
		// at 7 seconds, and it is back to 1 by 9.5.
		car.BonusItemEffect_Booster();
		car.BonusItemEffect_Booster();
		car.CollideEffect_Oil();
		g.Run("wait 3");
		car.CollideEffect_Oil();
		g.Run("wait 4");
		Assert.True(Game.Field(car, "nosActive"));
		Assert.Equal(1.5f, Game.Field(car, "rotationMultiplier"));
		g.Run("wait 2.5");
		Assert.True(Game.Field(car, "nosActive"));
		Assert.Equal(1f, Game.Field(car, "rotationMultiplier"));
		g.Run("wait 2");
		Assert.False(Game.Field(car, "nosActive"));
	}

	[Fact]
	public void WaitingCountdownIsCappedByTheNumberOfPlayers()
	{
		using var g = new Game();
		g.Run("click Button_Login", "type Input_Name Bob", "click Button_NameOK", "click Button_Race", "wait 1");
		// players is the room's private list, so adding a PhotonPlayer and calling
		// _ControlPlayerCount directly acts like a join.
		IList players = Game.Field(g.Static("PhotonNetwork", "room"), "players");
		// Another player enters the stand-in's room, as RaceManager.OnPhotonPlayerConnected hears it.
		float Join()
		{
			players.Add(Activator.CreateInstance(g.Type("PhotonPlayer")));
			g.Call("RaceManager", "_ControlPlayerCount");
			return g.Static("RaceManager", "raceStartCountdown");
		}
		// The first join sets 15. Seven seconds later the second join leaves the running countdown
		// near 8, and a third join cuts it to 5.
		Assert.Equal(15f, Join());
		g.Run("wait 7");
		Assert.InRange(Join(), 7.5f, 8.5f);
		Assert.Equal(5f, Join());
	}

	[Fact]
	public void StartCountdownSoundsAndLightsThenPlayingAndFinishCountdownThenFinished()
	{
		using var g = Practice();
		Assert.Contains("[sound] countdown3", g.Output);
		// Lights add red, orange and then green, one per second after countdown3. The trailing \n
		// proves no further light follows.
		Assert.Contains("lights red\n", g.Run("wait 0.5", "show"));
		string s = g.Run("wait 1", "show");
		Assert.Contains("[sound] countdown2", s);
		Assert.Contains("lights red orange\n", s);
		s = g.Run("wait 1", "show");
		Assert.Contains("[sound] countdown1", s);
		Assert.Contains("lights red orange green\n", s);
		s = g.Run("wait 1", "show");
		Assert.Contains("[sound] countdown0", s);
		Assert.Contains("state Playing", s);
		Assert.DoesNotContain("lights", s);
		// PlayerFinishedRace(false) starts a ten-second finish countdown. The half-second offset
		// puts each show mid-second, so labels 10 down to 1 are read in turn.
		g.Static("FinishGameCountdown", "Instance").PlayerFinishedRace(false);
		g.Run("wait 0.5");
		for (int i = 10; i > 0; i--) Assert.Contains($"label Label_FinishCountdown: {i}\n", g.Run("show", "wait 1"));
		// After the tenth wait, the state is Finished and the countdown label is gone.
		s = g.Run("show");
		Assert.Contains("state Finished", s);
		Assert.DoesNotContain("Label_FinishCountdown", s);
	}
}
