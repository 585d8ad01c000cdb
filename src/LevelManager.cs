/*
 * Spawns the player's chosen car at one of the first five respawn points, and moves it back to a
 * random one of those points when a "respWater" message arrives. Start reads the car number from
 * obscured prefs, using a separate key when poligon is set, and stores 1 if the key is absent. It
 * then broadcasts the spawned car as "choseCar".
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using SmartLocalization;

public class LevelManager : MonoBehaviour {
	GameObject RCCCanvas;
	public GameObject[] cars;
	public Transform[] respawn;
	public bool poligon;

	GameObject car;
	int selectedCar = 1;

	void OnEnable()
	{
		Messenger.AddListener("respWater", RespWater);
		
	}
	
	void OnDisable()
	{
		Messenger.RemoveListener("respWater", RespWater);
	}
	
	void RespWater()
	{
		// The integer Range excludes its upper bound, so this picks index 0 to 4, and respawn
		// needs at least five entries.
		int Rnd = UnityEngine.Random.Range(0,5);
		car.transform.position = respawn[Rnd].transform.position;
		car.transform.rotation = respawn[Rnd].transform.rotation;
	}
	
	void Start () {
		Application.targetFrameRate = 30;
		Time.timeScale = 1f;
		
		if (!poligon)
		{
			if (!ObscuredPrefs.HasKey("selectedCar"))
			{
				ObscuredPrefs.SetInt("selectedCar", 1);
				ObscuredPrefs.Save();
				selectedCar = 1;
			}
			else 
			{
				// The stored number is 1-based: a stored 3 spawns cars[2].
				selectedCar = ObscuredPrefs.GetInt("selectedCar"); 
			}
		}
		else
		{
			if (!ObscuredPrefs.HasKey("poligonCar"))
			{
				ObscuredPrefs.SetInt("poligonCar", 1);
				ObscuredPrefs.Save();
				selectedCar = 1;
			}
			else 
			{
				selectedCar = ObscuredPrefs.GetInt("poligonCar"); 
			}
		}
		
		// random respawn
		int Rnd = UnityEngine.Random.Range(0,5);
		
		// Car Spawn
		car = Instantiate(cars[selectedCar-1], respawn[Rnd].position, respawn[Rnd].rotation)  as GameObject;
		
		// Find Canvas
		RCCCanvas =  GameObject.FindGameObjectWithTag("RCCCanvas");
		
		Messenger<GameObject>.Broadcast("choseCar", car);
	}
}
