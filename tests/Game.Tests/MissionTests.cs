using System.Linq;
using UnityEngine;
using Xunit;

// Story missions 1-5 and the endless pizza, ambulance, taxi and quarry jobs in testlevel.
public class MissionTests
{
	static GameObject Player { get { return Play.Find("Local_Player"); } }
	static select_control Control { get { return Play.One<select_control>(); } }
	static Localization Loc { get { return Play.One<Localization>(); } }
	static Mission_Controller Con { get { return Play.One<Mission_Controller>(); } }

	// A saved game past the first-run welcome, plus the given mission number (0: none).
	static void Load(int missionNumber = 0)
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("Miss_State", 1);
		if (missionNumber > 0)
			PlayerPrefs.SetInt("MissionNumber", missionNumber);
		IK_Manager.current_is_stealing = false; // a static: a test ending with a box in hand would block the car
		Play.Load("testlevel", true);
		Play.Frames(30);
	}

	// Whatever the player is in (or the player on foot) is put on the point.
	static void Enter(GameObject point)
	{
		GameObject g = Control.state_USE == 1 ? Control.control_object : Player;
		g.transform.position = point.transform.position;
		Play.Frames(5);
	}

	// Pages through an open comic with the next button until the game runs again.
	static void Next()
	{
		for (int i = 0; i < 20 && Time.timeScale == 0f; i++)
			Loc.ButtonNext.onClick.Invoke();
	}

	static void Use()
	{
		Play.One<UI_element>().button_USE.onClick.Invoke();
		Play.Frames(2);
	}

	// Walks up to the car's side and presses USE.
	static void GetIn(string car)
	{
		GameObject c = Play.Find(car);
		Face(c, 2.5f);
		Assert.True(Control.button_use.activeSelf);
		Use();
		Assert.Equal(c, Control.control_object);
	}

	// Stands gap west of g facing it.
	static void Face(GameObject g, float gap)
	{
		Player.transform.rotation = Quaternion.Euler(0, 90, 0);
		Player.transform.position = g.transform.position - new Vector3(gap, 0, 0);
		Play.Frames(3);
	}

	// Faces g (a carried item or the car it goes in) and presses the pick-up/down button.
	static void PickOrDrop(GameObject g, float gap)
	{
		Face(g, gap);
		Play.One<UI_element>().button_PickUpDown.onClick.Invoke();
	}

	// The marker plays its locate animation for 0.3 s before the job starts.
	static void StartPizza()
	{
		Enter(Play.Find("Pizza_start"));
		Play.Wait(0.4f);
	}

	// The pick-up key held for one frame.
	static void KeyE()
	{
		Engine.SetKey(KeyCode.E, true);
		Play.Frames(1);
		Engine.SetKey(KeyCode.E, false);
	}

	static void StartJob(string car)
	{
		GetIn(car);
		Play.Frames(2);
		Assert.True(Con.isBriefing);
		Assert.True(Con.Text_Briefing.gameObject.activeSelf);
		Play.Get<UnityEngine.UI.Button>("Button_Briefing_Stop").onClick.Invoke();
		Assert.False(Con.isBriefing);
		Play.Frames(2);
	}

	[Fact]
	public void StoryMissionOneRunsFromItsMarkerThroughTheFightToTheRewardAndSavesMissionTwo()
	{
		Load();
		Missions missions = Play.One<Missions>();
		Enter(missions.missionPoint[0]);
		Mission1 m = Play.One<Mission1>();
		Assert.Equal(1, PlayerPrefs.GetInt("MissionTime"));
		Assert.False(missions.missionPoint[0].activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(1, Control.state_USE);
		Assert.Equal(0, PlayerPrefs.GetInt("buy_gun_1")); // the mission's car spawns clear of the Glock pickup
		Assert.Equal(Localization.GameText[1][1], Loc.ComicsText.text);
		Next();
		Assert.False(m.Points[1].activeSelf);

		Enter(m.Points[0]);
		Next();
		Assert.Equal(0, Control.state_USE);
		Assert.True(m.Buddy.activeSelf);
		Assert.InRange(Play.Find("Local_Player").transform.eulerAngles.y, 89f, 91f);
		Assert.Equal(new[] { true, true, false, false }, m.enemies.Select(e => e.activeSelf));
		// Each kill lets the next enemy in; the last one opens the way to the boss.
		m.enemies[0].SendMessage("ApplyDamage", 100f);
		Assert.True(m.enemies[2].activeSelf);
		foreach (int i in new[] { 1, 2, 3 })
			m.enemies[i].SendMessage("ApplyDamage", 100f);
		Assert.True(m.Points[1].activeSelf);

		Enter(m.Points[1]);
		Assert.Equal(Localization.GameText[1][11], Loc.ComicsText.text);
		Next();
		Assert.Equal(2, PlayerPrefs.GetInt("MissionNumber"));
		Assert.Equal(600, PlayerPrefs.GetInt("pl_m"));
		Assert.True(Loc.FinishPanel.activeSelf);
		Play.Wait(3.1f);
		Assert.Equal(0, PlayerPrefs.GetInt("MissionTime"));
		Assert.True(missions.missionPoint[0].activeSelf);
	}

	// FinishLoad: the saved number moves on below 5, mission 5 stays selected.
	[Theory]
	[InlineData(2, 3, 700)]
	[InlineData(3, 4, 800)]
	[InlineData(4, 5, 900)]
	[InlineData(5, 5, 300)]
	public void StoryMissionPaysItsRewardAndSavesTheNextNumberButFiveStays(int number, int next, int pay)
	{
		Load(number);
		Missions missions = Play.One<Missions>();
		Enter(missions.missionPoint[0]);
		GameObject mission = missions.curMission;
		Assert.Equal(number + "(Clone)", mission.name);
		for (int i = 0; i < 8 && !Loc.FinishPanel.activeSelf; i++)
		{
			Next();
			foreach (HP_Character e in mission.GetComponentsInChildren<HP_Character>())
				e.SendMessage("ApplyDamage", 100f);
			MissionStepPriority point = mission.GetComponentsInChildren<MissionStepPriority>().FirstOrDefault();
			if (point)
				Enter(point.gameObject);
			Play.Wait(0.5f);
		}
		Next();
		Assert.False(Play.Logged("Exception"), string.Join("\n", Play.Log));
		Assert.Equal(next, PlayerPrefs.GetInt("MissionNumber"));
		Assert.Equal(pay, PlayerPrefs.GetInt("pl_m"));
		Play.Wait(3.1f);
		Assert.True(missions.missionPoint[PlayerPrefs.GetInt("MissionPoint")].activeSelf);
	}

	[Fact]
	public void PizzaJobLoadsABoxDeliversItPaysTwentyALevelAndRaisesTheLevel()
	{
		Load();
		Mission_Pizza_infin pizza = Play.One<Mission_Pizza_infin>();
		KeyE(); // before any job: nothing to pick
		StartPizza();
		Assert.True(pizza.isMission);
		Assert.Equal(Localization.mission_text[2], Con.Text_Briefing.text);
		Play.Call("Mission_Controller", "Button_Briefing_Stop");
		Play.Frames(2);
		Assert.Equal(Localization.mission_task[2] + " 1", Con.Text_Message.text);
		Assert.Equal("Free places: 3", Con.Text_Free_Place.text);
		Play.One<UI_element>().button_PickUpDown.onClick.Invoke(); // nothing in front
		Assert.False(Play.Logged("Exception"), string.Join("\n", Play.Log));

		// Level 1: one box, carried to the pizza car and put in.
		GameObject box = GameObject.FindGameObjectsWithTag("Steal").Single();
		PickOrDrop(box, 0.7f);
		Assert.Equal(box, pizza.temp_pick_obj);
		Assert.True(IK_Manager.current_is_stealing);
		GameObject car = Play.Find("Car_pizza");
		PickOrDrop(car, 2.5f);
		Assert.Equal(1, pizza.Steal_Count);
		Assert.False(box.activeSelf);

		// Driven to the drop point: +10 s, then to the finish: paid and level 2 with two drops and two boxes.
		GetIn("Car_pizza");
		Play.Frames(2);
		Enter(pizza.Waypoints.Single(w => w.gameObject.activeSelf).gameObject);
		Assert.Equal("+10 sec", Con.Text_Infin_addTime.text);
		Assert.Equal(0, pizza.Steal_Count);
		Enter(Play.Find("Pizza_finish"));
		Play.Frames(20);
		Assert.Equal(20, PlayerPrefs.GetInt("pl_m"));
		Assert.Equal(Localization.mission_task[2] + " 2", Con.Text_Message.text);
		Assert.Equal(2, pizza.Waypoints.Count(w => w.gameObject.activeSelf));
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Steal").Length);
		// The car stops and the player is put out for the next boxes.
		Assert.Equal(0, Control.state_USE);
		// With a box in hand the key does not take the other one.
		GameObject[] boxes = GameObject.FindGameObjectsWithTag("Steal");
		Face(boxes[0], 0.7f);
		KeyE();
		Face(boxes[1], 0.7f);
		KeyE();
		Assert.Equal(boxes[0], pizza.temp_pick_obj);
	}

	[Fact]
	public void WreckedPizzaCarFailsTheJobOnTheWastedPanelAndIsTakenAway()
	{
		Load();
		Mission_Pizza_infin pizza = Play.One<Mission_Pizza_infin>();
		GameObject start = Play.Find("Pizza_start");
		StartPizza();
		Play.Call("Mission_Controller", "Button_Briefing_Stop");
		Play.Frames(2);
		Assert.False(start.activeSelf);
		// Off the marker, or it would take the job again once shown.
		Player.transform.position += new Vector3(0, 0, -8);
		Play.Find("Car_pizza").SendMessage("ApplyDamage", 100f);
		Play.Frames(2);
		GameObject wasted = Play.One<UI_element>().Wasted_Panel;
		Assert.True(wasted.activeSelf);
		Assert.Equal("Mission fail", wasted.GetComponent<Wasted>().Text_Wasted.text);
		Assert.False(pizza.isMission);
		Assert.True(start.activeSelf);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Steal"));
		// Through the slow motion the panel plays, the car goes 2 s (scaled) after the wreck and play resumes.
		Play.Wait(5f);
		Assert.Null(GameObject.Find("Car_pizza"));
		Assert.False(wasted.activeSelf);
		Assert.Equal(1f, Time.timeScale);
	}

	// The player stays on the marker, so the job is taken again before the wreck is cleared away.
	[Fact]
	public void PizzaJobTakenAgainRightAfterAWreckKeepsItsNewCar()
	{
		Load();
		StartPizza();
		Play.Call("Mission_Controller", "Button_Briefing_Stop");
		Play.Find("Car_pizza").SendMessage("ApplyDamage", 100f);
		Play.Wait(5f);
		Assert.True(Play.One<Mission_Pizza_infin>().isMission);
		Assert.NotNull(GameObject.Find("Car_pizza"));
		Assert.False(Play.Logged("Exception"), string.Join("\n", Play.Log));
	}

	[Fact]
	public void AmbulanceJobTakesAPatientToHospitalPaysByLevelAndEndsWhenThePlayerGetsOut()
	{
		Load();
		Mission_Medic_infin medic = Play.One<Mission_Medic_infin>();
		StartJob("Car_medic");
		Assert.Equal(Localization.mission_text[1], Con.Text_Briefing.text);
		Play.Frames(2);
		Assert.Equal(Localization.mission_task[2] + " 1", Con.Text_Message.text);
		Assert.False(medic.Waypoint_Finish.gameObject.activeSelf);

		Enter(medic.Waypoints.Single(w => w.gameObject.activeSelf).gameObject);
		Assert.Equal("Free places: 2", Con.Text_Free_Place.text);
		Assert.Equal("+10 sec", Con.Text_Infin_addTime.text);
		Assert.True(medic.Waypoint_Finish.gameObject.activeSelf);
		Enter(medic.Waypoint_Finish.gameObject);
		// One patient pays 10 + 1.4 a level, at the level he was picked up on (1): 11.4, cut to 11.
		Assert.Equal(11, PlayerPrefs.GetInt("pl_m"));
		Assert.Equal("+11 $", Con.Text_Infin_addMoney.text);
		Assert.Equal("Level: 2", Con.Text_lvl_mission.text);
		Assert.Equal(2, medic.Waypoints.Count(w => w.gameObject.activeSelf));

		Use();
		Assert.False(medic.isMission);
		Assert.Equal(Localization.mission_task[4], Con.Text_Message.text);
		Assert.Equal(0, medic.Waypoints.Count(w => w.gameObject.activeSelf));
		Assert.False(Con.UI_info_infinity_missions.activeSelf);
	}

	// One stop only: level 2 stays at one patient. The clock runs out; the next run deals its stop again.
	[Fact]
	public void AmbulanceJobWithOneStopEndsOnTheClockAndRunsAgain()
	{
		Load();
		Mission_Medic_infin medic = Play.One<Mission_Medic_infin>();
		medic.Waypoints = new[] { medic.Waypoints[2] }; // north-east: the patrol car may push the ambulance south
		GameObject stop = medic.Waypoints[0].gameObject;
		StartJob("Car_medic");
		Enter(stop);
		Enter(medic.Waypoint_Finish.gameObject);
		Assert.True(stop.activeSelf);
		Play.Wait(130.5f); // 120 s and the stop's 10
		Assert.False(medic.isMission);
		Assert.False(Play.Logged("Exception"), string.Join("\n", Play.Log));
		Use();
		StartJob("Car_medic");
		Assert.True(stop.activeSelf);
		Assert.True(Con.UI_info_infinity_missions.activeSelf);
	}

	[Fact]
	public void TaxiFareIsPickedUpAndDroppedForDistanceOverFivePlusTenALevel()
	{
		Load();
		Mission_Taxi_infin taxi = Play.One<Mission_Taxi_infin>();
		StartJob("Car_taxi");
		Assert.Equal(Localization.mission_text[0], Con.Text_Briefing.text);
		Assert.Equal(Localization.mission_task[0], Con.Text_Message.text);
		RadarTarget pick = taxi.Waypoints.Single(w => w.gameObject.activeSelf);
		Assert.False(Con.Taxi_Time_Line.transform.parent.gameObject.activeSelf);

		Enter(pick.gameObject);
		Assert.Equal(Localization.mission_task[1], Con.Text_Message.text);
		RadarTarget drop = taxi.Waypoints.Single(w => w.gameObject.activeSelf);
		Assert.NotEqual(pick, drop);
		Assert.True(Con.Taxi_Time_Line.transform.parent.gameObject.activeSelf);
		float dist = Vector3.Distance(pick.transform.position, drop.transform.position);
		Assert.InRange(Con.Taxi_Time_Line.fillAmount, 0.9f, 1f);

		// One frame only: the next passenger may wait right here.
		Control.control_object.transform.position = drop.transform.position;
		Play.Frames(1);
		int fare = (int)(dist / 5) + 10;
		Assert.Equal(fare, PlayerPrefs.GetInt("pl_m"));
		Assert.Equal("+" + fare, Con.Text_Taxi_Money.text);
		Assert.Equal(Localization.mission_task[2] + 2, Con.Text_Taxi_Fares.text);
		Assert.False(Con.Taxi_Time_Line.transform.parent.gameObject.activeSelf);
		Assert.Equal(Localization.mission_task[0], Con.Text_Message.text);
	}

	// The fare's clock is 20 s plus the distance at 6 m/s on level 1; past it the passenger leaves.
	[Fact]
	public void LateTaxiFareEndsTheJob()
	{
		Load();
		Mission_Taxi_infin taxi = Play.One<Mission_Taxi_infin>();
		StartJob("Car_taxi");
		Enter(taxi.Waypoints.Single(w => w.gameObject.activeSelf).gameObject);
		RadarTarget drop = taxi.Waypoints.Single(w => w.gameObject.activeSelf);
		float clock = 20 + Vector3.Distance(Control.control_object.transform.position, drop.transform.position) / 6;
		Play.Wait(clock - 1f);
		Assert.True(taxi.isMission);
		Play.Wait(1.5f);
		Assert.False(taxi.isMission);
		Assert.Equal(Localization.mission_task[3], Con.Text_Message.text);
		Assert.False(drop.gameObject.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("pl_m"));
	}

	[Fact]
	public void QuarryJobPaysFortyAStoneOnceAllAreCarriedIntoTheTruck()
	{
		Load();
		Missions_TorveVel quarry = Play.One<Missions_TorveVel>();
		IK_Manager ik = Player.GetComponent<IK_Manager>();
		GetIn("Car_player_6");
		Assert.True(quarry.isMission);
		Assert.True(quarry.Stones.All(s => s.gameObject.activeSelf));
		Assert.True(ik.Button_Pick.gameObject.activeSelf);
		Use();

		GameObject truck = Play.Find("Car_player_6");
		foreach (RadarTarget stone in quarry.Stones)
		{
			// The prompt shows at a stone: the upper ray meets the rock face behind it.
			Face(stone.gameObject, 0.7f);
			Assert.True(ik.anim_button_pick.GetBool("isPick"));
			PickOrDrop(stone.gameObject, 0.7f);
			Assert.Equal(stone.gameObject, quarry.temp_pick_obj);
			// With a stone in hand the prompt shows at the truck; getting in is refused.
			Face(truck, 2.5f);
			Assert.True(ik.anim_button_pick.GetBool("isPick"));
			Use();
			Assert.Equal(0, Control.state_USE);
			PickOrDrop(truck, 2.5f);
			Assert.False(stone.gameObject.activeSelf);
		}
		Assert.False(ik.Button_Pick.gameObject.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("pl_m"));
		GetIn("Car_player_6");
		Assert.Equal(120, PlayerPrefs.GetInt("pl_m"));
		Assert.Equal(Localization.mission_if[1], Con.Text_Message.text);
		Assert.False(quarry.isMission);
	}
}
