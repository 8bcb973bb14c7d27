using UnityEngine;
using Xunit;

// Radar, shots and effects, cameras, the scene exit, street props and the developer helpers.
public class WorldTests
{
	static GameObject Player { get { return Play.Find("Local_Player"); } }
	static select_control Control { get { return Play.One<select_control>(); } }

	static void City()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("Miss_State", 1);
		IK_Manager.current_is_stealing = false; // a static: a test ending with a box in hand would block the car
		Play.Load("testlevel", true);
		Play.Frames(30);
	}

	static float Angle(Quaternion a, Quaternion b)
	{
		return (float)(2 * System.Math.Acos(System.Math.Min(1, System.Math.Abs((Quaternion.Inverse(a) * b).w))) * 180 / System.Math.PI);
	}

	// Beside the car, facing it, then the USE button.
	static GameObject GetIn(string car)
	{
		GameObject c = Play.Find(car);
		Player.transform.rotation = Quaternion.Euler(0, 90, 0);
		Player.transform.position = c.transform.position - new Vector3(2.5f, 0, 0);
		Play.Frames(3);
		Play.One<UI_element>().button_USE.onClick.Invoke();
		Play.Frames(2);
		Assert.Equal(c, Control.control_object);
		return c;
	}

	// Within radarDistance a target shows its own arrow; beyond it only the edge arrow, radarDistance out toward it.
	[Fact]
	public void RadarShowsNearTargetsArrowAndFarTargetsEdgeArrow()
	{
		City();
		Radar radar = Play.One<Radar>();
		RadarTarget joe = Play.Get<RadarTarget>("Crazy_Joe");
		int shown = LayerMask.NameToLayer("Radar"), hidden = LayerMask.NameToLayer("Invisible");
		Assert.Equal(Player, radar.mainTarget);
		Assert.Contains(joe.gameObject, radar.enemyTargets);
		Assert.Equal(shown, joe.k.layer);
		Assert.Equal(hidden, joe.j.layer);
		Assert.Equal(joe.transform.position.x, joe.k.transform.position.x, 3);
		Assert.Equal(joe.transform.position.z, joe.k.transform.position.z, 3);

		Player.transform.position += new Vector3(100, 0, 0);
		Play.Frames(2);
		Assert.Equal(Player.transform.position.x, radar.transform.position.x, 3);
		Assert.Equal(hidden, joe.k.layer);
		Assert.Equal(shown, joe.j.layer);
		Vector3 toEdge = joe.j.transform.position - radar.transform.position;
		Assert.Equal(radar.radarDistance, toEdge.magnitude, 2);
		Assert.True(Vector3.Dot(toEdge.normalized, (joe.k.transform.position - radar.transform.position).normalized) > 0.999f);

		// Plain targets fade with the mission's radar skins, mission markers keep theirs, a disabled one goes clear.
		SpriteRenderer car = Play.Get<RadarTarget>("Car_medic").k.GetComponent<SpriteRenderer>();
		Play.One<Missions>().HideRadarSkins(true);
		Play.Frames(1);
		Assert.Equal(0f, car.material.color.a);
		Assert.Equal(1f, joe.k.GetComponent<SpriteRenderer>().material.color.a);
		joe.enabled = false;
		Play.Frames(1);
		Assert.Equal(0f, joe.k.GetComponent<SpriteRenderer>().material.color.a);
		joe.RemoveTarget();
		Play.Frames(1);
		Assert.DoesNotContain(joe.gameObject, radar.enemyTargets);
		Assert.True(joe.k == null);
	}

	// Wanted, police arrows flash a second red, then a second blue, as fast with two cars on the radar as with one.
	[Fact]
	public void PoliceArrowsFlashRedThenBlueEachForASecondHoweverManyCars()
	{
		City();
		Object.Instantiate(Prefabs.PoliceCar, Player.transform.position + new Vector3(20, 0, 0), Quaternion.identity);
		SpriteRenderer arrow = Play.Get<RadarTarget>("Car_police").k.GetComponent<SpriteRenderer>();
		UI_element.cop_level = 2.5f;
		Play.Wait(0.75f);
		Assert.Equal(Color.red, arrow.material.color);
		Play.Wait(0.5f);
		Assert.Equal(Color.blue, arrow.material.color);
	}

	// A failed mission gives play back with the radar on and the heartbeat of its slow motion stopped.
	[Fact]
	public void AFailedMissionGivesPlayBackWithoutTheHeartbeat()
	{
		City();
		Play.One<Mission_Controller>().EndMission(true);
		Play.Wait(4.5f);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Play.One<Radar>().gameObject.activeSelf);
		Assert.False(Camera.main.transform.Find("Wasted_Heart").GetComponent<AudioSource>().isPlaying);
	}

	// The mouse held down fires one trail per raycastRate from the hand to the hit; each fades and goes.
	[Fact]
	public void HeldMouseDrawsATrailEveryTenthOfASecondThatFadesAway()
	{
		City();
		Engine.SetMouse(new Vector3(960, 540, 0), true);
		Play.Wait(0.25f);
		Engine.SetMouse(new Vector3(960, 540, 0), false);
		TrailInstance[] trails = Object.FindObjectsOfType<TrailInstance>();
		Assert.Equal(3, trails.Length);
		Play.Wait(2f);
		Assert.Empty(Object.FindObjectsOfType<TrailInstance>());
	}

	[Fact]
	public void RocketHittingACarWrecksItAndExplodesMuffledByDistance()
	{
		City();
		GameObject car = Play.Find("Car_player_6");
		Player.transform.position = car.transform.position + new Vector3(-30, 0, 20);
		Play.Frames(5);
		GameObject rocket = (GameObject)Object.Instantiate(Prefabs.Rocket, car.transform.position + new Vector3(0, 0.8f, -10), Quaternion.identity);
		ParticleEmitter smoke = rocket.GetComponent<Rrojectile>().trailEmitters[0];
		Play.Wait(1f);
		Assert.True(rocket == null);
		Assert.True(car.GetComponent<HP_obj>().HP <= 0);
		Assert.Null(smoke.transform.parent);
		Assert.False(smoke.emit);
		AudioLowPassFilter boom = Play.One<AudioLowPassFilter>();
		Assert.InRange(boom.cutoffFrequency, 100f, 4000f);
	}

	// With a quarry stone in hand the pick-up prompt shows facing the truck within 2 units, and goes further off.
	[Fact]
	public void CarriedStonesPromptShowsOnlyNearTheTruck()
	{
		City();
		GameObject truck = GetIn("Car_player_6");
		UI_element ui = Play.One<UI_element>();
		ui.button_USE.onClick.Invoke();
		Player.transform.rotation = Quaternion.Euler(0, 90, 0);
		Player.transform.position = Play.One<Missions_TorveVel>().Stones[0].transform.position - new Vector3(0.7f, 0, 0);
		Play.Frames(3);
		ui.button_PickUpDown.onClick.Invoke();
		Animator prompt = Player.GetComponent<IK_Manager>().anim_button_pick;
		Player.transform.position = truck.transform.position - new Vector3(2.5f, 0, 0);
		Play.Frames(3);
		Assert.True(prompt.GetBool("isPick"));
		Player.transform.position -= new Vector3(3f, 0, 0);
		Play.Frames(3);
		Assert.False(prompt.GetBool("isPick"));
	}

	// Left hand on the gun's IK goal with a gun out, off with fists or while reloading.
	[Fact]
	public void LeftHandHoldsTheGunOnlyWhileAGunIsOutAndNotReloading()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("buy_gun_1", 1);
		Play.Load("testlevel", true);
		Play.Frames(40);
		IK_Manager ik = Player.GetComponent<IK_Manager>();
		Assert.Equal(0f, ik.IKWeight_LH_current);
		Play.Call("MainCamera", "select_weapon");
		Play.Frames(2);
		Assert.Equal(1f, ik.IKWeight_LH_current);
		ik.a.SetBool("reload", true);
		Play.Frames(2);
		Assert.Equal(0f, ik.IKWeight_LH_current);
	}

	[Fact]
	public void OrbitCameraFollowsThePlayerThenBacksOffForCarsAndFurtherForBigOnes()
	{
		City();
		Transform cam = Camera.main.transform;
		Vector3 pivot = Player.transform.position + Vector3.up * 1.7f;
		Assert.Equal(3.5f, Vector3.Distance(cam.position, pivot), 2);
		Assert.True(Vector3.Dot(cam.forward, (pivot - cam.position).normalized) > 0.999f);
		// Mouse X turns the view 120 degrees a second around the player.
		Vector3 back = cam.position - pivot;
		Engine.SetAxis("Mouse X", 1f);
		Play.Wait(0.5f);
		Engine.SetAxis("Mouse X", 0f);
		Assert.InRange(Vector3.Angle(back, cam.position - pivot), 57f, 61f);

		GameObject taxi = GetIn("Car_taxi");
		Play.Frames(2);
		Assert.Equal(7f, Vector3.Distance(cam.position, taxi.transform.position + Vector3.up * 2.5f), 2);
		Play.One<UI_element>().button_USE.onClick.Invoke();
		GameObject medic = GetIn("Car_medic");
		Play.Frames(2);
		Assert.Equal(10f, Vector3.Distance(cam.position, medic.transform.position + Vector3.up * 3.5f), 2);
	}

	[Fact]
	public void SmartCameraEasesToItsSpotBehindAndAboveTheTargetLookingAtIt()
	{
		City();
		SmartCamera s = Play.One<SmartCamera>();
		Transform t = s.target;
		float before = Vector3.Distance(s.transform.position, t.position);
		Play.Wait(3f);
		// Pitch 55, yaw target - 45: the camera sits DistanceAway times (1,1,1) turned, back from 2 + DistanceUp above.
		Vector3 spot = t.position + Vector3.up * (2 + s.DistanceUp) - Quaternion.Euler(55, t.eulerAngles.y - 45, 0) * Vector3.one * s.DistanceAway;
		Assert.True(Vector3.Distance(s.transform.position, spot) < 0.1f * before);
		Assert.True(Vector3.Dot(s.transform.forward, (t.position - s.transform.position).normalized) > 0.999f);
	}

	[Fact]
	public void PlayerWalkingIntoTheStartSceneExitLoadsTheCity()
	{
		PlayerPrefs.DeleteAll();
		Play.Load("start_scene", true);
		Play.Wait(6.2f);
		// The tutorial's comic holds the game until its pages are read.
		for (int i = 0; i < 10 && Time.timeScale == 0f; i++)
		{
			Play.One<Localization>().ButtonNext.onClick.Invoke();
			Play.Wait(0.9f);
		}
		Assert.Equal(1f, Time.timeScale);
		GameObject exit = Play.Find("Transition");
		Player.transform.position = exit.transform.position;
		Play.Frames(3);
		Assert.Equal("testlevel", Application.loadedLevelName);
		Assert.NotNull(Play.One<Mission_Controller>());
	}

	// Driven into, a street light or a traffic light is swapped for falling parts; once the car is far from all
	// of them the standing one is back.
	[Theory]
	[InlineData("street light", "street light")]
	[InlineData("TLHolder", "TrafficLight")]
	public void CarKnocksDownAStreetPropThatStandsAgainOnceLeftBehind(string hit, string prop)
	{
		City();
		GameObject car = GetIn("Car_taxi");
		GameObject standing = Play.Find(prop);
		car.transform.position = Play.Find(hit).transform.position + new Vector3(0, 0, -1);
		Play.Frames(3);
		Assert.NotNull(standing.GetComponent<DynamicObjectsManager>());
		Assert.All(standing.GetComponentsInChildren<MeshRenderer>(), r => Assert.False(r.enabled));
		GameObject parts = GameObject.Find(prop + "(Clone)");
		Assert.Equal(2, parts.GetComponentsInChildren<DynamicObjects>().Length);

		car.transform.position += new Vector3(0, 0, -60);
		Play.Frames(3);
		Assert.Null(standing.GetComponent<DynamicObjectsManager>());
		Assert.All(standing.GetComponentsInChildren<MeshRenderer>(), r => Assert.True(r.enabled));
		Assert.True(standing.GetComponentInChildren<MeshCollider>().enabled);
		Assert.True(parts == null);
	}

	[Fact]
	public void DeveloperHelpersMeasureJabPlayDeadAndTurnTowardTheirTargets()
	{
		City();
		GameObject dummy = Play.Find("TestDummy");
		Animator a = dummy.GetComponent<Animator>();
		CheckDistance check = dummy.GetComponent<CheckDistance>();
		Assert.Equal(Vector3.Distance(dummy.transform.position, check.target.position), check.distance, 3);

		Engine.SetKey(KeyCode.H, true);
		Play.Frames(1);
		Engine.SetKey(KeyCode.H, false);
		Assert.True(a.GetCurrentAnimatorStateInfo(0).IsName("KB_p_Jab_R_1"));

		testscript dead = dummy.GetComponent<testscript>();
		a.SetBool("isStandup", true);
		dead.setDeadState = true;
		Play.Frames(1);
		Assert.False(dead.setDeadState);
		Assert.True(a.GetCurrentAnimatorStateInfo(0).IsName("LayOnBack_Loop"));
		Assert.False(a.GetBool("isStandup"));

		// testIK turns the back to the side its idle target is on.
		testIK ik = dummy.GetComponent<testIK>();
		ik.IdleTarget.position = ik.MyHeadBone.position + dummy.transform.right * 5;
		Play.Frames(1);
		Assert.Equal(120f, a.GetFloat("Direction"));
		ik.IdleTarget.position = ik.MyHeadBone.position - dummy.transform.right * 5;
		Play.Frames(1);
		Assert.Equal(-120f, a.GetFloat("Direction"));

		// look: with use on, the target bone turns a tenth of the way toward the target each frame.
		look l = dummy.GetComponent<look>();
		Assert.True(a.GetBool("aiming"));
		Transform bone = l.bs[0].bone_target;
		Quaternion aim = Quaternion.LookRotation(l.target.position - l.bs[0].bone_original.position) * l.bs[0].bone_original.rotation;
		float start = Angle(bone.rotation, aim);
		l.use = true;
		Play.Frames(1);
		Assert.Equal(start * 0.9f, Angle(bone.rotation, aim), 0);
		Play.Frames(60);
		Assert.True(Angle(bone.rotation, aim) < 1f);
	}
}
