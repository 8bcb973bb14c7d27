/////////////////////
// MonoBehaviour Class
/////////////////////

using UnityEngine;

public class CarControl : MonoBehaviour {
	
	/// <summary>
	/// Indices 0 and 1 are the steered, driven pair and 2 and 3 the rear pair; the code needs at
	/// least four entries.
	/// </summary>
	public WheelCollider[] Wheel_coll;
	public Transform[] Wheel_Mesh;
	public float EngineTorque = 600;
	public float MaxEngineRPM = 3000;
	public float MinEngineRPM = 1000;
	public float SteerAngle = 10;
	/// <summary>
	/// Speed is in km/h and is compared with maxSpeed and the 15/20/30/60 thresholds; timer_resp
	/// counts seconds until a wrecked car respawns.
	/// </summary>
	public float Speed,maxSpeed = 100,timer_resp,dist_my_pl,dist_pl_PR;
	public float brake,brakeTorque = 200, steering,inputSteer;
	public float RotationValue;
	public float motorInput,EngineRPM;
	private AudioSource engine_audio;
	public bool police;
	
	[HideInInspector]
	public GameObject Point_resp_Police;
	[HideInInspector]
	public	GameObject player;
	
	private Transform[] Point_resp;
	public Transform Police_Human_Pref;
	
	private float[] GearRatio = {4.31f, 2.71f, 1.88f, 1.41f, 1.13f, 0.93f};
	[HideInInspector]
	public bool active_cop,crit_dist,crashed,search_target,upSideAI,controlsEnabled;
	public int CurrentGear;
	  
