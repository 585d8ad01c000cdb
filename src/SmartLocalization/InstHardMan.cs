/*
 * Runs a timed job: on "InstBegin" it hides the other job markers and spawns a finish marker plus
 * a hidden object at a random "InstPoint". It then sets a time limit from the car's distance and
 * turns the car toward the finish. FixedUpdate flags when the car is within 10 units of the
 * finish, and while that holds, Update runs a 5-second countdown that OnGUI displays. When the
 * countdown ends, "InstFinish" reaches End, which reports a score, pauses time and reveals the
 * object. If the overall limit expires first, a failed result is broadcast and the object
 * destroyed. EndInst re-enables the arrays BeginInst filled, so BeginInst must run before either
 * ending.
 */
using UnityEngine;
using SmartLocalization;
using System.Collections.Generic;
namespace SmartLocalization {
public class InstHardMan : MonoBehaviour {
	private List<SmartCultureInfo> availableLanguages;
	private LanguageManager langManager;
	private GameObject[] devBegin;
	private GameObject[] instBegin;
	private GameObject[] taxiBegin;
	private GameObject[] raceBegin;
	private GameObject[]instPoints;
	public GameObject finish;
	public GameObject inst;
	GameObject beginPont;
	public float timeMet=1f;
	float timeInst=5f;
	float allTime,coofSizeFont=1f;
	public GUIStyle stlWait;
	bool startRace;
	GameObject car,finishJob,instHard;
	bool instHardGo;
	
