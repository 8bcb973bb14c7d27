/*
 * Police enemy that chases and shoots the player, with cop_car choosing how it moves before it
 * engages. When cop_car is false, TSTrafficAI events steer a dynamic Rigidbody until the player is
 * within 50 units while UI_element.indicator_cop_level is above 0. When cop_car is true, it
 * detaches from its parent and remembers its start position. Once engaged, it becomes kinematic
 * and either handles the player directly or hands movement to IISoldie when a raycast shows its
 * line of sight is blocked. ApplyDamage raises the shared wanted level, and Dead_start drops loot
 * after 10 seconds before respawning or resetting the unit.
 */
using UnityEngine;
using System.Collections;

public class Dim_AI_police : MonoBehaviour {

	/// <summary>
	/// Last HP seen by Update. A drop below it raises the Damage animator flag for one frame, then
	/// this value catches up.
	/// </summary>
	public float temp_hp;
	
	float dist_tr_mT;
	public float HP_enemy=100;
	float direction;
	float speed;
	public float speed_rotate;
	public float speed_move;
	/// <summary>
	/// Seconds left until the next shot. Attak resets it to 1, so the first shot comes after 0.3 s
	/// and each later shot after about 1 s.
	/// </summary>
	public float speed_rate_fire = 0.3f;
	public GameObject loot;
	
	public GameObject decalPrefab;
	public bool cop_car;
	
	/// <summary>
	/// True while the unit is a dynamic, gravity-driven body under traffic control. It makes the
	/// Rigidbody mode switch happen once per transition, not every frame.
	/// </summary>
	bool dis_tr;
	bool target_search;
	bool attak;
	/// <summary>
	/// Set by a 99-damage knockdown and cleared 3.5 s later by drop_false. While set, the unit
	/// neither aims nor fires.
	/// </summary>
	bool drop;
	bool find_obj;

	Rigidbody body;
	Transform parent_obj;
	Transform resp;
	Transform myTransform;
	Transform target;
	TSTrafficAI ai;
	IISoldie IISoldie_scr;
	
	Vector3 start_pos;
	
	public Animator anim;
	public AudioSource damage_sound;
	public AudioClip clip_damage;
	public AudioClip clip_dead;
	
	public GameObject lineRenderer;
	public ParticleEmitter emittOnAttack;
	public Transform cop_mesh;
	public Transform Look_target;
	public Transform start_point_ray;
	public AudioSource source;
	

	void Start()
	{
		target = Camera.main.GetComponent<StartGame>().Player.transform;
		find_obj = false;
		drop = false;
		attak = false;
		dis_tr = false;

		StartCoroutine(find_scr());
		myTransform = transform;
		IISoldie_scr = GetComponent<IISoldie>();
		body = GetComponent<Rigidbody>();
		HP_enemy = 100;
		temp_hp = HP_enemy;
		IISoldie_scr.enabled = false;

		if(cop_car==false){
			ai = GetComponent<TSTrafficAI>();
			ai.OnUpdateAI += OnAIUpdate;
			ai.UpdateCarSpeed += UpdateSpeed;
		}
		else{
			start_pos = myTransform.position;
			parent_obj = myTransform.parent;
			// Unparented so it moves in world space. parent_obj and start_pos are restored in
			// Dead_start.
			myTransform.parent = null;
		}
		myTransform.rotation = Quaternion.Euler(0,0,0);


	}

	/// <summary>
	/// After 1.5 s it caches the respawn point from select_control. Dead_start needs resp to
	/// respawn a non-car unit.
	/// </summary>
	IEnumerator find_scr () {
		yield return new WaitForSeconds(1.5f);
		resp = Camera.main.GetComponent<select_control>().resp.transform;
		
		
		find_obj = false;
		
		
	}
	
	
	
	/// <summary>
	/// Reports local forward velocity to the traffic AI, or 0 while attacking. For example,
	/// velocity 5 along the unit's facing gives 5.
	/// </summary>
	void UpdateSpeed(out float carSpeed)
	{
		carSpeed = (!attak) ? myTransform.InverseTransformDirection(body.velocity).z : 0.0f;
	}
	
