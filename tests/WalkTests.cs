/*
 * Covers leaving the car on foot in map1 and getting back in by button or the E key. Also covers
 * the get-out zone messages, the garage point's bobbing, SetMat's materials and the hardware from
 * the install job. OnFoot and Driving decide the mode from which HUD controls are drawn. Driving
 * also requires the walker to be gone. GetOut moves from the driving HUD to on foot.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WalkTests
{
	/// <summary>
	/// Found by tag on every access; null once no object carries the tag.
	/// </summary>
	static GameObject Walker { get { return GameObject.FindGameObjectWithTag("fpc"); } }

	/// <summary>From the driving HUD: settings button, then exit.</summary>
	static void GetOut(Game g)
	{
		g.Do("tap st_set", "tap st_exit", "wait 0.3");
	}

	static bool OnFoot(Game g)
	{
		return g.Shows("LeftJoystick") && g.Shows("RightJoystick") && g.Shows("st_pause") && !g.Shows("st_set") && !g.Shows("gasPedal");
	}

	static bool Driving(Game g)
	{
		return g.Shows("st_set") && g.Shows("gasPedal") && !g.Shows("LeftJoystick") && !g.Shows("Get in the car") && Walker == null;
	}

	[Fact]
	public void GetOutAndSitBackIn()
	{
		using (var g = new Game().Map("map1"))
		{
			GetOut(g);
			Assert.True(OnFoot(g));
			Assert.True(g.Shows("Get in the car"));
			Vector3 car = Game.Car.transform.position, man = Walker.transform.position;
			// The walker stands 2 to 3 units from the car, measured at the walker's own height.
			Assert.InRange(Vector3.Distance(new Vector3(car.x, man.y, car.z), man), 2f, 3f);

			g.Do("tap Get in the car", "wait 0.2");
			Assert.True(Driving(g));

			GetOut(g);
			// The E key sits the player back in, like the button.
			g.Do("key E", "wait 0.2");
			Assert.True(Driving(g));

			GetOut(g);
			// Pausing on foot hides the sit-in button, and Back resumes on foot with the walker
			// still present.
			g.Do("tap st_pause");
			Assert.True(g.Shows("Back") && !g.Shows("Get in the car"));
			g.Do("tap Back", "wait 0.2");
			Assert.True(OnFoot(g));
			Assert.True(g.Shows("Get in the car"));
			Assert.NotNull(Walker);
		}
	}

	[Fact]
	public void KeyE_OnlyFacingTheCar_AtAnyHeading_NotWhilePaused()
	{
		using (var g = new Game().Map("map1"))
		{
			// Turned away from the car, E does nothing; the sit-in button stays offered.
			GetOut(g);
			// Turned 180° away from the car, E is ignored.
			Walker.transform.Rotate(new Vector3(0, 180, 0));
			g.Do("key E", "wait 0.2");
			Assert.NotNull(Walker);
			Assert.True(OnFoot(g) && g.Shows("Get in the car"));
			// Facing a wall after seeing the car, E does nothing either.
			var wall = new GameObject("Wall");
			// A collider 1.5 units ahead of the walker blocks E.
			wall.transform.position = Walker.transform.position + Walker.transform.TransformDirection(Vector3.forward) * 1.5f;
			wall.AddComponent<Collider>();
			g.Do("key E", "wait 0.2");
			Assert.NotNull(Walker);
			Object.Destroy(wall);
			// Turning back to face the car undoes the first rotation.
			Walker.transform.Rotate(new Vector3(0, 180, 0));

			// Paused on foot, time stands still and E is not read.
			g.Do("tap st_pause", "key E", "tap Back", "wait 0.2");
			Assert.NotNull(Walker);
			g.Do("tap Get in the car", "wait 0.2");
			Assert.True(Driving(g));

			// A car turned crosswise still leaves the walking player outside its collider, in reach.
			Game.Car.transform.eulerAngles = new Vector3(0, 90, 0);
			GetOut(g);
			g.Do("key E", "wait 0.2");
			Assert.True(Driving(g));
		}
	}

	[Fact]
	public void GetOutZonesReportEnterAndLeave()
	{
		using (var g = new Game().Map("map1"))
		{
			var heard = new List<string>();
			// Records each getOutCollision message as its flag and zone name; removed in finally
			// so it does not outlive the test.
			Callback<bool, GameObject> listen = (free, zone) => heard.Add(free + " " + zone.name);
			Messenger<bool, GameObject>.AddListener("getOutCollision", listen);
			try
			{
				GetOut(g);
				// Getting out reports the GetOutRight zone with False.
				Assert.Equal(new[] { "False GetOutRight" }, heard);
				// Moving the car 20 units away reports the same zone with True.
				Game.Car.transform.position += new Vector3(0, 0, 20);
				g.Do("wait 0.2");
				Assert.Equal(new[] { "False GetOutRight", "True GetOutRight" }, heard);
				// The walking player also left the sit zone, so the sit-in button is gone.
				Assert.False(g.Shows("Get in the car"));
			}
			finally { Messenger<bool, GameObject>.RemoveListener("getOutCollision", listen); }
		}
	}

	[Fact]
	public void GaragePointBobsSetMatAndHardwareGoes()
	{
		using (var g = new Game().Menu())
		{
			Transform point = Game.Find<chosePosPointGarage>().transform;
			var ys = new List<float>();
			// The point's height is sampled every 0.1 s for 5 s.
			for (int i = 0; i < 50; i++) { g.Do("wait 0.1"); ys.Add(point.position.y); }
			int top = ys.IndexOf(ys.Max());
			Assert.InRange(ys.Max(), 0.058f, 0.062f);
			// It peaks near 0.06 and falls to about 0.02 after the peak.
			Assert.InRange(ys.Skip(top).Min(), 0.018f, 0.022f);

			g.Do("tap Play now", "tap Next", "tap Map 1", "wait 1");
			SetMat set = Game.Find<SetMat>();
			// Once the map loads, SetMat has put each of its three materials on its own object.
			Assert.Same(set.Mat_Hi, set.obj_Hi.GetComponent<Renderer>().sharedMaterial);
			Assert.Same(set.Mat_Low, set.obj_LOD.GetComponent<Renderer>().sharedMaterial);
			Assert.Same(set.Mat_Stvol, set.obj_Stvol.GetComponent<Renderer>().sharedMaterial);

			// The install job shows the hardware at its point when it succeeds.
			Game.Car.transform.position = GameObject.FindGameObjectWithTag("Instatiate").transform.position;
			g.Do("wait 0.2", "tap Start job", "tap Start");
			Game.Car.transform.position = GameObject.FindGameObjectWithTag("InstFinish").transform.position;
			// One destroyHard object exists after the job succeeds.
			g.Do("wait 5.5");
			Assert.Single(Object.FindObjectsOfType<destroyHard>());
			g.Do("tap Continue", "wait 4.8");
			// It is still there 4.8 s after Continue and gone 0.4 s later.
			Assert.Single(Object.FindObjectsOfType<destroyHard>());
			g.Do("wait 0.4");
			Assert.Empty(Object.FindObjectsOfType<destroyHard>());
		}
	}
}
