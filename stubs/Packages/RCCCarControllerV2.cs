// Stand-in for the car physics package's controller: drives the car on flat ground along its forward direction from the "inputCar" message.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
	public GameObject camRot;
	public GameObject innerCamera;
	/// <summary>Top speed in km/h.</summary>
	public float maxspeed = 100f;
	public float engineTorque = 1500f;
	public float brake = 3000f;

	float motorInput, steerInput;
	bool handbrake;

	void OnEnable() { Messenger<float, float, bool>.AddListener("inputCar", SetInput); }
	void OnDisable() { Messenger<float, float, bool>.RemoveListener("inputCar", SetInput); }

	void SetInput(float motor, float steer, bool handBrake)
	{
		motorInput = Mathf.Clamp(motor, -1, 1);
		steerInput = Mathf.Clamp(steer, -1, 1);
		handbrake = handBrake;
	}

	/// <summary>
	/// Throttle accelerates by engineTorque/250 m/s², a pedal against the motion brakes by brake/1000 m/s²
	/// and then reverses at half the force; with no input the car rolls to a stop at 1.5 m/s². Steering
	/// turns up to 45°/s, in full from 5 m/s.
	/// </summary>
	void FixedUpdate()
	{
		Rigidbody rb = GetComponent<Rigidbody>();
		// On flat ground the car rests level on the ground below it, so a car that a script lifts or tilts settles back.
		RaycastHit ground;
		if (Physics.Raycast(transform.position + Vector3.up, Vector3.down, out ground)) transform.position = new Vector3(transform.position.x, ground.point.y, transform.position.z);
		transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
		float dt = Time.deltaTime;
		float speed = Vector3.Dot(rb.velocity, transform.forward);
		float top = maxspeed / 3.6f;
		if (handbrake)
			speed = Toward(speed, brake / 1000f * dt);
		else if (motorInput * speed < 0)
			speed += motorInput * brake / 1000f * dt;
		else if (motorInput != 0)
			speed += motorInput * engineTorque / (speed >= 0 && motorInput > 0 ? 250f : 500f) * dt;
		else
			speed = Toward(speed, 1.5f * dt);
		speed = Mathf.Clamp(speed, -top / 3, top);
		transform.Rotate(new Vector3(0, steerInput * 45f * dt * Mathf.Clamp(speed / 5f, -1, 1), 0));
		rb.velocity = transform.forward * speed;
	}

	static float Toward(float speed, float step)
	{
		return Mathf.Abs(speed) <= step ? 0 : speed - (speed > 0 ? step : -step);
	}
}
