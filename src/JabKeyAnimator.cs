using UnityEngine;

public class JabKeyAnimator : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.H)) {
			// H plays the jab state directly; an Animator must sit on this object.
			GetComponent<Animator>().Play ("KB_p_Jab_R_1");
		}
	}
}
