/*
 * Runs an endless pizza delivery mission as a state machine polled every frame. Start_Mission
 * spawns a car and a set of boxes. Update_Mission_Steal then counts down a shared timer and moves
 * Mission_Steal_State through its stages: wait for the briefing, load boxes into the car, deliver
 * them to randomly chosen waypoints, then pay out, raise the level and loop. The public
 * Count_Mission and isRetransform_Pizza fields are polled every frame to drive deliveries and
 * progression. End_Mission, reached on timeout or a wrecked car, removes the spawned objects
 * through Clean_All, while Clean_Car or the next Start_Mission removes the car.
 */
using System.Collections;
using UnityEngine;

public class Mission_Pizza_infin : MonoBehaviour {

	Mission_Controller scr_Mission_Controller;
	IK_Manager _IK_Manager;
	HP_obj _HP_obj;

	[HideInInspector]
	private GameObject temp_Car_obj;
	[HideInInspector]
	private GameObject temp_Car;
	[HideInInspector]
	private GameObject temp_CarArrow;
	[HideInInspector]
	private GameObject temp_Boxes;
	public GameObject temp_pick_obj;

	[HideInInspector]
	public GameObject Player;

	public RadarTarget[] Waypoints;

	GameObject[] Steal_Boxes;	// Кол-во коробок
	GameObject[] Arrow_Boxes;	// Стрелки над коробками

	int Mission_Steal_State;	// Статус продвижения
	int Waypoints_Current;
	public int Steal_Count;	//счетчик перемещения коробок

	string temp_Name_prefab_car;
	string temp_Name_prefab_obj;
	string Resource_folder;

	public float temp_Height;

	public bool isMission;

	public RadarTarget RadarTarget_finishPoint;		// Точка назначения
	public RadarTarget RadarTarget_startPoint;		// Точка старта
	RadarTarget RadarTarget_car;
	RadarTarget[] RadarTarget_Pizza;

	bool Load_Car_obj;
	bool Load_Steel_obj;
	bool isCarStop;

	bool	isTimer;	// Идет отсчет по таймеру
	float	timer_;	// Заключительный паказатель таймера
	float	mm;	// Минуты для таймера
	float 	ss;	// Секунды для таймера

	/// <summary>
	/// Level for which waypoints were last picked; ChangeMissions acts only when LVL_Mission is
	/// above it.
	/// </summary>
	int temp_LVL_Mission;
	int LVL_Mission;
	int FreePlace_;
	int RandomInt;

	/// <summary>
	/// Car capacity: loading ends and box arrows stay hidden once Steal_Count reaches it.
	/// </summary>
	int Count_  = 3;
	int Add_Money;
	public float Add_Timer;
	public int Count_Mission;
	/// <summary>
	/// Count_Mission as of the previous frame, used to detect a rise in it.
	/// </summary>
	int old_Count_Mission;
	public bool isRetransform_Pizza;

	RadarTarget[] temp_Waypoints;

	/// <summary>
	/// Spawn position of each box, indexed like Steal_Boxes, used when a box is put back.
	/// </summary>
	Vector3[] old_position_pizza;

	public GameObject[] Test;

	void Start() {

		Resource_folder = "Prefabs/Missions/Pizza/";
		temp_Name_prefab_car = "Pizza_Car_obj";
		temp_Name_prefab_obj = "Pizza_obj";

		scr_Mission_Controller = GetComponent<Mission_Controller>();
	}

	void Update() {

		if (Input.GetKey(KeyCode.E) && isMission && !temp_pick_obj)
		{
			Button_UP();
		}

		if (Input.GetKey(KeyCode.F))
		{
			Button_Down();
		}

		Update_Mission_Steal();
	}

