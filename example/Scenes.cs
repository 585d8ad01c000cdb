// The scenes the engine would load, built in code with blank textures and clips.
using System;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using SmartLocalization;

/// <summary>
/// Scene builders for the example, keyed by name through Engine.Scene. Each builder makes its
/// objects and components in code, with 1×1 textures and one-second clips, and sets the public
/// fields that the game scripts read.
/// </summary>
public static class Scenes
{
	/// <summary>Set by the start option --keyboard: CarInput reads the keyboard instead of touches.</summary>
	public static bool Keyboard;

	/// <summary>
	/// Host.Start calls this after Engine.Reset and before Engine.Load("load"), so every name is
	/// bound before the first load. map2 uses map1's layout moved by -512 on x and z.
	/// </summary>
	public static void Register()
	{
		Engine.Scene("load", () => new GameObject("LoadMenu").AddComponent<LoadMenu>());
		Engine.Scene("menu", Menu);
		Engine.Scene("map1", () => Map(Vector3.zero));
		Engine.Scene("map2", () => Map(new Vector3(-512, 0, -512)));
	}

	static Texture2D Tex(string name) { return new Texture2D(1, 1) { name = name }; }
	static AudioClip Clip(string name) { return new AudioClip { name = name, length = 1 }; }

	/// <summary>
	/// The parent is set before localPosition, so pos is relative to the parent when one is given
	/// and is a world position otherwise.
	/// </summary>
	static GameObject Obj(string name, Vector3 pos, string tag = "Untagged", Transform parent = null)
	{
		var go = new GameObject(name) { tag = tag };
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = pos;
		return go;
	}

	/// <summary>
	/// Returns the collider so callers can chain .gameObject.AddComponent. Trigger boxes are the
	/// ones whose OnTriggerEnter and OnTriggerExit scripts react to the car or the player.
	/// </summary>
	static Collider Box(GameObject go, Vector3 size, bool trigger)
	{
		Collider c = go.AddComponent<Collider>();
		c.size = size;
		c.isTrigger = trigger;
		return c;
	}

	/// <summary>
	/// Returns the component on the object that Engine.Prefab gives back, not the one on the object
	/// built here.
	/// </summary>
	static T Prefab<T>(string name, string tag) where T : MonoBehaviour
	{
		var go = Obj(name, Vector3.zero, tag);
		go.AddComponent<T>();
		return Engine.Prefab(go).GetComponent<T>();
	}

	/// <summary>Ten car prefabs with rising speed, torque and brake.</summary>
	static GameObject[] Cars()
	{
		var cars = new GameObject[10];
		for (int i = 0; i < cars.Length; i++)
		{
			GameObject car = Obj("Car " + (i + 1), Vector3.zero, "car");
			car.AddComponent<Rigidbody>();
			RCCCarControllerV2 rcc = car.AddComponent<RCCCarControllerV2>();
			// Worked values: car 1 (i = 0) has 45 km/h, torque 1200 and brake 5000; car 10 (i = 9)
			// has 72, 2190 and 9050.
			rcc.maxspeed = 45 + 3 * i;
			rcc.engineTorque = 1200 + 110 * i;
			rcc.brake = 5000 + 450 * i;
			rcc.camRot = Obj("camRot", new Vector3(0, 1, 0), parent: car.transform);
			rcc.innerCamera = Obj("innerCamera", new Vector3(0, 1.2f, 0.3f), parent: car.transform);
			rcc.innerCamera.AddComponent<Camera>().enabled = false;
			// DeveleryFinish, JobMarker and WaterRespawn only react to this tag. The 1.5-high box
			// is centred 0.75 up, so its bottom is at the car's origin.
			Box(Obj("Car Collider", new Vector3(0, 0.75f, 0), "Car Collider", car.transform), new Vector3(2, 1.5f, 4.4f), false);
			Box(Obj("GetOutLeft", new Vector3(-1.7f, 1, 0), parent: car.transform), new Vector3(1.2f, 1.2f, 2), true).gameObject.AddComponent<GetOutCollision>();
			Box(Obj("GetOutRight", new Vector3(1.7f, 1, 0), parent: car.transform), new Vector3(1.2f, 1.2f, 2), true).gameObject.AddComponent<GetOutCollision>();
			// The zone reaches 3.5 from the car on x and z, so a player that GetOutCar places 2.6
			// to the car's right starts inside it.
			Box(Obj("SitZone", new Vector3(0, 1.1f, 0), parent: car.transform), new Vector3(7, 2, 7), true).gameObject.AddComponent<SitZone>();
			// Menu and Map each call Cars(), so each gets its own ten prefabs.
			cars[i] = Engine.Prefab(car);
		}
		return cars;
	}

