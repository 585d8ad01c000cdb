/*
 * Drives the main menu through scripted taps, drags, key presses and waits on a Game, then checks
 * three things: what is drawn, what the prefs file holds on disk, and scene state such as cameras,
 * lights and audio. Each test builds its own Game from optional "key=value" pref lines, which is
 * disposed at the end of its using block. Most tests call Menu() before scripting steps through
 * Do. Saved, Bars, Labels and Spin pick values or drawn elements by key or style, so the drawn GUI
 * can be compared as numbers and strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class MenuTests
{
	/// <summary>The prefs "time" anchor the given hours before now, as the menu writes it.</summary>
	static string Ago(double hours) { return "time=" + DateTime.Now.AddHours(-hours).ToString("yyyy-M-dd HH:mm:ss", CultureInfo.InvariantCulture); }
	/// <summary>
	/// Reads a "time" anchor in the same format Ago writes, so tests can compare saved anchors as
	/// DateTime values; "M" accepts a one- or two-digit month.
	/// </summary>
	static DateTime Anchor(string s) { return DateTime.ParseExact(s, "yyyy-M-dd HH:mm:ss", CultureInfo.InvariantCulture); }
	/// <summary>A value as written to the prefs file (not only held in memory).</summary>
	static string Saved(Game g, string key) { return File.ReadAllLines(Path.Combine(g.Data, "prefs")).Where(l => l.StartsWith(key + "=")).Select(l => l.Substring(key.Length + 1)).FirstOrDefault(); }
	/// <summary>
	/// Widths of the stat bars in draw order (speed, torque, brake in the car-screen test),
	/// compared against value / maximum × 216.
	/// </summary>
	static float[] Bars(Game g) { return g.Drawn.Where(d => d.style == "stlJelPar").Select(d => d.rect.width).ToArray(); }
	/// <summary>
	/// Looked up by tag on every access, so it follows whatever camera carries the tag at that
	/// moment.
	/// </summary>
	static Camera MainCamera { get { return GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>(); } }
	/// <summary>
	/// Read through the current car on every access, so after switching cars it returns the new
	/// car's interior camera.
	/// </summary>
	static Camera InnerCamera { get { return Game.Car.GetComponent<RCCCarControllerV2>().innerCamera.GetComponent<Camera>(); } }
	/// <summary>
	/// Distance in the ground plane only, e.g. (0,5,0) to (3,0,4) gives 5.
	/// </summary>
	static float Flat(Vector3 a, Vector3 b) { return Vector3.Distance(new Vector3(a.x, 0, a.z), new Vector3(b.x, 0, b.z)); }

	[Fact]
	public void FirstLaunchShowsTheStartScreen()
	{
		using (var g = new Game())
		{
			// With no prefs, the first launch shows a Many value of 0 and grants one ticket. It
			// counts launch 1, unlocks car 1 and places it at the respawn point.
			g.Menu();
			Assert.Equal("0", g.Text("stlMany"));
			Assert.True(g.Shows("stlGL"));
			Assert.Equal("1", Saved(g, "ticket"));
			Assert.Equal("1", Saved(g, "startGame"));
			Assert.Equal("True", g.Pref("carOpen1"));
			Assert.Equal("Car 1(Clone)", Game.Car.name);
			Assert.Equal(Game.Find<SmartLocalization.menuGUI>().respawn.position, Game.Car.transform.position);
			var reminder = SA_Singleton<AndroidNotificationManager>.instance.scheduled.Single();
			// 86400 seconds is 24 hours; the lower bound leaves 10 seconds for time that passes
			// before the check.
			Assert.InRange(reminder.seconds, 86390, 86400);
			Assert.True(g.Printed("Notification in " + reminder.seconds));
		}
	}

	[Fact]
	public void CarScreenCameraBarsAndBack()
	{
		using (var g = new Game())
		{
			// The two-second wait lets the menu camera reach its orbit before its distance is
			// measured.
			g.Menu().Do("tap Play now", "wait 2");
			camMainMenu orbit = Game.Find<camMainMenu>();
			Transform cam = MainCamera.transform;
			Assert.InRange(Flat(cam.position, orbit.point2.transform.position), 6.5f, 7.1f);
			Vector3 before = cam.position;
			// A horizontal drag turns the orbit point, which swings the camera more than 3 units
			// sideways.
			g.Do("drag 640 400 200 0", "wait 1");
			Assert.NotEqual(0, orbit.point2.transform.eulerAngles.y);
			Assert.True(Flat(before, cam.position) > 3);

			// car 1: 45 km/h, 1200 torque, 5000 brake against 70 / 2200 / 9000 of a 216-pixel bar
			float[] bars = Bars(g);
			// 45 / 70 × 216 ≈ 138.9 pixels, within half a pixel.
			Assert.Equal(45f / 70 * 216, bars[0], 0.5f);
			Assert.Equal(1200f / 2200 * 216, bars[1], 0.5f);
			Assert.Equal(5000f / 9000 * 216, bars[2], 0.5f);
			g.Do("tap stlRightButton");
			Assert.Equal("Car 2(Clone)", Game.Car.name);
			// Car 2 is faster at 48 km/h: 48 / 70 × 216 ≈ 148.1 pixels.
			Assert.Equal(48f / 70 * 216, Bars(g)[0], 0.5f);

			// Inside the car the same drag turns the interior camera and leaves the orbit point's
			// yaw unchanged.
			g.Do("tap Change camera");
			Assert.False(MainCamera.enabled);
			Assert.True(InnerCamera.enabled);
			float yaw = orbit.point2.transform.eulerAngles.y;
			g.Do("drag 640 400 200 0");
			Assert.Equal(yaw, orbit.point2.transform.eulerAngles.y);
			Assert.NotEqual(0, InnerCamera.transform.localRotation.y);
			g.Do("tap Change camera");
			Assert.True(MainCamera.enabled);
			Assert.False(InnerCamera.enabled);

			// Back returns to the main menu and shows car 1 again, though car 2 was on screen.
			g.Do("tap Back");
			Assert.True(g.Shows("Play now"));
			Assert.Equal("Car 1(Clone)", Game.Car.name);
		}
	}

	[Fact]
	public void CarArrowsWrapBothWays()
	{
		using (var g = new Game())
		{
			// Left from the first car wraps to car 10, priced 200000; right from car 10 wraps to
			// car 1.
			g.Menu().Do("tap Play now", "tap stlLeftButton");
			Assert.Equal("Car 10(Clone)", Game.Car.name);
			Assert.True(g.Shows("Price: 200000"));
			g.Do("tap stlRightButton");
			Assert.Equal("Car 1(Clone)", Game.Car.name);
		}
	}

	[Fact]
	public void BuyACarOrGetThePrompt()
	{
		using (var g = new Game("Many=50000"))
		{
			// Car 2 costs 40000: 50000 − 40000 leaves 10000. The purchase unlocks car 2, selects
			// it and offers Next.
			g.Menu().Do("tap Play now", "tap stlRightButton", "tap Buy");
			Assert.Equal("10000", Saved(g, "Many"));
			Assert.Equal("True", Saved(g, "carOpen2"));
			Assert.Equal("2", Saved(g, "selectedCar"));
			Assert.True(g.Shows("Next"));
			Assert.Equal("10000", g.Text("stlMany"));

			// Car 3 costs more than the 10000 left, so nothing is saved and the prompt appears;
			// Yes opens the coin shop.
			g.Do("tap stlRightButton", "tap Buy");
			Assert.Equal("10000", Saved(g, "Many"));
			Assert.Equal("False", Saved(g, "carOpen3"));
			Assert.True(g.Shows("Not enough coins"));
			g.Do("tap Yes");
			Assert.True(g.Shows("stlBuyManyBack"));
		}
	}

	[Fact]
	public void UpgradesCostAndSave()
	{
		using (var g = new Game("Many=2500"))
		{
			g.Menu().Do("tap Play now", "tap Upgrade");
			// The first stlEmpty button buys a power level for 1000 (2500 → 1500) and raises
			// torque by 10%: 1320 / 2200 × 216 = 129.6 pixels.
			g.Do("tap stlEmpty 1");
			Assert.Equal("1", Saved(g, "carPower1"));
			Assert.Equal("1500", Saved(g, "Many"));
			Assert.Equal(1200f * 1.1f / 2200 * 216, Bars(g)[1], 0.5f);

			// The next power level costs more than the 1500 left, so the level and Many stay as
			// they were.
			g.Do("tap stlEmpty 1");
			Assert.Equal("1", Saved(g, "carPower1"));
			Assert.Equal("1500", Saved(g, "Many"));
			Assert.True(g.Shows("Not enough coins"));
		}
	}

	[Fact]
	public void UpgradePriceRisesToThreeLevelsThenMax()
	{
		using (var g = new Game("Many=20000", "carSpeed1=2"))
		{
			g.Menu().Do("tap Play now", "tap Upgrade");
			// Speed starts at level 2, i.e. +20%: 54 / 70 × 216 ≈ 166.6 pixels.
			Assert.Equal(45f * 1.2f / 70 * 216, Bars(g)[0], 0.5f);
			var prices = new List<string>();
			for (int i = 0; i < 3; i++)
			{
				// labels and prices of power, speed, brake: the brake price is the sixth
				prices.Add(g.Drawn.Where(d => d.style == "stlButtonUpdatePrice").ElementAt(5).text);
				g.Do("tap stlEmpty 3");
			}
			// Each level costs 1000 more than the last. Three brake levels cost 6000 in all: 20000
			// − 6000 = 14000.
			Assert.Equal(new[] { "1000", "2000", "3000" }, prices);
			Assert.Equal("3", Saved(g, "carBrake1"));
			Assert.Equal("14000", Saved(g, "Many"));
			// With power, speed and brake each drawn as label then price, index 3 is the speed
			// price; level 2 → 3 costs 3000, leaving 11000.
			Assert.Equal("3000", g.Drawn.Where(d => d.style == "stlButtonUpdatePrice").ElementAt(3).text);
			g.Do("tap stlEmpty 2");
			Assert.Equal("3", Saved(g, "carSpeed1"));
			Assert.Equal("11000", Saved(g, "Many"));
			Assert.True(g.Shows("Speed MAX"));
			Assert.True(g.Shows("Brakes MAX"));
			// Speed at level 3 is +30%: 58.5 / 70 × 216 ≈ 180.5 pixels; three levels is the
			// maximum.
			Assert.Equal(45f * 1.3f / 70 * 216, Bars(g)[0], 0.5f);
			// only the power upgrade can still be bought
			Assert.Single(g.Drawn, d => d.kind == "Button" && d.style == "stlEmpty");
		}
	}

	[Fact]
	public void MapPictureOrCaptionLoadsTheMap()
	{
		using (var g = new Game())
		{
			g.Menu().Do("tap Play now", "tap Next");
			Assert.True(g.Shows("Choose a map"));
			// Tapping the picture shows "Loading..." first, and the map scene is loaded within 0.2
			// s; the caption button in the second game does the same.
			g.Do("tap stlMap2Img");
			Assert.True(g.Shows("Loading..."));
			g.Do("wait 0.2");
			Assert.Equal("map2", Application.loadedLevelName);
		}
		using (var g = new Game())
		{
			g.Menu().Do("tap Play now", "tap Next", "tap Map 1", "wait 0.2");
			Assert.Equal("map1", Application.loadedLevelName);
		}
	}

	[Fact]
	public void SettingsAreSavedAndApplied()
	{
		using (var g = new Game())
		{
			g.Menu().Do("tap stlSetting");
			AudioSource music = UnityEngine.Object.FindObjectsOfType<AudioSource>().Single(a => a.gameObject.name == "musicSound");
			Assert.True(music.isPlaying);
			// the music, sound, shadows and bloom switches (on, on, off, on) each flip
			g.Do("tap 546 136", "tap 546 280", "tap 546 424", "tap 546 568");
			// The switches are the elements drawn at x = 496, in the same order as the taps.
			Assert.Equal(new[] { "stlOff", "stlOff", "stlOn", "stlOff" }, g.Drawn.Where(d => d.rect.x == 496).Select(d => d.style));
			// Each chooser tap moves one step: English → Russian, Arrows → Tilt, Normal → High.
			g.Do("tap Arrows", "tap Normal", "tap English");
			Assert.True(g.Shows("Русский") && g.Shows("Наклон") && g.Shows("Высокое"));
			// Leaving settings writes every choice to the prefs file and applies it to the scene.
			g.Do("tap stlButtonBack");
			Assert.True(g.Shows("Играть"));
			Assert.Equal("False", Saved(g, "music"));
			Assert.Equal("False", Saved(g, "sound"));
			Assert.Equal("True", Saved(g, "shadows"));
			Assert.Equal("False", Saved(g, "bloom"));
			Assert.Equal("ru", Saved(g, "lang"));
			Assert.Equal("2", Saved(g, "typeControl"));
			Assert.Equal("3", Saved(g, "quality"));
			// Stored quality 3 sets engine quality level 5; the cycle test shows 1 → 0 and 2 → 2.
			Assert.Equal(5, QualitySettings.GetQualityLevel());
			Assert.Equal(LightShadows.Hard, GameObject.FindGameObjectWithTag("dl").GetComponent<Light>().shadows);
			Assert.False(Game.Find<BloomOptimized>().enabled);
			// Sound off mutes every AudioSource; music off also stops the music source.
			Assert.All(UnityEngine.Object.FindObjectsOfType<AudioSource>(), a => Assert.True(a.mute));
			Assert.False(music.isPlaying);
		}
	}

	[Fact]
	public void LanguageControlAndQualityCycle()
	{
		// quality=1 is applied at menu start as engine quality level 0.
		using (var g = new Game("quality=1"))
		{
			g.Menu();
			Assert.Equal(0, QualitySettings.GetQualityLevel());
			g.Do("tap stlSetting");
			var seen = new List<string>();
			// Seven taps run through all seven languages and back to English. The chooser text,
			// the title and the back label all switch together.
			for (int i = 0; i < 7; i++)
			{
				g.Do("tap stlButtonChoseSet 1");
				seen.Add(g.Drawn.First(d => d.style == "stlButtonChoseSet").text + "|" + g.Text("stlSettingName") + "|" + g.Text("stlButtonBack"));
			}
			Assert.Equal(new[] {
				"Русский|Настройки|Назад", "Deutsch|Einstellungen|Zurück", "日本語|設定|戻る", "Italiano|Impostazioni|Indietro",
				"Bahasa Indonesia|Pengaturan|Kembali", "Français|Paramètres|Retour", "English|Settings|Back" }, seen);

			var control = new List<string>();
			var quality = new List<string>();
			// Control has three options and quality starts on Low, so three taps of each return
			// both to where they began.
			for (int i = 0; i < 3; i++)
			{
				g.Do("tap stlButtonChoseSet 2", "tap stlButtonChoseSet 3");
				control.Add(g.Drawn.Where(d => d.style == "stlButtonChoseSet").ElementAt(1).text);
				quality.Add(g.Drawn.Where(d => d.style == "stlButtonChoseSet").ElementAt(2).text);
			}
			Assert.Equal(new[] { "Tilt", "Steering wheel", "Arrows" }, control);
			Assert.Equal(new[] { "Normal", "High", "Low" }, quality);
			// One more quality tap moves Low → Normal, stored as 2 and applied as level 2; control
			// ended on Arrows, stored as 1.
			g.Do("tap stlButtonChoseSet 3", "tap stlButtonBack");
			Assert.Equal(2, QualitySettings.GetQualityLevel());
			Assert.Equal("2", Saved(g, "quality"));
			Assert.Equal("1", Saved(g, "typeControl"));
			Assert.Equal("en", Saved(g, "lang"));
		}
	}

	[Fact]
	public void CoinShopPacksAndFreeCoins()
	{
		using (var g = new Game())
		{
			g.Menu().Do("tap stlBuyMany");
			// The first pack starts a purchase that prints that it did not complete, and Many
			// stays at 0.
			g.Do("tap stlEmpty 1");
			Assert.True(g.Printed("Billing: purchase of 1500k did not complete"));
			Assert.Equal("0", Saved(g, "Many"));
			// The free video grants 2000 and the Free coins offer is then no longer drawn.
			g.Do("tap Free coins", "tap Watch video");
			Assert.Equal("2000", Saved(g, "Many"));
			Assert.Equal("2000", g.Text("stlMany"));
			Assert.False(g.Shows("Free coins"));
			g.Do("tap stlBuyManyBack");
			Assert.True(g.Shows("Play now"));
		}
	}

	[Fact]
	public void CoinShopReturnsToTheScreenItCameFrom()
	{
		// Each screen lists the steps that open it, a text that marks it and the steps back to the
		// main menu, with steps separated by '|'.
		var screens = new (string open, string mark, string close)[]
		{
			("", "Play now", ""),
			("tap Play now", "Change camera", "tap stlButtonBack"),
			("tap Play now|tap Next", "Choose a map", "tap stlButtonBack|tap stlButtonBack"),
			("tap Bonus game", "Spin", "tap stlButtonBack"),
			("tap stlSetting", "Settings", "tap stlButtonBack"),
			("tap stlEmpty", "Day 1", "tap stlButtonBack"),
		};
		using (var g = new Game())
		{
			g.Menu();
			foreach (var s in screens)
			{
				// RemoveEmptyEntries turns an empty step string into no steps, so the main menu
				// entry opens nothing.
				g.Do(s.open.Split('|', StringSplitOptions.RemoveEmptyEntries));
				// Both the shop's back button and Escape must return to the screen the shop was
				// opened from.
				foreach (string leave in new[] { "tap stlBuyManyBack", "key Escape" })
				{
					g.Do("tap stlBuyMany");
					Assert.True(g.Shows("stlBuyManyBack"), s.mark);
					Assert.False(g.Shows(s.mark), s.mark);
					g.Do(leave, "wait 0.1");
					Assert.True(g.Shows(s.mark), s.mark + " after " + leave);
				}
				g.Do(s.close.Split('|', StringSplitOptions.RemoveEmptyEntries));
				Assert.True(g.Shows("Play now"));
			}
		}
	}

	/// <summary>Spins with the seed, frame by frame until the strip stops: the label under the arrow and the tiles passed.</summary>
	static (string gift, int tiles) Spin(Game g, int seed)
	{
		// Seeding Unity's random makes each spin's outcome repeat for the same seed.
		UnityEngine.Random.InitState(seed);
		g.Do("tap Spin");
		string edge = null;
		int tiles = 0;
		// At most 1500 frames of 1/30 s, about 50 s; the loop ends once "Spin" is drawn again,
		// which marks the strip as stopped.
		for (int f = 0; f < 1500 && !g.Shows("Spin"); f++)
		{
			g.Do("wait 0.0334");
			// a tile that wraps is snapped to the right edge
			string now = Labels(g).Where(d => d.rect.x == Screen.width).Select(d => d.text).FirstOrDefault();
			// A label counts once when it reaches the right edge, however many frames it stays
			// there.
			if (now != null && now != edge) tiles++;
			edge = now;
		}
		Assert.True(g.Shows("Spin"));
		// The tile whose rect spans the screen centre is under the arrow; with width 1280 a tile
		// from 600 to 700 matches 640. Single requires exactly one such tile.
		return (Labels(g).Single(d => d.rect.x <= Screen.width / 2 && Screen.width / 2 < d.rect.xMax).text, tiles);
	}
	/// <summary>
	/// The texts of the Many gifts and the car gift on the strip.
	/// </summary>
	static IEnumerable<Drawn> Labels(Game g) { return g.Drawn.Where(d => d.style == "stlRuletkaManyText" || d.style == "stlRuletkaCarText"); }

	[Fact]
	public void BonusGameSpendsATicketAndPays()
	{
		using (var g = new Game("Many=500"))
		{
			g.Menu().Do("tap Bonus game");
			// The player starts with one ticket, drawn with a leading space.
			Assert.Equal(" 1", g.Text("stlBuyBiletNameGreen"));
			var (gift, _) = Spin(g, 1);
			Assert.Equal("0", Saved(g, "ticket"));
			// Seed 1 lands on 10,000: 500 + 10000 = 10500.
			Assert.Equal("10,000", gift);
			Assert.Equal("10500", Saved(g, "Many"));
			Assert.Equal("10500", g.Text("stlMany"));
			// With no tickets, Spin starts a ticket purchase, which prints that it did not
			// complete and leaves tickets at 0.
			g.Do("tap Spin");
			Assert.True(g.Printed("Billing: purchase of 3tickets did not complete"));
			Assert.Equal("0", Saved(g, "ticket"));
		}
	}

	[Fact]
	public void RouletteStopsAfter30To49TilesAndPaysTheTileUnderTheArrow()
	{
		using (var g = new Game("ticket=6", "Many=0"))
		{
			g.Menu().Do("tap Bonus game");
			var gifts = new HashSet<string>();
			int many = 0, ticket = 6;
			// these seeds give 30..35 tiles, one of each gift
			foreach (int seed in new[] { 14, 16, 18, 20, 1, 3 })
			{
				var (gift, tiles) = Spin(g, seed);
				Assert.InRange(tiles, 30, 49);
				gifts.Add(gift);
				// Each spin uses a ticket; a "1" gift gives one back, and "Free car" unlocks car
				// 2.
				ticket--;
				switch (gift)
				{
					case "1,000": many += 1000; break;
					case "2,000": many += 2000; break;
					case "10,000": many += 10000; break;
					case "20,000": many += 20000; break;
					case "1": ticket++; break;
					case "Free car": Assert.Equal("True", g.Pref("carOpen2")); break;
				}
				Assert.Equal(many.ToString(), Saved(g, "Many"));
				Assert.Equal(ticket.ToString(), Saved(g, "ticket"));
			}
			Assert.Equal(6, gifts.Count);
		}
	}

	[Fact]
	public void DailyBonusClaim()
	{
		using (var g = new Game(Ago(25), "countBonusDaily=1", "Many=100"))
		{
			g.Menu();
			string anchor = g.Pref("time");
			g.Do("tap stlWowDaily");
			Assert.True(g.Shows("Day 1"));
			// Day 1 pays 2000 (100 → 2100) and moves the anchor forward by exactly one day, not to
			// now.
			g.Do("tap Claim");
			Assert.Equal("2100", Saved(g, "Many"));
			Assert.Equal("2", Saved(g, "countBonusDaily"));
			Assert.Equal(Anchor(anchor).AddDays(1), Anchor(Saved(g, "time")));
			Assert.False(g.Shows("Claim"));
			Assert.True(g.Shows("Day 2"));
			// The new anchor is 1 hour ago, so the next day opens in about 23 hours (22:59:ss),
			// and the two after in 46:59 and 70:59.
			var timers = g.Drawn.Where(d => d.style == "stlRuletkaManyText" && d.text.Contains(':')).Select(d => d.text).ToArray();
			Assert.Equal(3, timers.Length);
			Assert.StartsWith("22:59:", timers[0]);
			Assert.StartsWith("46:59:", timers[1]);
			Assert.StartsWith("70:59:", timers[2]);
		}
	}

	[Fact]
	public void DailyBonusWindowAndStreak()
	{
		using (var g = new Game(Ago(23), "countBonusDaily=2"))
		{
			g.Menu();
			// 23 hours after the anchor nothing can be claimed yet, and the timer shows the last
			// hour as 0:59:ss.
			Assert.False(g.Shows("stlWowDaily"));
			g.Do("tap stlEmpty");
			Assert.False(g.Shows("Claim"));
			Assert.StartsWith("0:59:", g.Drawn.First(d => d.text.Contains(':')).text);
		}
		// 49 hours after the anchor the streak resets to 1 and the anchor is set to now; at 47
		// hours a claim still counts.
		using (var g = new Game(Ago(49), "countBonusDaily=3"))
		{
			g.Menu();
			Assert.False(g.Shows("stlWowDaily"));
			Assert.Equal("1", Saved(g, "countBonusDaily"));
			Assert.True(Math.Abs((DateTime.Now - Anchor(Saved(g, "time"))).TotalMinutes) < 1);
		}
		// day 2 pays 4,000 + 1 ticket, day 3 and later 7,000 + 2 tickets
		foreach (var (count, many, ticket) in new[] { (2, "4000", "2"), (3, "7000", "3") })
			using (var g = new Game(Ago(47), "countBonusDaily=" + count, "Many=0", "ticket=1"))
			{
				g.Menu().Do("tap stlWowDaily", "tap Claim");
				Assert.Equal(many, Saved(g, "Many"));
				Assert.Equal(ticket, Saved(g, "ticket"));
				Assert.Equal((count + 1).ToString(), Saved(g, "countBonusDaily"));
			}
	}

	[Fact]
	public void ExitDialog()
	{
		// the fourth launch still quits at once
		using (var g = new Game("startGame=3"))
		{
			// Escape on the main menu opens Exit; No closes it, Yes quits. The launch counter was
			// already raised from 3 to 4 at start.
			g.Menu().Do("key Escape");
			Assert.True(g.Shows("Exit"));
			g.Do("tap No");
			Assert.True(g.Shows("Play now"));
			Assert.False(Engine.QuitRequested);
			g.Do("key Escape", "tap Yes");
			Assert.True(Engine.QuitRequested);
			Assert.Equal("4", Saved(g, "startGame"));
		}
	}

	[Fact]
	public void FromTheFifthLaunchExitAsksForARating()
	{
		using (var g = new Game("startGame=4"))
		{
			// At launch 5, Yes on Exit asks "Like the game?" instead of quitting; No quits and
			// stores AnswerLikeGame as False.
			g.Menu().Do("key Escape", "tap Yes");
			Assert.Equal("5", Saved(g, "startGame"));
			Assert.False(Engine.QuitRequested);
			Assert.True(g.Shows("Like the game?"));
			g.Do("tap No");
			Assert.True(Engine.QuitRequested);
			Assert.Equal("False", Saved(g, "AnswerLikeGame"));
		}
		// Answering Yes opens the rate pop-up; DECLINED stores False, REMIND stores True, and both
		// quit.
		foreach (var (answer, stored) in new[] { ("DECLINED", "False"), ("REMIND", "True") })
			using (var g = new Game("startGame=9"))
			{
				g.Menu().Do("key Escape", "tap Yes", "tap Yes");
				Assert.NotNull(AndroidRateUsPopUp.Open);
				Assert.False(Engine.QuitRequested);
				g.Do("answer " + answer);
				Assert.True(Engine.QuitRequested);
				Assert.Equal(stored, Saved(g, "AnswerRateGame"));
			}
		// Once AnswerRateGame is False, Exit quits without asking.
		using (var g = new Game("startGame=9", "AnswerRateGame=False"))
		{
			g.Menu().Do("key Escape", "tap Yes");
			Assert.True(Engine.QuitRequested);
		}
	}

	[Fact]
	public void SharePrintsTheIntent()
	{
		using (var g = new Game())
		{
			g.Menu().Do("tap Share");
			// Share prints the intent text; only its prefix and fixed ending are checked.
			Assert.Contains(Engine.Printed, l => l.StartsWith("Share: ") && l.EndsWith(" - Play Now: https://offroad-game.example/play"));
		}
	}

	[Fact]
	public void SignInShowsTheNameAndOffersLoad()
	{
		// The name is set before the game starts and cleared in finally, so later tests do not see
		// it.
		Environment.SetEnvironmentVariable("PLAYER_NAME", "Tester");
		try
		{
			using (var g = new Game())
			{
				g.Menu().Do("tap stlSetting");
				// Load game is hidden until the player has signed in.
				Assert.False(g.Shows("Load game"));
				g.Do("tap stlButtonBack", "tap Sign in");
				Assert.True(g.Shows("Tester"));
				g.Do("tap stlSetting", "tap Load game");
				Assert.True(g.Printed("Sign-in: there is no saved game"));
			}
		}
		finally { Environment.SetEnvironmentVariable("PLAYER_NAME", null); }
	}

	[Fact]
	public void EscapeFollowsTheBackRoutes()
	{
		using (var g = new Game())
		{
			// Escape on the car screen acts like Back: car 1 is shown again and the menu camera is
			// enabled.
			g.Menu().Do("tap Play now", "tap stlRightButton", "key Escape", "wait 0.1");
			Assert.True(g.Shows("Play now"));
			Assert.Equal("Car 1(Clone)", Game.Car.name);
			Assert.True(MainCamera.enabled);

			// From the map list, Escape goes back to the car screen, and a second Escape goes to
			// the main menu.
			g.Do("tap Play now", "tap Next", "key Escape", "wait 0.1");
			Assert.True(g.Shows("Change camera"));
			g.Do("key Escape", "wait 0.1");
			Assert.True(g.Shows("Play now"));

			// The third switch is shadows; leaving settings by Escape still saves and applies it.
			g.Do("tap stlSetting", "tap 546 424", "key Escape", "wait 0.1");
			Assert.True(g.Shows("Play now"));
			Assert.Equal("True", Saved(g, "shadows"));
			Assert.Equal(LightShadows.Hard, GameObject.FindGameObjectWithTag("dl").GetComponent<Light>().shadows);

			foreach (string open in new[] { "tap Bonus game", "tap stlEmpty" })
			{
				g.Do(open);
				Assert.False(g.Shows("Play now"));
				g.Do("key Escape", "wait 0.1");
				Assert.True(g.Shows("Play now"), open);
			}
			// Escape on the main menu opens Exit, and a second Escape closes it.
			g.Do("key Escape", "wait 0.1");
			Assert.True(g.Shows("Exit"));
			g.Do("key Escape", "wait 0.1");
			Assert.True(g.Shows("Play now"));
		}
	}
}
