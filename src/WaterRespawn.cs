using UnityEngine;

public class WaterRespawn : MonoBehaviour 
{
	
	void OnTriggerEnter(Collider other)
	{
		// LevelManager moves the car to a random respawn.
		if(other.gameObject.tag == "Car Collider")
			Messenger.Broadcast("respWater");
	}
}
