/*
 * Each test starts a fresh Game, loads a map through the menu and plays jobs mostly by moving the
 * car with Put rather than driving it. Enter, Begin, Won and Lost build on one another: Begin
 * calls Enter and then starts the briefing's job, and Won and Lost check the result panel once a
 * job has ended. The checks read only what was drawn, the saved prefs and the tagged scene
 * objects, so a test's commands run in the order a player would tap them. Money is followed
 * through the saved Many pref.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using SmartLocalization;
using Xunit;

/// <summary>The job markers, the four driving jobs and the result panel, in the example's map scenes.</summary>
public class JobTests
{
	/// <summary>
	/// One marker tag per job; Begin expects none of them in the scene while a job runs, and Won
	/// and Lost expect exactly one of each once it ends.
	/// </summary>
	static readonly string[] Jobs = { "raceToPoint", "Develery", "Instatiate", "Taxi" };
	/// <summary>
	/// Command prefix that holds the gas pedal at screen point (1201, 609); the caller appends the
	/// seconds to hold, as in Gas + "25".
	/// </summary>
	const string Gas = "hold 1201 609 ";

	static GameObject[] Tagged(string tag) { return GameObject.FindGameObjectsWithTag(tag); }
	/// <summary>
	/// Takes a single object with the tag, so it is used on tags that have one object, such as a
	/// job's finish.
	/// </summary>
	static Vector3 Pos(string tag) { return GameObject.FindGameObjectWithTag(tag).transform.position; }
	/// <summary>
	/// Texts come in draw order, so index 0 of stlResultLight is the result panel's first cell.
	/// </summary>
	static string[] Texts(Game g, string style) { return g.Drawn.Where(d => d.style == style).Select(d => d.text).ToArray(); }

	/// <summary>Moves the car onto the spot at its own height, as driving there would.</summary>
	static void Put(Vector3 p) { Game.Car.transform.position = new Vector3(p.x, Game.Car.transform.position.y, p.z); }

	/// <summary>Drives the car into the job's marker from 25 units before it.</summary>
	static Vector3 Enter(Game g, string tag)
	{
		Vector3 m = Pos(tag);
		// Standing 25 units back along z for 0.1 s first makes the arrival a move from outside
		// into the marker rather than a start inside it.
		Put(m + new Vector3(0, 0, -25));
		g.Do("wait 0.1");
		Put(m);
		// The 0.2 s wait lets the marker react before callers look for its Start job button.
		g.Do("wait 0.2");
		return m;
	}

	/// <summary>Enters the marker and starts its job from the briefing; returns where the car stood.</summary>
	static Vector3 Begin(Game g, string tag)
	{
		Vector3 m = Enter(g, tag);
		g.Do("tap Start job", "tap Start");
		// The briefing stops time; Start must set it running again and hide every marker while the
		// job runs.
		Assert.Equal(1, Time.timeScale);
		foreach (string t in Jobs) Assert.Empty(Tagged(t));
		// The marker's point with y set to 0 is returned; callers measure from it to the finish to
		// check the timer's starting value.
		return new Vector3(m.x, 0, m.z);
	}

	/// <summary>The win panel: +3000, the bonus (5 per whole second, more than 0) and the total; returns the bonus.</summary>
	static int Won(Game g)
	{
		Assert.Equal("Job complete!", g.Text("stlWin"));
		string[] cells = Texts(g, "stlResultLight");
		Assert.Equal("+3000", cells[1]);
		// For cells "", "+3000", "+100" the bonus is 100 and the total must read "+3100".
		int bonus = int.Parse(cells[2].TrimStart('+'));
		Assert.True(bonus > 0 && bonus % 5 == 0, cells[2]);
		Assert.Equal("+" + (3000 + bonus), g.Text("stlResultAllLight"));
		Assert.True(g.Shows("x2 reward"));
		foreach (string t in Jobs) Assert.Single(Tagged(t));
		Assert.False(g.Shows("stlTimer"));
		return bonus;
	}

	static void Lost(Game g, string many)
	{
		Assert.Equal("Job failed", g.Text("stlWin"));
		// A lost job shows the reason and two zeros, and the saved money must still equal many.
		Assert.Equal(new[] { "Time is up!", "+0", "+0" }, Texts(g, "stlResultLight"));
		Assert.Equal("+0", g.Text("stlResultAllLight"));
		Assert.Equal(many, g.Pref("Many"));
		foreach (string t in Jobs) Assert.Single(Tagged(t));
		Assert.False(g.Shows("stlTimer"));
	}

	/// <summary>
	/// "02:05" gives 2 * 60 + 5 = 125.
	/// </summary>
	static int Seconds(string mmss) { string[] p = mmss.Split(':'); return int.Parse(p[0]) * 60 + int.Parse(p[1]); }

	[Fact]
	public void MarkerOffersItsJobAndTheBriefingStopsTime()
	{
		// Many=700 makes the briefing's money label read 700.
		using (var g = new Game("Many=700"))
		{
			g.Map("map1");
			string[] names = { "Race to the point", "Delivery", "Equipment installation", "Taxi" };
			// Each marker in turn: its briefing names the job, offers 3000 and freezes time; Back
			// resumes time and returns to the driving HUD.
			for (int i = 0; i < Jobs.Length; i++)
			{
				Vector3 m = Enter(g, Jobs[i]);
				Assert.True(g.Shows("Start job"));
				g.Do("tap Start job");
				Assert.Equal(names[i], g.Text("stlNameJob"));
				Assert.Equal("Reward: 3000", g.Text("stlRewardUnder"));
				Assert.Equal("700", g.Text("stlMany"));
				Assert.Equal(0, Time.timeScale);
				g.Do("tap Back");
				Assert.Equal(1, Time.timeScale);
				Assert.False(g.Shows("stlNameJob"));
				Assert.True(g.Shows("st_pause"));
			}
			Enter(g, "Develery");
			// Moving to the origin leaves the marker, so its Start job offer goes away.
			Put(new Vector3(0, 0, 0));
			g.Do("wait 0.2");
			Assert.False(g.Shows("Start job"));
			Enter(g, "Develery");
			g.Do("tap Start job");
			Assert.StartsWith("Deliver the cargo", g.Text("stlAboutJob"));
			g.Do("tap Start");
			// Starting the delivery places one finish and shows the timer.
			Assert.Single(Tagged("DeveleryFinish"));
			Assert.True(g.Shows("stlTimer"));
		}
	}

	[Fact]
	public void DeliveryIsWonByDrivingIntoTheFinish()
	{
		using (var g = new Game("Many=1000"))
		{
			g.Map("map2");
			Vector3 start = Begin(g, "Develery");
			Vector3 fin = Pos("DeveleryFinish");
			Assert.Contains(fin, Tagged("DeveleryPoint").Select(p => p.transform.position));
			Vector3 to = fin - Game.Car.transform.position;
			to.y = 0;
			// Start turns the car toward the finish in the ground plane; a dot product above 0.99
			// means within about 8 degrees.
			Assert.True(Vector3.Dot(Game.Car.transform.forward, to.normalized) > 0.99f);
			// The timer starts at the distance in seconds; the shown value drops the fraction and
			// a little time has already run, so distance minus shown seconds lies between 0 and
			// 1.2.
			Assert.InRange(Vector3.Distance(fin, start) - Seconds(g.Text("stlTimer")), 0f, 1.2f);
			g.Do("tap st_map");
			Assert.True(g.Shows("quest"));
			// Closing the map and holding gas for 25 s drives the car, already facing the finish,
			// into it.
			g.Do("tap st_map", Gas + "25");
			int bonus = Won(g);
			// 1000 saved before, plus 3000, plus the bonus.
			Assert.Equal((4000 + bonus).ToString(), g.Pref("Many"));
			Assert.Empty(Tagged("DeveleryFinish"));
			// Continue returns to driving with time running.
			g.Do("tap Continue", "wait 0.1");
			Assert.Equal(1, Time.timeScale);
			Assert.True(g.Shows("st_pause"));
		}
	}

	[Fact]
	public void RaceToPointIsWonAtTheRandomPoint()
	{
		using (var g = new Game())
		{
			g.Map("map1");
			Vector3 start = Begin(g, "raceToPoint");
			// The race reuses the delivery's finish tag and points.
			Vector3 fin = Pos("DeveleryFinish");
			Assert.Contains(fin, Tagged("DeveleryPoint").Select(p => p.transform.position));
			Assert.InRange(Vector3.Distance(fin, start) - Seconds(g.Text("stlTimer")), 0f, 1.2f);
			Put(fin);
			g.Do("wait 0.1");
			Assert.Equal((3000 + Won(g)).ToString(), g.Pref("Many"));
		}
	}

	[Fact]
	public void InstallWaitsFiveSecondsAndShowsTheHardware()
	{
		using (var g = new Game())
		{
			g.Map("map2");
			Begin(g, "Instatiate");
			Vector3 point = Pos("InstFinish");
			Assert.Contains(point, Tagged("InstPoint").Select(p => p.transform.position));
			// 6 units off in x is near enough for the wait to count.
			Put(point + new Vector3(6, 0, 0));
			g.Do("wait 2");
			Assert.True(g.Shows("Installing equipment... Stay close!"));
			Assert.False(g.Shows("stlWin"));
			// 2 + 3.2 = 5.2 s near the point passes the five seconds of waiting.
			g.Do("wait 3.2");
			Assert.Equal((3000 + Won(g)).ToString(), g.Pref("Many"));
			Assert.Empty(Tagged("InstFinish"));
			// The installed hardware is left standing at the point.
			Assert.Equal(point, Game.Find<destroyHard>().transform.position);
			// It stays at least 4.8 s after Continue and is gone by 5.2 s.
			g.Do("tap Continue", "wait 4.8");
			Assert.Single(Object.FindObjectsOfType<destroyHard>());
			g.Do("wait 0.4");
			Assert.Empty(Object.FindObjectsOfType<destroyHard>());
		}
	}

	[Fact]
	public void TaxiWaitsFiveSecondsAtTheStop()
	{
		using (var g = new Game())
		{
			g.Map("map1");
			Begin(g, "Taxi");
			Vector3 stop = Pos("TaxiFinish");
			Assert.Contains(stop, Tagged("TaxiPoint").Select(p => p.transform.position));
			Put(stop);
			g.Do("wait 2");
			Assert.True(g.Shows("The passenger is getting out... Stay close!"));
			// 5.2 s in all at the stop ends the five second wait and wins.
			g.Do("wait 3.2");
			Assert.Equal((3000 + Won(g)).ToString(), g.Pref("Many"));
			Assert.Empty(Tagged("TaxiFinish"));
		}
	}

	[Fact]
	public void WinPays3000Plus5PerWholeSecondLeftAndTheVideoPaysItAgain()
	{
		using (var g = new Game())
		{
			g.Map("map1");
			Vector3 start = Begin(g, "Develery");
			Vector3 fin = Pos("DeveleryFinish");
			// Time is the distance (timeMet 1); arrive with 20.4 s left.
			g.Do("wait " + (Vector3.Distance(fin, start) - 20.5f).ToString(CultureInfo.InvariantCulture));
			Put(fin);
			g.Do("wait 0.1");
			// 20.4 s left holds 20 whole seconds, 20 * 5 = +100; a win leaves the first cell
			// empty.
			Assert.Equal(new[] { "", "+3000", "+100" }, Texts(g, "stlResultLight"));
			Assert.Equal("+3100", g.Text("stlResultAllLight"));
			Assert.Equal("3100", g.Pref("Many"));
			// The video doubles both parts and pays the first win again: 3100 + 3100 = 6200.
			g.Do("tap x2 reward");
			Assert.Equal(new[] { "", "+6000", "+200" }, Texts(g, "stlResultLight"));
			Assert.Equal("+6200", g.Text("stlResultAllLight"));
			Assert.Equal("6200", g.Pref("Many"));
			Assert.False(g.Shows("x2 reward"));
			// A later video from the coin shop's free tab pays the promised 2000, not the win again.
			g.Do("tap Continue", "tap st_pause", "tap stlBuyMany", "tap Free coins", "tap Watch video");
			Assert.Equal("8200", g.Pref("Many"));
		}
	}

	[Fact]
	public void TimeoutLosesWithTimeIsUpPaysNothingAndTheVideoPays2000()
	{
		using (var g = new Game("Many=500"))
		{
			g.Map("map1");
			// timeMet scales the time limit set from the distance; at 0.01 each limit runs out
			// inside the 3.5 s waits below.
			Game.Find<DeveleryManager>().timeMet = 0.01f;
			Game.Find<InstHardMan>().timeMet = 0.01f;
			Game.Find<TaxiMan>().timeMet = 0.01f;
			Begin(g, "Develery");
			g.Do("wait 3.5");
			Lost(g, "500");
			Assert.Empty(Tagged("DeveleryFinish"));
			// Get 2000 fills the panel's second cell and adds 2000 to the saved 500.
			g.Do("tap Get 2000");
			Assert.Equal(new[] { "Time is up!", "+2000", "+0" }, Texts(g, "stlResultLight"));
			Assert.Equal("2500", g.Pref("Many"));
			g.Do("tap Continue");
			Begin(g, "Instatiate");
			g.Do("wait 3.5");
			Lost(g, "2500");
			Assert.Empty(Tagged("InstFinish"));
			// A failed install leaves no hardware behind.
			Assert.Empty(Object.FindObjectsOfType<destroyHard>());
			g.Do("tap Continue");
			Begin(g, "Taxi");
			g.Do("wait 3.5");
			Lost(g, "2500");
			Assert.Empty(Tagged("TaxiFinish"));
		}
	}

	[Fact]
	public void InstallAndTaxiWaitRestartsWhenTheCarLeavesTenUnits()
	{
		using (var g = new Game())
		{
			g.Map("map1");
			foreach (var job in new[] { ("Instatiate", "InstFinish"), ("Taxi", "TaxiFinish") })
			{
				Begin(g, job.Item1);
				Vector3 point = Pos(job.Item2);
				// 9 units away counts as near and 11 as away, so the limit lies between them.
				Put(point + new Vector3(9, 0, 0));
				g.Do("wait 3");
				Assert.True(g.Shows("stlWait"));
				Put(point + new Vector3(11, 0, 0));
				g.Do("wait 0.1");
				Assert.False(g.Shows("stlWait"));
				// Back at 9 units, now along z, the wait restarts from zero: 4.6 s is not yet
				// enough and 5.2 s is, though 3 s had passed before the car left.
				Put(point + new Vector3(0, 0, 9));
				g.Do("wait 4.6");
				Assert.True(g.Shows("stlWait"));
				Assert.False(g.Shows("stlWin"));
				g.Do("wait 0.6");
				Won(g);
				g.Do("tap Continue");
			}
		}
	}

	[Fact]
	public void RestartRunsTheSameJobAgainAtOnceAndAnyStopMayBeDrawn()
	{
		using (var g = new Game())
		{
			g.Map("map1");
			Game.Find<TaxiMan>().timeMet = 0.01f;
			Begin(g, "Taxi");
			// The first stop plus one per restart gives nine draws, from the seed Game fixes.
			var stops = new System.Collections.Generic.HashSet<Vector3> { Pos("TaxiFinish") };
			for (int i = 0; i < 8; i++)
			{
				g.Do("wait 3");
				Assert.Equal("Time is up!", Texts(g, "stlResultLight")[0]);
				g.Do("tap Restart");
				// Restart skips the briefing and runs the job at once: time runs and the markers
				// stay hidden.
				Assert.False(g.Shows("stlNameJob"));
				Assert.Equal(1, Time.timeScale);
				foreach (string t in Jobs) Assert.Empty(Tagged(t));
				stops.Add(Pos("TaxiFinish"));
			}
			// Every taxi point was drawn at least once, and no other point was.
			Assert.Equal(Tagged("TaxiPoint").Select(p => p.transform.position).OrderBy(p => p.x), stops.OrderBy(p => p.x));
			// After the last timeout, Continue brings the markers back and they offer jobs again.
			g.Do("wait 3", "tap Continue", "wait 0.1");
			Enter(g, "Develery");
			Assert.True(g.Shows("Start job"));
		}
	}

	[Fact]
	public void KilledPedestrianResultShowsTheReducedPanelUntilContinue()
	{
		using (var g = new Game())
		{
			g.Map("map1");
			// A resultJob broadcast with 2 as its last argument gives the pedestrian result with
			// no job running.
			Messenger<float, bool, int>.Broadcast("resultJob", 0f, false, 2);
			g.Do("wait 0.1");
			Assert.Equal("Job failed", g.Text("stlWin"));
			Assert.Equal(new[] { "You hit a pedestrian!" }, Texts(g, "stlResultLight"));
			Assert.False(g.Shows("Restart") || g.Shows("Get 2000") || g.Shows("stlResultAllLight"));
			// Nothing containing the ads line is printed for this result.
			Assert.False(g.Printed("Ads: show int"));
			g.Do("tap Continue");
			Assert.True(g.Shows("st_pause"));
			// The next timeout shows the full panel again, so the reduced form does not persist.
			Game.Find<TaxiMan>().timeMet = 0.01f;
			Begin(g, "Taxi");
			g.Do("wait 3");
			Assert.True(g.Shows("Restart") && g.Shows("Get 2000") && g.Shows("stlResultAllLight"));
		}
	}
}
