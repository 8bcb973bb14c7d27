/*
 * Runs one police unit: it either follows a traffic AI's steering on foot or, when cop_car is set,
 * is detached from its parent. It switches to combat when the wanted level is positive and the
 * player is within 50 units, or when it is hit. Update measures the distance to the player, runs a
 * line-of-sight raycast and then picks one of three actions: chase, turn and fire on a timer
 * through Attak, or hand pathing to IISoldie. ApplyDamage raises the wanted level and lowers HP.
 * When HP reaches zero, Dead_start drops loot after 10 seconds, then respawns the unit or resets
 * it. The target and respawn point are read from the main camera by find_scr after a 1.5 second
 * delay.
 */
using UnityEngine;
using System.Collections;

public class AI_police : MonoBehaviour {

	public float HP_enemy = 100;
	/// <summary>
	/// HP seen on the previous frame; when HP_enemy drops below it, Update plays the Damage
	/// animation and catches temp_hp up.
	/// </summary>
	public float temp_hp;
	public float speed_move;
	public float speed_rotate;
	/// <summary>
	/// Seconds left until the next shot, so the first shot comes after 0.3 seconds; Attak resets it
	/// to 1.
	/// </summary>
	public float speed_rate_fire = 0.3f;
	public GameObject loot;
	public GameObject decalPrefab;
	public Animator anim;
	public AudioSource damage_sound;
    public AudioClip clip_damage;
    public AudioClip clip_dead;
    public bool cop_car;

    float dist_tr_mT;
    float direction;
    float speed;
	
    /// <summary>
    /// True once physics has been made dynamic for traffic-following, so the switch happens once
    /// per mode change.
    /// </summary>
    bool dis_tr = false;
    bool target_search = false;
    /// <summary>
    /// Moves the unit into the combat branch; it is cleared beyond 50 units or after death.
    /// </summary>
    bool attak = false;
    /// <summary>
    /// Knockdown from a damage of 99; it blocks the raycast and combat movement until drop_false
    /// clears it.
    /// </summary>
    bool drop = false;
    /// <summary>
    /// Stops Update from starting find_scr again on every frame while the target is null.
    /// </summary>
    bool find_obj = false;
	
    IISoldie IISoldie_scr;
	public GameObject lineRenderer;
	public ParticleEmitter emittOnAttack;
	public Transform cop_mesh;
	public Transform Look_target;
	public Transform start_point_ray;
	public AudioSource source;
  Rigidbody body;
  Transform parent_obj;
	Transform resp;
	Transform myTransform; // Transform this GameObject
	Transform target;
	TSTrafficAI ai;
	Vector3 start_pos;
	
	Fight_Melee scr_Attaked_Fight_melee;

	// Use this for initialization
	void Start () {
		find_obj = false;
		drop = false;
		attak = false;
    dis_tr = false;
		StartCoroutine(find_scr());
		myTransform = transform;
		// Cache variables
		IISoldie_scr = GetComponent<IISoldie>();
		body = GetComponent<Rigidbody>();
		HP_enemy = 100;
		temp_hp = HP_enemy;
		// IISoldie stays off until the combat raycast finds the view to the player blocked.
		IISoldie_scr.enabled = false;
		if (!cop_car)
		{
			ai = GetComponent<TSTrafficAI>();
			// Traffic AI output lands in direction and speed, which the non-car branch of Update
			// applies.
			ai.OnUpdateAI += OnAIUpdate;
			ai.UpdateCarSpeed += UpdateSpeed;
			
		}
		else
		{
			start_pos = myTransform.position;
			parent_obj = myTransform.parent;
			// Detached so it moves on its own; parent_obj and start_pos are restored in
			// Dead_start.
			myTransform.parent = null;
		}
		
		myTransform.rotation = Quaternion.Euler(0,0,0);

	}
	
