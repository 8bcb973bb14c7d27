/*
 * Turns the player into a ragdoll once the shared player HP reaches zero, making the rigidbody
 * kinematic and disabling the controller; dead stops it from repeating.
 */
using UnityEngine;

public class HP_player : MonoBehaviour {

	private bool dead;
	private ToRagdollTest ToRagdollTest_scr;
	private GTA_Controller GTA_Controller_scr;
	private void Start() {
		ToRagdollTest_scr = GetComponent<ToRagdollTest>();
		GTA_Controller_scr = GetComponent<GTA_Controller>();
		GetComponent<Rigidbody>().isKinematic = false;
		GTA_Controller_scr.enabled = true;
		dead = false;
	}
	
	void Update () {
		if(UI_element.HP_player <= 0 & !dead){
			ToRagdollTest_scr.toggle = !ToRagdollTest_scr.toggle;
			ToRagdollTest_scr.SetRagdoll(ToRagdollTest_scr.toggle);
			GetComponent<Rigidbody>().isKinematic = true;
			GTA_Controller_scr.enabled = false;
			dead = true;
		}
	}
}
