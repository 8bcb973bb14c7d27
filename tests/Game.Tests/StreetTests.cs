// The city's streets: melee, cars, police and passers-by (testlevel).
using UnityEngine;
using Xunit;

public class StreetTests
{
	static GameObject City()
	{
		PlayerPrefs.DeleteAll();
		UI_element.status_player = false;
		UI_element.police_obj = null;
		Play.Load("testlevel", true);
		// The player lands from his 6 m drop and the HUD has found him.
		Play.Wait(1.5f);
		return Play.Find("Local_Player");
	}

	// A tap on the screen where the main camera sees the point.
	static void Click(Vector3 world)
	{
		Camera cam = Camera.main;
		Vector3 l = Quaternion.Inverse(cam.transform.rotation) * (world - cam.transform.position);
		float tan = Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
		Vector3 screen = new Vector3((l.x / l.z / tan * Screen.height / Screen.width + 1f) / 2f * Screen.width, (l.y / l.z / tan + 1f) / 2f * Screen.height, 0f);
		Engine.SetMouse(screen, true);
		Play.Frames(1);
		Engine.SetMouse(screen, false);
	}

	// A fighter to the player's front right, tapped to fight.
	static GameObject Opponent(GameObject player, GameObject npc, float distance)
	{
		Transform p = player.transform;
		npc.transform.position = p.position + p.right * 0.8f + p.forward * (float)System.Math.Sqrt(distance * distance - 0.64f);
		Play.Frames(1);
		Click(npc.transform.position + Vector3.up);
		return npc;
	}

	// The patrol car's officer, out of his car (as CarControl lets him out): he stands where he is put.
	static AI_police Officer(GameObject player, float distance)
	{
		GameObject cop = Play.Find("Police_Human");
		cop.SetActive(true);
		Play.Frames(1);
		return Opponent(player, cop, distance).GetComponent<AI_police>();
	}

	static void Buttons(string keys)
	{
		foreach (char c in keys)
			Play.Call("MainCamera", "Melee_attack", c - '0');
	}

	[Fact]
	public void MeleeButtonsHitTheTappedWalkerWhoFlees()
	{
		GameObject player = City();
		UI_element ui = Play.One<UI_element>();
		// With no opponent picked the fists hit no one, least of all the player.
		Buttons("2");
		Play.Wait(1f);
		Assert.Equal(100, UI_element.HP_player);
		Assert.False(Play.Logged("Exception"));
		HP_Character walker = Opponent(player, Play.Find("Pedestrian_female"), 1.1f).GetComponent<HP_Character>();
		Fight_Melee fists = player.GetComponent<Fight_Melee>();
		Assert.Equal(walker.gameObject, fists.Target);
		Assert.True(ui.Fight_panel.activeSelf);
		Buttons("2");
		Play.Frames(2);
		Assert.Equal(1, player.GetComponent<Animator>().GetInteger("Type_melee_attack"));
		Play.Wait(0.5f);
		Assert.Equal(79f, walker.curHP);
		Assert.Equal(AICharacterControl.MStates.RunAway, walker.GetComponent<AICharacterControl>().MoveState);
		Assert.Equal(0, player.GetComponent<Animator>().GetInteger("Type_melee_attack"));

		// A knockout frees the player's fists and closes the fight panel.
		walker.SendMessage("ApplyAttackedGameObject", fists);
		walker.SendMessage("ApplyDamage", 150f);
		Play.Frames(2);
		Assert.Null(fists.Target);
		Assert.False(ui.Fight_panel.activeSelf);
	}

	// Each press narrows the combo rows; the last row still matching names the next blow. A button no row
	// continues stops the recording, so later presses add nothing; 5 starts no combo.
	[Theory]
	[InlineData("22", "1,2")]
	[InlineData("244", "1,4,3")]
	[InlineData("2446", "1,4,3,-6")]
	[InlineData("82", "-13,1")]
	[InlineData("262", "1")]
	[InlineData("5", "")]
	public void ButtonsPlayTheBlowsOfTheMatchingComboRow(string keys, string blows)
	{
		GameObject player = City();
		Officer(player, 1.1f);
		Animator anim = player.GetComponent<Animator>();
		Buttons(keys);
		var played = new System.Collections.Generic.List<int>();
		for (int i = 0, last = 0; i < 150; i++, Play.Frames(1))
		{
			int t = anim.GetInteger("Type_melee_attack");
			if (t != last && t != 0)
				played.Add(t);
			last = t;
		}
		Assert.Equal(blows, string.Join(",", played));
	}

