using UnityEngine;

public class DeveleryFinish : MonoBehaviour 
{
	
	void OnTriggerEnter(Collider other)
	{
		// DeveleryManager.End leaves the finish in place, so it is removed here before a second entry
		// could pay again.
		if(other.gameObject.tag != "Car Collider") return;
		Messenger.Broadcast("develeryFinish");
		Destroy(this.gameObject);
	}
}
