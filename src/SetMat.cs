using UnityEngine;

public class SetMat : MonoBehaviour {

	public Material Mat_Hi;
	public Material Mat_Low;
	public Material Mat_Stvol;
	public GameObject obj_Hi;
	public GameObject obj_Stvol;
	public GameObject obj_LOD;
	// Use this for initialization
	void Start () {
		// Shared materials are assigned, so every renderer using the same material asset sees any
		// later edit to it.
		obj_Hi.GetComponent<Renderer>().sharedMaterial = Mat_Hi;
		obj_LOD.GetComponent<Renderer>().sharedMaterial = Mat_Low;
		obj_Stvol.GetComponent<Renderer>().sharedMaterial = Mat_Stvol;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