	// Each blow lands only within its reach: punch 1 (25 x 0.86) to 1.45 m, punch 4 (x 0.82) to 1.2 m,
	// kicks -13 (35 x 0.93) and -3 (x 0.86) to 1.65 m; damage is cut to whole points.
	[Theory]
	[InlineData("2", 1.3f, 21)]
	[InlineData("2", 1.55f, 0)]
	[InlineData("4", 1.1f, 20)]
	[InlineData("4", 1.3f, 0)]
	[InlineData("8", 1.5f, 32)]
	[InlineData("8", 1.75f, 0)]
	[InlineData("6", 1.5f, 30)]
	public void BlowDamageDependsOnReach(string keys, float distance, int damage)
	{
		GameObject player = City();
		AI_police cop = Officer(player, distance);
		Buttons(keys);
		Play.Wait(0.6f);
		Assert.Equal(100f - damage, cop.HP_enemy);
	}

	// A knock-down (exactly 99) costs the player 10 and others 40; other damage is cut to whole points;
	// health never goes below 0, and 0 is death.
	[Theory]
	[InlineData("Pedestrian_female", 99f, 60f)]
	[InlineData("Local_Player", 99f, 90f)]
	[InlineData("Pedestrian_female", 12.7f, 88f)]
	[InlineData("Local_Player", 0.5f, 100f)]
	[InlineData("Pedestrian_male", 250f, 0f)]
	[InlineData("Local_Player", 250f, 0f)]
	public void DamageIsTruncatedAndHealthClampedAtZero(string who, float damage, float hp)
	{
		City();
		HP_Character h = Play.Get<HP_Character>(who);
		h.SendMessage("ApplyDamage", damage);
		Play.Frames(1);
		Assert.Equal(hp, h.curHP);
		if (who == "Local_Player")
			Assert.Equal((int)hp, UI_element.HP_player);
		Assert.Equal(hp == 0f, h.GetComponent<AICharacterControl>().MoveState == AICharacterControl.MStates.Dead || UI_element.HP_player == 0);
	}

	// Killed by a knock-down, or while down from one, a walker stays down when the knock-down's 2.5 s are over.
	[Fact]
	public void AWalkerKilledByOrDuringAKnockDownStaysDown()
	{
		City();
		HP_Character he = Play.Get<HP_Character>("Pedestrian_male"), she = Play.Get<HP_Character>("Pedestrian_female");
		he.SendMessage("ApplyDamage", 70f);
		he.SendMessage("ApplyDamage", 99f);
		she.SendMessage("ApplyDamage", 99f);
		she.SendMessage("ApplyDamage", 100f);
		Play.Wait(3f);
		foreach (HP_Character h in new[] { he, she })
		{
			Assert.Equal(AICharacterControl.MStates.Dead, h.GetComponent<AICharacterControl>().MoveState);
			Assert.False(h.GetComponent<Collider>().enabled);
			Assert.True(h.GetComponent<Rigidbody>().isKinematic);
		}
	}