	/// <summary>
	/// For example, throttle 0.8 and brake 0.3 give speed 0.5, which Update turns into a forward
	/// force of 20.
	/// </summary>
	void OnAIUpdate(float steering, float brake, float throttle, bool isUpSideDown)
	{
		speed = Mathf.Clamp01(throttle - brake);		
		direction = steering;
	}
	
	
	void Update()
	{
		// The combat logic runs only while both the player and this unit have HP. The death and
		// Drop animator handling below runs every frame regardless.
		if(UI_element.HP_player>0 & HP_enemy > 0){
			
			if(target != null){
				
				dist_tr_mT = Vector3.Distance(myTransform.position,target.position);
				if(cop_car==false & attak == false){
					if(dis_tr==false){
						myTransform.GetComponent<CapsuleCollider>().isTrigger = false;
						body.isKinematic = false;
						body.useGravity = true;
						dis_tr = true;
					}
					if(body.constraints != RigidbodyConstraints.FreezeRotation){
						myTransform.rotation = Quaternion.Euler(0,0,0);
						body.constraints = RigidbodyConstraints.FreezeRotation;
					}
					anim.SetFloat("Run",1);
					
					myTransform.Rotate(Vector3.up * direction);
					body.AddRelativeForce(Vector3.forward * (speed*40));
					
					// Entering attack is one-way for this branch: the next frame takes the
					// kinematic else branch.
					if(dist_tr_mT<50 & UI_element.indicator_cop_level>0){
						attak = true;
					}
					
				}
				else{

					if(dis_tr==true){
						body.isKinematic = true;
						body.useGravity = false;
						dis_tr = false;
					}

					if(dist_tr_mT<50 & UI_element.indicator_cop_level>0){
						attak = true;
					}
					if(body.constraints != RigidbodyConstraints.FreezeRotation){
						body.constraints = RigidbodyConstraints.FreezeRotation;
					}
					
					IISoldie_scr.finih = target;
					
					Look_target.LookAt(new Vector3(target.position.x,target.position.y+0.5f,target.position.z));
					
					// A 30-unit ray toward the target decides the mode. A hit on Player or
					// TrafficCar means clear sight, so it fights directly. Any other hit enables
					// IISoldie, which was given the target as finih above, and disables this
					// collider. A miss changes nothing.
					if(attak & drop == false & dist_tr_mT < 50){
						RaycastHit hit;
						Ray ray_gun = new Ray(Look_target.position,Look_target.TransformDirection(Vector3.forward));
						if(Physics.Raycast(ray_gun,out hit,30)){
							if(hit.collider.tag == "Player" | hit.collider.tag == "TrafficCar"){
								target_search = false;
								IISoldie_scr.enabled = false;
								
								gameObject.GetComponent<CapsuleCollider>().enabled = true;
								
							}
							else{
								
								IISoldie_scr.enabled = true;
								target_search = true;
								anim.SetFloat("Run",1);
								
								gameObject.GetComponent<CapsuleCollider>().enabled = false;
							}
							
							Debug.DrawLine(Look_target.position,new Vector3(target.position.x,target.position.y+0.5f,target.position.z),Color.green);
						}
						
					}
					// Distance bands: under 3 it turns toward the target; under 40 while attacking
					// it stands, turns and fires; from 40 to 50 while attacking it walks forward
					// at speed_move+1; beyond 50 it drops the attack.
					if(target_search == false & drop == false){
						
						if(dist_tr_mT < 40){
							
							if(dist_tr_mT < 3){
								Quaternion desiredRotation = Quaternion.LookRotation(target.position - myTransform.position);
								myTransform.rotation = Quaternion.Slerp(myTransform.rotation,desiredRotation, speed_rotate*Time.deltaTime);
							}
							
							
							if(attak & UI_element.indicator_cop_level>0){
								
								
								
								Quaternion desiredRotation = Quaternion.LookRotation(target.position - myTransform.position);
								
								
								myTransform.rotation = Quaternion.Slerp(myTransform.rotation,desiredRotation, speed_rotate*Time.deltaTime);
								anim.SetInteger("Attack",1);
								
								anim.SetFloat("Run",0);
								
								
								if(speed_rate_fire>0){
									speed_rate_fire-=Time.deltaTime;
								}
								else{
									Attak();
								}
							}
							else{
								anim.SetInteger("Attack",0);
								anim.SetFloat("Run",0);
							}
						}
						else{
							if(dist_tr_mT < 50){
								if(attak){
									
									Quaternion desiredRotation = Quaternion.LookRotation(target.position - myTransform.position);
									
									
									myTransform.rotation = Quaternion.Slerp(myTransform.rotation,desiredRotation, speed_rotate*Time.deltaTime);
									
									
									myTransform.position += myTransform.TransformDirection(new Vector3(0, 0, (speed_move+1) *Time.deltaTime));
									
									
									anim.SetFloat("Run",1);
									
									anim.SetInteger("Attack",0);
								}
								else{
									dis_tr = false;
									anim.SetFloat("Run",0);
								}
								
								
							}
							else{
								attak = false;
							}
							
						}
						
						
					}
					else{
						// While searching or knocked down, the target moving beyond 30 units
						// returns the unit to direct mode.
						if(dist_tr_mT > 30){
							target_search = false;
							IISoldie_scr.enabled = false;
							
							anim.SetFloat("Run",0);
						}
						anim.SetInteger("Attack",0);
					}
				}
			}
			else{
				// find_scr clears find_obj when it finishes. While target is missing, find_scr is
				// restarted about every 1.5 s.
				if(gameObject.activeInHierarchy==true){
					if(find_obj == false){
						StartCoroutine(find_scr());
					}
					
					find_obj = true;
				}
				
			}
			
			if(temp_hp > HP_enemy){
				anim.SetInteger("Damage",1);
				temp_hp = HP_enemy;
			}
			else{
				anim.SetInteger("Damage",0);
			}
			
		}
		anim.SetBool("Dead",(HP_enemy <= 0) ? true : false);

		// applyRootMotion works as a latch, so Dead_start starts once per death. Dead_start clears
		// the latch only after resetting HP to 100.
		if(anim.GetBool("Dead") & anim.applyRootMotion == false){
			
			anim.applyRootMotion = true;
			StartCoroutine(Dead_start());
		}
		else
		{
			anim.SetBool("Drop",drop);
		}
	}

	


	
	/// <summary>
	/// Hits push the shared wanted level up: from indicator 0 they set cop_level to 1.1, otherwise
	/// they add 0.05. Damage of exactly 99 is a knockdown, costing 15 HP through drop_false. Other
	/// amounts are truncated to int, so 12.7 removes 12.
	/// </summary>
	void ApplyDamage(float damage)
	{
		if(UI_element.indicator_cop_level==0){
			UI_element.cop_level=1.1f;
		}
		else{
			UI_element.cop_level+=0.05f;
		}

		if(damage == 99){
			body.useGravity = false;
			myTransform.GetComponent<CapsuleCollider>().isTrigger = true;
			attak = true;
			drop = true;
			StartCoroutine(drop_false ());
		}
		else{

			attak = true;


			HP_enemy -=(int)damage;

		}
		damage_sound.clip = clip_damage;
		damage_sound.Play();
	}
	
	
	
	
	void Attak()
	{
		attak = true;
		float accuracy = 0.02f;
		RaycastHit hit;
		// Spread of up to accuracy on both axes, with a 0.05 downward bias.
		Ray ray_gun = new Ray(start_point_ray.position,transform.TransformDirection(Vector3.forward + new Vector3(Utils.RandomValue(accuracy),Utils.RandomValue(accuracy)-0.05f,0)));
		// The shot has a 500-unit range; the tracer is spawned only when the ray hits something.
		if(Physics.Raycast(ray_gun,out hit,500)){
			
			Transform tr = hit.collider.transform.parent;
			if(hit.collider.tag == "Player" ){
				// The integer Random.Range excludes its upper bound, so the player loses 2 to 9
				// HP. Cars receive 2 to 4 damage, sent to the collider's parent.
				UI_element.HP_player-=Random.Range(2,10);
				GameObject decal_inst = Instantiate(decalPrefab, hit.point, Quaternion.identity) as GameObject;
				decal_inst.transform.parent = hit.transform;
				
			}
			
			if(hit.collider.tag == "TrafficCar"){
				tr.SendMessage("ApplyDamage",Random.Range(2,5));
			}
			
			GameObject LR = Instantiate(lineRenderer, transform.position, Quaternion.identity) as GameObject;
			LR.GetComponent<TrailInstance>().Calculate(hit.distance,start_point_ray.position,hit.point);
		}
		
		emittOnAttack.Emit();
		source.Play();
		
		speed_rate_fire = 1;
	}
	


	
	IEnumerator drop_false () {
		HP_enemy-=15;
		yield return new WaitForSeconds(3.5f);
		myTransform.GetComponent<CapsuleCollider>().isTrigger = false;
		drop = false;
	}
	
