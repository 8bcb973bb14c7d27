/*
 * Moves the player into and out of the car held in control_object. button_USE toggles on
 * state_USE: GetIn parents the player to the car, hides and freezes it and points camera and radar
 * at the car; GetOut undoes this and clears control_object. Update forces an exit with 100 damage
 * when the car's HP reaches 0 and scales the radar with speed.
 */
using UnityEngine;
using UnityEngine.UI;

public class select_control : MonoBehaviour {
	public GameObject resp;
	public GameObject copResp;
	public int state_USE;
	[HideInInspector]public GTA_Controller GTA_Controller_scr;
	private GTA_CameraOrbit GTA_CameraOrbit_scr;
	private UI_element UI_element_scr;
	public GameObject button_control_player;
	public GameObject button_control_Vehicle;
	public GameObject control_object;
	public GameObject player;
	public GameObject button_use;
	public Radar radar;
	
	private CarControl car;

	public AudioSource start_engine;
	private Missions missions;


	void Start () {
		missions = GetComponent<Localization>()._Missions;
		GTA_CameraOrbit_scr = this.GetComponent<GTA_CameraOrbit>();
		UI_element_scr = this.GetComponent<UI_element>();
	}
	
	// Update is called once per frame
	void Update () {
		
		if(control_object != null) {
			HP_obj HP = control_object.GetComponent<HP_obj>();
			// GetIn sets status_player true and GetOut sets it false, so this fires once per
			// wreck.
			if(HP.HP <= 0 && UI_element.status_player == true) {
				GetOut ();
				state_USE = 0;
				player.SendMessage ("ApplyDamage",100);
			}
			
			if (control_object) {
				car = control_object.GetComponent<CarControl>();
			}
			// The speed fraction drives both lerps: Speed 50 of maxSpeed 100 gives renderSize 80
			// and radarDistance 60.
			radar.renderSize = Mathf.Lerp (60,100,car.Speed/car.maxSpeed);
			radar.radarDistance = Mathf.Lerp (45,75, car.Speed / car.maxSpeed);
		}
	}
	
	public void button_USE() {
		// Nothing happens while the car's search_target is set or IK_Manager reports a theft in
		// progress.
		if (control_object.GetComponent<CarControl>().search_target == false && IK_Manager.current_is_stealing == false) {
			if (state_USE == 0) {
				GetIn();
				state_USE = 1;
				button_use.SetActive(true);
				// In a mission (MissionTime 1) the main target car's arrow is destroyed on entry
				// and created again on exit.
				if(PlayerPrefs.GetInt("MissionTime") == 1 && control_object.GetComponent<CarControl>().isMainTarget == true) {
					if(missions.carArrow != null ) {
						Destroy (missions.carArrow);
					}
				}
				
			} else {
				
				if(PlayerPrefs.GetInt("MissionTime") == 1 && control_object.GetComponent<CarControl>().isMainTarget == true) {
					GetComponent<Localization>()._Missions.CreateArrow(control_object);
				}
				
				button_use.SetActive(false);
				GetOut();
				state_USE = 0;
			}
			UI_element_scr.anim_image_warp.Play ("Locate_Disable");
		}
	}
	
	void GetIn () {
		
		if (control_object.name == "Car_medic" || control_object.name == "Car_pizza") {
			GTA_CameraOrbit_scr.id_car_size = 1;
		} else {
			GTA_CameraOrbit_scr.id_car_size = 0;
		}
		
		start_engine.Play ();
		UI_element.status_player = true;
		UI_element_scr.button_select_weapon.gameObject.SetActive(false);
		GTA_CameraOrbit_scr.target = control_object.transform;
		
		player.transform.parent = control_object.transform;
		off_player();
		button_control_player.SetActive(false);
		button_control_Vehicle.SetActive (true);
		player.transform.position = control_object.transform.position;
		GetComponent<GTA_CameraOrbit>().smoothFollow_Vehicle = true;
		
		control_object.GetComponent<CarControl>().controlsEnabled = true;

		radar.mainTarget = control_object;
		
	}
	
	void GetOut () {
		UI_element.status_player = false;
		UI_element_scr.button_select_weapon.gameObject.SetActive(true);
		GTA_CameraOrbit_scr.target = player.transform;
		// localPosition is set before unparenting, so (-1, 0.5, 0) is taken in the car's space and
		// the player lands beside it.
		player.transform.localPosition = new Vector3 (-1,0.5f,0);
		player.transform.parent = null;
		on_player();
		button_control_player.SetActive(true);
		button_control_Vehicle.SetActive (false);
		GetComponent<GTA_CameraOrbit>().smoothFollow_Vehicle = false;
		
		control_object.GetComponent<CarControl>().controlsEnabled = false;
		// Above speed 20 the player stays a trigger and kinematic, overriding on_player, while
		// Drop_start runs.
		if (control_object.GetComponent<CarControl>().Speed > 20) {
			StartCoroutine (GTA_Controller_scr.Drop_start());
			player.GetComponent<CapsuleCollider>().isTrigger = true;
			player.rigidbody.isKinematic = true;
			GTA_Controller_scr.Drop = true;
		}
		
		// button_USE dereferences control_object, so it must be assigned again before the next
		// press.
		control_object = null;
		
		radar.mainTarget = player;
	}

	/// <summary>
	/// off_player and on_player flip the same five settings in opposite directions; the hidden
	/// player is a kinematic trigger so it does not push against the car it rides in.
	/// </summary>
	void off_player() {
		player.GetComponent<GTA_Controller>().body_renderer.gameObject.SetActive(false);
		player.GetComponent<GTA_Controller>().weapon_bon.gameObject.SetActive(false);
		player.GetComponent<CapsuleCollider>().isTrigger = true;
		player.GetComponent<GTA_Controller>().enabled = false;
		player.rigidbody.isKinematic = true;
	}
	
	void  on_player() {
		player.GetComponent<GTA_Controller>().body_renderer.gameObject.SetActive(true);
		player.GetComponent<GTA_Controller>().weapon_bon.gameObject.SetActive(true);
		player.GetComponent<CapsuleCollider>().isTrigger = false;
		player.GetComponent<GTA_Controller>().enabled = true;
		player.rigidbody.isKinematic = false;
	}
	
}