	[Fact]
	public void PlayerGetsIntoACarDrivesItGetsOutAndWrecksAreReplaced()
	{
		GameObject player = City();
		select_control sc = Play.One<select_control>();
		GameObject taxi = Play.Find("Car_taxi");
		CarControl car = taxi.GetComponent<CarControl>();
		player.transform.position = taxi.transform.position + Vector3.right * -2f;
		Play.Frames(1);
		Assert.Equal(taxi, sc.control_object);
		Assert.True(sc.button_use.activeSelf);
		Play.Call("MainCamera", "button_USE");
		Assert.Equal(1, sc.state_USE);
		Assert.True(UI_element.status_player);
		Assert.True(car.controlsEnabled);
		Assert.Equal(taxi.transform, player.transform.parent);
		Assert.False(player.GetComponent<GTA_Controller>().body_renderer.gameObject.activeSelf);
		Assert.Equal(taxi.transform, Play.One<GTA_CameraOrbit>().target);

		// The gas pedal is the bottom right corner of the screen: flat out it passes 60 km/h and shifts up
		// (the ambulance parked ahead is moved off the road first).
		Play.Find("Car_medic").transform.position += Vector3.right * 20f;
		float z = taxi.transform.position.z;
		Engine.SetTouches(new Touch { position = new Vector2(1800f, 100f), phase = TouchPhase.Stationary });
		Play.Wait(8f);
		Engine.SetTouches();
		Assert.Equal(1f, car.motorInput);
		Assert.True(car.Speed > 60f);
		Assert.True(car.CurrentGear > 0);
		Assert.True(taxi.transform.position.z > z + 1f);

		Play.Call("MainCamera", "button_USE");
		Assert.Equal(0, sc.state_USE);
		Assert.False(UI_element.status_player);
		Assert.Null(player.transform.parent);
		Assert.False(car.controlsEnabled);
		Assert.True(player.GetComponent<GTA_Controller>().body_renderer.gameObject.activeSelf);
		Vector3 beside = taxi.transform.InverseTransformPoint(player.transform.position);
		Assert.InRange(beside.x, -1.1f, -0.9f);

		// Shots dent a car and raise the wanted level; a wreck burns, then a parked car is gone and a
		// police car is back on its rounds at the respawn point with full health.
		GameObject police = Play.Find("Car_police");
		taxi.SendMessage("ApplyDamage", 30.9f);
		Assert.Equal(70, taxi.GetComponent<HP_obj>().HP);
		Assert.InRange(UI_element.cop_level, 0.049f, 0.051f);
		taxi.SendMessage("ApplyDamage", 80f);
		police.SendMessage("ApplyDamage", 120f);
		Play.Frames(2);
		Assert.True(taxi.GetComponent<HP_obj>().dest);
		Assert.True(police.GetComponent<CarControl>().crashed);
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
		Play.Wait(10.2f);
		Assert.True(taxi == null);
		Assert.Equal(100, police.GetComponent<HP_obj>().HP);
		Assert.False(police.GetComponent<CarControl>().crashed);
		Assert.True(Vector3.Distance(police.transform.position, sc.resp.transform.position) < 2f);
	}

	[Fact]
	public void APatrolCarTakenFromTheTrafficMovesOnlyAsThePlayerDrivesIt()
	{
		GameObject player = City();
		GameObject police = Play.Find("Car_police");
		player.transform.position = police.transform.position + police.transform.right * -2f;
		Play.Frames(1);
		Play.Call("MainCamera", "button_USE");
		// Set down at rest, with no input, it keeps no torque from the traffic AI.
		police.GetComponent<Rigidbody>().velocity = Vector3.zero;
		Vector3 from = police.transform.position;
		Play.Wait(10f);
		Assert.True(Vector3.Distance(from, police.transform.position) < 0.5f);
		Assert.Equal(0f, police.GetComponent<CarControl>().Wheel_coll[2].motorTorque);
	}

	[Fact]
	public void RammingThePoliceCarStartsTheArrestBarAndAPinningPoliceCarArrests()
	{
		GameObject player = City();
		GameObject taxi = Play.Find("Car_taxi"), police = Play.Find("Car_police");
		Play.Find("Car_medic").transform.position += Vector3.right * 20f;
		player.transform.position = taxi.transform.position + Vector3.right * -2f;
		Play.Frames(1);
		Play.Call("MainCamera", "button_USE");
		police.transform.position = taxi.transform.position + Vector3.forward * 30f;
		police.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		police.GetComponent<Rigidbody>().velocity = Vector3.zero;
		Engine.SetTouches(new Touch { position = new Vector2(1800f, 100f), phase = TouchPhase.Stationary });
		for (int i = 0; i < 300 && UI_element.police_obj == null; i++)
			Play.Frames(1);
		Engine.SetTouches();
		Assert.Equal(police.transform, UI_element.police_obj);
		Assert.True(police.GetComponent<HP_obj>().HP < 100);
		Play.Frames(1);
		UI_element ui = Play.One<UI_element>();
		Assert.True(ui.image_Arrest.gameObject.activeSelf);

		// The chasing car comes at the stopped taxi's side: it can't pass through, stays slow and close, and arrests.
		taxi.GetComponent<Rigidbody>().velocity = police.GetComponent<Rigidbody>().velocity = Vector3.zero;
		police.transform.position = taxi.transform.position + taxi.transform.right * 9f;
		police.transform.rotation = Quaternion.LookRotation(-taxi.transform.right);
		for (int i = 0; i < 40 && !ui.Wasted_Panel.activeSelf; i++)
			Play.Wait(1f);
		Assert.True(ui.Wasted_Panel.activeSelf);
		Assert.True(UI_element.arrest_level >= 0.99f);
		Assert.InRange(Vector3.Distance(police.transform.position, taxi.transform.position), 3f, 10f);
	}

