using UnityEngine;

// Endless taxi job: a passenger waits at one waypoint and rides to another against the clock.
// Each fare pays more and gives less time per metre; it ends on a late fare or a wrecked taxi.
// Messages (mission -3): 0 a passenger waits, 1 passenger on board, 3 time is up (4, left the taxi,
// and the level counter with text 2 are Mission_Controller's).
public class Mission_Taxi_infin : MonoBehaviour
{
	Mission_Controller scr_Mission_Controller;

	public RadarTarget[] Waypoints;
	[HideInInspector]
	public Transform Player;
	public bool isMission;

	HP_obj _HP_obj;
	CarControl temp_Car;
	RadarTarget Point_Pick, Point_Drop;

	int Taxi_State; //0 briefing, 1 to the passenger, 2 passenger on board
	int LVL_Mission;
	int Fare_Money, Paid_Money;
	float timer_, Fare_Time, mm, ss;

	void Start()
	{
		scr_Mission_Controller = GetComponent<Mission_Controller>();
	}

	void Update()
	{
		if (!isMission)
			return;
		if (_HP_obj.HP <= 0)
		{
			End_Mission();
			return;
		}
		switch (Taxi_State)
		{
			case 0:
				if (!scr_Mission_Controller.isBriefing)
				{
					New_Fare();
				}
				break;
			case 1:
				if (isArrived(Point_Pick))
				{
					Hide(Point_Pick);
					Show(Point_Drop);
					Paid_Money = 0;
					Taxi_State = 2;
					scr_Mission_Controller.add_Message(0, 1, 0);
				}
				break;
			case 2:
				timer_ -= Time.deltaTime;
				if (timer_ <= 0)
				{
					scr_Mission_Controller.add_Message(0, 3, 0);
					End_Mission();
					return;
				}
				if (isArrived(Point_Drop))
				{
					Hide(Point_Drop);
					scr_Mission_Controller.SaveLoadMoney(Fare_Money);
					Paid_Money = Fare_Money;
					LVL_Mission++;
					New_Fare();
				}
				break;
		}
		if (Taxi_State == 0)
			return;
		mm = Mathf.Floor(timer_ / 60);
		ss = timer_ - mm * 60;
		scr_Mission_Controller.Taxi_Time_Line.fillAmount = timer_ / Fare_Time;
		// The time bar shows only while the passenger rides; hiding it pops up the fare just paid.
		scr_Mission_Controller.Taxi_Time_Animator(timer_, mm, ss, LVL_Mission, Paid_Money, Taxi_State == 2);
	}

	public void Start_Mission()
	{
		temp_Car = Camera.main.GetComponent<select_control>().control_object.GetComponent<CarControl>();
		_HP_obj = temp_Car.GetComponent<HP_obj>();
		LVL_Mission = 1;
		Paid_Money = 0;
		Taxi_State = 0;
		isMission = true;
		scr_Mission_Controller.old_Fares = 0;
		scr_Mission_Controller.Info_Taxi_Missions(true);
	}

	public void End_Mission()
	{
		isMission = false;
		Taxi_State = 0;
		Hide(Point_Pick);
		Hide(Point_Drop);
		scr_Mission_Controller.Info_Taxi_Missions(false);
		scr_Mission_Controller.Radar_Icon(true);
	}

	// Both stops are drawn at once, so the clock for the fare is known while driving to the pickup.
	void New_Fare()
	{
		int pick = Random.Range(0, Waypoints.Length);
		int drop = Random.Range(0, Waypoints.Length - 1);
		if (drop >= pick)
		{
			drop++;
		}
		Point_Pick = Waypoints[pick];
		Point_Drop = Waypoints[drop];
		Show(Point_Pick);
		float dist = Vector3.Distance(Point_Pick.transform.position, Point_Drop.transform.position);
		// Level 1 asks for 6 m/s on average, each level 1 m/s more.
		Fare_Time = 20 + dist / (5 + LVL_Mission);
		timer_ = Fare_Time;
		Fare_Money = (int)(dist / 5) + LVL_Mission * 10;
		Taxi_State = 1;
		scr_Mission_Controller.add_Message(0, 0, 0);
	}

	// The taxi has to stop at the point (the player rides at the car's position).
	bool isArrived(RadarTarget point)
	{
		return Vector3.Distance(Player.position, point.transform.position) < 6f && temp_Car.Speed < 20f;
	}

	void Show(RadarTarget point)
	{
		point.gameObject.SetActive(true);
		point.enabled = true;
	}

	void Hide(RadarTarget point)
	{
		if (point)
		{
			point.enabled = false;
			point.gameObject.SetActive(false);
		}
	}
}