	void Update_Mission_Steal() {

		

		// Таймер

		if (isTimer)
		{
			timer_ -= Time.deltaTime;

			// Example: timer_ 75.34 gives mm 1 and ss 75.3 - 60 = 15.3, while 45.27 gives mm 0 and
			// ss 45.3.
			mm = Mathf.Floor(timer_ / 60.0f);

			if (mm < 1)
			{
				ss = Mathf.Round(timer_ * 10f) / 10f;
			}
			else
			{
				ss = (Mathf.Round(timer_ * 10f) / 10f) - (60f * mm);
			}
			scr_Mission_Controller.ShowTimer(mm, ss, LVL_Mission, Count_ - Steal_Count);
		}

		if (isMission)
		{
			if (isCarStop)
			{
				
				// Removes at most 1 unit of speed per frame, and once the car stands still it
				// fires the controller's use action once.
				temp_Car.rigidbody.velocity = Vector3.MoveTowards(temp_Car.rigidbody.velocity, Vector3.zero, 1);
				if (temp_Car.rigidbody.velocity == Vector3.zero)
				{
					scr_Mission_Controller.scr_select_control.button_USE();
					isCarStop = false;
				}
			}

			// если машина разрушена - исчезает радар и точки

			if (_HP_obj.HP <= 0)
			{
				scr_Mission_Controller.EndMission(true);

				End_Mission();
				RadarTarget_car.RemoveTarget();

				// Started by name so that Start_Mission can cancel it with StopCoroutine; the
				// delay leaves the wreck in view for two seconds.
				StartCoroutine("Clean_Car", 2);

			}

			// если вышло время задания - исчезает радар, сообщение и скрываем миссию.

			if (timer_ <= 0)
			{
				scr_Mission_Controller.add_Message(0,2,0);

				End_Mission();
			}
			
		}

		// сообщение, которое дает знать прошло определнное количество времени
		if (Add_Timer > 0)
		{
			// Bonus time and money from the reward stage are applied on the next frame and then
			// cleared, so the message shows once per reward.
			timer_ += Add_Timer;
			scr_Mission_Controller.Message_AddTime((int)Add_Timer, Add_Money);
			Add_Timer = 0;
			Add_Money = 0;
		}


		// Each case polls a condition, and Mission_Steal_Next_State does the transition work for
		// the same state number.
		switch (Mission_Steal_State) {
			case 1:
			
				if (!scr_Mission_Controller.isBriefing) 
				{
					Mission_Steal_Next_State();
				}
				break;

			case 2:

				// Loading ends when the car is full or holds as many boxes as the level needs;
				// level 2 stops at two, level 5 stops at the cap of three.
				if (Steal_Count - Count_ == 0 || LVL_Mission  - Steal_Count == 0)
				{
					Mission_Steal_Next_State();
				}
			
				break;
			case 3:

					if (LVL_Mission == Count_Mission)
					{
						isRetransform_Pizza = false;
						Mission_Steal_Next_State();
					}

				break;
				

			case 4:

					if (isRetransform_Pizza)
					{
						// Count_Mission is reset before the reward stage runs. Because the value
						// falls rather than rises, the check at the end of this method removes no
						// box.
						Count_Mission = 0;

						isRetransform_Pizza = false;
						Mission_Steal_Next_State();

					}
				break;
				

			
		}
		if (isRetransform_Pizza)
		{
			// Puts back boxes still needed. Example: level 3 with one delivered and one loaded
			// gives 3 - 2 = 1, so only index 0 is checked and reactivated at its spawn point if
			// hidden.
			for (int i = 0; i < Mathf.Clamp(LVL_Mission - (Count_Mission + Steal_Count), 0, Steal_Boxes.Length); i++)
			{
				if (!Steal_Boxes[i].gameObject.activeSelf)
				{
					Steal_Boxes[i].SetActive(true);
					Steal_Boxes[i].transform.position = old_position_pizza[i];
					RadarTarget_Pizza[i].enabled = true;

				}
			}
			isRetransform_Pizza = false;
		}

		if (Count_Mission > old_Count_Mission)
		{
			// Each rise of Count_Mission between frames takes one box off the car's load.
			Steal_Count--;
		}

		old_Count_Mission = Count_Mission;
	}

	/// <summary>
	/// Sets isMission before calling Mission_Steal_Next_State, which does nothing without a
	/// mission. Mission_Steal_State must be 0 so the spawn stage runs, and the timer only ticks
	/// once ChangeMissions sets isTimer.
	/// </summary>
	public void Start_Mission() 
	{
		// The old car goes here; a wreck's pending Clean_Car would take the new one.
		StopCoroutine("Clean_Car");
		if (temp_Car_obj)
		{
			Destroy(temp_Car_obj);
			temp_Car_obj = null;
		}
		Load_Car_obj = true;
		Load_Steel_obj = true;

		temp_LVL_Mission = 0;
		LVL_Mission = 1;
		
		Count_Mission = 0;

		Steal_Count = 0;

		isMission = true;
		
		Mission_Steal_Next_State();

		timer_ = 120;	
	}