	private HP_obj HP_obj_scr;
	private Transform resp;
	private Vector2 touchPos;
	public Transform COM;
	private Transform myTransform;
	private Rigidbody bodies,body;
	private TSTrafficAI trafficAI;
	private TSNavigation TSNavigation_scr;
	public bool isMainTarget;
	Vector3 localspeed;
	void Awake(){
		myTransform = transform;
		body = GetComponent<Rigidbody>();
		trafficAI = GetComponent<TSTrafficAI>();
		TSNavigation_scr = GetComponent<TSNavigation>();
		if(GetComponent<HP_obj>())
			HP_obj_scr = GetComponent<HP_obj>();
	}
	private void Start () {
		
		// With a traffic AI the car is driven through the two event handlers; without one the
		// steered pair starts with 100 brake torque.
		if (trafficAI != null)
		{
			trafficAI.OnUpdateAI += OnAIUpdate;
			trafficAI.UpdateCarSpeed += UpdateCarSpeed;
		}
		else {
			Wheel_coll[0].brakeTorque = 100;
			Wheel_coll[1].brakeTorque = 100;
		}
		
		
		Point_resp_Police = Camera.main.GetComponent<select_control>().copResp;
		
		resp = Camera.main.GetComponent<select_control>().resp.transform;
	
		
		// GetComponentsInChildren also returns the copResp root itself, so it is a teleport
		// candidate too.
		Point_resp = Point_resp_Police.GetComponentsInChildren<Transform>();
		GetComponent<Rigidbody>().centerOfMass = new Vector3(COM.localPosition.x, COM.localPosition.y, COM.localPosition.z);
		engine_audio = GetComponent<AudioSource>();
		controlsEnabled = false;
		crashed = false;
		crit_dist = false;
		timer_resp = 10;
	}
	private void  Update (){
	
		
		
		// m/s times 3.6 gives km/h. Drag follows speed, 90 km/h giving 0.3, clamped to 0.05..5; at
		// zero speed the previous drag is kept.
		Speed = GetComponent<Rigidbody>().velocity.magnitude*3.6f;
		if(Speed > 0)
		GetComponent<Rigidbody>().drag = Speed/300;
		GetComponent<Rigidbody>().drag = Mathf.Clamp(GetComponent<Rigidbody>().drag,0.05f,5);
		
		// Mean of the steered wheels' rpm times the ratio: wheels at 500 and 700 in gear 0 give
		// 600 × 4.31 = 2586.
		EngineRPM = ((Wheel_coll[0].rpm+Wheel_coll[1].rpm)/2)*GearRatio[CurrentGear];
		ShiftGears();
		
		
		if(HP_obj_scr.HP > 0){
			// Police pursuit while no player drives this car. Within 100 units the traffic AI is
			// dropped once; within 20, unless status_player is set, it brakes hard and, below 15
			// km/h on that first stop, shows the officer.
			if(police & !controlsEnabled){
				
				if(player != null){
						
						
						if(UI_element.indicator_cop_level > 0){
							
							dist_my_pl = Vector3.Distance(myTransform.position,player.transform.position);
							
							
							if(dist_my_pl<100){
								if(!search_target & !crit_dist){
									GetComponent<Rigidbody>().centerOfMass = new Vector3(COM.localPosition.x,COM.localPosition.y,COM.localPosition.z);
									trafficAI.OnUpdateAI -= OnAIUpdate;
								   	trafficAI.UpdateCarSpeed -= UpdateCarSpeed;
									trafficAI.enabled = false;
									TSNavigation_scr.enabled = false;
									search_target = true;
								}else if(dist_my_pl < 20 & !UI_element.status_player){
									if(Speed < 15 & search_target) { UI_element.police_obj = null; Police_Human_Pref.gameObject.SetActive(true); search_target = false;}
									motorInput = 0; Wheel_coll[0].brakeTorque = 700; Wheel_coll[1].brakeTorque = 700;Wheel_coll[2].brakeTorque = 700; Wheel_coll[3].brakeTorque = 700;
									crit_dist = true;
								}
							}else if(dist_my_pl < 100 + UI_element.indicator_cop_level*20 ){
								if(crit_dist) { Police_Human_Pref.gameObject.SetActive(false); Police_Human_Pref.parent = myTransform; crit_dist = false;}
								for(int j = 0;j<Point_resp.Length;j++){
									dist_pl_PR = Vector3.Distance(player.transform.position,Point_resp[j].position);
									if(dist_pl_PR < 100 & dist_pl_PR > 80-UI_element.indicator_cop_level*10){
												
										transform.position = new Vector3(Point_resp[j].position.x+Random.Range(0,15),Point_resp[j].position.y,Point_resp[j].position.z+Random.Range(0,15));
										myTransform.rotation = Quaternion.Euler(0,0,0);
											
									}
										
										
								}
									
							}
						}else{
							// Wanted level back at zero: a chasing car returns to traffic AI and
							// navigation.
							if(search_target){
								GetComponent<Rigidbody>().centerOfMass = new Vector3(COM.localPosition.x,COM.localPosition.y,COM.localPosition.z);
								trafficAI.enabled = true;
								trafficAI.OnUpdateAI += OnAIUpdate;
								trafficAI.UpdateCarSpeed += UpdateCarSpeed;
								TSNavigation_scr.enabled = true;
								crit_dist = false;
								search_target = false;
							}
						}
					
				}else{
					player = GameObject.Find("Local_Player");
				}
				
			}
			
			// Pitch is 1 plus the share of MaxEngineRPM, capped at 2: 1500 RPM gives pitch 1.5,
			// volume 0.5.
			engine_audio.pitch = Mathf.Abs(EngineRPM/MaxEngineRPM)+1;
			engine_audio.volume = Mathf.Abs(EngineRPM/MaxEngineRPM);
			if(engine_audio.pitch >2) engine_audio.pitch = 2;
			
			if(Speed > maxSpeed){
				Wheel_coll[0].motorTorque = 0;
				Wheel_coll[1].motorTorque = 0;
			}else{
				// Torque is EngineTorque over the gear ratio, 600 / 4.31 ≈ 139 in gear 0 at full
				// input.
				Wheel_coll[0].motorTorque = (EngineTorque/GearRatio[CurrentGear])*motorInput;
				Wheel_coll[1].motorTorque = (EngineTorque/GearRatio[CurrentGear])*motorInput;
			}
		
			if(controlsEnabled & !search_target){
				
				if(UI_element.indicator_cop_level == 0 & police) {UI_element.cop_level = 1.05f; crit_dist = true;}
				
				// upSideAI detaches the AI only on the first controlled frame and lets the branch
				// below re-attach it once control ends.
				if(trafficAI != null & !upSideAI){
					GetComponent<Rigidbody>().centerOfMass = new Vector3(COM.localPosition.x,COM.localPosition.y,COM.localPosition.z);
				   	trafficAI.OnUpdateAI -= OnAIUpdate;
				   	trafficAI.UpdateCarSpeed -= UpdateCarSpeed;
					trafficAI.enabled = false;
					TSNavigation_scr.enabled = false;
					Wheel_coll[0].brakeTorque = 0; Wheel_coll[1].brakeTorque = 0; Wheel_coll[2].brakeTorque = 0; Wheel_coll[3].brakeTorque = 0;
					Wheel_coll[2].motorTorque = 0; Wheel_coll[3].motorTorque = 0;
					upSideAI = true;
				}
				
				
				//PC input
				if(Application.platform != RuntimePlatform.Android & Application.platform != RuntimePlatform.IPhonePlayer){
					// On iOS neither these axes nor the touch code set input, so it keeps its last
					// values.
					motorInput = Input.GetAxis("Vertical");
					inputSteer = Input.GetAxis("Horizontal");
				}
				
				Multitach_control();
		
				Wheel_coll[0].steerAngle = SteerAngle*inputSteer; 
				Wheel_coll[1].steerAngle = SteerAngle*inputSteer;
				Wheel_coll[0].brakeTorque = 0; Wheel_coll[1].brakeTorque = 0; Wheel_coll[2].brakeTorque = 0; Wheel_coll[3].brakeTorque = 0;
						
			}else{
				// Control is handed back to the AI once; any other car without a driver, but a police
				// car braking by the player, sits with all four brakes at 100.
				if(trafficAI != null & upSideAI & !search_target){
					trafficAI.enabled = true;
					trafficAI.OnUpdateAI += OnAIUpdate;
					trafficAI.UpdateCarSpeed += UpdateCarSpeed;
					TSNavigation_scr.enabled = true;
					GetComponent<Rigidbody>().centerOfMass = new Vector3(COM.localPosition.x,COM.localPosition.y,COM.localPosition.z);
					upSideAI = false;
					Wheel_coll[0].brakeTorque = 0; Wheel_coll[1].brakeTorque = 0; Wheel_coll[2].brakeTorque = 0; Wheel_coll[3].brakeTorque = 0;
				}else if(!crit_dist){
					motorInput = 0; inputSteer = 0; Wheel_coll[0].brakeTorque = 100; Wheel_coll[1].brakeTorque = 100; Wheel_coll[2].brakeTorque = 100; Wheel_coll[3].brakeTorque = 100;
				}
			
			}
		}else{
			// First wrecked frame: wanted level rises (0.3 civilian, 0.5 police), the AI is
			// detached and a 10 second respawn timer starts.
			if(!crashed){ 
				if(!police){
					UI_element.cop_level = UI_element.cop_level + 0.3f;
				}else{
					UI_element.cop_level = UI_element.cop_level + 0.5f;
				}
				if(police) {search_target = false;}
				if(trafficAI != null){
					trafficAI.OnUpdateAI -= OnAIUpdate;
				   	trafficAI.UpdateCarSpeed -= UpdateCarSpeed;
					trafficAI.enabled = false;
					TSNavigation_scr.enabled = false;
				}
				Wheel_coll[0].motorTorque = 0; Wheel_coll[1].motorTorque = 0;
				timer_resp = 10;
				crashed = true;
			}else if(timer_resp>0){
				timer_resp-=Time.deltaTime;
				if(timer_resp <= 0){
					// Resetting HP and select_material makes HP_obj restore the colour; a car
					// without traffic AI is destroyed, others move to the respawn point.
					HP_obj_scr.HP = 100;
					HP_obj_scr.dest = false;
					HP_obj_scr.select_material = true;
					if(trafficAI != null){
						trafficAI.enabled = true;
						trafficAI.OnUpdateAI += OnAIUpdate;
					   	trafficAI.UpdateCarSpeed += UpdateCarSpeed;
						TSNavigation_scr.enabled = true;
					}else{
						Destroy(gameObject);
					}
					Wheel_coll[0].motorTorque = 0; Wheel_coll[1].motorTorque = 0;
					myTransform.position = resp.position;
					crit_dist = false;
					crashed = false;
				}
			}
		}
		
		// Runs after every branch, so each frame the rear brakes end at 100 when reversing above
		// 20 km/h and otherwise 0, replacing earlier rear values such as 700.
		if(motorInput <0 & Speed > 20){
			Wheel_coll[2].brakeTorque = 100; 
			Wheel_coll[3].brakeTorque = 100;
		}
		else {Wheel_coll[2].brakeTorque = 0; Wheel_coll[3].brakeTorque = 0;
			if(motorInput >=0){ Wheel_coll[2].brakeTorque = 0; Wheel_coll[3].brakeTorque = 0;}
		}
		
   	}
	/// <summary>
	/// Steering is clamped to ±1 and scaled to 40 degrees; brake scales brakeTorque (0.5 gives
	/// 100). Below 30 km/h every wheel gets 220 / ratio × throttle; above, only the rear pair loses
	/// drive and the steered pair keeps its last torque.
	/// </summary>
	public void OnAIUpdate (float steering, float brake, float throttle, bool isUpSideDown)
	{
		//Main Controls
		var steer = 40.0f * Mathf.Clamp(steering, -1, 1);
		var brakeTorq = (this.brakeTorque * brake);
		Wheel_coll[0].steerAngle = steer;
		Wheel_coll[1].steerAngle = steer;
		Wheel_coll[0].brakeTorque = brakeTorq;
		Wheel_coll[1].brakeTorque = brakeTorq;
		if(Speed <30){
			for(int i = 0;i<Wheel_coll.Length;i++)
				Wheel_coll[i].motorTorque =(220/GearRatio[CurrentGear])*throttle;
		}else{
			Wheel_coll[2].motorTorque =0;
			Wheel_coll[3].motorTorque =0;
		}
		Wheel_coll[2].brakeTorque = brakeTorq;
		Wheel_coll[3].brakeTorque = brakeTorq;
		
		// The parameter brake shadows this field, which jumps to 1 while braking and decays by
		// 0.05 per call.
		if(brakeTorq!=0) this.brake++; 
		else this.brake-=0.05f; 
		this.brake = Mathf.Clamp01(this.brake); //keep the brake value between 0 and 1
		
	}
	/// <summary>
	/// Local-space conversion keeps length, so the AI gets world speed in m/s, not km/h like Speed.
	/// </summary>
	public void UpdateCarSpeed (out float carSpeed)
	{
		localspeed = myTransform.InverseTransformDirection(body.velocity);
		carSpeed = localspeed.magnitude;
	}
	
	
	/// <summary>
	/// Android only, in the strip below height/3.5. On 1920 width: above 1627 drives, 1280..1627
	/// reverses, below 274 steers left, 274..640 right. Throttle resets each frame; steering eases
	/// toward ±1 and returns to 0 only when a touch ends in a steer zone.
	/// </summary>
	void Multitach_control(){
		if(Application.platform == RuntimePlatform.Android){
			motorInput = 0;
			
			if (Input.touchCount > 0){
				
				for(int i = 0;i<Input.touchCount;i++){
					touchPos =  Input.GetTouch(i).position;
					if(touchPos.x > Screen.width/1.18f && touchPos.y < Screen.height/3.5f )  motorInput = 1;
					if(touchPos.x > Screen.width/1.5f && touchPos.x < Screen.width/1.18f && touchPos.y < Screen.height/3.5f ) motorInput = -1f;
					
					if(touchPos.x < Screen.width/7  && touchPos.y < Screen.height/3.5f){
						inputSteer = Mathf.Lerp(inputSteer,-1,Time.deltaTime*2);
						if (Input.GetTouch(i).phase == TouchPhase.Ended) inputSteer = 0; 
					}
					if(touchPos.x > Screen.width/7  && touchPos.x < Screen.width/3 && touchPos.y < Screen.height/3.5f){
						inputSteer = Mathf.Lerp(inputSteer,1,Time.deltaTime*2);
						if (Input.GetTouch(i).phase == TouchPhase.Ended) inputSteer = 0; 
					}
					
					
				}
			}
		}
	}
	/// <summary>
	/// Upshift picks the lowest gear keeping wheel 0 under MaxEngineRPM: rpm 800 skips gear 0
	/// (3448), takes gear 1 (2168). Downshift scans from the top for the first gear above
	/// MinEngineRPM: rpm 300 lands in gear 0 (1293). With no fit the gear stays.
	/// </summary>
	private void ShiftGears(){
		if ( EngineRPM >= MaxEngineRPM ) {
			int AppropriateGear = CurrentGear;
		
			for ( int i = 0; i < GearRatio.Length; i ++ ) {
				if ( Wheel_coll[0].rpm * GearRatio[i] < MaxEngineRPM ) {
					AppropriateGear = i;
					break;
				}
			}
		
			CurrentGear = AppropriateGear;
		}
	
		if ( EngineRPM <= MinEngineRPM ) {
			int AppropriateGear = CurrentGear;
		
			for ( int j = GearRatio.Length-1; j >= 0; j -- ) {
				if ( Wheel_coll[0].rpm * GearRatio[j] > MinEngineRPM ) {
					AppropriateGear = j;
					break;
				}
			}
		
			CurrentGear = AppropriateGear;
		}
	}
}