	/// <summary>
	/// Stops attack animation and IISoldie, then waits 10 s before spawning loot. A non-car unit
	/// returns to resp as a dynamic body, and a cop car goes back under its parent at start_pos and
	/// is deactivated.
	/// </summary>
	IEnumerator Dead_start () {
		anim.SetInteger("Attack",0);
		anim.SetFloat("Run",0);
		
		
		IISoldie_scr.enabled = false;
		myTransform.GetComponent<CapsuleCollider>().isTrigger = true;
		damage_sound.clip = clip_dead;
		damage_sound.Play();
		yield return new WaitForSeconds(10);

		Instantiate(loot,myTransform.position,myTransform.rotation);
		
		
		
		myTransform.GetComponent<CapsuleCollider>().isTrigger = false;
		if(cop_car==false){
			
			myTransform.position = resp.position;
			
			body.isKinematic = false;
			body.useGravity = true;
		}
		else{
			
			myTransform.parent = parent_obj;
			myTransform.position = start_pos;
			gameObject.SetActive(false);
		}
		
		
		attak = false;
		dis_tr = false;
		
		
		
		// Undoes the mesh offset left by the root-motion death animation before the unit is
		// reused.
		cop_mesh.localPosition = new Vector3(0,0,0);
		cop_mesh.localRotation = Quaternion.Euler(0,0,0);
		
		myTransform.rotation = Quaternion.Euler(0,0,0);
		anim.applyRootMotion = false;
		HP_enemy = 100;
		temp_hp = HP_enemy;
		
		
	}
}