	void SetFontSize()
	{
		int w = Screen.width;
		// Width thresholds pick a multiplier: a 1280 px screen gives 2.3, turning a 20 px font
		// into 46. The style's current size is multiplied, so repeated calls would compound.
		if(w<=480)coofSizeFont=1;
		else if(w<=854)coofSizeFont=1.3f;
		else if(w<=1024)coofSizeFont=1.9f;
		else if(w<=1280)coofSizeFont=2.3f;
		else if(w<=1920)coofSizeFont=3.6f;
		else coofSizeFont=4;
		ScaleFontSize(stlWait);
	}
	void ScaleFontSize(GUIStyle stl)
	{
		stl.fontSize=(int)(stl.fontSize*coofSizeFont);
	}
	void OnEnable() {
		// регистрация процедуры реакции на сообщение в фукции, которою определяем в  этом скрипте
		Messenger.AddListener("InstBegin",BeginInst);
		Messenger.AddListener("InstFinish",End);
		Messenger<GameObject>.AddListener("InstBeginPoint",BeginPoint);
		
	}
	void OnDisable() {
		// освобождение ссылки на фукцию при выходе
		Messenger.RemoveListener("InstBegin",BeginInst);
		Messenger.RemoveListener("InstFinish",End);
		Messenger<GameObject>.RemoveListener("InstBeginPoint",BeginPoint);
		
	}
	// наша фукция реагирует на сообщение
	void End ()
	{
		// The cast binds before the multiplication: 12.7 seconds left becomes 12, giving a score
		// of 60.
		Messenger<float,bool,int>.Broadcast("resultJob",(int)allTime*5,true,0);
		startRace=false;
		// A time scale of 0 halts physics and the deltaTime-based countdowns in Update.
		Time.timeScale=0;
		Messenger<bool>.Broadcast("showCarGUI",false);
		Destroy(finishJob);
		instHard.SetActive(true);
		EndInst();
	}
	void FixedUpdate()
	{
		if(startRace)
		{
			// Leaving the 10-unit radius resets the wait to 5 seconds, so the car must stay near
			// the finish for the whole countdown. car and finishJob are only set by BeginInst,
			// which is also what sets startRace.
			if(Vector3.Distance(finishJob.transform.position,car.transform.position)<10)
			{
				instHardGo=true;
			}
			else
			{
				timeInst=5;
				instHardGo=false;
			}
		}
	}
	void OnGUI()
	{
		if(instHardGo)
		{
			GUI.Box(new Rect(Screen.width*0.1f,Screen.height*0.2f,Screen.width*0.8f,Screen.height*0.3f),langManager.GetTextValue("jobInstWait"),stlWait);
			GUI.Box(new Rect(Screen.width*0.3f,Screen.height*0.5f,Screen.width*0.4f,Screen.height*0.2f),""+(int)timeInst,stlWait);
		}
	}
	void Update()
	{
		if(instHardGo)
		{
			timeInst-=Time.deltaTime;
			if(timeInst<0)
			{
				instHardGo=false;
				// The "InstFinish" listener registered in OnEnable is End, so the success path
				// runs from here.
				Messenger.Broadcast("InstFinish");
				GameObject[] instFinish = GameObject.FindGameObjectsWithTag("InstFinish");
				foreach (var go3 in instFinish) {
					
					Destroy(go3);
				}
			}
		}
		if(startRace)
		{
			allTime-=Time.deltaTime;
			if(allTime<0)
			{
				// Timeout path: the result carries 0, false and code 1, and the spawned object is
				// destroyed rather than shown.
				startRace=false;
				Messenger<bool>.Broadcast("showCarGUI",false);
				Time.timeScale=0;
				Messenger<float,bool,int>.Broadcast("resultJob",0,false,1);
				EndInst();
				instHardGo=false;
				Destroy(instHard);
				GameObject[] instFinish = GameObject.FindGameObjectsWithTag("InstFinish");
				foreach (var go3 in instFinish) {
					
					Destroy(go3);
				}
				
				
				
			}
		}
		
	}
	void BeginPoint(GameObject bp)
	{
		beginPont=bp;
	}
	
	
	void Start (){
		langManager = LanguageManager.Instance;
		langManager.ChangeLanguage("ru");
		
		
		SetFontSize();
	}
	void BeginInst ()
	{
		// Other job markers are hidden while the job runs, and EndInst re-enables these same
		// arrays.
		car = GameObject.FindGameObjectWithTag("car");
		raceBegin =GameObject.FindGameObjectsWithTag("raceToPoint");
		foreach (var go in raceBegin) {
			go.SetActive(false);}
		devBegin = GameObject.FindGameObjectsWithTag("Develery");
		foreach (var go in devBegin) {
			go.SetActive(false);}
		instBegin =GameObject.FindGameObjectsWithTag("Instatiate");
		foreach (var go in instBegin) {
			go.SetActive(false);}
		taxiBegin =GameObject.FindGameObjectsWithTag("Taxi");
		foreach (var go in taxiBegin) {
			go.SetActive(false);}
		
		instPoints = GameObject.FindGameObjectsWithTag("InstPoint");
		int rndPoint=Random.Range(0,instPoints.Length);
		instHard=Instantiate(inst,instPoints[rndPoint].transform.position,instPoints[rndPoint].transform.rotation) as GameObject;
		instHard.SetActive(false);
		finishJob=Instantiate(finish,instPoints[rndPoint].transform.position,instPoints[rndPoint].transform.rotation) as GameObject;
		float distOne=Vector3.Distance(finishJob.transform.position,car.transform.position);
		// The limit scales with distance: 80 units at timeMet 1 gives 80 seconds.
		allTime=distOne*timeMet;
		
		startRace=true;
		// show UI
		Messenger<GameObject,bool>.Broadcast("arrow",finishJob,true);
		Messenger<float,bool>.Broadcast("timer",allTime,true);
		
		car.GetComponent<Rigidbody>().angularVelocity=Vector3.zero;
		car.GetComponent<Rigidbody>().velocity=Vector3.zero;
		car.GetComponent<Rigidbody>().angularDrag=0;
		car.GetComponent<Rigidbody>().drag=0;
		// The car is lifted by 1 unit before being turned to face the finish.
		car.transform.position=new Vector3(car.transform.position.x,car.transform.position.y+1,car.transform.position.z);
		car.transform.LookAt(finishJob.transform);
		Messenger<float,float,bool>.Broadcast("posQuest",finishJob.transform.position.x,finishJob.transform.position.z,true);
		
		
		
	}
	void EndInst ()
	{
		// Before the markers are restored, "mute" is broadcast with true.
		Messenger<bool>.Broadcast("mute",true);
		
		foreach (var go in raceBegin) {
			go.SetActive(true);}
		foreach (var go in devBegin) {
			go.SetActive(true);}
		foreach (var go in instBegin) {
			go.SetActive(true);}
		foreach (var go in taxiBegin) {
			go.SetActive(true);}
		
		Messenger<GameObject,bool>.Broadcast("arrow",null,false);
		Messenger<float,bool>.Broadcast("timer",0,false);
		
		car.GetComponent<Rigidbody>().angularVelocity=Vector3.zero;
		car.GetComponent<Rigidbody>().velocity=Vector3.zero;
		car.GetComponent<Rigidbody>().angularDrag=0;
		car.GetComponent<Rigidbody>().drag=0;
		
		Messenger<float,float,bool>.Broadcast("posQuest",0,0,false);
	}
}
}
