/*
 * Runs one timed taxi job per "TaxiBegin" event: it spawns the finish prefab at a random
 * TaxiPoint, grants time in proportion to the distance from the car, and hides the other job
 * starters. Update counts that time down. Staying within 10 units of the finish for 5 seconds
 * broadcasts "TaxiFinish", and End then reports a reward, while running out of time reports a
 * failure. Both endings set the time scale to zero and call EndTaxi, which restores the starters
 * and clears the HUD broadcasts.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SmartLocalization
{
public class TaxiMan : MonoBehaviour {
		
		private List<SmartCultureInfo> availableLanguages;
		private LanguageManager langManager;
		
		private GameObject[] devBegin;
		private GameObject[] instBegin;
		private GameObject[] taxiBegin;
		private GameObject[] raceBegin;
		private GameObject[] taxiPoints;

		public GameObject finish;
		private GameObject beginPont;
		/// <summary>
		/// Seconds allowed per unit of distance; a finish 120 units away with the default of 1
		/// gives 120 seconds.
		/// </summary>
		public float timeMet = 1f;
		private float allTime;
		private bool startRace;

		private GameObject car;
		private GameObject finishJob;

		private GameObject instHard;
		public GUIStyle stlWait;
		
		private bool waitAtStop;
		/// <summary>
		/// Seconds the car must stay near the finish; FixedUpdate resets it to 5 whenever the car
		/// leaves the radius, so the wait must be unbroken.
		/// </summary>
		private float timeWait = 5f;
		
		private float coofSizeFont = 1f;
		
		/// <summary>
		/// Picks a multiplier from the screen width bracket; a width of 1366 falls in the 1920
		/// bracket and gets 3.6. The multiplier scales the style's current size, so each call
		/// compounds it; Start calls it once.
		/// </summary>
		void SetFontSize(){
		   int w = Screen.width;
		        if (w <= 480)       // ~iPhone 1G, 3G, iPod 1, 2 
		        {
		            coofSizeFont = 1.0f;
		        }
		        else if (w <= 854)
		        {
		            coofSizeFont = 1.3f;
		        }
		        else if (w <= 1024)       // ~iPad 1, 2, Mini
		        {
		            coofSizeFont = 1.9f;
		        }
		        else if (w <= 1280)
		        {
		            coofSizeFont = 2.3f;
		        }
		        else if (w <= 1920)
		        {
		            coofSizeFont = 3.6f;
		        }else 
		         {
		            coofSizeFont = 4.0f;
		        }
		        
		        ScaleFontSize(stlWait);
		 }
	
	void ScaleFontSize(GUIStyle stl){
		
					// The cast truncates, so a font size of 14 at 3.6 becomes 50, not 50.4.
					stl.fontSize = (int)(stl.fontSize * coofSizeFont);

	}
	
		
		
		/// <summary>
		/// Listeners are paired with the removals in OnDisable, so a disabled component receives
		/// none of these events.
		/// </summary>
		void OnEnable(){
			Messenger.AddListener("TaxiBegin",BeginTaxi);
			Messenger.AddListener("TaxiFinish",End);
			Messenger<GameObject>.AddListener("TaxiBeginPoint",BeginPoint);
		}
		
		void OnDisable(){
			Messenger.RemoveListener("TaxiBegin",BeginTaxi);
			Messenger.RemoveListener("TaxiFinish",End);
			Messenger<GameObject>.RemoveListener("TaxiBeginPoint",BeginPoint);
		}
		
		void End(){

				// The reward is the whole seconds left times 5; 37.8 seconds left gives 37 * 5 =
				// 185.
				Messenger<float,bool,int>.Broadcast("resultJob",((int)allTime)*5,true,0);
				
				startRace = false;
				// With a time scale of zero, Time.deltaTime is zero, so neither countdown in
				// Update advances further.
				Time.timeScale = 0;
				Messenger<bool>.Broadcast("showCarGUI",false);
				
				Destroy(finishJob);
				
				EndTaxi();
		}
		
		void FixedUpdate(){
			if(startRace){
			   // The 10-unit radius is measured in straight-line distance, height included.
			   if(Vector3.Distance(finishJob.transform.position ,car.transform.position) < 10){
			   		waitAtStop = true;
			   }else
			   {
			   		timeWait = 5;
			   		waitAtStop = false;
			   }
			   
			  }
		}
		
		void OnGUI () {
				if(waitAtStop){
						GUI.Box(new Rect(Screen.width*0.1f,Screen.height*0.2f,Screen.width*0.8f,Screen.height * 0.3f),langManager.GetTextValue("jobTaxiWait"),stlWait);
						// Shows the remaining wait as truncated whole seconds; 3.7 displays as 3.
						GUI.Box(new Rect(Screen.width*0.3f,Screen.height*0.5f,Screen.width*0.4f,Screen.height * 0.2f),""+(int)timeWait,stlWait);

				}
		
		}
		
		void Update (){
				if(waitAtStop){
				 		timeWait -= Time.deltaTime;
				 		// The flag is cleared before the broadcast so this branch does not
				 		// broadcast "TaxiFinish" again on later frames.
				 		if(timeWait < 0){
				 				waitAtStop = false;

				 				Messenger.Broadcast("TaxiFinish");
				 		}
				}
					 	
				 		if(startRace){
								allTime -= Time.deltaTime;
								// The time-out path ends the job with a zero reward and false.
								// Clearing waitAtStop afterwards also hides the wait prompt.
								if(allTime < 0){
										startRace = false;
										Messenger<bool>.Broadcast("showCarGUI",false);
										Time.timeScale = 0;
										Messenger<float,bool,int>.Broadcast("resultJob",0f,false,1);
										EndTaxi();
										waitAtStop = false;
								}
						}
		}
		
		/// <summary>
		/// The stored point is only written to the log in BeginTaxi.
		/// </summary>
		void BeginPoint(GameObject bp){
				beginPont = bp;
		}
		
		// Use this for initialization
		void Start () {
							langManager = LanguageManager.Instance;
							// The language is fixed here; the wait prompt text is looked up by key
							// through this manager.
							langManager.ChangeLanguage("ru");	
							SetFontSize();
		}
		
		void BeginTaxi () {
			
				taxiPoints = GameObject.FindGameObjectsWithTag("TaxiPoint");
				// Integer Range excludes the upper bound, so any TaxiPoint may be chosen; none makes
				// indexing fail.
				int ind = Random.Range(0,taxiPoints.Length);
				
				car = GameObject.FindGameObjectWithTag("car");
				
				finishJob = Instantiate(finish,taxiPoints[ind].transform.position,taxiPoints[ind].transform.rotation) as GameObject;
		
				Debug.Log(beginPont);
				
				// The time budget uses the car's position before it is lifted and turned below.
				float dist = Vector3.Distance(finishJob.transform.position, car.transform.position);
				allTime = dist*timeMet;
				
				startRace = true;
				
				Messenger<GameObject,bool>.Broadcast("arrow",finishJob,true);
				Messenger<float,float,bool>.Broadcast("posQuest",finishJob.transform.position.x,finishJob.transform.position.z,true);
				Messenger<float,bool>.Broadcast("timer",allTime,true);
				
				
				// The car's motion and drag are zeroed before it is raised one unit and pointed at
				// the finish.
				car.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			car.GetComponent<Rigidbody>().velocity = Vector3.zero;
			car.GetComponent<Rigidbody>().angularDrag = 0;
			car.GetComponent<Rigidbody>().drag = 0;		
				
				car.transform.position = new Vector3(car.transform.position.x,car.transform.position.y + 1,car.transform.position.z);
				
				car.transform.LookAt(finishJob.transform);
				
				
				
				
				raceBegin = GameObject.FindGameObjectsWithTag("raceToPoint");
				devBegin = GameObject.FindGameObjectsWithTag("Develery");
				instBegin = GameObject.FindGameObjectsWithTag("Instatiate");
				
				// These job starters are hidden during a run; EndTaxi reactivates the same
				// cached arrays.
				foreach(GameObject o in raceBegin){
				    o.SetActive(false);
				}		
				
				
				foreach(GameObject o in devBegin){
				    o.SetActive(false);
				}
				
				foreach(GameObject o in instBegin){
				    o.SetActive(false);
				}
				
				taxiBegin = GameObject.FindGameObjectsWithTag("Taxi");
				foreach(GameObject o in taxiBegin){
				    o.SetActive(false);
				}
				
				
		}
		
		void EndTaxi () {
				
				// EndTaxi uses arrays and car filled by BeginTaxi, so it must not run
				// before a job has begun.
				Messenger<bool>.Broadcast("mute",true);

				
				foreach(GameObject o in raceBegin){
				    o.SetActive(true);
				}
				
				foreach(GameObject o in devBegin){
				    o.SetActive(true);
				}
				
				foreach(GameObject o in instBegin){
				    o.SetActive(true);
				}
				
				foreach(GameObject o in taxiBegin){
				    o.SetActive(true);
				}
								
				// Every object tagged "TaxiFinish" is destroyed, not only the finish spawned by
				// this job.
				GameObject[] obj = GameObject.FindGameObjectsWithTag("TaxiFinish");
				
				
				foreach(GameObject o in obj){
						Destroy(o);
				}
				
				
				// These broadcasts send "arrow", "timer" and "posQuest" with null or zero values
				// and false, matching the true broadcasts sent in BeginTaxi.
				Messenger<GameObject,bool>.Broadcast("arrow",null,false);	
				Messenger<float,bool>.Broadcast("timer",0,false);
				
				car.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			car.GetComponent<Rigidbody>().velocity = Vector3.zero;
			    car.GetComponent<Rigidbody>().angularDrag = 0;
				car.GetComponent<Rigidbody>().drag = 0;		
				
				Messenger<float,float,bool>.Broadcast("posQuest",0,0,false);
		
		}
}
}
