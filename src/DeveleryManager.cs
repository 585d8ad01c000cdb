/*
 * Runs a timed delivery job through Messenger events. A begin event hides the tagged start markers
 * and spawns the finish prefab at a random "DeveleryPoint". It then sets a countdown from the
 * finish's distance to the car, stops the car and turns it toward the finish. Update counts the
 * time down and reports a failed result at zero, while "develeryFinish" reports a score from the
 * time left. Both paths pause the game, show the markers again and clear the arrow, timer and
 * quest position. Start must cache the marker arrays before any begin event arrives.
 */
using UnityEngine;

public class DeveleryManager : MonoBehaviour
{
	GameObject[] devBegin;
	GameObject[] instBegin;
	GameObject[] taxiBegin;
	GameObject[] raceBegin;
	GameObject[] devPoints;
	
	/// <summary>
	/// Seconds of countdown per world unit of distance; a finish 50 units from the car with the
	/// default 1 gives 50 seconds.
	/// </summary>
	public float timeMet = 1f;
	
	public GameObject finish;
	private GameObject beginPont;
	private float allTime = 0f;
	
	public bool startRace = false;
	
	private GameObject car;
	
	void OnEnable()
	{
		Messenger.AddListener("DeveleryBegin",BeginDevelery);
		Messenger.AddListener("raceToPointBegin",BeginDevelery);
		Messenger.AddListener("develeryFinish",End);
		Messenger<GameObject> .AddListener("develeryBeginPoint",BeginPoint);
	}
	
	void OnDisable()
	{
		Messenger.RemoveListener("develeryFinish",End);
		Messenger.RemoveListener("DeveleryBegin",BeginDevelery);
		Messenger.RemoveListener("raceToPointBegin",BeginDevelery);
		Messenger<GameObject> .RemoveListener("develeryBeginPoint",BeginPoint);
	}
	
	void End ()
	{
		// The score is the whole seconds left times five, so 12.7 seconds left becomes 12 and the
		// score 60.
		Messenger<float,bool,int>.Broadcast("resultJob",((int)(allTime))*5,true,0);
		startRace = false;
		Time.timeScale = 0f;
		Messenger<bool> .Broadcast ("showCarGUI",false);
		EndDevelery ();
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(startRace)
		{
			allTime -= Time.deltaTime;
			// The time ran out before "develeryFinish" arrived, so this reports a failed result
			// with a score of zero.
			if(allTime < 0)
			{
				startRace = false;
				//end
				Messenger<bool> .Broadcast ("showCarGUI",false);
				Time.timeScale = 0f;
				Messenger<float,bool,int>.Broadcast("resultJob",0f,false,1);
				EndDevelery ();
				GameObject[] fins = GameObject.FindGameObjectsWithTag("DeveleryFinish");
				foreach(GameObject fin in fins)
				{
					Destroy(fin);
				}
			}
		}
	}
	
	void BeginPoint (GameObject bp)
	{
		beginPont = bp;
	}
	
	void Start ()
	{
		raceBegin = GameObject.FindGameObjectsWithTag("raceToPoint");
		devBegin = GameObject.FindGameObjectsWithTag("Develery");
		instBegin = GameObject.FindGameObjectsWithTag("Instatiate");
	}
	
	void BeginDevelery ()
	{		
		car = GameObject.FindGameObjectWithTag("car");
		foreach(GameObject bg in raceBegin)
		{
			bg.SetActive(false);
		}
		
		foreach(GameObject bg in devBegin)
		{
			bg.SetActive(false);
		}
		
		foreach(GameObject bg in instBegin)
		{
			bg.SetActive(false);
		}
		
		// Unity's tag search skips inactive objects, and EndDevelery shows again the taxis found
		// here.
		taxiBegin = GameObject.FindGameObjectsWithTag("Taxi");
		
		foreach(GameObject bg in taxiBegin)
		{
			bg.SetActive(false);
		}
		
		devPoints = GameObject.FindGameObjectsWithTag("DeveleryPoint");
		// The upper bound of the int overload is exclusive, so every index is valid; with no
		// tagged points, Length 0 makes devPoints[0] throw.
		int r = Random.Range(0,devPoints.Length);
		GameObject fin = Instantiate(finish,devPoints[r].transform.position,
		                              devPoints[r].transform.rotation) as GameObject;
		
		float d = Vector3.Distance(fin.transform.position,car.transform.position);
		
		allTime = d*timeMet;
		
		startRace = true;
		
		Messenger<GameObject,bool>.Broadcast("arrow",fin,true);
		Messenger<float,bool>.Broadcast("timer",allTime,true);
		
		// The Rigidbody is zeroed and its drag cleared here, and EndDevelery zeroes and clears it
		// again.
		car.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		car.GetComponent<Rigidbody>().velocity = Vector3.zero;
		
		car.GetComponent<Rigidbody>().angularDrag = 0f;
		car.GetComponent<Rigidbody>().drag = 0f;
		
		
		// The car is lifted one unit and turned to face the spawned finish.
		car.transform.position = new Vector3(car.transform.position.x,car.transform.position.y+1,car.transform.position.z);
		car.transform.LookAt(fin.transform);
		
		Messenger<float,float,bool>.Broadcast("posQuest",fin.transform.position.x,fin.transform.position.z,true);
	}
	
	void EndDevelery()
	{
		Messenger<bool>.Broadcast("mute",true);
		foreach(GameObject bg in raceBegin)
		{
			bg.SetActive(true);
		}
		
		foreach(GameObject bg in devBegin)
		{
			bg.SetActive(true);
		}
		
		foreach(GameObject bg in instBegin)
		{
			bg.SetActive(true);
		}
		
		foreach(GameObject bg in taxiBegin)
		{
			bg.SetActive(true);
		}
		
		Messenger<GameObject,bool>.Broadcast("arrow",null,false);
		Messenger<float,bool>.Broadcast("timer",0,false);
		
		car.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		car.GetComponent<Rigidbody>().velocity = Vector3.zero;
		
		car.GetComponent<Rigidbody>().angularDrag = 0f;
		car.GetComponent<Rigidbody>().drag = 0f;
		
		Messenger<float,float,bool>.Broadcast("posQuest",0f,0f,false);
	}
}
