/*
 * Bobs the object between its start height and 0.04 units above it at 0.02 units per second, with
 * moveTop flipping the direction at each end.
 */
using UnityEngine;

public class chosePosPointGarage : MonoBehaviour {
	float beginY;
	bool moveTop = true;
	// Use this for initialization
	void Start () {
		beginY = transform.position.y;
	}
	
	// Update is called once per frame
	void Update () {
		if(transform.position.y < beginY+0.04f && moveTop){
			transform.position += Vector3.up*Time.deltaTime*0.02f;
			if(transform.position.y > beginY+0.04f)
				moveTop = false;
		}
		else if(!moveTop){
			transform.position += Vector3.down*Time.deltaTime*0.02f;
			if(transform.position.y < beginY)
				moveTop = true;
		}
	}
}
