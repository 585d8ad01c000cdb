/*
 * Tests the driving scenes outside the job flow: car spawn and respawn, the pedal, keyboard,
 * steering wheel and tilt controls, the chase camera, the HUD buttons, the pause settings, the
 * timer text and the map markers. Each test drives a fresh Game through taps, holds, drags, axes
 * and tilts given as commands, then reads back what was drawn, the saved prefs, scene objects and
 * the inputCar messages CarInputs records. Many expected numbers are pixels on the 1280 by 720
 * stub screen, and the steering and timer checks count frames of 1/30 s.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using SmartLocalization;
using Xunit;

public class MapTests
{
	/// <summary>
	/// Centre of map2, whose x and z both span -1024 to 0.
	/// </summary>
	static readonly Vector3 Map2 = new Vector3(-512, 0, -512);
	static float Speed { get { return Game.Car.GetComponent<Rigidbody>().velocity.magnitude; } }
	/// <summary>
	/// Positions of the level's respawn transforms; tests compare the car with them exactly.
	/// </summary>
	static Vector3[] Respawns { get { return Game.Find<LevelManager>().respawn.Select(t => t.position).ToArray(); } }
	/// <summary>
	/// The last drawn item whose text or style matches, so the current one when something is drawn
	/// more than once.
	/// </summary>
	static Drawn Drawn(Game g, string text) { return g.Drawn.Last(d => d.text == text || d.style == text); }
	/// <summary>
	/// Invariant culture keeps a dot as the decimal separator in command strings.
	/// </summary>
	static string N(float f) { return f.ToString(CultureInfo.InvariantCulture); }
	static void Near(float expected, float actual, float tolerance = 0.05f) { Assert.InRange(actual, expected - tolerance, expected + tolerance); }

	/// <summary>Records every "inputCar" the car receives: motor, steer, hand brake.</summary>
	static List<(float motor, float steer, bool brake)> CarInputs()
	{
		var sent = new List<(float, float, bool)>();
		// The listener stays for the rest of the test, so the list only grows; tests read its Max,
		// Min or Last.
		Messenger<float, float, bool>.AddListener("inputCar", (m, s, h) => sent.Add((m, s, h)));
		return sent;
	}

	[Fact]
	public void LevelStartSpawnsTheSavedCarAtARespawnAndHandsItToTheCamera()
	{
		// Car 3 is both selected and open, so the level spawns it.
		using (var g = new Game("selectedCar=3", "carOpen3=True", "poligonCar=5").Map("map2"))
		{
			Assert.Equal("Car 3(Clone)", Game.Car.name);
			Assert.Contains(Game.Car.transform.position, Respawns);
			Assert.Equal(30, Application.targetFrameRate);
			Assert.Equal(1f, Time.timeScale);
			Assert.Same(Game.Car.transform, Game.Find<CarCamera>().playerCar);
			Transform cam = Game.Find<CarCamera>().transform;
			// The camera starts 9 to 13 units from the car.
			Assert.InRange(Vector3.Distance(cam.position, Game.Car.transform.position), 9f, 13f);
		}
		// With poligon set the level takes its own key: car 5 here, and a missing key is saved as 1.
		foreach (var (pref, car) in new[] { ("poligonCar=5", "Car 5(Clone)"), ("Many=0", "Car 1(Clone)") })
			using (var g = new Game("selectedCar=3", "carOpen3=True", pref))
			{
				g.Menu().Do("tap Play now", "tap Next", "tap Map 1");
				// poligon is set before the wait, so the spawn that the wait lets run sees it;
				// Many=0 only fills the prefs file and leaves poligonCar unset.
				Game.Find<LevelManager>().poligon = true;
				g.Do("wait 0.5");
				Assert.Equal(car, Game.Car.name);
				Assert.Equal(car == "Car 1(Clone)" ? "1" : "5", g.Pref("poligonCar"));
			}
	}

	[Fact]
	public void DrivingIntoTheWaterMovesTheCarToARespawn()
	{
		using (var g = new Game().Map("map2"))
		{
			Transform car = Game.Car.transform;
			// Facing the water 9 units off; it reaches it after about 2 s of gas.
			car.position = Map2 + new Vector3(-60, 0, 0);
			car.rotation = Quaternion.Euler(0, -90, 0);
			g.Do("hold 1200 600 2.5");
			// The car lands on a respawn's x, within 3 units beyond its z, facing yaw 0.
			Assert.Contains(Respawns, r => Mathf.Abs(car.position.x - r.x) < 0.01f && car.position.z - r.z >= 0 && car.position.z - r.z < 3);
			Near(0, car.eulerAngles.y);
		}
	}

	[Fact]
	public void PedalsAndKeyboardDriveTheCar()
	{
		using (var g = new Game().Map("map1"))
		{
			Transform car = Game.Car.transform;
			Vector3 start = car.position;
			// Gas at (1200, 600) for 3 s moves the car 15 to 25 units along z from a standstill.
			g.Do("hold 1200 600 3");
			Assert.InRange(car.position.z - start.z, 15f, 25f);
			float lifted = Speed;
			g.Do("wait 0.5");
			Assert.True(Speed < lifted, "the car still speeds up after the gas pedal is lifted");
			// Holding the left steering button turns the car left, so its yaw falls below 360.
			g.Do("hold 100 610 1");
			Assert.InRange(car.eulerAngles.y, 300f, 359f);
			// The brake pedal at (1035, 610) for 3 s slows the car below 5.
			g.Do("hold 1035 610 3");
			Assert.True(Speed < 5f);

			// key switches CarInput to the keyboard: the Vertical axis drives and the Jump button
			// is the hand brake that brings the car to a full stop.
			Game.Find<CarInput>().key = true;
			start = car.position;
			g.Do("axis Vertical 1", "wait 3");
			Assert.True(Vector3.Distance(car.position, start) > 8f);
			g.Do("axis Vertical 0", "button Jump 1", "wait 3");
			Assert.Equal(0f, Speed);
		}
	}

	[Fact]
	public void ControlTypeIsAppliedCycledAndSaved()
	{
		using (var g = new Game("typeControl=3").Map("map1"))
		{
			Assert.True(g.Shows("steeringWheel"));
			Assert.False(g.Shows("leftPedal"));
			// With the steering wheel the brake pedal stands at x 960; without it, at 128.
			Near(960, Drawn(g, "brakePedal").rect.x, 0.5f);
			// Each switch advances the saved type 3, 1, 2, 3; the pause screen's button names the
			// current type, Tilt for 2 and Steering wheel for 3.
			g.Do("tap st_set", "tap st_aksWheel");
			Assert.Equal("1", g.Pref("typeControl"));
			Assert.True(g.Shows("leftPedal") && g.Shows("rightPedal") && !g.Shows("steeringWheel"));
			g.Do("tap st_aksOff");
			Assert.Equal("2", g.Pref("typeControl"));
			Assert.False(g.Shows("leftPedal"));
			Near(128, Drawn(g, "brakePedal").rect.x, 0.5f);

			g.Do("tap st_pause", "tap Tilt");
			Assert.Equal("3", g.Pref("typeControl"));
			Assert.True(g.Shows("Steering wheel"));
			g.Do("tap Back");
			Assert.True(g.Shows("steeringWheel") && !g.Shows("leftPedal"));
			Near(960, Drawn(g, "brakePedal").rect.x, 0.5f);
		}
	}

	[Fact]
	public void ChaseCameraFollowsWidensOrbitsAndLifts()
	{
		using (var g = new Game().Map("map1"))
		{
			CarCamera chase = Game.Find<CarCamera>();
			Transform cam = chase.transform, car = Game.Car.transform;
			Camera lens = cam.GetComponent<Camera>();
			// The camera starts 10 units behind along z, 5.5 to 6 up, with field of view 50, which
			// speed widens to about 55.
			Near(car.position.z - 10, cam.position.z);
			Assert.InRange(cam.position.y, 5.5f, 6f);
			Assert.Equal(50f, lens.fieldOfView);
			g.Do("hold 1200 600 3");
			Near(55, lens.fieldOfView, 1);

			// A horizontal drag turns the orbit pivot camRot; the camera takes its yaw and keeps
			// 10 units of ground distance from the car.
			g.Do("drag 900 200 -300 0", "wait 2");
			float orbit = car.GetComponent<RCCCarControllerV2>().camRot.transform.eulerAngles.y;
			Assert.InRange(orbit, 100f, 200f);
			Near(0, Mathf.DeltaAngle(orbit, cam.eulerAngles.y), 1);
			Vector3 behind = cam.position - car.position;
			Near(10, new Vector2(behind.x, behind.z).magnitude, 0.1f);

			// Vertical drags raise or lower the height; a height dropped under 0.3 rises by more
			// than 1 within the next half second.
			g.Do("drag 900 200 0 100");
			Assert.True(chase.height > 5.5f);
			g.Do("drag 900 200 0 -500", "wait 0.5");
			float low = chase.height;
			Assert.True(low < 0.3f);
			g.Do("wait 0.5");
			Assert.True(chase.height > low + 1f, "ground under 1 unit does not lift the camera");
		}
	}

	[Fact]
	public void HudButtonsMapJobMarkerAndTimer()
	{
		using (var g = new Game().Map("map1"))
		{
			var heard = new List<string>();
			// Listeners record the order in which the three HUD toggles broadcast.
			foreach (string m in new[] { "change2x", "changeCam", "changeLight" }) Messenger.AddListener(m, () => heard.Add(m));

			g.Do("tap st_set");
			Assert.True(g.Shows("st_exit") && g.Shows("st_lightOff") && g.Shows("st_aksOff"));
			g.Do("tap st_lightOff", "tap st_x2", "tap st_cam");
			// Toggled icons swap: light off to on, x2 to x4.
			Assert.True(g.Shows("st_lightOn") && g.Shows("st_x4"));
			Assert.Equal(new[] { "changeLight", "change2x", "changeCam" }, heard);
			g.Do("tap st_set");
			Assert.False(g.Shows("st_exit"));

			g.Do("tap st_map");
			// With no job running the map leaves out the goal marker.
			Assert.True(g.Shows("carOnMap") && g.Shows("mapImg") && !g.Shows("quest"));
			g.Do("tap st_map");
			Assert.False(g.Shows("carOnMap"));

			// (0, 0, 40) is at a job marker on map1, so Start job is offered after 0.2 s.
			Game.Car.transform.position = new Vector3(0, 0, 40);
			g.Do("wait 0.2", "tap Start job", "tap Start", "wait 1");
			Assert.Matches(new Regex("^[0-5][0-9]:[0-5][0-9]$"), g.Text("stlTimer"));
			g.Do("tap st_map");
			Assert.True(g.Shows("quest"));

			g.Do("tap st_pause");
			Assert.Equal(0f, Time.timeScale);
			// Pause stops time and hides the driving HUD.
			Assert.True(g.Shows("Main menu") && !g.Shows("st_map") && !g.Shows("gasPedal"));
		}
	}

	[Fact]
	public void PauseSettingsBackRestartMenuAndCoins()
	{
		// bloom=False so that turning bloom on can be seen.
		using (var g = new Game("bloom=False").Map("map2"))
		{
			// Music, sound, shadows and bloom toggles, then control type, quality and language.
			g.Do("tap st_pause", "tap 546 136", "tap 546 280", "tap 546 424", "tap 546 568", "tap Arrows", "tap Normal", "tap English");
			// Choosing the language relabels the pause screen, so the later taps use the Russian
			// labels.
			Assert.True(g.Shows("Русский") && g.Shows("Наклон") && g.Shows("Высокое"));
			g.Do("tap Назад");
			Assert.Equal(1f, Time.timeScale);
			Assert.True(g.Shows("st_pause") && g.Shows("gasPedal") && !g.Shows("Назад"));
			// Each choice is saved; quality pref 3 goes with quality level 5.
			foreach (var (key, value) in new[] { ("music", "False"), ("sound", "False"), ("shadows", "True"), ("bloom", "True"), ("lang", "ru"), ("typeControl", "2"), ("quality", "3") })
				Assert.Equal(value, g.Pref(key));
			Assert.Equal(5, QualitySettings.GetQualityLevel());
			// Shadows on give the light tagged dl hard shadows.
			Assert.Equal(LightShadows.Hard, GameObject.FindGameObjectWithTag("dl").GetComponent<Light>().shadows);
			Assert.True(Game.Find<BloomOptimized>().enabled);

			g.Do("tap st_pause", "tap stlBuyMany");
			Assert.True(g.Shows("stlBackBuyMany") && g.Shows("7$"));
			// The coin shop's back button returns to the pause screen.
			g.Do("tap stlBackBuyMany");
			Assert.True(g.Shows("Русский"));

			// The car is moved away first so the restart is seen to put it back on a respawn.
			Game.Car.transform.position = Map2 + new Vector3(300, 0, 300);
			g.Do("tap Заново", "wait 0.5");
			Assert.Equal("map2", Application.loadedLevelName);
			Assert.Contains(Game.Car.transform.position, Respawns);
			Assert.True(g.Shows("st_pause") && !g.Shows("Русский"));

			g.Do("tap st_pause", "tap В меню", "wait 1");
			Assert.Equal("menu", Application.loadedLevelName);
		}
	}

	[Fact]
	public void PedalAndHandBrakeReleaseResetTheInput()
	{
		using (var g = new Game().Map("map1"))
		{
			var sent = CarInputs();
			g.Do("hold 1200 600 1");
			Assert.True(sent.Max(s => s.motor) > 0.9f);
			// Releasing gas or brake sends motor 0, and steering is 0 again 0.3 s after its button
			// is released.
			Assert.Equal(0f, sent.Last().motor);
			g.Do("hold 1035 610 1");
			Assert.True(sent.Min(s => s.motor) < -0.9f);
			Assert.Equal(0f, sent.Last().motor);
			g.Do("hold 100 610 0.5");
			Assert.True(sent.Min(s => s.steer) < -0.9f);
			g.Do("wait 0.3");
			Assert.Equal(0f, sent.Last().steer);

			Game.Find<CarInput>().key = true;
			// The hand brake flag follows the Jump button both on and off.
			g.Do("button Jump 1", "wait 0.1");
			Assert.True(sent.Last().brake);
			g.Do("button Jump 0", "wait 0.1");
			Assert.False(sent.Last().brake);
		}
	}

	[Fact]
	public void SteeringWheelTurnsWithTheDragAndReturnsToZero()
	{
		using (var g = new Game("typeControl=3").Map("map1"))
		{
			var sent = CarInputs();
			// From the wheel's top, 150 px to the right: about 46° clockwise, a right turn.
			g.Do("drag 198 380 150 0");
			float angle = Drawn(g, "steeringWheel").rotation;
			Assert.InRange(angle, 45f, 48f);
			// steer is the wheel angle over 180, about 0.26 for 46 degrees.
			Near(angle / 180f, sent.Last().steer, 0.001f);
			// It returns at 200°/s, 6.67° a frame, and snaps to 0 when a step would pass it.
			g.Do("wait 0.1");
			Near(angle - 20f, Drawn(g, "steeringWheel").rotation);
			// For 46 degrees: 46 / 6.67 = 6.9, rounded up to 7, minus the 3 frames already waited
			// gives 4; 3 more frames leave about 6 degrees, less than one step, so the next frame
			// snaps to 0.
			int frames = (int)Math.Ceiling(angle / (200f / 30f)) - 3;
			g.Do("wait " + N((frames - 1) / 30f));
			Near(angle - 20f - (frames - 1) * 200f / 30f, Drawn(g, "steeringWheel").rotation);
			g.Do("wait 0.034");
			Assert.Equal(0f, Drawn(g, "steeringWheel").rotation);
			Assert.Equal(0f, sent.Last().steer);
		}
	}

	[Fact]
	public void TiltBandsSetTheSteering()
	{
		using (var g = new Game("typeControl=2").Map("map1"))
		{
			// A level phone (0, after a full tilt) straightens the wheels.
			var sent = CarInputs();
			// Below 0.66 the steer is 1.5 times the tilt (0.3 gives 0.45, 0.65 gives 0.975); from
			// 0.66, where 1.5 times would be 0.99, it is full lock, with the same bands to the
			// left.
			foreach (var (tilt, steer) in new[] { (0.3f, 0.45f), (0.65f, 0.975f), (0.66f, 1f), (0.9f, 1f), (-0.3f, -0.45f), (-0.65f, -0.975f), (-0.66f, -1f), (-0.9f, -1f), (0f, 0f) })
			{
				g.Do("tilt " + N(tilt), "wait 0.034");
				Near(steer, sent.Last().steer, 0.001f);
			}
		}
	}

	[Fact]
	public void TimerShowsMinutesAndSeconds()
	{
		using (var g = new Game().Map("map1"))
		{
			// The job managers send the time left; a frame of 1/30 s passes before it is drawn.
			foreach (var (left, text) in new[] { (125.45f, "02:05"), (60.02f, "00:59"), (600.5f, "10:00"), (9.5f, "00:09") })
			{
				Messenger<float, bool>.Broadcast("timer", left, true);
				g.Do("wait 0.034");
				Assert.Equal(text, g.Text("stlTimer"));
			}
			// 0.02 falls below zero within the frame and the timer is hidden.
			Messenger<float, bool>.Broadcast("timer", 0.02f, true);
			g.Do("wait 0.034");
			Assert.False(g.Shows("stlTimer"));
			Messenger<float, bool>.Broadcast("timer", 30f, true);
			g.Do("wait 0.034");
			// false hides the timer whatever the time.
			Messenger<float, bool>.Broadcast("timer", 0f, false);
			g.Do("wait 0.034");
			Assert.False(g.Shows("stlTimer"));
		}
	}

	[Fact]
	public void MapMarkersFollowEachMapsRule()
	{
		// map1: ±500 around the origin on a 576 px square centred at (640,360); map2: x,z of
		// [-1024,0] with x = 0 on the right edge (928) and z = 0 on the top edge (72).
		var cases = new[] {
			("map1", new Vector3(250, 0, -125), 90f, 784f, 432f, new Vector3(-500, 0, 500), 352f, 72f),
			("map1", new Vector3(-100, 0, 400), 200f, 582.4f, 129.6f, new Vector3(500, 0, -250), 928f, 504f),
			("map2", new Vector3(-256, 0, -768), 30f, 784f, 504f, new Vector3(-1024, 0, 0), 352f, 72f),
			("map2", new Vector3(-900, 0, -100), 300f, 421.75f, 128.25f, new Vector3(0, 0, -1024), 928f, 648f) };
		// map1: 784 = 640 + 250 / 500 * 288 and 432 = 360 + 125 / 500 * 288, world z up being
		// screen y down; map2: 784 = 928 - 256 / 1024 * 576 and 504 = 72 + 768 / 1024 * 576.
		foreach (var (map, car, yaw, x, y, goal, gx, gy) in cases)
			using (var g = new Game().Map(map))
			{
				Game.Car.transform.position = car;
				Game.Car.transform.rotation = Quaternion.Euler(0, yaw, 0);
				// posQuest sets the goal from its x and z.
				Messenger<float, float, bool>.Broadcast("posQuest", goal.x, goal.z, true);
				g.Do("tap st_map");
				Drawn marker = Drawn(g, "carOnMap");
				Near(x, marker.rect.center.x);
				Near(y, marker.rect.center.y);
				// The car marker turns with the car's yaw.
				Near(0, Mathf.DeltaAngle(yaw, marker.rotation));
				// The goal box stands on its point: centred in x, bottom edge on y.
				Rect q = Drawn(g, "quest").rect;
				Near(gx, q.center.x);
				Near(gy, q.yMax);
			}
	}
}