	[Fact]
	public void WreckWithThePlayerInsideThrowsHimOutDead()
	{
		GameObject player = City();
		GameObject taxi = Play.Find("Car_taxi");
		player.transform.position = taxi.transform.position + Vector3.right * -2f;
		Play.Frames(1);
		Play.Call("MainCamera", "button_USE");
		taxi.SendMessage("ApplyDamage", 100f);
		Play.Frames(2);
		Assert.Equal(0, Play.One<select_control>().state_USE);
		Assert.False(UI_element.status_player);
		Assert.Null(player.transform.parent);
		Assert.Equal(0, UI_element.HP_player);
		Assert.True(Play.One<UI_element>().Wasted_Panel.activeSelf);
	}

	// The lowest gear under 3000 rpm on the way up, the highest over 1000 on the way down, else no change.
	[Theory]
	[InlineData(0, 28f, 1)]
	[InlineData(0, 42f, 2)]
	[InlineData(0, 14f, 0)]
	[InlineData(2, 10.5f, 0)]
	[InlineData(2, 7f, 2)]
	public void GearFollowsTheWheelSpeed(int gear, float speed, int expected)
	{
		City();
		GameObject taxi = Play.Find("Car_taxi");
		CarControl car = taxi.GetComponent<CarControl>();
		car.CurrentGear = gear;
		taxi.GetComponent<Rigidbody>().velocity = taxi.transform.forward * speed;
		Play.Frames(2);
		Assert.Equal(expected, car.CurrentGear);
	}

	[Fact]
	public void WantedLevelSendsThePoliceCarAndArmsTheOfficers()
	{
		GameObject player = City();
		GameObject police = Play.Find("Car_police");
		CarControl car = police.GetComponent<CarControl>();
		flashers lights = police.GetComponent<flashers>();
		AICharacterControl cop = Play.Get<AICharacterControl>("Cop");
		Assert.Equal(AICharacterControl.MStates.Walking, cop.MoveState);
		Assert.Equal(WeaponName.knucle, cop.curWeapon);
		// Without stars the patrol car drives its round.
		TSNavigation round = police.GetComponent<TSNavigation>();
		Vector3 corner = round.waypoints[round.currentWaypoint].point;
		float left = Vector3.Distance(police.transform.position, corner);
		Play.Wait(4f);
		Assert.True(Vector3.Distance(police.transform.position, corner) < left - 3f);

		// One star: officers on foot come with fists while the player is on foot.
		UI_element.cop_level = 1.5f;
		Play.Frames(2);
		Assert.Equal(AICharacterControl.MStates.Attack, cop.MoveState);
		Assert.Equal(WeaponName.knucle, cop.curWeapon);
		Assert.False(cop.advanceShootSettings.weapons[0].activeSelf);
		Assert.False(cop.scr_TSTrafficAI.enabled);

		// Two stars: pistols out, and the patrol car leaves its round to chase, lights flashing.
		UI_element.cop_level = 2.5f;
		Play.Frames(2);
		Assert.Equal(WeaponName.pistol, cop.curWeapon);
		Assert.True(cop.advanceShootSettings.weapons[0].activeSelf);
		Assert.True(car.search_target);
		Assert.False(police.GetComponent<TSTrafficAI>().enabled);
		Play.Wait(0.4f);
		Assert.True(lights.flashers_White[0].activeSelf != lights.flashers_red[0].activeSelf);
		// Within 20 m it brakes to a stop and the officer gets out, and he shoots.
		Play.Wait(15f);
		Assert.True(Vector3.Distance(police.transform.position, player.transform.position) < 20f);
		Assert.Equal(0f, car.Speed);
		Assert.True(car.Police_Human_Pref.gameObject.activeSelf);
		Assert.False(car.search_target);
		Play.Wait(4f);
		Assert.True(UI_element.HP_player < 100);

		// No stars: the officer on foot walks his round again.
		UI_element.cop_level = 0f;
		Play.Frames(2);
		Assert.Equal(AICharacterControl.MStates.Walking, cop.MoveState);
		Assert.True(cop.scr_TSTrafficAI.enabled);
	}

