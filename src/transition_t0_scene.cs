using UnityEngine;

public class transition_t0_scene : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter (Collider col) {
		if (col.tag == "Player") {
			// Any collider tagged "Player" entering this trigger loads the scene "testlevel".
			Application.LoadLevel("testlevel");
		}
	}
}