	static void Sun()
	{
		Obj("Directional Light", new Vector3(0, 50, 0), "dl").AddComponent<Light>();
	}

	static void Services()
	{
		// The ad, billing and sign-in listeners exist only in scenes that call this. Both Menu and
		// Map do.
		GameObject s = Obj("Services", Vector3.zero);
		s.AddComponent<AdsService>();
		s.AddComponent<BillingService>();
		s.AddComponent<SignInService>();
	}

	static void Menu()
	{
		GameObject point1 = Obj("point1", new Vector3(0, 0.5f, 0));
		GameObject point2 = Obj("point2", new Vector3(0, 0.5f, 0));
		Obj("posPoint", new Vector3(0, 0.02f, 2.5f)).AddComponent<chosePosPointGarage>();
		GameObject cam = Obj("Main Camera", new Vector3(0, 1.6f, -3), "MainCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<BloomOptimized>();
		camMainMenu orbit = cam.AddComponent<camMainMenu>();
		orbit.point1 = point1;
		orbit.point2 = point2;
		Sun();
		menuGUI menu = Obj("menuGUI", Vector3.zero).AddComponent<menuGUI>();
		menu.cars = Cars();
		menu.respawn = Obj("garageRespawn", Vector3.zero).transform;
		menu.shareTexture = Tex("share");
		menu.clickClip = Clip("click");
		menu.winClip = Clip("win");
		menu.rotClip = Clip("roulette");
		menu.musicClip = Clip("music");
		Services();
	}

	/// <summary>
	/// x and y are viewport fractions, and the pad is 150×150 pixels measured from the bottom-left.
	/// For example, on a 1920×1080 screen gasPedal covers x 1689.6 to 1839.6 and y 54 to 204.
	/// Host.Tap measures y from the top, so taps at y 876 to 1026 land on it.
	/// </summary>
	static GUITexture Pad(string name, float x, float y, bool active = true)
	{
		GameObject go = Obj(name, new Vector3(x, y, 0));
		GUITexture t = go.AddComponent<GUITexture>();
		t.texture = Tex(name);
		t.pixelInset = new Rect(0, 0, 150, 150);
		go.SetActive(active);
		return t;
	}

	/// <summary>A map around c: map1 lies within ±500 of the origin, map2 within x,z of [-1024,0].</summary>
	static void Map(Vector3 c)
	{
		// The ground's top face is at c.y and it spans c±500 on x and z. RCCCarControllerV2 casts
		// a ray down onto it to settle each car.
		Box(Obj("ground", c + new Vector3(0, -0.5f, 0)), new Vector3(1000, 1, 1000), false);
		Sun();
		GameObject cam = Obj("Main Camera", c + new Vector3(0, 5, -10), "MainCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<BloomOptimized>();
		cam.AddComponent<CarCamera>();

		// The points are offset from c, and each is tagged with its own name.
		foreach (var p in new[] { new Vector3(0, 0, 150), new Vector3(150, 0, 100), new Vector3(-120, 0, -150) }) Obj("DeveleryPoint", c + p, "DeveleryPoint");
		foreach (var p in new[] { new Vector3(100, 0, -100), new Vector3(-150, 0, 80), new Vector3(60, 0, 200) }) Obj("InstPoint", c + p, "InstPoint");
		foreach (var p in new[] { new Vector3(-200, 0, -50), new Vector3(180, 0, -180), new Vector3(-60, 0, 220) }) Obj("TaxiPoint", c + p, "TaxiPoint");

		// InstHardMan and TaxiMan switch the language to "ru" in their Start, so they come before
		// MesManager and CarInput, which then set the saved one.
		InstHardMan inst = Obj("InstHardMan", Vector3.zero).AddComponent<InstHardMan>();
		inst.finish = Obj("InstFinish", Vector3.zero, "InstFinish");
		Engine.Prefab(inst.finish);
		inst.inst = Prefab<destroyHard>("hardware", "Untagged").gameObject;
		TaxiMan taxi = Obj("TaxiMan", Vector3.zero).AddComponent<TaxiMan>();
		taxi.finish = Engine.Prefab(Obj("TaxiFinish", Vector3.zero, "TaxiFinish"));
		DeveleryManager delivery = Obj("DeveleryManager", Vector3.zero).AddComponent<DeveleryManager>();
		GameObject finish = Obj("DeveleryFinish", Vector3.zero, "DeveleryFinish");
		// A trigger box, so DeveleryFinish's OnTriggerEnter fires when the car's collider enters
		// it.
		Box(finish, new Vector3(8, 4, 8), true);
		finish.AddComponent<DeveleryFinish>();
		delivery.finish = Engine.Prefab(finish);

		LevelManager level = Obj("LevelManager", Vector3.zero).AddComponent<LevelManager>();
		level.cars = Cars();
		level.respawn = new Transform[5];
		// Worked value: in map2 (c = (-512, 0, -512)), spot 1 becomes (-492, 0, -512).
		Vector3[] spots = { new Vector3(0, 0, 0), new Vector3(20, 0, 0), new Vector3(-20, 0, 0), new Vector3(0, 0, -20), new Vector3(40, 0, -20) };
		for (int i = 0; i < spots.Length; i++) level.respawn[i] = Obj("respawn" + i, c + spots[i]).transform;

		CarInput input = Obj("CarInput", Vector3.zero).AddComponent<CarInput>();
		input.key = Keyboard;
		input.leftPedalGUI = Pad("leftPedal", 0.02f, 0.05f);
		input.rightPedalGUI = Pad("rightPedal", 0.16f, 0.05f);
		input.brakePedalGUI = Pad("brakePedal", 0.75f, 0.05f);
		input.gasPedalGUI = Pad("gasPedal", 0.88f, 0.05f);
		// The joysticks start inactive.
		input.LeftJoystick = Pad("LeftJoystick", 0.05f, 0.1f, false);
		input.RightJoystick = Pad("RightJoystick", 0.8f, 0.1f, false);
		input.steeringWheelTexture = Tex("steeringWheel");
		input.map1 = Tex("map1");
		input.map2 = Tex("map2");
		input.carTexture = Tex("carOnMap");
		Obj("MesManager", Vector3.zero).AddComponent<MesManager>();

		// This order matches JobMarker's tag list, so the markers give codes 1 to 4. They sit at x
		// -20, 0, 20 and 40 and z 40, relative to c.
		string[] jobs = { "raceToPoint", "Develery", "Instatiate", "Taxi" };
		for (int i = 0; i < jobs.Length; i++)
			Box(Obj(jobs[i] + " marker", c + new Vector3(-20 + 20 * i, 0, 40), jobs[i]), new Vector3(8, 4, 8), true).gameObject.AddComponent<JobMarker>();
		// WaterRespawn broadcasts "respWater" when the car's collider enters this 20×20 trigger.
		Box(Obj("water", c + new Vector3(-80, 0, 0)), new Vector3(20, 2, 20), true).gameObject.AddComponent<WaterRespawn>();

		SetMat set = Obj("SetMat", Vector3.zero).AddComponent<SetMat>();
		set.Mat_Hi = new Material { name = "Mat_Hi" };
		set.Mat_Low = new Material { name = "Mat_Low" };
		set.Mat_Stvol = new Material { name = "Mat_Stvol" };
		// The three tree objects share one spot, and each gets a Renderer for SetMat's materials.
		set.obj_Hi = Obj("tree_Hi", c + new Vector3(30, 0, 10));
		set.obj_Stvol = Obj("tree_Stvol", c + new Vector3(30, 0, 10));
		set.obj_LOD = Obj("tree_LOD", c + new Vector3(30, 0, 10));
		foreach (GameObject g in new[] { set.obj_Hi, set.obj_Stvol, set.obj_LOD }) g.AddComponent<Renderer>();

		// SitZone and GetOutCar look for the "fpc" tag. The solid 0.6×1.8×0.6 box is what sets off
		// the SitZone trigger.
		GameObject man = Obj("Player", Vector3.zero, "fpc");
		man.AddComponent<SitInCar>();
		Box(man, new Vector3(0.6f, 1.8f, 0.6f), false);
		// GetOutCar instantiates whatever Engine.Prefab returns for this Player object.
		Obj("GetOutCar", Vector3.zero).AddComponent<GetOutCar>().player = Engine.Prefab(man);
		Services();
	}
}
