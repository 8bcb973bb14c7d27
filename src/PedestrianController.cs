/*
 * Moves a pedestrian rigidbody using steering, throttle and brake values from TSTrafficAI, and
 * switches it between walking, a timed faster run after damage, a temporary knockdown and death.
 * ApplyDamage only sets flags, HP and timers. Update reads those each frame to choose forces and
 * animator parameters. Two coroutines undo the state: one ends the knockdown after 3.5 s, the
 * other drops loot and respawns the pedestrian at resp 10 s after death.
 */
using UnityEngine;
using System.Collections;

public class PedestrianController:MonoBehaviour
{
	Animator animator;
	public GameObject loot;
	public AudioSource damage_sound;
	public AudioClip clip_damage;
	public AudioClip clip_dead;
	public float HP_enemy;
	public float timer_add_damage;
	public float direction;
	public float speed;
	Rigidbody body;
	Transform resp;
	Transform my_transform;
	bool add_damage, drop, dead;


	
	void Start()
	{
		animator = GetComponent<Animator>();
		body = GetComponent<Rigidbody>();
		my_transform = transform;
		// Start needs the main camera to carry select_control, whose resp transform is where the
		// pedestrian reappears after death.
		resp = Camera.main.GetComponent<select_control> ().resp.transform;
		TSTrafficAI ai = GetComponent<TSTrafficAI>();
		ai.OnUpdateAI += OnAIUpdate;
		ai.UpdateCarSpeed += UpdateSpeed;
		timer_add_damage = 5f;
		HP_enemy = 100f;
		drop = dead = add_damage = false;
		my_transform.rotation = Quaternion.Euler (0f, 0f, 0f);
	}

	void UpdateSpeed(out float carSpeed)
	{
		// Reports velocity along the local forward axis, so moving backwards gives a negative
		// speed.
		carSpeed = my_transform.InverseTransformDirection(body.velocity).z;
	}

	void OnAIUpdate(float steering, float brake, float throttle, bool isUpSideDown)
	{
		// Throttle minus brake is clamped to 0..1, e.g. throttle 0.6 with brake 0.8 gives 0, so
		// the force is never backwards.
		speed = Mathf.Clamp01(throttle - brake);
		direction = steering;
	}

	void Update ()
	{
		// Recomputed from HP every frame, so restoring HP_enemy in dead_enmy is what clears the
		// death state.
		dead = HP_enemy <= 0f ? true : false;
		if (!drop & !dead) {
			if (!add_damage) {
				my_transform.Rotate (Vector3.up * direction);
				body.AddRelativeForce (Vector3.forward * (speed * 40f));
				animator.SetInteger ("Move", 1);
			} else {
				animator.SetInteger ("Move", 0);
				animator.SetInteger ("Run", 1);
				timer_add_damage -= Time.deltaTime;
				// The run lasts until the 5 s timer runs out, with four times the turning and
				// twice the force of walking; each new hit resets the timer to 5.
				if (timer_add_damage <= 0f) {
					add_damage = false;
					animator.SetInteger ("Run", 0);
				}
				my_transform.Rotate (Vector3.up * (direction * 4f));
				body.AddRelativeForce (Vector3.forward * (speed * 80f));
			}
			if (body.constraints != RigidbodyConstraints.FreezeRotation) {
				my_transform.rotation = Quaternion.Euler (0f, 0f, 0f);
				body.constraints = RigidbodyConstraints.FreezeRotation;
			}
		} else {
			animator.SetBool ("Drop", drop);
			animator.SetBool ("Dead", dead);
			// applyRootMotion doubles as a marker that this death was already handled, so the
			// coroutine starts once per death until dead_enmy clears it.
			if (animator.GetBool ("Dead") & !(animator.applyRootMotion)) {
				body.isKinematic = true;
				body.useGravity = false;
				animator.applyRootMotion = true;
				StartCoroutine (dead_enmy ());
			}
		}
	}

	void ApplyDamage(float damage)
	{
		// Damage of exactly 99 is a knockdown, which turns physics off for 3.5 s and costs 15 HP
		// in drop_false rather than 99.
		if (damage == 99) {
			body.useGravity = false;
			body.isKinematic = true;
			my_transform.GetComponent<CapsuleCollider> ().isTrigger = true;
			drop = true;
			StartCoroutine (drop_false());
		} else {
			timer_add_damage = 5f;
			add_damage = true;
			// Damage is truncated before subtracting, e.g. 12.7 removes 12.
			HP_enemy -= (int)damage;
		}
		damage_sound.clip = clip_damage;
		damage_sound.Play ();
	}

	IEnumerator dead_enmy()
	{
		damage_sound.clip = clip_dead;
		damage_sound.Play ();
		my_transform.GetComponent<CapsuleCollider> ().isTrigger = true;
		yield return new WaitForSeconds (10f);
		// Loot appears where the body fell, before it moves to resp.
		Instantiate (loot, my_transform.position, my_transform.rotation);
		my_transform.GetComponent<CapsuleCollider> ().isTrigger = false;
		my_transform.position = resp.position;
		my_transform.rotation = Quaternion.Euler (0f, 0f, 0f);
		add_damage = dead = false;
		body.isKinematic = false;
		body.useGravity = true;
		animator.applyRootMotion = false;
		HP_enemy = 100f;
	}

	IEnumerator drop_false()
	{
		HP_enemy -= 15f;
		yield return new WaitForSeconds (3.5f);
		body.useGravity = true;
		body.isKinematic = false;
		my_transform.GetComponent<CapsuleCollider> ().isTrigger = false;
		drop = false;
		animator.SetBool ("Drop", false);
	}
}
