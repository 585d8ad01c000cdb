using UnityEngine;

public class GetOutCar : MonoBehaviour 
{
	public GameObject player;
	
	void OnEnable()
	{
		Messenger.AddListener("GetOut",GetOut);
		Messenger<GameObject>.AddListener("sitInCar",SitIn);
	}
	
	void OnDisable()
	{
		Messenger.RemoveListener("GetOut",GetOut);
		Messenger<GameObject>.RemoveListener("sitInCar",SitIn);
	}
	
	void GetOut()
	{
		// The walking player stands 2.6 units to the car's right, facing it, so SitInCar's ray reaches
		// the car's collider, outside its box at any heading.
		Transform car = GameObject.FindGameObjectWithTag("car").transform;
		Vector3 pos = car.position+car.TransformDirection(Vector3.right)*2.6f+Vector3.up;
		GameObject man = Instantiate(player,pos,Quaternion.identity) as GameObject;
		man.transform.LookAt(new Vector3(car.position.x,pos.y,car.position.z));
	}
	
	void SitIn(GameObject car)
	{
		// Destroy is deferred, so MesManager still finds the walking player by tag right after this.
		foreach(GameObject man in GameObject.FindGameObjectsWithTag("fpc"))
			Destroy(man);
		Messenger<GameObject,bool>.Broadcast("sitInCar?",car,false);
		Messenger<bool>.Broadcast("showCarGUI",true);
	}
}
