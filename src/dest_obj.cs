using UnityEngine;

public class dest_obj : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The object is destroyed 5 seconds after it starts.
		Destroy(gameObject,5);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
