using UnityEngine;

public class JobMarker : MonoBehaviour 
{
	// A marker's tag names its job: raceToPoint 1, Develery 2, Instatiate 3, Taxi 4. Race to point is
	// run by DeveleryManager, so its begin point goes there too.
	static readonly string[] jobTags = {"raceToPoint","Develery","Instatiate","Taxi"};
	static readonly string[] beginPoints = {"develeryBeginPoint","develeryBeginPoint","InstBeginPoint","TaxiBeginPoint"};
	
	int Code { get { return System.Array.IndexOf(jobTags,gameObject.tag)+1; } }
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag != "Car Collider") return;
		Messenger<int,bool>.Broadcast("beginJobGUI",Code,true);
		Messenger<GameObject>.Broadcast(beginPoints[Code-1],this.gameObject);
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag != "Car Collider") return;
		Messenger<int,bool>.Broadcast("beginJobGUI",Code,false);
	}
}
