using UnityEngine;

// Quarry job: getting into Car_player_6 shows the stones (tagged Steal); the player carries them
// one by one into the truck like the pizza boxes, and getting in with all of them aboard pays.
public class Missions_TorveVel : MonoBehaviour
{
	Mission_Controller scr_Mission_Controller;
	[HideInInspector]
	public IK_Manager scr_IK_Manager;
	[HideInInspector]
	public GameObject Player;

	public RadarTarget[] Stones; //kept inactive until the job, so the pizza job's tag search misses them
	public GameObject temp_pick_obj;
	public bool isMission;

	Vector3[] old_position;
	int Load_Count;
	const int Pay_Stone = 40;

	void Start()
	{
		scr_Mission_Controller = GetComponent<Mission_Controller>();
	}

	public void Enter_Car()
	{
		if (!isMission)
		{
			if (old_position == null)
			{
				old_position = new Vector3[Stones.Length];
				for (int i = 0; i < Stones.Length; i++)
				{
					old_position[i] = Stones[i].transform.position;
				}
			}
			for (int i = 0; i < Stones.Length; i++)
			{
				Stones[i].transform.position = old_position[i];
				Stones[i].gameObject.SetActive(true);
				Stones[i].enabled = true;
			}
			Load_Count = 0;
			isMission = true;
			scr_IK_Manager.ActiveSteal(true);
		}
		else if (Load_Count == Stones.Length)
		{
			scr_Mission_Controller.SaveLoadMoney(Load_Count * Pay_Stone);
			scr_Mission_Controller.add_Message(3, 0, 0);
			isMission = false;
		}
	}

	// Same pick-up as the pizza boxes: the IK manager's low ray must touch the stone, fists only.
	public void Button_UP()
	{
		if (!scr_IK_Manager._hit.collider || scr_IK_Manager._hit.collider.tag != "Steal" || scr_IK_Manager._hit.distance > 1f)
			return;
		if (scr_Mission_Controller.Button_Fire.gameObject.activeSelf)
		{
			scr_Mission_Controller.add_Message(4, 0, 0);
			return;
		}
		temp_pick_obj = scr_IK_Manager._hit.collider.gameObject;
		temp_pick_obj.rigidbody.isKinematic = true;
		temp_pick_obj.collider.enabled = false;
		temp_pick_obj.transform.SetParent(scr_IK_Manager.steal.transform);
		temp_pick_obj.transform.position = scr_IK_Manager.steal.transform.position;
		temp_pick_obj.transform.rotation = scr_IK_Manager.steal.transform.rotation;

		IK_Manager.current_is_stealing = true;
		scr_IK_Manager.IK_Goal_Stealing_LH = temp_pick_obj.transform.FindChild("IK_GOAL_LH");
		scr_IK_Manager.IK_Goal_Stealing_RH = temp_pick_obj.transform.FindChild("IK_GOAL_RH");
		scr_IK_Manager.Button_Pick.sprite = scr_IK_Manager.Sprite_Down;
		scr_Mission_Controller.Button_Next_Gun.enabled = false;
	}

	// Loaded when the ray 0.5 above the feet meets the truck within 2 units, otherwise dropped.
	public void Button_Down()
	{
		if (!temp_pick_obj)
			return;
		RaycastHit _hit;
		if (Physics.Raycast(Player.transform.position + Vector3.up * 0.5f, Player.transform.forward, out _hit, 2f)
			&& _hit.collider.tag == "TrafficCar" && _hit.collider.transform.parent && _hit.collider.transform.parent.name == "Car_player_6")
		{
			Load_Count++;
			temp_pick_obj.GetComponent<RadarTarget>().enabled = false;
			temp_pick_obj.SetActive(false);
		}
		temp_pick_obj.transform.SetParent(null);
		temp_pick_obj.rigidbody.isKinematic = false;
		temp_pick_obj.collider.enabled = true;
		temp_pick_obj = null;

		IK_Manager.current_is_stealing = false;
		scr_IK_Manager.Button_Pick.sprite = scr_IK_Manager.Sprite_Up;
		scr_Mission_Controller.Button_Next_Gun.enabled = true;
		// Everything aboard: the pick-up button goes, the next ride in the truck pays.
		if (Load_Count == Stones.Length)
		{
			scr_IK_Manager.ActiveSteal(false);
		}
	}
}
