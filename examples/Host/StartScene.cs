// The start scene (intro comic and tutorial) and the camera, UI and radar it shares with testlevel.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static readonly Vector3 StartSpawn = V(20, 0, 20);

	static void StartScene()
	{
		GameObject cam = GameCamera(StartSpawn, null);
		UI_element ui = cam.GetComponent<UI_element>();
		StartGame sg = cam.GetComponent<StartGame>();

		// The intro clip plays on StartGame's animator; the whole game UI waits for it under the canvas.
		cam.AddComponent<Animator>();
		cam.AddComponent<IntroClip>();
		ui.canvas.SetActive(false);

		// The father's comic page of the intro; its button closes the page (the panel keeps the comic's fade).
		UI_Black_Comics_Panel black = Add<UI_Black_Comics_Panel>(ui.Black_Comics_Panel);
		Fill(black, ui.Black_Comics_Panel.transform);
		Comics_Mission_0 father = Add<Comics_Mission_0>(Go("Comics_Father", ui.Black_Comics_Panel.transform), c => c.State = Comics_Mission_0.St.Comics_Father_0);
		Fill(father, father.transform);
		father.Button.AddComponent<Button>().onClick.AddListener(() => father.gameObject.SetActive(false));

		GameObject mission = Off(Go("Mission0", null, StartSpawn));
		Add<Mission0>(mission, m =>
		{
			m.ComicsPrefabs = new[] { Prefabs.ComicChild };
			m.enemies = new GameObject[2];
			for (int i = 0; i < 2; i++)
			{
				m.enemies[i] = Off(Prefabs.Human(Go("Bandit_" + i, mission.transform, V(3 + i, 0, 4)), HumanType.Bandit, Sex.male, null));
				m.enemies[i].GetComponent<HP_Character>().bandit_index = i;
			}
		});
		sg.Mission0 = mission;
		Add<Mission0Start>(cam, s =>
		{
			s.MissionRoot = mission;
			s.canvas = ui.canvas;
		});
		Fill(cam.GetComponent<Mission0Start>(), cam.transform);

		GameObject exit = Go("Transition", null, StartSpawn + V(0, 0, 40), typeof(transition_t0_scene));
		Box(exit, 4f, true);
	}

	// MainCamera with UI_element, Localization, StartGame, select_control and the orbit camera; the UI under a
	// canvas; the radar and the spawn point. trafficSpawner is testlevel's (null in start_scene).
	static GameObject GameCamera(Vector3 spawn, TSTrafficSpawner trafficSpawner)
	{
		GameObject cam = Go("MainCamera", null, spawn + V(0, 3, -5), typeof(Camera), typeof(AudioListener), typeof(AudioSource), typeof(GrayscaleEffect));
		cam.tag = "MainCamera";
		Transform canvas = Go("Canvas", null).transform;
		Localization loc = cam.AddComponent<Localization>();
		Fill(loc, canvas);
		UI_element ui = cam.AddComponent<UI_element>();
		StartGame sg = cam.AddComponent<StartGame>();
		select_control sc = cam.AddComponent<select_control>();
		cam.AddComponent<GTA_CameraOrbit>();

		Radar radar = RadarObjects(spawn);
		ui.radar = radar;
		ui.TSTrafficSpawner_scr = trafficSpawner;
		ui.canvas = canvas.gameObject;
		ui.Black_Comics_Panel = Off(Go("Black_Comics_Panel", null));
		ui.Wasted_Panel = Off(Go("Wasted_Panel", canvas));
		ui.cops_stars = Add<Animator>(Go("cops_stars", canvas, typeof(Image)));
		// The finish panel's own text says the mission is passed.
		loc.FinishPanel = Off(Go("FinishPanel", canvas));
		ui.text_mission_passed = (Text)Make(typeof(Text), "text_mission_passed", loc.FinishPanel.transform);
		ui.color_active = Color.red;
		ui.color_defoult = Color.white;
		Fill(ui, canvas);
		// The HUD buttons' inspector calls (the pick-up button's is the city's Mission_Controller).
		Engine.Wire(ui.button_BUY.onClick, ui.button_buy);
		Engine.Wire(ui.Button_add_HP.onClick, ui.USE_medicine);
		Engine.Wire(ui.button_free_money.onClick, ui.free_money);
		Engine.Wire(ui.button_select_weapon.onClick, ui.select_weapon);
		Engine.Wire(ui.button_jump.onClick, () => ui.button_control(1));
		Engine.Wire(ui.button_aim.onClick, () => ui.button_control(0));
		// Weapons start holstered, so the fire button shows only with a gun.
		foreach (GameObject g in new[] { ui.Paused_panel, ui.Bank_Panel, ui.Combos_panel, ui.Loading_Panel, ui.Fight_panel, ui.button_fire.gameObject, ui.button_PickUpDown.gameObject })
			g.SetActive(false);

		ui.image_icon_weapon = Objects(canvas, "image_icon_weapon", 8);
		// The fire button calls the spawned player's controller.
		Engine.Wire(ui.button_fire.onClick, () => sg.Player.GetComponent<GTA_Controller>().Fire());

		Wasted w = Add<Wasted>(ui.Wasted_Panel, x => x.GamePlay = ui.Gameplay_Panel);
		Fill(w, ui.Wasted_Panel.transform);
		ui.Wasted_Panel.AddComponent<WastedClip>();

		// Localization's comic panel: the anchor comics are put under and the next button beside it.
		GameObject panel = Off(Go("ComicsPanel", canvas));
		loc.ComicsPanel = panel;
		loc.ComicsAnchor = Go("ComicsAnchor", panel.transform, typeof(RectTransform));
		loc.ComicsText = (Text)Make(typeof(Text), "ComicsText", panel.transform);
		loc.ButtonNext = (Button)Make(typeof(Button), "ButtonNext", panel.transform);
		loc.MissionText = (Text)Make(typeof(Text), "MissionText", canvas);
		loc.GamePlayUI = ui.Gameplay_Panel;
		sg.ButtonNext = loc.ButtonNext.gameObject;

		sg.PlayerPrefab = Prefabs.Player;
		sg.SpawnPoint = Go("SpawnPoint", null, spawn).transform;
		Fill(sg, cam.transform);

		sc.radar = radar;
		// The USE button is select_control's button_use; a click gets in or out (Mission_Controller adds its listener).
		sc.button_use = ui.button_USE.gameObject;
		Engine.Wire(ui.button_USE.onClick, sc.button_USE);
		sc.resp = Go("resp", null, spawn + V(-20, 0, 0));
		sc.copResp = Go("copResp", null, spawn);
		for (int i = 0; i < 4; i++)
			Go("copResp_" + i, sc.copResp.transform, V(i % 2 == 0 ? 90 : -90, 0, i < 2 ? 0 : 90));
		Fill(sc, canvas, "control_object", "player");
		sc.button_control_Vehicle.SetActive(false);
		sc.button_use.SetActive(false);
		return cam;
	}

	static Radar RadarObjects(Vector3 spawn)
	{
		Go("RadarCamera", null, spawn + V(0, 100, 0), typeof(Camera));
		Go("radarBG", null, spawn + V(0, 49, 0));
		Radar radar = Add<Radar>(Go("Radar", null, spawn + V(0, 50, 0)), r =>
		{
			r.arrowPrefab = Prefabs.Arrow;
			r.radarType = Radar.RadarType.Rectangle;
			r.arrowsScale = 1f;
			r.radarDistance = 45f;
			r.renderSize = 60f;
			r.ArrowsTransparency = 1f;
			r.radarScale = 0.3f;
			r.radarBGSize = 10f;
			r.posX = 0.02f;
			r.posY = 0.02f;
		});
		// The radar aims edge arrows from here, so it moves with the radar.
		Go("helpTransform", radar.transform);
		Fill(radar, radar.transform, "mainTarget");
		return radar;
	}
}
