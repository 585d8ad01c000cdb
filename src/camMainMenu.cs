/*
 * Orbits a menu camera around one of two preset points chosen by a "chosePoint" message. ChoseCar
 * sets the target, distance, height and whether touch control is on. Update then, for the second
 * point only, eases the distance with the point's yaw and turns touch drags into turning and
 * height changes. LateUpdate places the camera behind the target using those values.
 */
using UnityEngine;

public class camMainMenu : MonoBehaviour
{
	public Transform playerCar;
	public float distance = 10f;
	public float height = 5f;
	public float heightOffset = 0.75f;
	public float heightDamping = 2f;
	public float rotationDamping = 3f;
	public float minimumFOV = 50f;
	public float maximumFOV = 70f;
	public float maximumTilt = 15f;

	Camera cam;

	float defaultHeight;
	float tiltAngle;

	GameObject point;
	public GameObject point1, point2;

		GameObject innerCam;
		bool rotCam;
		bool innerCamAct;

	void OnEnable ()
	{
		Messenger<int>.AddListener ("chosePoint", ChoseCar);
		Messenger<GameObject, bool>.AddListener ("innerCam", InnerCam);
	}

	void OnDisable ()
	{
		Messenger<int>.RemoveListener ("chosePoint", ChoseCar);
		Messenger<GameObject, bool>.RemoveListener ("innerCam", InnerCam);
	}

	void InnerCam (GameObject ic, bool setAct)
	{
		innerCam = ic;
		// While innerCamAct is true, horizontal drags turn innerCam instead of point2, and height
		// is left alone.
		innerCamAct = !setAct;
	}

	void ChoseCar (int car)
	{
		if(car == 1){
			point = point1;
			distance = 2.81f;
			height = 1.11f;
			rotCam = false;
		}else if(car == 2){
			point = point2;
			distance = 7;
			height = 1.45f;
			rotCam = true;
		}
		// Any value other than 1 or 2 leaves point, distance and height as they were.
		playerCar = point.transform;

		if(!playerCar) return;

		cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
	}

	void Start ()
	{
		distance = 2.81f;
		height = 1.11f;
	}

	void Update ()
	{
		if(!playerCar) return;

		if (!cam)
			cam = GetComponent<Camera>();

		if(rotCam){
			// A yaw inside (0,55), (335,360) or (160,227) degrees pulls the camera in toward 6
			// units at 2 units per second; any other yaw pushes it back toward 7.
			if(point2.transform.eulerAngles.y < 55 && point2.transform.eulerAngles.y > 0 || point2.transform.eulerAngles.y > 335 && point2.transform.eulerAngles.y < 360 ||
				point2.transform.eulerAngles.y < 227 && point2.transform.eulerAngles.y > 160){
				if(distance > 6){
					distance -= Time.deltaTime*2;
				}
			}
			else if(distance < 7){
				distance += Time.deltaTime*2;
			}
			if(Input.touchCount > 0){
				if(Input.GetTouch(0).phase == TouchPhase.Moved){
					Vector2 pos = Input.GetTouch(0).deltaPosition;
					if(!innerCamAct){
						point2.transform.Rotate(new Vector3(0, pos.x * 15 * Time.deltaTime, 0));
						// An upward drag lowers height only while it is above 0.3, and a downward
						// drag raises it only while it is below 4. For example, pos.y = 10 at
						// deltaTime 0.02 lowers height by 0.2.
						if(height > 0.3f  && pos.y > 0 || height < 4 && pos.y < 0){ 	
							height -= pos.y*Time.deltaTime*1;
						}
					}
					else{
						innerCam.transform.Rotate(new Vector3(0, pos.x * 9 * Time.deltaTime, 0));
					}
				}
			}
		}
	}

	void LateUpdate ()
	{
		if(!playerCar) return;

		float currentAngle = playerCar.eulerAngles.y;
		// This local shadows the field and is the world target height: the target's y plus the
		// height field.
		float height = playerCar.position.y  + this.height;
		
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;		
				
		// With rotationDamping 3 at 60 fps, each frame closes about 5% of the remaining yaw gap.
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, currentAngle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp(currentHeight, height, heightDamping * Time.deltaTime);

		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		transform.position = playerCar.position;
		transform.position -= currentRotation * Vector3.forward * distance;		
		transform.position = new Vector3(transform.position.x, (currentHeight + defaultHeight), transform.position.z);
		
		transform.LookAt (new Vector3(playerCar.position.x ,playerCar.position.y + heightOffset ,playerCar.position.z));
		
		// Roll is replaced by tiltAngle clamped to ±10 degrees.
		transform.eulerAngles = new Vector3 (transform.eulerAngles.x , transform.eulerAngles.y, Mathf.Clamp(tiltAngle ,-10f ,10f ));
	}
}
