// testlevel: the open city with cars, police, walkers, story mission markers and the endless jobs.
using System;
using UnityEngine;
using static Prefabs;

public static partial class Scenes
{
	static void City()
	{
		TSTrafficSpawner spawner = Add<TSTrafficSpawner>(Go("TrafficSpawner", null, C), s =>
		{
			s.cars = new[] { TrafficCar, PoliceCar };
			s.spawnPoints = Array.ConvertAll(Loop(30), p => Go("SpawnPoint_car", null, p).transform);
		});
		GameObject cam = GameCamera(C, spawner);
		Localization loc = cam.GetComponent<Localization>();
		UI_element ui = cam.GetComponent<UI_element>();
		// In the city the next button closes comic pages (start_scene's comic wires it itself).
		Engine.Wire(loc.ButtonNext.onClick, loc.ButtonMessage);

		// Story missions: the marker for the saved MissionPoint starts the saved mission number.
		Missions missions = Add<Missions>(Go("Missions", null, C), m =>
		{
			m.cars = new GameObject[1];
			m.pointer = Pointer;
			m.missionPoint = new GameObject[2];
			for (int i = 0; i < 2; i++)
			{
				MissionStepPriority p = Story.Point(null, "MissionPoint_" + i, C + V(-15, 0, 10 + 10 * i), 0, null);
				Story.Calls(m.gameObject, new[] { p }, new[] { "StartMissions" });
				m.missionPoint[i] = p.gameObject;
			}
		});
		loc._Missions = missions;

		// The endless jobs on the mission controller, their markers and waypoints (inactive until a job shows them).
		GameObject mc = Go("Mission_Controller", null, C);
		Mission_AddTimer joe = Marker("Crazy_Joe", C + V(-10, 0, 20), true);
		Mission_AddTimer pizza = Marker("Pizza_start", C + V(10, 0, 10), true);
		pizza.Mission = -1;
		Mission_Controller con = Add<Mission_Controller>(mc, m =>
		{
			m.Crazy_Joe_Mission_RT = joe._RadarTarget;
			m.Taxi_Time_Line = (UnityEngine.UI.Image)Make(typeof(UnityEngine.UI.Image), "Taxi_Time_Line", Off(Go("Taxi_Time", ui.canvas.transform)).transform);
		});
		Fill(con, ui.canvas.transform);
		Engine.Wire(ui.button_PickUpDown.onClick, con.Button_Pick_UP_Down);
		// The job briefing closes when tapped.
		Engine.Wire(((UnityEngine.UI.Button)Make(typeof(UnityEngine.UI.Button), "Button_Briefing_Stop", con.Text_Briefing.transform)).onClick, con.Button_Briefing_Stop);
		con.UI_info_infinity_missions.SetActive(false);
		con.UI_info_Taxi_missions.SetActive(false);
		Add<Mission_Pizza_infin>(mc, p =>
		{
			p.Waypoints = Array.ConvertAll(Loop(40), w => HiddenMarker("Pizza_waypoint", w, true)._RadarTarget);
			p.RadarTarget_finishPoint = HiddenMarker("Pizza_finish", C + V(10, 0, 20), false)._RadarTarget;
			p.RadarTarget_startPoint = pizza._RadarTarget;
		});
		Add<Mission_Medic_infin>(mc, p =>
		{
			p.Waypoints = Array.ConvertAll(Loop(25), w => HiddenMarker("Medic_waypoint", w + V(5, 0, 0), true));
			p.Waypoint_Finish = HiddenMarker("Hospital", C + V(-20, 0, 0), false);
		});
		Add<Mission_Taxi_infin>(mc, p => p.Waypoints = Array.ConvertAll(Loop(35), w => HiddenMarker("Taxi_stop", w, false)._RadarTarget));
		// The quarry lies east of the block, off the cars' and walkers' rounds.
		Add<Missions_TorveVel>(mc, p => p.Stones = Array.ConvertAll(new[] { V(45, 0, -10), V(46, 0, -10), V(47, 0, -10) },
			s => Off(CarriedItem(Go("Stone", null, C + s))).GetComponent<RadarTarget>()));
		// The quarry's rock face behind the stones: IK_Manager's upper ray must hit something for the pick-up prompt.
		Add<BoxCollider>(Go("Quarry_wall", null, C + V(49, 0, -10)), b =>
		{
			b.size = V(0.5f, 3, 8);
			b.center = V(0, 1.5f, 0);
		});

		// Parked cars the jobs start from (off the walkers' rounds), a police car on patrol.
		foreach (string n in new[] { "Car_medic", "Car_taxi", "Car_player_6" })
			Vehicle(Go(n, null, C + V(8, 0, n == "Car_medic" ? 0 : n == "Car_taxi" ? -6 : -18), typeof(RadarTarget)), false, null);
		Vehicle(Go("Car_police", null, C + V(30, 0, 30)), true, Loop(30));
		// It stands on the third corner of its round: on to the fourth, not across the block to the first.
		GameObject.Find("Car_police").GetComponent<TSNavigation>().currentWaypoint = 3;

		// Walkers, an officer on foot of each kind, an old-style pedestrian and an armed bandit on patrol outside any mission.
		GameObject[] walkers = {
			Human(Go("Pedestrian_male", null, C + V(-10, 0, -10)), HumanType.Pedestrian, Sex.male, Loop(10)),
			Human(Go("Pedestrian_female", null, C + V(10, 0, -10)), HumanType.Pedestrian, Sex.female, Loop(10)),
			Human(Go("Cop", null, C + V(-10, 0, 10)), HumanType.Cop, Sex.male, Loop(12)) };
		// Walkers hidden for reuse when killed come back through a spawner of their own, as iTS pools them.
		Add<TSTrafficSpawner>(Go("WalkerSpawner", null, C), s =>
		{
			s.agents = walkers;
			s.amount = walkers.Length;
			s.spawnPoints = Array.ConvertAll(Loop(11), p => Go("SpawnPoint_walker", null, p).transform);
		});
		Cop(Go("Police_walker", null, C + V(12, 0, 12)), false, Loop(14));
		Cop(Go("Dim_police", null, C + V(-12, 0, 12)), false, Loop(14), true);
		GameObject old = Go("Walker_old", null, C + V(0, 0, -14), typeof(Animator), typeof(Rigidbody), typeof(CapsuleCollider));
		Add<TSNavigation>(old, n => n.waypoints = Array.ConvertAll(Loop(14), p => new TSNavigation.Waypoint { point = p }));
		old.AddComponent<TSTrafficAI>();
		Fill(Add<PedestrianController>(old, w => w.loot = LootMoney), old.transform);
		GameObject bandit = Human(Go("Bandit", null, C + V(25, 0, -25)), HumanType.Bandit, Sex.male, null, true);
		// He faces away from where the player lands, so he patrols until the player comes into his view.
		bandit.transform.rotation = Quaternion.Euler(0, 135, 0);
		GameObject gun = Go("WeaponObj", bandit.transform, V(0.3f, 1.3f, 0.3f), typeof(GTA_WeaponManager));
		Go("muzzle", gun.transform, V(0, 0, 0.3f));
		Add<AI_Bandit>(bandit, b =>
		{
			b.actionState = CharacterActionStates.patrol;
			b.weapon = CharacterWeapon.pistol;
			b.WeaponObj = gun;
			b.decalPrefab = Decal;
			b.lineRenderer = Trail;
			b.speed_rate_fire = 1f;
		});

		// Pickups, street props that fall when hit, the way out of the city.
		Box(Go("Pickup_ak47", null, C + V(5, 0, 5)), 1f, true).gameObject.AddComponent<add_loot>().ak47 = true;
		Box(Go("Pickup_glock", null, C + V(-5, 0, 5)), 1f, true).gameObject.AddComponent<add_loot>().glock18 = true;
		Go("street light", null, C + V(20, 0, -5), typeof(MeshRenderer), typeof(MeshCollider));
		Go("TLHolder", Go("TrafficLight", null, C + V(20, 0, 5), typeof(TSTrafficLightGroupManager)).transform, typeof(MeshRenderer), typeof(MeshCollider));

		// Developer helpers on a dummy, and the smart camera following it.
		GameObject dummy = Go("TestDummy", null, C + V(-25, 0, -25), typeof(Animator), typeof(JabKeyAnimator), typeof(testscript));
		Add<CheckDistance>(dummy, d => d.target = cam.GetComponent<StartGame>().SpawnPoint);
		Add<AimPoser>(dummy, p => p.poses = new[] { new AimPoser.Pose { name = "Left", direction = V(-1, 0, 0) }, new AimPoser.Pose { name = "Right", direction = Vector3.right } });
		Fill(Add<testIK>(dummy, t => t.animator = dummy.GetComponent<Animator>()), dummy.transform);
		Add<look>(dummy, l =>
		{
			l.a = dummy.GetComponent<Animator>();
			l.target = cam.GetComponent<StartGame>().SpawnPoint;
			l.bs = new[] { new BodySegment_test { bone_original = Go("Spine", dummy.transform, V(0, 1, 0)).transform, bone_target = Go("Spine_target", dummy.transform, V(0, 1, 0)).transform } };
		});
		Add<Visualizer>(dummy, v => v.visualElements = new[] { new VisualElement { segment = dummy.transform } });
		Add<SmartCamera>(Go("SmartCamera", null, C + V(-30, 5, -30), typeof(Camera)), s =>
		{
			s.target = dummy.transform;
			s.DistanceAway = 5f;
			s.DistanceUp = 2f;
		});
	}

	// A job marker or waypoint: a trigger with Mission_AddTimer and a radar arrow.
	static Mission_AddTimer Marker(string name, Vector3 pos, bool active)
	{
		GameObject g = Go(name, null, pos, typeof(RadarTarget));
		g.GetComponent<RadarTarget>().Mission = true;
		Box(g, 4f, true);
		Mission_AddTimer t = g.AddComponent<Mission_AddTimer>();
		t._RadarTarget = g.GetComponent<RadarTarget>();
		if (!active)
			g.SetActive(false);
		return t;
	}

	// A marker hidden until its job shows it; tagEarth tags it Earth, as the jobs' Import finds their waypoints.
	static Mission_AddTimer HiddenMarker(string name, Vector3 pos, bool tagEarth)
	{
		Mission_AddTimer t = Marker(name, pos, false);
		if (tagEarth)
			t.gameObject.tag = "Earth";
		return t;
	}
}
