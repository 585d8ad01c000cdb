using UnityEngine;

public class SitZone : MonoBehaviour 
{
	
	void OnTriggerEnter(Collider other)
	{
		// The walking player near the car is offered the sit-in button for this car.
		if(other.gameObject.tag == "fpc")
			Messenger<GameObject,bool>.Broadcast("sitInCar?",transform.parent.gameObject,true);
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag == "fpc")
			Messenger<GameObject,bool>.Broadcast("sitInCar?",transform.parent.gameObject,false);
	}
}