	public void End_Mission() {

		_IK_Manager.Button_Pick.gameObject.SetActive(false);
		// Runs before Clean_All because it reparents a held box under temp_Boxes, which Clean_All
		// destroys.
		Button_Down();

		_IK_Manager.mission = false;
		LVL_Mission = 0;
		isMission = false;

		scr_Mission_Controller.Info_Ifinity_Missions(false);
		isTimer = false;
		Mission_Steal_State = 0;
		Clean_All();

		RadarTarget_startPoint.gameObject.SetActive(true);
		RadarTarget_startPoint.enabled = true;

		scr_Mission_Controller.Radar_Icon(true);
	}
	
	// ////// Состояния  

	void Mission_Steal_Next_State() 
	{
		

		if (isMission)
		{
			switch (Mission_Steal_State) {
				case 0:

					// Player must be assigned before the first mission, because IK_Manager is
					// fetched from it lazily here.
					if (!_IK_Manager) {
						_IK_Manager = Player.GetComponent<IK_Manager>();
					}

					if (Load_Car_obj && temp_Car_obj == null) {
						temp_Car_obj = Instantiate(Resources.Load(Resource_folder + temp_Name_prefab_car), Vector3.zero, Quaternion.identity) as GameObject;
						temp_Car = temp_Car_obj.transform.Find("Car_pizza").gameObject;
						temp_CarArrow = Instantiate(Resources.Load("Prefabs/Missions/Steal/Pointer"), temp_Car.transform.position, temp_Car.transform.rotation) as GameObject;
						temp_CarArrow.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
						temp_CarArrow.GetComponent<Look_at>().Pos_target = temp_Car;
						temp_CarArrow.GetComponent<Look_at>().Height_offset = 4f;
						temp_CarArrow.SetActive (false);

						_HP_obj = temp_Car.GetComponent<HP_obj>();

						RadarTarget_car = temp_Car.GetComponent<RadarTarget>();
						RadarTarget_car.enabled = true;

						RadarTarget_finishPoint.enabled = false;

					}
					if (Load_Steel_obj && temp_Boxes == null) {

						temp_Boxes = Instantiate(Resources.Load(Resource_folder + temp_Name_prefab_obj), Vector3.zero, Quaternion.identity) as GameObject;
						// Collects the active objects tagged Steal once the prefab is in the
						// scene; the arrow, position and radar arrays are sized and indexed to
						// match.
						Steal_Boxes = GameObject.FindGameObjectsWithTag("Steal");
						Arrow_Boxes = new GameObject[Steal_Boxes.Length];
						old_position_pizza = new Vector3[Steal_Boxes.Length];
						RadarTarget_Pizza = new RadarTarget[Steal_Boxes.Length];

						for (int i = 0; i < Steal_Boxes.Length; i++) {

							Arrow_Boxes[i] = Instantiate(Resources.Load("Prefabs/Missions/Steal/Pointer"), Steal_Boxes[i].transform.position, Steal_Boxes[i].transform.rotation) as GameObject;
							// Parenting under temp_Boxes lets Clean_All remove all arrows with one
							// Destroy.
							Arrow_Boxes[i].transform.SetParent(temp_Boxes.transform);
							Arrow_Boxes[i].GetComponent<Look_at>().Pos_target = Steal_Boxes[i];
							Arrow_Boxes[i].SetActive (false);

							RadarTarget_Pizza[i] = Steal_Boxes[i].GetComponent<RadarTarget>();

							old_position_pizza [i] = Steal_Boxes [i].transform.position;

							Steal_Boxes[i].SetActive(false);
						}

						// Every box is hidden first and then the first LVL_Mission are shown,
						// which is one box at level 1.
						for (int i = 0; i < LVL_Mission; i++)
						{
							Steal_Boxes [i].SetActive (true);
							RadarTarget_Pizza[i].enabled = true;
						}
					}


					Mission_Steal_State = 1;
					break;

				case 1: // init

					// актвация IK
					_IK_Manager.ActiveSteal (true);

					// Стрелки объектам
					for (int i = 0; i < Steal_Boxes.Length; i++) {
						// Arrows appear only over boxes still in the scene and only while the car
						// has room.
						if (Steal_Boxes[i].activeSelf & Count_ - Steal_Count > 0 )
						{
							Arrow_Boxes[i].SetActive (true);
							RadarTarget_Pizza[i].enabled = true;
						}					
					}
					Mission_Steal_State = 2;
					// Picks new waypoints only when the level has risen, so returning here from
					// Exit_Car keeps the current ones.
					ChangeMissions();
					break;

				case 2: // Steal

					_IK_Manager.ActiveSteal (false);

					// стрелки с объектов уходят
					for (int i = 0; i < Steal_Boxes.Length; i++)
					{
						Arrow_Boxes[i].SetActive (false);
					}

					Mission_Steal_State = 3;

					// Появляется стрелка на машину-pizza
					temp_CarArrow.SetActive(true);
					break;

				case 3: // Exit Car

					// Радар на позицию назначения 
					RadarTarget_finishPoint.gameObject.SetActive(true);
					RadarTarget_finishPoint.enabled = true;

					Mission_Steal_State = 4;
					break;

				case 4: // Info mission
					
					isCarStop = true;

					// Радар уходит с позиции назначения
					RadarTarget_finishPoint.gameObject.SetActive (false);
				
					// Расчет награды за выполненное задание							
					Add_Money = LVL_Mission * 20;
					// Example: finishing level 3 pays 60.
					scr_Mission_Controller.SaveLoadMoney(Add_Money);

					// Рассчет награды за выполненное задание
					Add_Timer = Random.Range(5, 15);

					// Повышаем уловень сложности
					LVL_Mission += 1;

					for (int i = 0; i < Mathf.Clamp(LVL_Mission - (Count_Mission + Steal_Count), 0, Steal_Boxes.Length); i++)
					{
						if (!Steal_Boxes[i].gameObject.activeSelf)
						{
							Steal_Boxes[i].SetActive(true);
							Steal_Boxes[i].transform.position = old_position_pizza[i];
							RadarTarget_Pizza[i].enabled = true;

						}
					}

					ChangeMissions();
					// Runs stage 1 at once, so the next round skips the briefing wait.
					Mission_Steal_State = 1;
					Mission_Steal_Next_State();
					break;						
			}
		}
	}
	/// <summary>
	/// Removes radar entries only where they were added. Used waypoints are hidden so
	/// ChangeMissions can pick them again. Cleared load flags stop case 0 from spawning until
	/// Start_Mission sets them again.
	/// </summary>
	void Clean_All()
	{
		RadarTarget_car.RemoveTarget();
		if (RadarTarget_finishPoint.is_added_To_Radar)
		{
			RadarTarget_finishPoint.RemoveTarget();
		}

		if (temp_Boxes)
		{
			for (int i = 0; i < Steal_Boxes.Length; i++)
			{
				if (RadarTarget_Pizza[i].is_added_To_Radar && RadarTarget_Pizza[i].radar)
				{
					RadarTarget_Pizza[i].RemoveTarget();
				}
			}
			Destroy(temp_Boxes);
		}

		for (int i = 0; i < Waypoints.Length; i++)
		{
			if (Waypoints[i].is_added_To_Radar)
			{
				Waypoints[i].RemoveTarget();
				Waypoints[i].gameObject.SetActive(false);
			}

		}

		
		Destroy(temp_CarArrow);


		temp_CarArrow = null;
		temp_Boxes = null;
		temp_pick_obj = null;

		Resources.UnloadUnusedAssets();

		Load_Car_obj = false;
		Load_Steel_obj = false;
	}