	IEnumerator find_scr()
	{
		yield return new WaitForSeconds(1.5f);
        target = Camera.main.GetComponent<StartGame>().Player.transform;
        resp = Camera.main.GetComponent<select_control>().resp.transform;
        find_obj=false;
	}
	
	void UpdateSpeed(out float carSpeed)
  {
			// Reports the local forward velocity, or 0 while attacking; a local velocity of
			// (0,0,4) reports 4.
			carSpeed = attak?0.0f:myTransform.InverseTransformDirection(body.velocity).z;
  }

  void OnAIUpdate(float steering, float brake, float throttle, bool isUpSideDown)
  {
		// Net drive: a throttle of 0.8 and a brake of 0.3 give 0.5, and a brake above the throttle
		// clamps to 0.
		speed = Mathf.Clamp01(throttle - brake);
		direction = steering;
  }

	// Update is called once per frame
	void Update () {
		  
		// Runs the AI only while both the player and this unit have HP; the death handling below
		// runs in any case.
		if (UI_element.HP_player > 0 & HP_enemy > 0) 
		{
			if (target != null) { // if found main body failed else skip  
		dist_tr_mT = Vector3.Distance(myTransform.position, target.position);

		if (!cop_car & !attak)
		{
		  if(!dis_tr)
		  {
		    myTransform.GetComponent<CapsuleCollider>().isTrigger = false;
		    body.isKinematic = false;
		    body.useGravity = true;
		    dis_tr=true;
		  }

		  if (body.constraints != RigidbodyConstraints.FreezeAll)
		  {
			
			  myTransform.rotation = Quaternion.Euler(0,0,0);			
				body.constraints =  RigidbodyConstraints.FreezeAll;
		  }

		  anim.SetFloat("Run",1f);
		  // Steering is applied as degrees per frame about y, and the force scales by 40, so a
		  // speed of 0.5 pushes with 20.
		  myTransform.Rotate(Vector3.up * direction);
		  body.AddRelativeForce (Vector3.forward * (speed*40));
		  if (dist_tr_mT < 50 && UI_element.indicator_cop_level > 0)
		  {
			  attak = true;
			}
		} 
		else
		{			
		  // Combat mode is kinematic: all movement from here on is done through the transform.
		  if(dis_tr)
		  {
		    body.isKinematic = true;
		    body.useGravity = false;
		    dis_tr=false;
		  }			
	
			if (dist_tr_mT < 50 && UI_element.indicator_cop_level > 0)
			{
				attak = true;				
			}
			
			if (body.constraints != RigidbodyConstraints.FreezeAll)
			{
				
			  body.constraints =  RigidbodyConstraints.FreezeAll;
			}
		   
			   IISoldie_scr.finih = target;

			   // Aims half a unit above the target's pivot, matching the debug line.
			   Look_target.LookAt(new Vector3(target.position.x, target.position.y + 0.5f, target.position.z)); 
			   if (attak && !drop && dist_tr_mT < 50)
			   {
				RaycastHit hit;
				Ray ray_hit_body = new Ray (Look_target.position, Look_target.TransformDirection(Vector3.forward));				
				// A hit on Player or TrafficCar within 30 units keeps direct control; any other
				// hit hands movement to IISoldie and disables the capsule. With no hit the state
				// is unchanged.
				if (Physics.Raycast(ray_hit_body, out hit, 30f))
				{													  
					if (hit.collider.tag == "Player" || hit.collider.tag == "TrafficCar")
					{
	   					target_search = false;
						IISoldie_scr.enabled = false;
						gameObject.GetComponent<CapsuleCollider>().enabled = true;
					}
					else
					{
						IISoldie_scr.enabled = true;
						target_search = true;						
						anim.SetFloat("Run",1f);
						gameObject.GetComponent<CapsuleCollider>().enabled = false;
					}
					Debug.DrawLine(Look_target.position, new Vector3(target.position.x, target.position.y + 0.5f, target.position.z),Color.green); 
				}					
			  }

				if (!target_search && !drop)
				{
				  // Distance bands: under 40 the unit turns and fires, from 40 to 50 it chases at
				  // speed_move + 1, and at 50 or more its attack ends.
				  if (dist_tr_mT < 40) 
				  {
					// Within 3 units it turns even when not attacking; when attacking, the Slerp
					// below runs as well, so it turns twice that frame.
					if (dist_tr_mT < 3)
					{
						myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(target.position - myTransform.position), speed_rotate * Time.deltaTime);
					}


					if (attak && UI_element.indicator_cop_level > 0)
					{
						myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(target.position - myTransform.position), speed_rotate * Time.deltaTime);
						anim.SetInteger("Attack",1);
						anim.SetFloat("Run",0f);

						// The countdown runs by frame time, and the shot fires on the first frame
						// it is at or below zero.
						if (speed_rate_fire > 0) 
						{
							speed_rate_fire -= Time.deltaTime;
						} 
						else 
						{
							Attak ();
						}
					} 
					else 
					{
						anim.SetInteger("Attack",0);
						anim.SetFloat("Run",0f);
					}

				  } 
				  else if (dist_tr_mT < 50) 		
				     	{
					  	if (attak)
					  	{
					    	myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(target.position - myTransform.position), speed_rotate * Time.deltaTime);
					    	myTransform.position += myTransform.TransformDirection (new Vector3 (0, 0, (speed_move + 1) * Time.deltaTime));
					    	anim.SetFloat("Run",1f);
					    	anim.SetInteger("Attack",0);
					  	}
					  	else
					  	{						 
							dis_tr = false;
					    	anim.SetFloat("Run",0f);
					  	}
				    	} 
				  		else 
				  		{
					  		// Without attak, a unit that is not a cop car goes back to
					  		// traffic-following on the next frame.
					  		attak = false;
				  		}
				} else {
					
					// While IISoldie is pathing, it gives up once the player is more than 30 units
					// away.
					if (dist_tr_mT > 30)
					{
							target_search = false;
							IISoldie_scr.enabled = false;
							anim.SetFloat("Run",0f);
					}
					
					anim.SetInteger("Attack",0);
				}
		  	}
			} else {
				
				if (gameObject.activeInHierarchy)
				{
					// find_scr clears find_obj when it finishes, which allows another search if
					// the target is lost again.
					if (!find_obj)
					 {
						StartCoroutine(find_scr());
					 }
					
					find_obj = true;
				}
			}
				// Sets Damage for one frame per drop in HP.
				if(temp_hp > HP_enemy)
				{
					anim.SetInteger("Damage",1);
					temp_hp = HP_enemy;
				}
				else
				{
					anim.SetInteger("Damage",0);
				}
		}

	anim.SetBool("Dead",(HP_enemy <= 0)? true : false);	
	// applyRootMotion doubles as a flag so that Dead_start starts once per death; Dead_start turns
	// it off again.
	if(anim.GetBool("Dead") && !anim.applyRootMotion){
			anim.applyRootMotion = true;
			StartCoroutine(Dead_start());
		} else {
			anim.SetBool("Drop",drop);		
			
		}
		
		
	}

	private void ApplyAttackedGameObject(Fight_Melee t_Fight_Melee)
	{
		scr_Attaked_Fight_melee = t_Fight_Melee;
	}

	void ApplyTypeAttack(int i)
	{
	}

	void ApplyDamage(float damage)
	{
		// The wanted level jumps to 1.1 from zero; after that each hit adds 0.05.
		if (UI_element.indicator_cop_level == 0)
		{
			UI_element.cop_level = 1.1f;
		}
		else
		{
			UI_element.cop_level += 0.05f;
		}

		// A damage value of 99 means knockdown: the unit loses only the 15 HP taken in drop_false.
		if (damage == 99)
		{
			body.useGravity = false;
			myTransform.GetComponent<CapsuleCollider>().isTrigger = true;
			attak = true;
			drop = true;
			StartCoroutine(drop_false());
		} 
		else 
		{
		attak = true;			
		// The cast truncates the damage, so 12.7 removes 12.
		HP_enemy -= (int)damage;
		}
		
		damage_sound.clip = clip_damage;
		damage_sound.Play();
		
		if (HP_enemy <= 0)
		{
			// Tells the melee attacker to retarget when this hit kills the unit.
			if (scr_Attaked_Fight_melee)
			{
				scr_Attaked_Fight_melee.Retargeting();
			}
		}
	}

	IEnumerator drop_false()
	{
		
		// HP is taken at once; after 3.5 seconds the collider turns solid again and the drop ends.
		HP_enemy -= 15;
		
		yield return new WaitForSeconds(3.5f);
		myTransform.GetComponent<CapsuleCollider>().isTrigger = false;
		drop = false;
	}

	void Attak()
	{
		attak = true;
		float accuracy = 0.02f;
			
    RaycastHit hit;
    // Forward direction plus a random offset scaled by 0.02 on x and y, with a 0.05 downward bias
    // on y.
    Ray start_shoot_ray = new Ray (start_point_ray.position, transform.TransformDirection(Vector3.forward + new Vector3(Utils.RandomValue(accuracy), Utils.RandomValue(accuracy) - 0.05f, 0)));
    if (Physics.Raycast(start_shoot_ray, out hit, 500f))
    {
      // For TrafficCar the damage goes to the collider's parent.
      Transform hitTransform = hit.collider.transform.parent;
			// передача урона если попадает в него
      if (hit.collider.tag == "Player")
      {
        // Integer Random.Range excludes the maximum, so the player takes 2 to 9 and a car takes 2
        // to 4.
        hit.collider.SendMessage("ApplyDamage", Random.Range(2,10));
        GameObject decalHitObject = (GameObject)Instantiate(decalPrefab, hit.point, Quaternion.identity);
        decalHitObject.transform.parent = hit.transform;
      }
      
      if (hit.collider.tag == "TrafficCar")
      {
          hitTransform.SendMessage("ApplyDamage", Random.Range(2,5));
      }
      
      GameObject tempBullet = (GameObject)Instantiate (lineRenderer.gameObject, transform.position, Quaternion.identity);
      // A tracer spawns only when the ray hits something.
      tempBullet.GetComponent<TrailInstance>().Calculate(hit.distance, start_point_ray.position, hit.point);
    }
    
    emittOnAttack.Emit();
		source.Play();
		speed_rate_fire = 1;
    }
	
	
	IEnumerator Dead_start()
	{
    anim.SetInteger("Attack",0);
		anim.SetFloat("Run",0f);
		IISoldie_scr.enabled = false;
    myTransform.GetComponent<CapsuleCollider>().isTrigger=true;
		damage_sound.clip = clip_dead;			
		damage_sound.Play();			
    // The corpse stays for 10 seconds, then the unit drops its loot.
    yield return new WaitForSeconds(10);			
    Instantiate(loot, myTransform.position,myTransform.rotation);
    myTransform.GetComponent<CapsuleCollider>().isTrigger = false;

    // A foot unit teleports to the respawn point with physics back on; a cop car returns to its
    // parent and start position and is deactivated.
    if (!cop_car)
    {
      myTransform.position = resp.position;
		  body.isKinematic = false;
		  body.useGravity = true;
    } else
    {
    myTransform.parent = parent_obj;
    myTransform.position = start_pos;
		myTransform.gameObject.SetActive(false);
    }

    attak = false;
    dis_tr = false;
		cop_mesh.localPosition = new Vector3(0,0,0);
		cop_mesh.localRotation = Quaternion.Euler(0,0,0);
    myTransform.rotation = Quaternion.Euler(0,0,0);
		anim.applyRootMotion = false;
  // Restores HP and matches temp_hp, so the respawn does not trigger the Damage animation.
  HP_enemy = 100;
  temp_hp = HP_enemy;
	
}
}
