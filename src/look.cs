/*
 * While use is set, each listed bone turns toward target in LateUpdate, after animation has posed
 * it, blending by its weight every frame; Start sets the animator's aiming flag.
 */
using UnityEngine;

[System.Serializable]
public class BodySegment_test
{
	public Transform bone_target;
	public Transform bone_original;
	public float weight = 0.1f;
}

public class look : MonoBehaviour {

	public BodySegment_test[] bs;
	public Transform target;
	public Animator a;
	public bool use;

	void Start(){
		a.SetBool ("aiming", true);
	}

	void LateUpdate ()
	{
	
		if (!use) {
			return;
		}
		
		foreach (BodySegment_test segment in bs) {
			Quaternion rotation =
				Quaternion.LookRotation (target.position - segment.bone_original.position);

			// Weight 0.1 moves the bone 10% of the remaining way to the look rotation each frame.
			segment.bone_target.rotation =
				Quaternion.Slerp (
				segment.bone_target.rotation,
				rotation * segment.bone_original.rotation,
				segment.weight);
		}
	}
}