	IEnumerator Clean_Car(float timer)
	{
		yield return new WaitForSeconds(timer);
		// Destroying the root also removes the car child both fields point into.
		if (temp_Car)
		{
			Destroy(temp_Car_obj);
			temp_Car = null;
			temp_Car_obj = null;
			Resources.UnloadUnusedAssets();
		}
	}

	public void Button_UP() 
	{
		// Acts only on an object tagged Steal that the IK manager's last hit found.
		if (_IK_Manager._hit.collider && _IK_Manager._hit.collider.gameObject.tag == "Steal") {
			// Pickup is refused while the fire button is visible.
			if(!scr_Mission_Controller.Button_Fire.gameObject.activeSelf)
			{
				temp_pick_obj = _IK_Manager._hit.collider.gameObject;
				temp_pick_obj.rigidbody.isKinematic = true;
				temp_pick_obj.transform.SetParent(_IK_Manager.steal.transform);
				temp_pick_obj.transform.position = _IK_Manager.steal.transform.position;
				temp_pick_obj.transform.rotation = _IK_Manager.steal.transform.rotation;
				// The held box goes kinematic without a collider, so it follows the holder without
				// physics pushing it around.
				temp_pick_obj.collider.enabled = false;

				// Static flag shared by every IK_Manager.
				IK_Manager.current_is_stealing = true;
				_IK_Manager.IK_Goal_Stealing_LH = temp_pick_obj.transform.FindChild("IK_GOAL_LH").transform;
				_IK_Manager.IK_Goal_Stealing_RH = temp_pick_obj.transform.FindChild("IK_GOAL_RH").transform;

				_IK_Manager.Button_Pick.sprite = _IK_Manager.Sprite_Down;

				temp_CarArrow.SetActive(true);

				for (int i = 0; i < Steal_Boxes.Length; i++) {
					Arrow_Boxes[i].SetActive(false);
				}

				scr_Mission_Controller.Button_Next_Gun.enabled = false;
			}
			else
			{
				scr_Mission_Controller.add_Message(4, 0, 0);
			}
		}

	}
	public void Button_Down()
	{
		if (temp_pick_obj != null)
		{
			RaycastHit _hit;
			// A box counts as loaded only if a 2-unit ray, cast forward from half a unit above the
			// player's position, hits a TrafficCar collider whose parent is named Car_pizza;
			// otherwise it is just dropped.
			if (Physics.Raycast(new Vector3(Player.transform.position.x, Player.transform.position.y + 0.5f, Player.transform.position.z), Player.transform.forward, out _hit, 2f)
				&& _hit.collider.tag == "TrafficCar" && _hit.collider.gameObject.transform.parent.name == "Car_pizza")
				{
					Steal_Count += 1;
					temp_pick_obj.GetComponent<RadarTarget>().enabled = false;
					temp_pick_obj.SetActive(false);

				}

			// A loaded box and a dropped box are both returned under temp_Boxes with physics
			// restored.
			temp_pick_obj.transform.SetParent(temp_Boxes.transform);

			IK_Manager.current_is_stealing = false;
			
			temp_pick_obj.rigidbody.isKinematic = false;
			temp_pick_obj.collider.enabled = true;
			temp_pick_obj = null;

			temp_CarArrow.SetActive(false);

			for (int i = 0; i < Steal_Boxes.Length; i++) {
				if (Steal_Boxes[i].activeSelf)
				{
					Arrow_Boxes [i].SetActive(true);
				}				
			}

			scr_Mission_Controller.Button_Next_Gun.enabled = true;
		}
	}