	[Fact]
	public void ArmedCopShootsWithinRangeAndChasesAPlayerWhoGetsAway()
	{
		GameObject player = City();
		GameObject cop = Play.Find("Cop");
		cop.transform.position = player.transform.position + player.transform.forward * 8f;
		int hp = UI_element.HP_player;
		UI_element.cop_level = 2.5f;
		for (int i = 0; i < 20 && UI_element.HP_player == hp; i++)
			Play.Wait(0.5f);
		Assert.True(UI_element.HP_player < hp, "the cop's shots hurt the player");
		// Out of range, the stopped agent must walk again.
		player.transform.position += (player.transform.position - cop.transform.position).normalized * 20f;
		float gap = Vector3.Distance(player.transform.position, cop.transform.position);
		Play.Wait(3f);
		Assert.True(Vector3.Distance(player.transform.position, cop.transform.position) < gap - 3f);
	}

	[Fact]
	public void CopWhoFoughtWithFistsWalksHisRoundFacingItOnceTheStarsAreGone()
	{
		GameObject player = City();
		AICharacterControl cop = Play.Get<AICharacterControl>("Cop");
		cop.transform.position = player.transform.position + player.transform.forward * 1.5f;
		cop.transform.rotation = Quaternion.LookRotation(-player.transform.forward);
		UI_element.cop_level = 1.5f;
		Play.Wait(2f);
		Assert.True(cop.isExtraRotation, "he turned on the player to fight");
		UI_element.cop_level = 0f;
		Play.Wait(3f);
		Vector3 way = cop.scr_TSNavigation.waypoints[cop.scr_TSNavigation.currentWaypoint].point - cop.transform.position;
		way.y = 0f;
		Assert.True(Vector3.Angle(cop.transform.forward, way) < 10f);
	}

	[Fact]
	public void ChasingPoliceCarStoppedByAWallAtItsSideDrivesOnRatherThanReversing()
	{
		GameObject player = City();
		GameObject police = Play.Find("Car_police");
		CarControl car = police.GetComponent<CarControl>();
		police.transform.position = player.transform.position + Vector3.forward * 30f;
		police.transform.rotation = Quaternion.identity;
		UI_element.cop_level = 2.5f;
		Play.Frames(2);
		Assert.True(car.search_target);
		police.GetComponent<Rigidbody>().velocity = Vector3.zero;
		Play.Find("Quarry_wall").transform.position = police.transform.position + Vector3.right * 1.5f;
		Play.Frames(2);
		Assert.Equal(1.5f, car.motorInput);
	}

