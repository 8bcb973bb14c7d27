/*
 * Each physics step gives the two wheels equal and opposite anti-roll forces, proportional to
 * their compression difference times coefficient.
 */
using UnityEngine;

public class TSAntiRollBar : MonoBehaviour
{
	public TSSimpleCar_Wheel wheel1;
	public TSSimpleCar_Wheel wheel2;
	public float coefficient = 6000f;
	
	private void FixedUpdate()
	{
		float calculatedAntiRollBarForce = 
			(wheel1.compression - wheel2.compression) * coefficient;
		
		wheel1.AntiRollBarForce = calculatedAntiRollBarForce;
		wheel2.AntiRollBarForce = -calculatedAntiRollBarForce;
	}
}