	public void Exit_Car(bool isExitCar) {
		if (isExitCar) {
			// When the flag is true, stages 3 and 4 only show the car arrow and radar; any other
			// stage restarts at stage 1, which goes back to loading.
			if (Mission_Steal_State == 3 | Mission_Steal_State == 4)
			{
				temp_CarArrow.SetActive(isExitCar);
				RadarTarget_car.enabled = isExitCar;
			}
			else
			{
				Mission_Steal_State = 1;
				Mission_Steal_Next_State();
			}
		}
		else {
			temp_CarArrow.SetActive(isExitCar);
			RadarTarget_car.enabled = isExitCar;
		}
	}

	void ChangeMissions()
	{
		// Fires only when the level has risen since the last pick.
		if (temp_LVL_Mission < LVL_Mission)
		{
			int temp_Count;

			// Caps the level at the waypoint count: level 7 with 5 waypoints becomes 5.
			if (LVL_Mission > Waypoints.Length)
			{
				temp_Count = Waypoints.Length;
				LVL_Mission = temp_Count;
			}
			else
			{
				temp_Count = LVL_Mission;
			}
			scr_Mission_Controller.add_Message(1, 1, LVL_Mission);

			temp_Waypoints = new RadarTarget[temp_Count];

			for (int i = 0; i < temp_Count; i++) {
				RandomInt = Random.Range(0, Waypoints.Length);

				// пока равно true генерируем новое значение
				while (Waypoints[RandomInt].gameObject.activeSelf) {
					RandomInt = Random.Range(0, Waypoints.Length);
				}

				// После выхода их цикла - присваиваем true. 
				Waypoints[RandomInt].gameObject.SetActive(true);
				temp_Waypoints[i] = Waypoints[RandomInt];
				Waypoints[RandomInt].enabled = true;
			}

			temp_LVL_Mission = LVL_Mission;

			isTimer = true;

			scr_Mission_Controller.Info_Ifinity_Missions(true);
		}
	}
	

	[ContextMenu("Find_all_components")]
	public void Import()
	{
		Test = GameObject.FindGameObjectsWithTag("Earth");
		Waypoints = new RadarTarget[Test.Length];
		for (int i = 0; i < Test.Length; i++)
		{
			Waypoints[i] = Test[i].GetComponent<RadarTarget>();
			Test[i].GetComponent<Mission_AddTimer>().scr_Mission_Controller = GetComponent<Mission_Controller>();
		}
			
		
	}


}
