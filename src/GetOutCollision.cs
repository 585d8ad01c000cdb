/*
 * Broadcasts false when a collider enters this trigger and true when one leaves it.
 */
using UnityEngine;

public class GetOutCollision : MonoBehaviour 
{
	
	void OnTriggerEnter(Collider other)
	{
		Messenger<bool,GameObject>.Broadcast("getOutCollision",false,this.gameObject);
	}
	
	void OnTriggerExit(Collider other)
	{
		Messenger<bool,GameObject>.Broadcast("getOutCollision",true,this.gameObject);
	}
}
