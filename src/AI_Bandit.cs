/*
 * Adds bandit behaviour on top of AICharacterControl, whose target it sets to the player found
 * through StartGame. Patrol picks an AimPoser pose toward the player and switches to attack on a
 * Right, Left or Front pose. Attack with a pistol fires raycast shots on a cooldown while the
 * player is seen and within 10 units of path. Idle releases the player as target. The aiming and
 * attack flags go to the animator at the end of every Update.
 */
using UnityEngine;

public class AI_Bandit : MonoBehaviour
{
	public CharacterActionStates actionState;
	public CharacterWeapon weapon;
	public GameObject Player;
	private Transform myTransform;
	private AICharacterControl scr_AICharacterControl;
	private GTA_WeaponManager scr_GTA_WeaponManager;
	private UnityEngine.NavMeshAgent			navMeshAgent;
	private Animator anim;
	private RaycastHit hit;
	public LayerMask layerMask;
	private AimPoser aimPoser;
	private AimPoser.Pose aimPose;
	private AimPoser.Pose lastPose;		// The last used aim pose.
	private bool isAiming;
	private bool isAttak;

	public GameObject decalPrefab;
	public GameObject lineRenderer;
	public Transform start_point_ray;
	public ParticleEmitter emittOnAttack;
	public AudioSource source;
	/// <summary>
	/// Shot cooldown in seconds, counted down while aiming and reset to speed_rate_fire after each
	/// shot.
	/// </summary>
	public float speed_rate_fire_temp;
	public GameObject WeaponObj;
	public float damage_fire;
	public float speed_rate_fire;
	public int ammo_clip_fire;

	void Start()
	{
		navMeshAgent = this.GetComponentInChildren<UnityEngine.NavMeshAgent>();
		scr_AICharacterControl = this.GetComponent<AICharacterControl>();
		anim = this.GetComponent<Animator>();
		myTransform = this.GetComponent<Transform>();
		aimPoser = GetComponent<AimPoser>();
		Player = Camera.main.GetComponent<StartGame>().Player; // the player is spawned at run time, so the scene can't reference it

		ImportWeapon();
	}

	void Update()
	{
		if (actionState == CharacterActionStates.attack) // Если мы хотим наступать
		{
			scr_AICharacterControl.target = Player.transform; // Указываем что нужно наступать на игрока
			if (weapon == CharacterWeapon.pistol) // если вооружен
			{
				// Sight ray starts 0.1 behind the bandit and 1 up, aims toward a point 0.3 above
				// the player, and has no length limit; if nothing is hit, the flags and stopping
				// distance keep last frame's values.
				if (Physics.Raycast(myTransform.position - myTransform.forward * 0.1f + Vector3.up, Player.transform.position - (myTransform.position - myTransform.forward * 0.1f) + Vector3.up * 0.3f, out hit))
				// Выпускаю луч к игроку
				{
					if (hit.collider.tag == "Player")	// если я увидел игрока
					{
						// Stops the agent at shooting range; the agent's remaining path then
						// decides between firing and holding fire.
						navMeshAgent.stoppingDistance = 10;
						if (navMeshAgent.remainingDistance <= 10)
						{
							isAiming = true;
							ExtraRotation();
							if (speed_rate_fire_temp > 0)
								speed_rate_fire_temp -= Time.deltaTime;
							else
								Attak();
						}
						else
						{
							isAiming = false;
							isAttak = false;
						}
						if (weapon == CharacterWeapon.knucle)
							navMeshAgent.stoppingDistance = 1;
					}
					else
					{
                    // With the view blocked, the agent closes to 0.5 units instead.
                    navMeshAgent.stoppingDistance = 0.5f;
						isAiming = false;
						isAttak = false;
					}
				}
			}
		}
		else
		{
			scr_AICharacterControl.target = null;
		}

		if (actionState == CharacterActionStates.idle)
		{
			if (scr_AICharacterControl.target == Player.transform) {
				scr_AICharacterControl.target = null;
			}
			isAiming = false;
			isAttak = false;
		}
		if (actionState == CharacterActionStates.patrol)
		{
			// Chest-to-chest direction, so the pose follows the player's bearing rather than the
			// player's feet.
			Vector3 lookDir = Player.transform.position + Vector3.up - (myTransform.position + Vector3.up);

			// Put the look target in the local space of the object.
			Vector3 localLookDir = this.transform.InverseTransformDirection(lookDir);

			// Get the desired aim pose.
			aimPose = aimPoser.GetPose(localLookDir);

			// Activate the pose.
			if (aimPose != lastPose)
			{
				aimPoser.SetPoseActive(aimPose);
				lastPose = aimPose;
			}

			// These poses end patrol: the player is to the side or in front.
			if ((aimPose.name == "Right") | (aimPose.name == "Left") | (aimPose.name == "Front"))
			{
				actionState = CharacterActionStates.attack;
			}
		}

		anim.SetBool("aiming", isAiming);
		anim.SetBool("attack", isAttak);
		if (weapon == CharacterWeapon.pistol)
		{
			// Keeps the pistol attack animation selected every frame while armed with a pistol.
			anim.SetFloat("MType_Attack", 1);
		}
	}

