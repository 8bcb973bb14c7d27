using UnityEngine;
/// <summary>
/// Turns head and body toward IdleTarget, or toward AimTarget while the "aiming" bool is set.
/// </summary>
public class testIK : MonoBehaviour
{
	public Animator animator; // контроллер аниматора
	[Tooltip("точка на которую будет смотреть")]
	public Transform IdleTarget; // точка на которую будет смотреть
	[Tooltip("точка в ногах")]
	public Transform AimTarget; // точка в ногах
	public Transform MyHeadBone;

	private AimPoser aimPoser; // AimPoser var

	private AimPoser.Pose aimPose; // Желаемая поза.
	private AimPoser.Pose lastPose;	// Последняя использованная поза.

	public bool isAim;

	void Start()
	{
		// Get the AimPoser component.
		aimPoser = GetComponent<AimPoser>();
	}
	void Update()
	{
		Vector3 lookDir = IdleTarget.position - MyHeadBone.position;

		// Преобразовать локальное пространство объекта.
		Vector3 localLookDir = this.transform.InverseTransformDirection(lookDir);

		// Получить желаемый вид позы.
		aimPose = aimPoser.GetPose(localLookDir);

		// Активация позы.
		if (aimPose != lastPose)
		{
			aimPoser.SetPoseActive(aimPose);
			lastPose = aimPose;
		}

		// Вращение спины
		if (lastPose.name == "Right")
		{
			animator.SetFloat("Direction", 120);
		}
		if (lastPose.name == "Left")
		{
			animator.SetFloat("Direction", -120);
		}
	}

	void OnAnimatorIK(int layerIndex)
	{
		if (animator.GetBool("aiming"))
		{
			animator.SetLookAtPosition(AimTarget.position);
			// Weights are 1 overall, 0.5 body, 0.5 head, 0 eyes and 0.5 clamp. OnAnimatorIK only
			// runs when the layer has IK Pass enabled.
			animator.SetLookAtWeight(1, 0.5f, 0.5f, 0.0f, 0.5f);
		}
		else
		{
			animator.SetLookAtPosition(IdleTarget.position);
			animator.SetLookAtWeight(1, 0.5f, 0.5f, 0.0f, 0.5f);
		}
	}
}
