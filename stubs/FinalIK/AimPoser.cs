// Stand-in for Final IK's AimPoser: picks the pose whose direction is nearest the local look direction.
using System;
using UnityEngine;

public class AimPoser : MonoBehaviour
{
	[Serializable]
	public class Pose
	{
		public string name;
		public Vector3 direction;
	}

	public Pose[] poses;

	public Pose GetPose(Vector3 localDirection)
	{
		Pose best = null;
		float bestAngle = float.MaxValue;
		foreach (Pose p in poses)
		{
			float angle = Vector3.Angle(localDirection, p.direction);
			if (angle < bestAngle)
			{
				best = p;
				bestAngle = angle;
			}
		}
		return best;
	}

	// Final IK cross-fades the chosen pose's animation; no animation is sampled here.
	public void SetPoseActive(Pose pose)
	{
	}
}
