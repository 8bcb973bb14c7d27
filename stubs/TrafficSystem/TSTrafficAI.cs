// Stand-in for the iTS traffic system's TSTrafficAI: drives toward TSNavigation's current point through OnUpdateAI.
using System;
using UnityEngine;

public class TSTrafficAI : MonoBehaviour
{
	public delegate void UpdateAIHandler(float steering, float brake, float throttle, bool isUpSideDown);
	public delegate void CarSpeedHandler(out float carSpeed);

	public event UpdateAIHandler OnUpdateAI;
	public event CarSpeedHandler UpdateCarSpeed;

	// m/s on a straight; steering of 1 stands for the cars' 40 degree wheel lock.
	const float CruiseSpeed = 10f, FullLock = 40f;
	TSNavigation nav;

	void Awake()
	{
		nav = GetComponent<TSNavigation>();
	}

	// In the physics step, as iTS drives its cars: a driver's Update can't undo it before the wheels turn.
	void FixedUpdate()
	{
		if (OnUpdateAI == null || nav == null || nav.waypoints.Length == 0)
			return;
		Vector3 local = transform.InverseTransformPoint(nav.waypoints[nav.currentWaypoint].point);
		float angle = (float)(Math.Atan2(local.x, local.z) * 180.0 / Math.PI);
		float steering = Math.Clamp(angle / FullLock, -1f, 1f);
		float speed = 0f;
		UpdateCarSpeed?.Invoke(out speed);
		// Slow down for sharp turns; brake only when well over the wanted speed.
		float wanted = CruiseSpeed * (1f - 0.6f * Math.Abs(steering));
		float throttle = Math.Clamp((wanted - speed) / 2f, 0f, 1f);
		float brake = Math.Clamp((speed - wanted - 1f) / 5f, 0f, 1f);
		OnUpdateAI(steering, brake, throttle, transform.up.y < 0f);
	}
}