	void ExtraRotation()
	{
		// Yaw only; pitch and roll of the body are kept.
		Quaternion rotation = Quaternion.LookRotation(Player.transform.position - myTransform.position);
		myTransform.rotation = Quaternion.Euler(myTransform.eulerAngles.x, rotation.eulerAngles.y, myTransform.eulerAngles.z);
	}

	void ImportWeapon()
	{
		// The weapon's first child marks where shots start; Start calls this, so WeaponObj must be
		// assigned first.
		start_point_ray = WeaponObj.transform.GetChild(0).transform;
		emittOnAttack = this.GetComponentInChildren<ParticleEmitter>();
		source = this.GetComponentInChildren<AudioSource>();
		scr_GTA_WeaponManager = WeaponObj.GetComponent<GTA_WeaponManager>();
	}

	void Attak()
	{
		isAttak = true;
		float accuracy = 0.02f;
		RaycastHit hit_shoot;
		Ray ray = new Ray(start_point_ray.position, transform.TransformDirection(Vector3.forward + new Vector3(Utils.RandomValue(accuracy), Utils.RandomValue(accuracy) - 0.05f, 0)));
		if (Physics.Raycast(ray, out hit_shoot, 500))
		{
			Transform hitParent = hit_shoot.collider.transform.parent;
			if (hit_shoot.collider.tag == "Player")
			{
				// Player hits lower UI_element.HP_player directly by 2 to 9 (int max excluded);
				// cars take 2 to 4 on the collider's parent.
				UI_element.HP_player -= Random.Range(2, 10);
				GameObject hitParticle = (GameObject)Instantiate(decalPrefab, hit_shoot.point, Quaternion.identity); // Create a particle where the bullet ended up.
				hitParticle.transform.parent = hit_shoot.transform;
			}
			if (hit_shoot.collider.tag == "TrafficCar")
			{
				hitParent.SendMessage("ApplyDamage", (Random.Range(2, 5)));
			}

			GameObject Cur_LineRenderer = Instantiate(lineRenderer.gameObject, transform.position, Quaternion.identity) as GameObject;
			TrailInstance instance = Cur_LineRenderer.GetComponent<TrailInstance>();
			instance.Calculate(hit_shoot.distance, start_point_ray.position, hit_shoot.point);
		}

		emittOnAttack.Emit(); // Fire coming out of weapon
		source.Play(); //Sound

		// Restarts the cooldown, then lets the weapon manager play its attack effect.
		speed_rate_fire_temp = speed_rate_fire;
		scr_GTA_WeaponManager.AttackEffectEvent();
	}


}
