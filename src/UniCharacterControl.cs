using UnityEngine;

//движение персонажа (игрок и NPC): поворот, ходьба, прыжок, падение
public class UniCharacterControl : MonoBehaviour
{
	[System.Serializable]
	public class AdvancedSettings
	{
		public float movingWalkSpeed = 1.6f;
		public float movingRunSpeed = 4.5f;
		public float turnSpeed = 540f; //градусов в секунду
		public float jumpPower = 5f;
		public float groundCheckDistance = 0.2f;
	}

	public AdvancedSettings advancedSettings = new AdvancedSettings();
	public float movingСurSpeed; //текущая скорость, её задают AI и GTA_Controller
	[HideInInspector]
	public Animator animator;
	[HideInInspector]
	public bool onGround = true;
	[HideInInspector]
	public bool isAiming;
	[HideInInspector]
	public bool isApplyRootMotion = true; //выключено - персонаж только поворачивается
	[HideInInspector]
	public bool isIgnore_GTA_Controller_Aiming; //в рукопашной не поворачиваться к прицелу
	bool isDropped;
	Rigidbody rb;
	Collider col;

	void Awake()
	{
		if (!animator)
			animator = GetComponent<Animator>();
		rb = GetComponent<Rigidbody>();
		col = GetComponent<Collider>();
		// AICharacterControl мог уже задать скорость в своём Awake
		if (movingСurSpeed <= 0f)
			movingСurSpeed = advancedSettings.movingWalkSpeed;
	}

	void Update()
	{
		// земля сцены на y = 0; выше неё опорой служит чужой коллайдер
		RaycastHit hit;
		Vector3 feet = transform.position;
		if (col)
			feet.y = col.bounds.min.y;
		// Moving up counts as airborne, so a jump is not reported grounded in its first frames
		// while the feet are still near the ground.
		bool rising = rb && !rb.isKinematic && rb.velocity.y > 0.01f;
		// Feet within groundCheckDistance of y = 0 are grounded without a ray. Higher up, a ray
		// from 0.1 above the feet (0.3 long with the default 0.2) must hit another root, so the
		// character's own colliders never count.
		onGround = !rising && (feet.y <= advancedSettings.groundCheckDistance
			|| (Physics.Raycast(feet + Vector3.up * 0.1f, Vector3.down, out hit, 0.1f + advancedSettings.groundCheckDistance) && hit.transform.root != transform.root));
		animator.SetBool("OnGround", onGround);
	}

	public void Move(Vector3 move, bool crouch, bool jump, bool aim, Vector3 lookPos)
	{
		isAiming = aim;
		move.y = 0f;
		// Only input longer than 1 is shortened, so a stick pushed halfway still walks slower.
		if (move.magnitude > 1f)
			move = move.normalized;
		// Knocked down, the character can't move or jump, but it still turns toward lookPos while
		// aiming.
		if (isDropped)
		{
			move = Vector3.zero;
			jump = false;
		}

		// с прицелом смотрим на lookPos, иначе туда, куда идём
		Vector3 face = move;
		if (isAiming && !isIgnore_GTA_Controller_Aiming)
		{
			face = lookPos - transform.position;
			face.y = 0f;
		}
		if (face.sqrMagnitude > 0.0001f)
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(face), advancedSettings.turnSpeed * Time.deltaTime);

		// Aiming caps the speed at walking.
		float speed = isAiming ? Mathf.Min(movingСurSpeed, advancedSettings.movingWalkSpeed) : movingСurSpeed;
		// корневого движения анимаций нет, поэтому шагаем сами
		if (isApplyRootMotion)
			transform.position += move * speed * Time.deltaTime;
		// A jump needs the ground, no crouch and a non-kinematic Rigidbody.
		if (jump && onGround && !crouch && rb && !rb.isKinematic)
		{
			rb.velocity = new Vector3(rb.velocity.x, advancedSettings.jumpPower, rb.velocity.z);
			onGround = false;
		}

		Vector3 local = transform.InverseTransformDirection(move);
		// Forward is relative to run speed: walking at 1.6 gives about 0.36, running gives 1.
		animator.SetFloat("Forward", local.z * speed / advancedSettings.movingRunSpeed);
		// Turn is an angle in radians, 0 straight ahead and up to ±π behind.
		animator.SetFloat("Turn", Mathf.Atan2(local.x, local.z));
		animator.SetBool("Crouch", crouch);
		animator.SetBool("OnGround", onGround);
		animator.SetFloat("Jump", rb && !onGround ? rb.velocity.y : 0f);
		animator.SetBool("aiming", isAiming);
	}

	//доворот к цели (рукопашная, стрельба NPC)
	public void ExtraRotations_Aim(float speed, Transform target)
	{
		Vector3 d = target.position - transform.position;
		d.y = 0f;
		if (d.sqrMagnitude > 0.0001f)
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(d), speed * Time.deltaTime);
	}

	//isDrop - сбить с ног / поднять; fall - упасть самому (нет анимации нокаута от удара)
	public void DropFunction(bool isDrop, bool fall)
	{
		isDropped = isDrop;
		animator.SetBool("drop", isDrop);
		if (isDrop)
		{
			if (fall)
				animator.Play("Fall");
			animator.SetFloat("Forward", 0f);
			animator.SetFloat("Turn", 0f);
			if (rb && !rb.isKinematic)
				rb.velocity = Vector3.zero;
		}
		if (col)
			col.enabled = !isDrop;
	}
}
