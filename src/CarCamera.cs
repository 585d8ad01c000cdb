using UnityEngine;

/// <summary>
/// Follows the car sent through the "choseCar" message, orbiting around its camRot point.
/// </summary>
public class CarCamera : MonoBehaviour
{
	public Transform playerCar; //Player's car.
	public Rigidbody playerRigid; //Player's car's rigidbody.
	public float distance = 10.0f; //Distance to look behind.
	public float height = 5.0f; //How height will be the camera?
	public float heightOffset = 0.75f;
	public float heightDamping = 2.0f; //Height change damping.
	public float rotationDamping = 3.0f; //Rotation damping.
	public float minimumFOV = 50.0f; //Minimum FOV of camera at base velocity.
	public float maximumFOV = 70.0f; //Maximum FOV of camera at maximum velocity.
	public float maximumTilt = 15.0f;
	private Camera cam;
	private float defaultHeight; //Default height of camera.
	private float tiltAngle;
	private float timerHeight = 2;
	private GameObject pointRot;
	private float beginHeght;
	void OnEnable()
	{
		Messenger<GameObject>.AddListener("choseCar",ChoseCar);
	}
	void OnDisable()
	{
		Messenger<GameObject>.RemoveListener("choseCar",ChoseCar);
	}
	void Start(){
		beginHeght = height;
	}
	private void ChoseCar(GameObject car)
	{
		playerCar = car.transform;
		if(!playerCar){
			return;
		}
		playerRigid = playerCar.GetComponent<Rigidbody>();
		cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		pointRot = car.GetComponent<RCCCarControllerV2>().camRot;
	}
	void Update()
	{
		if(!playerCar){
			return;
		}
		// Re-reads the rigidbody and orbit point when the car's rigidbody changes, since pointRot
		// is otherwise set only in ChoseCar.
		if(playerRigid!=playerCar.GetComponent<Rigidbody>()){
			playerRigid = playerCar.GetComponent<Rigidbody>();
			pointRot = playerCar.GetComponent<RCCCarControllerV2>().camRot;
		}
		//Calculating TiltAngle.
		tiltAngle = Mathf.Lerp (tiltAngle, Mathf.Clamp(playerCar.InverseTransformDirection(playerRigid.velocity).x * 2f, -35f, 35f), Time.deltaTime * 2f);

		//Checking if there's a camera attached to this object.
		if (!cam)
			cam = GetComponent<Camera>();

		//Adjusting camera FOV.
		cam.fieldOfView = Mathf.Lerp (minimumFOV, maximumFOV, playerRigid.velocity.magnitude * 3.0f / 150.0f);
		if(Input.touchCount > 0)
		{
		    if (Input.GetTouch(0).phase == TouchPhase.Moved)
			{ 
				// Only drags in the top 40% of the screen and right of the left 30% orbit the
				// camera, leaving the rest for driving controls.
				if(Input.GetTouch(0).position.y >Screen.height*0.6f){
					if(Input.GetTouch(0).position.x >(Screen.width*0.3f)){

						Vector2 touchDeltaPosition = Input.GetTouch(0).deltaPosition;
				       	pointRot.transform.Rotate(new Vector3(0, -touchDeltaPosition.x *15f* Time.deltaTime, 0));
						// Dragging up lowers the camera and down raises it; height only changes
						// while it stays inside 0.3 to 10, so one frame can overshoot slightly.
						if((height >0.3f && touchDeltaPosition.y>0) || (height<10f && touchDeltaPosition.y<0)){
							height -=touchDeltaPosition.y *Time.deltaTime*2;
							// The dragged height becomes the new rest height that the ground lift
							// later settles back to.
							beginHeght = height;
						}
					}
				}

			}
		}
		RaycastHit hit;
		float distanceRay = 0;
		if(Physics.Raycast(transform.position,-Vector3.up,out hit)){
			distanceRay = hit.distance;
		}
		// Ground within 1 unit below (or no hit at all, leaving 0) lifts the camera fast and
		// restarts the 2 second wait before it may sink again.
		if(distanceRay<1){
			height +=Time.deltaTime*8f;
			timerHeight =2;
		}else if(height>beginHeght && timerHeight<=0)
			height -=Time.deltaTime*0.5f;
		else timerHeight -= Time.deltaTime;
	}
	void LateUpdate()
	{
		if(!playerCar||!playerRigid){
			return;
		}
		//Calculating wanted rotation and height.
		float wantedRotationAngle = pointRot.transform.eulerAngles.y;
		float wantedHeight = pointRot.transform.position.y + height;
		
        //Getting current rotation and height.
        float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;

		//Smoothly rotating camera around the Y axis.
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		
		//Smoothly changing the height of camera.
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);

		//Converting angle x = 0 and y = currentRotationAngle to rotation.
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);

		//Setting camera position and offsetting it by multiplying currentRotation by the position.
		//By doing this, camera always stays at distance from player, not moving with the player rotation.
		transform.position = playerCar.position;
		// Places the camera distance units behind the car along the smoothed orbit angle, so it
		// lags behind turns instead of snapping.
		transform.position -= currentRotation * Vector3.forward * distance;

		//Setting y position to currentHeight (camera changes height over the time)
		//So camera moves up/down smoothly.
		transform.position = new Vector3 (transform.position.x, currentHeight + defaultHeight, transform.position.z);

		//Looking at the player all the time.
		transform.LookAt (new Vector3(playerCar.position.x, playerCar.position.y + heightOffset, playerCar.position.z));

        //Adjusting camera tilt angle with car velocity.
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, Mathf.Clamp(tiltAngle, -10f, 10f));
	}
}