	[Fact]
	public void WalkersWalkFleeOrFightBackAndDieLeavingMoneyThenReturn()
	{
		GameObject player = City();
		GameObject female = Play.Find("Pedestrian_female");
		Vector3 from = female.transform.position;
		Play.Wait(1f);
		Assert.True(Vector3.Distance(from, female.transform.position) > 1f);

		Fight_Melee fists = player.GetComponent<Fight_Melee>();
		foreach (string name in new[] { "Pedestrian_female", "Pedestrian_male" })
		{
			GameObject g = Play.Find(name);
			g.SendMessage("ApplyAttackedGameObject", fists);
			g.SendMessage("ApplyDamage", 10f);
		}
		Play.Frames(1);
		AICharacterControl she = female.GetComponent<AICharacterControl>(), he = Play.Get<AICharacterControl>("Pedestrian_male");
		Assert.Equal(AICharacterControl.MStates.RunAway, she.MoveState);
		Assert.Equal(she.character.advancedSettings.movingRunSpeed, she.character.movingСurSpeed);
		Assert.True(he.MoveState == AICharacterControl.MStates.Attack && he.target == player.transform || he.MoveState == AICharacterControl.MStates.RunAway);

		// Death: money on the ground, the body lies 8 s and is hidden for reuse; the walkers' spawner brings her
		// back whole to walk the street again.
		female.SendMessage("ApplyDamage", 100f);
		Play.Frames(1);
		Assert.Equal(AICharacterControl.MStates.Dead, she.MoveState);
		Assert.Equal("Untagged", female.tag);
		Assert.NotNull(GameObject.Find("Loot_money(Clone)"));
		Play.Wait(8.2f);
		for (int i = 0; i < 300 && !female.activeSelf; i++)
			Play.Frames(1);
		Assert.True(female.activeSelf);
		Assert.True(female.transform.position.y < 1f);
		Assert.Equal(100f, female.GetComponent<HP_Character>().curHP);
		Assert.Equal("AI_enemy", female.tag);
		Assert.Equal(AICharacterControl.MStates.Walking, she.MoveState);

		// The old-style walker: ten seconds down, then loot and back at the respawn point.
		GameObject old = Play.Find("Walker_old");
		PedestrianController walker = old.GetComponent<PedestrianController>();
		// Heading along x well over walking pace, he brakes: the traffic AI reads his forward speed.
		old.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		old.GetComponent<Rigidbody>().velocity = old.transform.forward * 15f;
		Play.Frames(1);
		Assert.Equal(0f, walker.speed);
		walker.SendMessage("ApplyDamage", 120f);
		Play.Wait(9.9f);
		Assert.True(walker.HP_enemy <= 0f);
		for (int i = 0; i < 30 && walker.HP_enemy <= 0f; i++)
			Play.Frames(1);
		Assert.Equal(100f, walker.HP_enemy);
		Assert.InRange(Vector3.Distance(old.transform.position, Play.One<select_control>().resp.transform.position), 0f, 1f);
	}

	[Fact]
	public void AWalkerKilledBetweenBlowsComesBackThrowingNoBlowAtAMissingTarget()
	{
		GameObject player = City();
		GameObject man = Play.Find("Pedestrian_male");
		Fight_Melee fists = man.GetComponent<Fight_Melee>();
		man.SendMessage("ApplyAttackedGameObject", player.GetComponent<Fight_Melee>());
		man.SendMessage("ApplyDamage", 10f);
		for (int i = 0; i < 2000 && !(fists.Fist_Punch_State == 1 && fists.isCanPunch); i++)
			Play.Frames(1);
		Assert.Equal(1, fists.Fist_Punch_State);
		man.SendMessage("ApplyDamage", 100f);
		for (int i = 0; i < 3000 && man.activeSelf; i++)
			Play.Frames(1);
		for (int i = 0; i < 3000 && !man.activeSelf; i++)
			Play.Frames(1);
		Play.Wait(3f);
		Assert.False(Play.Logged("Exception"));
		Assert.Equal(0, fists.Fist_Punch_State);
	}

	[Fact]
	public void ArmedBanditOnPatrolTurnsOnThePlayerShootsAndDies()
	{
		GameObject player = City();
		GameObject bandit = Play.Find("Bandit");
		bandit.transform.position = player.transform.position + player.transform.forward * 8f;
		// Facing away, he doesn't see the player behind him; turned toward him, he attacks.
		bandit.transform.rotation = player.transform.rotation;
		int hp = UI_element.HP_player;
		Play.Frames(5);
		Assert.Equal(CharacterActionStates.patrol, bandit.GetComponent<AI_Bandit>().actionState);
		bandit.transform.rotation = Quaternion.LookRotation(-player.transform.forward);
		// Shots spread at random; within 10 s some find the player.
		for (int i = 0; i < 20 && UI_element.HP_player == hp; i++)
			Play.Wait(0.5f);
		Assert.Equal(CharacterActionStates.attack, bandit.GetComponent<AI_Bandit>().actionState);
		Assert.Equal(player.transform, bandit.GetComponent<AICharacterControl>().target);
		Assert.True(UI_element.HP_player < hp, "the bandit's shots hurt the player");

		bandit.SendMessage("ApplyDamage", 100f);
		Play.Frames(1);
		Assert.Equal(AICharacterControl.MStates.Dead, bandit.GetComponent<AICharacterControl>().MoveState);
		Assert.False(bandit.GetComponent<Collider>().enabled);
		Assert.False(Play.Logged("CheckBots"));
	}
}
