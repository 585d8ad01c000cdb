using UnityEngine;

public class destroyHard : MonoBehaviour {
	void Start () {
		// Removes the whole object, not just this component, after five seconds.
		Destroy (gameObject, 5);
	
	}
	
	// Update is called once per frame
	void Update () {

	}

}
