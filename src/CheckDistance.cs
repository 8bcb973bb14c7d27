using UnityEngine;

/// <summary>
/// Shows the live distance to target in the Inspector; target must be assigned.
/// </summary>
public class CheckDistance : MonoBehaviour {
	public Transform target;
	public float distance;

	// Update is called once per frame
	void Update () {
		distance = Vector3.Distance(transform.position, target.position);
	}
}
