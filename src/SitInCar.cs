/*
 * Each physics step casts a ray forward from this object, up to maxRayDistance. When the ray hits
 * a collider tagged "Car Collider", it stores that collider's parent as the car and sets the flag
 * OnGUI reads to draw a button. Pressing E while aiming at a car broadcasts "sitInCar" with the
 * car and destroys this object.
 */
using UnityEngine;

public class SitInCar : MonoBehaviour {

	private bool showGui;
	
	private GameObject car;
	public float maxRayDistance = 2.0f;

		
	void FixedUpdate () {
				
				Vector3 forward =  gameObject.transform.TransformDirection(Vector3.forward);
				RaycastHit hit;
				
				if(Physics.Raycast(transform.position,forward,out hit,maxRayDistance)){
						if(hit.collider.gameObject.tag == "Car Collider"){
								showGui = true;
				
								// The car is the collider's parent, so the tagged collider is
								// expected to sit on a child of the car object.
								car = hit.collider.gameObject.transform.parent.gameObject;
								
						}
						
						// The key is read only while the ray hits a car, so E facing anything else
						// does nothing.
						if(hit.collider.gameObject.tag == "Car Collider" && Input.GetKeyDown(KeyCode.E)){
								
								Messenger<GameObject>.Broadcast("sitInCar",car);
								Destroy(gameObject);	
						}
						
				}else
		
				{
						
						// The flag clears only when the ray hits nothing; hitting a non-car object
						// leaves it as it was.
						showGui = false;
						
				}   
		    
		    }
		    
		    void OnGUI(){
		    		if(showGui){
		    				// The button is 0.8 of the screen height wide and centered
		    				// horizontally; at 1920x1080 it starts at x 528 and is 864 wide.
		    				if(GUI.Button(new Rect((Screen.width*0.5f - Screen.height*0.4f) , 0 ,Screen.height * 0.8f ,Screen.height  * 0.293f),string.Empty))
		    				showGui = false;		 
		    		
		    		}
		    }
}
