/*
 * Turns a character toward its target on the ground plane and walks until within stopDistance;
 * nothing moves without a target.
 */
using UnityEngine;

//полицейский без прямой видимости идёт к цели (включают AI_police / Dim_AI_police)
public class IISoldie : MonoBehaviour
{
	public Transform finih; //цель
	public float speed = 3f;
	public float speed_rotate = 5f;
	public float stopDistance = 2f;

	void Update()
	{
		if (!finih)
			return;
		Vector3 d = finih.position - transform.position;
		d.y = 0f;
		if (d.sqrMagnitude < 0.0001f)
			return;
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(d), speed_rotate * Time.deltaTime);
		// The step is capped so it halts at stopDistance rather than passing it.
		if (d.magnitude > stopDistance)
			transform.position += d.normalized * Mathf.Min(speed * Time.deltaTime, d.magnitude - stopDistance);
	}
}
