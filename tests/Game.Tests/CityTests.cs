// The city's HUD, shop, medicine, pause menu, player controls, pickups and death screen (testlevel).
using System.Diagnostics;
using UnityEngine;
using Xunit;

public class CityTests
{
	static UI_element City(int money = 0)
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("pl_m", money);
		// Statics outlive a scene load; a new game starts on foot with no police car tracked.
		UI_element.status_player = false;
		UI_element.police_obj = null;
		Play.Load("testlevel", true);
		// UI_element finds the spawned player half a second in.
		Play.Wait(0.6f);
		return Play.One<UI_element>();
	}

	static GameObject Player()
	{
		return Play.Find("Local_Player");
	}

	[Fact]
	public void HudShowsMoneyHealthArrestBarLootAndPrice()
	{
		UI_element ui = City(1000);
		Assert.Equal("1000 $", ui.text_money.text);
		Assert.False(ui.Button_add_HP.gameObject.activeSelf);

		UI_element.HP_player = 60;
		UI_element.arrest_level = 0.5f;
		ui.text_buy_info.text = "Uzi";
		Play.Frames(1);
		Assert.Equal("60 HP", ui.text_HP_Player.text);
		Assert.True(ui.Button_add_HP.gameObject.activeSelf);
		Assert.True(ui.image_Arrest.gameObject.activeSelf);
		Assert.InRange(ui.image_Arrest.fillAmount, 0.49f, 0.5f);
		Assert.Equal("750 $", ui.text_price.text);

		// Money picked up: a message with the difference, and the counter rolls up to the new sum.
		PlayerPrefs.SetInt("pl_m", 1200);
		UI_element.enable_add_loot = true;
		Play.Frames(1);
		Assert.True(ui.text_loot_info.gameObject.activeSelf);
		Assert.Equal("Money 200$", ui.text_loot_info.text);
		Play.Frames(10);
		int shown = int.Parse(ui.text_money.text.Split(' ')[0]);
		Assert.InRange(shown, 1001, 1199);
		Play.Wait(4f);
		Assert.Equal("1200 $", ui.text_money.text);
		Assert.False(ui.text_loot_info.gameObject.activeSelf);

		// Health and the arrest bar stay within their ranges.
		UI_element.HP_player = 150;
		UI_element.arrest_level = -1f;
		Play.Frames(1);
		Assert.Equal("100 HP", ui.text_HP_Player.text);
		Assert.False(ui.image_Arrest.gameObject.activeSelf);
	}

	[Fact]
	public void WantedStarsAreClampedAndDecay()
	{
		UI_element ui = City();
		// Far from the officers, who would otherwise raise the level again.
		Player().transform.position += Vector3.forward * -400f;
		UI_element.cop_level = 10f;
		Play.Frames(1);
		Assert.InRange(UI_element.cop_level, 6.89f, 6.9f);
		Assert.Equal(6, UI_element.indicator_cop_level);
		Assert.Equal(1f, ui.image_indicator_cop.fillAmount);
		UI_element.cop_level = -2f;
		Play.Frames(1);
		Assert.Equal(0f, UI_element.cop_level);

		// Above one star a level drains by 1/(100 + stars) a second and the cops stay on the radar.
		UI_element.cop_level = 3f;
		Play.Wait(1f);
		Assert.InRange(UI_element.cop_level, 3f - 1.02f / 103f, 3f - 0.98f / 103f);
		Assert.Equal(0.335f, ui.image_indicator_cop.fillAmount);
		Assert.True(ui.radar.Cops);
		// The police car's radar arrow flashes while the cops are on the radar.
		Material police = Play.Get<RadarTarget>("Car_police").k.GetComponent<SpriteRenderer>().material;
		Assert.Equal(1f, police.color.a);

		// At one star a 30 s countdown: 15 s on the radar, then searching, then the level is gone.
		UI_element.cop_level = 1f;
		Play.Wait(14f);
		Assert.True(ui.radar.Cops);
		Play.Wait(2f);
		Assert.False(ui.radar.Cops);
		Assert.True(ui.radar.CopsSearch);
		Assert.Equal(1f, UI_element.cop_level);
		Play.Wait(14.5f);
		Assert.Equal(0f, UI_element.cop_level);
		Assert.False(ui.radar.CopsSearch);
		Assert.Equal(0f, police.color.a);
		// A later low level gets the whole countdown again.
		UI_element.cop_level = 1f;
		Play.Wait(1f);
		Assert.Equal(1f, UI_element.cop_level);
	}

	// A full bar takes 15 s beside the police car and 2 s longer for every metre; beyond 10 m it drains,
	// and beyond 25 m the car is no longer tracked.
	[Theory]
	[InlineData(2f, 1f / 19f, true)]
	[InlineData(8f, 1f / 31f, true)]
	[InlineData(12f, 0f, true)]
	[InlineData(30f, 0f, false)]
	public void ArrestBarFillsFasterTheCloserThePoliceCar(float distance, float perSecond, bool tracked)
	{
		City();
		Transform car = Play.Find("Car_medic").transform;
		Player().transform.position = car.position + Vector3.right * -distance;
		UI_element.status_player = true;
		UI_element.police_obj = car;
		Play.Wait(1f);
		Assert.InRange(UI_element.arrest_level, perSecond * 0.95f, perSecond * 1.05f + 0.0001f);
		Assert.Equal(tracked, UI_element.police_obj != null);
	}

	[Theory]
	[InlineData("Glock 18", 500)]
	[InlineData("RPG", 3000)]
	[InlineData("Ammo Uzi", 60)]
	[InlineData("Ammo RPG", 50)]
	[InlineData("Cactus Cola", 500)]
	[InlineData("Big house", 50000)]
	[InlineData("glock 18", 50000)]
	public void PriceIsLookedUpByTheExactLabel(string label, int price)
	{
		UI_element ui = City();
		ui.text_buy_info.text = "Big house";
		Play.Frames(1);
		ui.text_buy_info.text = label;
		Play.Frames(1);
		Assert.Equal(price + " $", ui.text_price.text);
	}

	[Fact]
	public void ShopSellsWhatMoneyCoversAndRefusesTheRest()
	{
		UI_element ui = City(1000);
		ui.text_buy_info.text = "Uzi";
		Play.Frames(1);
		Play.Call("MainCamera", "button_buy");
		Play.Frames(2);
		Assert.Equal(250, PlayerPrefs.GetInt("pl_m"));
		Assert.Equal("+30 Uzi ammo", ui.text_loot_info.text);
		Assert.Equal(1, PlayerPrefs.GetInt("buy_gun_2"));
		Assert.Equal(1, ui.buy_gun[2]);
		// The 30 rounds bought go through the player's controller into the Uzi's clip.
		Assert.Equal(30, PlayerPrefs.GetInt("CLIP_GUN_2"));

		ui.text_buy_info.text = "AK-47";
		Play.Frames(1);
		Play.Call("MainCamera", "button_buy");
		Play.Frames(2);
		Assert.Equal(250, PlayerPrefs.GetInt("pl_m"));
		Assert.Equal(0, PlayerPrefs.GetInt("buy_gun_5"));
		Assert.Equal(0, PlayerPrefs.GetInt("CLIP_GUN_5"));
	}

	[Fact]
	public void MedicineHealsOnceAndFreeMoneyAdds150WhileOfflineHidesTheOffer()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("medicine", 1);
		PlayerPrefs.SetInt("pl_m", 100);
		Play.Load("testlevel", true);
		UI_element ui = Play.One<UI_element>();

		// No connection here: the check hides the offer shown by an earlier one.
		GameObject offer = ui.button_free_money.gameObject;
		offer.SetActive(true);
		Stopwatch sw = Stopwatch.StartNew();
		while (offer.activeSelf && sw.Elapsed.TotalSeconds < 8)
			Play.Frames(1);
		Assert.False(offer.activeSelf);

		GameObject player = Player();
		player.SendMessage("ApplyDamage", 60f);
		Play.Frames(1);
		Assert.Equal("1", ui.text_sum_add_hp.text);
		Play.Call("MainCamera", "USE_medicine");
		Play.Frames(1);
		Assert.Equal(100, UI_element.HP_player);
		Assert.Equal(0, PlayerPrefs.GetInt("medicine"));
		Assert.Equal("0", ui.text_sum_add_hp.text);
		// The next blow starts from the healed health.
		player.SendMessage("ApplyDamage", 9f);
		Assert.Equal(91, UI_element.HP_player);
		UI_element.HP_player = 40;
		Play.Call("MainCamera", "USE_medicine");
		Play.Frames(1);
		Assert.Equal(40, UI_element.HP_player);

		offer.SetActive(true);
		Play.Call("MainCamera", "free_money");
		Assert.False(offer.activeSelf);
		Assert.Equal(250, PlayerPrefs.GetInt("pl_m"));
		Play.Wait(4f);
		Assert.Equal("250 $", ui.text_money.text);
	}

	[Fact]
	public void PauseBankAndCombosPanelsStopTimeAndQuitGoesToTheMenu()
	{
		UI_element ui = City();
		GTA_CameraOrbit orbit = Play.One<GTA_CameraOrbit>();
		Play.Call("MainCamera", "Paused_button", 0);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(ui.Paused_panel.activeSelf);
		Assert.False(ui.Gameplay_Panel.activeSelf);
		Assert.False(ui.radar.enabled);
		Assert.False(orbit.canControl);
		Play.Call("MainCamera", "Paused_button", 3);
		Assert.True(ui.Combos_panel.activeSelf);
		Assert.False(ui.Paused_panel.activeSelf);
		Play.Call("MainCamera", "Paused_button", 4);
		Assert.False(ui.Combos_panel.activeSelf);
		Assert.True(ui.Paused_panel.activeSelf);
		Play.Call("MainCamera", "Paused_button", 0);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(ui.Paused_panel.activeSelf);
		Assert.True(ui.Gameplay_Panel.activeSelf);
		Assert.True(ui.radar.enabled);
		Assert.True(orbit.canControl);

		Play.Call("MainCamera", "Paused_button", 2);
		Assert.True(ui.Bank_Panel.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(ui.radar.gameObject.activeSelf);
		Play.Call("MainCamera", "Paused_button", 2);
		Assert.False(ui.Bank_Panel.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(ui.radar.gameObject.activeSelf);

		// Quitting from the pause screen: the loading panel, time running again, the menu a second later.
		Play.Call("MainCamera", "Paused_button", 0);
		Play.Call("MainCamera", "Paused_button", 1);
		Assert.True(ui.Loading_Panel.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Play.Wait(0.5f);
		Assert.Equal("testlevel", Application.loadedLevelName);
		Play.Wait(0.6f);
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void ControlButtonsAimRunJumpAndCycleOwnedWeapons()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("buy_gun_1", 1);
		Play.Load("testlevel", true);
		// The first arrival drops the player from 6 m; the jump button also waits out its first second.
		Play.Wait(1.5f);
		GameObject player = Player();
		GTA_Controller gta = player.GetComponent<GTA_Controller>();

		Play.Call("MainCamera", "button_control", 1);
		Assert.True(gta.JUMP);
		Play.Frames(6);
		Assert.True(player.transform.position.y > 0.2f);
		Play.Call("MainCamera", "button_control", 1);
		Assert.False(gta.JUMP);
		Play.Wait(2f);

		// Walking, then running, forward from the camera.
		Engine.SetAxis("Vertical", 1f);
		float z = player.transform.position.z;
		Play.Wait(1f);
		float walked = player.transform.position.z - z;
		Play.Call("MainCamera", "button_control", 2);
		Assert.True(gta.RUN_WALK);
		z = player.transform.position.z;
		Play.Wait(1f);
		float ran = player.transform.position.z - z;
		Engine.SetAxis("Vertical", 0f);
		Assert.InRange(walked, 1.3f, 1.7f);
		Assert.InRange(ran, 4f, 4.6f);
		Play.Call("MainCamera", "button_control", 2);
		Assert.False(gta.RUN_WALK);

		Play.Call("MainCamera", "button_control", 0);
		Assert.True(gta.IS_AIMING);
		Play.Frames(1);
		Assert.True(gta.a.GetBool("aiming"));
		Play.Call("MainCamera", "button_control", 0);
		Assert.False(gta.IS_AIMING);

		// Fists, the Glock, then fists again: only owned guns come round.
		GameObject glock = gta.weapons.slots[1].WEAPON_OBJECT.MODEL;
		Play.Call("MainCamera", "select_weapon");
		Assert.Equal(GTA_WeaponManager.Slot.Glock, gta.weapons.currentSlot);
		Assert.True(glock.activeSelf);
		Assert.Equal(1f, gta.a.GetFloat("MType_Attack"));
		Play.Call("MainCamera", "select_weapon");
		Assert.Equal(GTA_WeaponManager.Slot.Fists, gta.weapons.currentSlot);
		Assert.False(glock.activeSelf);
		Assert.Equal(0f, gta.a.GetFloat("MType_Attack"));
	}

	[Fact]
	public void GlockHurtsAWalkerAndReloadsWhenEmptyAndTheRocketWrecksACar()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("buy_gun_1", 1);
		PlayerPrefs.SetInt("ammunition_GUN_1", 20);
		PlayerPrefs.SetInt("buy_gun_7", 1);
		PlayerPrefs.SetInt("ammunition_GUN_7", 1);
		Play.Load("testlevel", true);
		Play.Wait(1.5f);
		UI_element ui = Play.One<UI_element>();
		Transform player = Player().transform;
		GTA_Controller gta = player.GetComponent<GTA_Controller>();
		Play.Call("MainCamera", "select_weapon");
		Assert.True(ui.button_fire.gameObject.activeSelf);
		Assert.True(ui.image_icon_weapon[1].activeSelf);
		Assert.False(ui.image_icon_weapon[0].activeSelf);
		Assert.Equal("8|12", ui.text_ammunition.text);

		HP_Character walker = Play.Get<HP_Character>("Pedestrian_male");
		walker.transform.position = player.position + player.forward * 5f;
		ui.button_fire.onClick.Invoke();
		Assert.Equal(80, walker.curHP);
		Assert.True(ui.size_aim > 35f);
		Assert.True(gta.weapons.muzzleFlash.activeSelf);
		for (int i = 0; i < 11; i++)
			ui.button_fire.onClick.Invoke();
		Assert.Equal("8|0", ui.text_ammunition.text);
		// The empty clip reloads from the reserve once the reload is over; meanwhile nothing fires.
		ui.button_fire.onClick.Invoke();
		Play.Frames(1);
		Assert.True(gta.a.GetBool("reload"));
		ui.button_fire.onClick.Invoke();
		Play.Wait(gta.reloadTime);
		Assert.False(gta.a.GetBool("reload"));
		Assert.Equal("0|8", ui.text_ammunition.text);

		Play.Call("MainCamera", "select_weapon");
		HP_obj car = Play.Get<HP_obj>("Car_taxi");
		car.transform.position = player.position + player.forward * 7f;
		ui.button_fire.onClick.Invoke();
		Assert.Equal("0|0", ui.text_ammunition.text);
		Play.Wait(0.5f);
		Assert.True(car.dest);

		Play.Call("MainCamera", "select_weapon");
		Assert.False(ui.button_fire.gameObject.activeSelf);
	}

	[Fact]
	public void PickupsGrantAGunOrMoneyAndShowWhatWasFound()
	{
		UI_element ui = City(100);
		GameObject player = Player();
		GameObject glock = Play.Find("Pickup_glock");
		player.transform.position = new Vector3(glock.transform.position.x, 0f, glock.transform.position.z);
		Play.Frames(3);
		Assert.True(glock == null);
		Assert.Equal(1, PlayerPrefs.GetInt("buy_gun_1"));
		Assert.Equal(1, ui.buy_gun[1]);
		Assert.Equal(12, PlayerPrefs.GetInt("CLIP_GUN_1"));
		Assert.Equal("+12 Glock 18 ammo", ui.text_loot_info.text);

		// Money dropped in the street: 10 to 29 more, told in the message, shown again once the last one
		// has faded; untouched it lies 15 s.
		Play.Wait(3f);
		Vector3 at = player.transform.position + Vector3.forward * 5f;
		Object.Instantiate(Prefabs.LootMoney, at, Quaternion.identity);
		GameObject left = (GameObject)Object.Instantiate(Prefabs.LootMoney, at + Vector3.right * 10f, Quaternion.identity);
		Play.Frames(1);
		player.transform.position = at;
		Play.Frames(3);
		int got = PlayerPrefs.GetInt("pl_m") - 100;
		Assert.InRange(got, 10, 29);
		Assert.Equal("Money " + got + "$", ui.text_loot_info.text);
		Assert.InRange(ui.text_loot_info.color.a, 0.9f, 1f);
		Play.Wait(14f);
		Assert.True(left != null);
		Play.Wait(1.5f);
		Assert.True(left == null);
	}

	[Fact]
	public void DeathGreysOutForGoodButAFailedMissionGivesPlayBack()
	{
		UI_element ui = City();
		GameObject player = Player();
		Wasted wasted = ui.Wasted_Panel.GetComponent<Wasted>();
		UI_element.HP_player = 0;
		Play.Frames(2);
		Assert.True(ui.Wasted_Panel.activeSelf);
		Assert.Equal("Wasted", wasted.Text_Wasted.text);
		Assert.False(ui.Gameplay_Panel.activeSelf);
		Assert.False(player.GetComponent<GTA_Controller>().enabled);
		Assert.True(player.GetComponent<ToRagdollTest>().ragdoll.activeSelf);
		Play.Wait(1.2f);
		Assert.Equal(0.3f, Time.timeScale);
		Assert.False(ui.radar.gameObject.activeSelf);
		AudioSource heart = Camera.main.transform.Find("Wasted_Heart").GetComponent<AudioSource>();
		Assert.True(heart.isPlaying && heart.clip.name == "Heart_BumpBump");
		Play.Wait(1f);
		Assert.Equal(0.1f, Time.timeScale);
		Assert.True(Camera.main.GetComponent<GrayscaleEffect>().enabled);
		Play.Wait(2.5f);
		Assert.Equal(0.1f, Time.timeScale);
		Assert.True(ui.Wasted_Panel.activeSelf);

		ui = City();
		Play.One<Mission_Controller>().EndMission(true);
		Assert.Equal("Mission fail", ui.Wasted_Panel.GetComponent<Wasted>().Text_Wasted.text);
		Play.Wait(4.5f);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(ui.Wasted_Panel.activeSelf);
		Assert.True(ui.Gameplay_Panel.activeSelf);
		Assert.True(ui.radar.gameObject.activeSelf);
		Assert.False(Camera.main.GetComponent<GrayscaleEffect>().enabled);
		Assert.Equal(100, UI_element.HP_player);
	}
}
