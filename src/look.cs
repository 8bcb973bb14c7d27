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

	/// <summary>
	/// Runs after the Animator, so aimed rotations override this frame's pose.
	/// </summary>
	void LateUpdate ()
	{
	
		if (!use) {
			return;
		}
		
		foreach (BodySegment_test bs in bs) {
			Quaternion rotation =
				Quaternion.LookRotation (target.position - bs.bone_original.position);

			// Weight 0.1 closes a tenth of the remaining gap each frame.
			bs.bone_target.rotation =
				Quaternion.Slerp (
				bs.bone_target.rotation,
				rotation * bs.bone_original.rotation,
				bs.weight);
		}
	}
}
