// Stand-in for the iTS traffic system's TSSimpleCar_Wheel: suspension compression from the wheel's height over the flat ground.
using System;
using UnityEngine;

public class TSSimpleCar_Wheel : MonoBehaviour
{
	public float radius = 0.35f;
	public float suspensionTravel = 0.2f;
	public float compression;
	// Set by TSAntiRollBar; the flat-ground physics has no body roll for it to counter, so it is only kept.
	public float AntiRollBarForce;

	void FixedUpdate()
	{
		// Ground is y = 0: a wheel resting on it is fully compressed, one a full travel above it not at all.
		compression = Math.Clamp(1f - (transform.position.y - radius) / suspensionTravel, 0f, 1f);
	}
}
