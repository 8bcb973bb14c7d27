using UnityEngine;

// Trigger on a mission marker or on a waypoint of the ambulance or pizza job. What it is follows
// from the job lists it is in; anything in none of them is a marker for Mission_Controller.
public class Mission_AddTimer : MonoBehaviour
{
	public int Mission;
	public Mission_Controller scr_Mission_Controller;
	public RadarTarget _RadarTarget;

	const float Add_Time = 10f; //seconds a reached waypoint adds to the job's timer

	void Awake()
	{
		if (!_RadarTarget)
		{
			_RadarTarget = GetComponent<RadarTarget>();
		}
		if (!scr_Mission_Controller)
		{
			scr_Mission_Controller = FindObjectOfType(typeof(Mission_Controller)) as Mission_Controller;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// One entry can report both the player's collider and the car's; the first one wins.
		if (!gameObject.activeInHierarchy || !scr_Mission_Controller || !scr_Mission_Controller.scr_select_control)
			return;
		GameObject car = scr_Mission_Controller.scr_select_control.control_object;
		bool isDriven = car && scr_Mission_Controller.scr_select_control.state_USE == 1 && other.transform.IsChildOf(car.transform);
		if (other.tag != "Player" && !isDriven)
			return;

		Mission_Medic_infin medic = scr_Mission_Controller.scr_Mission_Medic_infin;
		Mission_Pizza_infin pizza = scr_Mission_Controller.scr_Mission_Pizza_infin;
		if (medic.Waypoint_Finish == this)
		{
			if (medic.isMission)
			{
				medic.isRetransform = true;
				Reached();
			}
		}
		else if (System.Array.IndexOf(medic.Waypoints, this) >= 0)
		{
			// A patient is taken only while the ambulance has a free place.
			if (medic.isMission && medic.Steal_Count < medic.Count_)
			{
				medic.Count_Mission++;
				medic.Add_Timer += Add_Time;
				Reached();
			}
		}
		else if (_RadarTarget && pizza.RadarTarget_finishPoint == _RadarTarget)
		{
			if (pizza.isMission)
			{
				pizza.isRetransform_Pizza = true;
				Reached();
			}
		}
		else if (_RadarTarget && System.Array.IndexOf(pizza.Waypoints, _RadarTarget) >= 0)
		{
			// A delivery needs a box on board.
			if (pizza.isMission && pizza.Steal_Count > 0)
			{
				pizza.Count_Mission++;
				pizza.Add_Timer += Add_Time;
				Reached();
			}
		}
		else
		{
			scr_Mission_Controller.Enter_Point(other, this, Mission);
		}
	}

	// The RadarTarget stays registered but disabled (its arrows go transparent), so the job can
	// show this point again by enabling it.
	void Reached()
	{
		if (_RadarTarget)
		{
			_RadarTarget.enabled = false;
		}
		gameObject.SetActive(false);
	}
}
