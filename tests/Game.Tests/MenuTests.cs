/*
 * Tests the main menu scene: resetting progress, the first-run language screen, where Start leads,
 * saved options, language switching, the money and ammo readouts, the shop panels, purchase
 * grants, the free money offer, tester weapons and the rating dialog. Each test drives the menu
 * the way its buttons would, with Play.Call on a named object and a method name, then reads
 * panels, texts and PlayerPrefs. PlayerPrefs is the state shared across scene loads. A test that
 * needs saved values sets them first and loads with prefs kept, and reloading the menu checks what
 * was persisted.
 */
using OnePF;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Loads the menu scene and lets one frame run, so the menu has filled its texts and sliders
	/// from PlayerPrefs before the caller asserts. It returns the scene's single UI_Menu.
	/// </summary>
	static UI_Menu Menu(bool keepPrefs = false)
	{
		Play.Load("menu", keepPrefs);
		Play.Frames(1);
		return Play.One<UI_Menu>();
	}

	/// <summary>
	/// Checks several keys against one expected value. The failure message names the key and its
	/// actual value, so among many keys the wrong one is plain.
	/// </summary>
	static void Saved(int value, params string[] keys)
	{
		foreach (string k in keys)
			Assert.True(value == PlayerPrefs.GetInt(k), k + " = " + PlayerPrefs.GetInt(k));
	}

	[Fact]
	public void ResetGameClearsProgressAndShowsMainMenu()
	{
		// Progress is stored before a load that keeps prefs, so the reset has something to clear.
		PlayerPrefs.SetInt("pl_m", 700);
		PlayerPrefs.SetInt("MissionNumber", 3);
		Play.Load("menu", true);
		UI_Menu menu = Play.One<UI_Menu>();
		// Reset_Game is called directly after button 5. MissionNumber must be deleted outright,
		// while money only has to read back as 0.
		menu.Button_Click(5);
		menu.Reset_Game();
		Assert.False(PlayerPrefs.HasKey("MissionNumber"));
		Assert.Equal(0, PlayerPrefs.GetInt("pl_m"));
		Assert.True(menu.Panel_MainMenu.activeSelf);
		Assert.False(menu.Panel_Reset.activeSelf);
	}

	[Fact]
	public void FirstRunShowsLanguageScreenThenStartLoadsTheIntro()
	{
		// Without kept prefs there is no First_run key, so the language screen shows and Start
		// reads New game.
		UI_Menu menu = Menu();
		Assert.True(menu.Choose_Lang.activeSelf);
		Assert.True(menu.Button_Start.activeSelf);
		Assert.Equal("New game", menu.Text_Start.text);
		// Button 7 marks the first run and shows the loading panel. The scene is still the menu at
		// 0.9 s and is the intro by 1.1 s.
		Play.Call("Menu", "Button_Click", 7);
		Assert.Equal(1, PlayerPrefs.GetInt("First_run"));
		Assert.True(menu.Loading_Panel.activeSelf);
		Play.Wait(0.9f);
		Assert.Equal("menu", Application.loadedLevelName);
		Play.Wait(0.2f);
		Assert.Equal("start_scene", Application.loadedLevelName);
	}

	// Start goes on to the city once a mission is saved, else to the intro; either way past the language screen.
	[Theory]
	[InlineData(true, "testlevel")]
	[InlineData(false, "start_scene")]
	public void StartContinuesInTheCityOnlyWithASavedMission(bool saved, string scene)
	{
		// First_run is preset so the language screen is skipped and Start reads Continue.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("First_run", 1);
		if (saved)
			PlayerPrefs.SetInt("MissionNumber", 2);
		UI_Menu menu = Menu(true);
		Assert.False(menu.Choose_Lang.activeSelf);
		Assert.Equal("Continue", menu.Text_Start.text);
		Play.Call("Menu", "Button_Click", 0);
		// 1.1 s covers the same loading delay as the first-run start.
		Play.Wait(1.1f);
		Assert.Equal(scene, Application.loadedLevelName);
	}

	[Fact]
	public void OptionsSaveSoundAndSlidersAndRateOpensTheStore()
	{
		UI_Menu menu = Menu();
		Play.Call("Menu", "Button_Click", 1);
		Assert.True(menu.Panel_Options.activeSelf);
		Assert.True(menu.Button_Back.activeSelf);
		Assert.False(menu.Button_Start.activeSelf);
		// These are the defaults on fresh prefs: traffic density 35, render distance 25, sound on.
		Assert.Equal(35f, menu.slider_traffic_density.value);
		Assert.Equal(25f, menu.slider_render_distance.value);
		Assert.True(menu.Toggle_Sound.isOn);

		// The player changes them; their inspector calls save.
		menu.Toggle_Sound.isOn = false;
		// The saved Sound flag is inverted: turning sound off stores 1 and pauses the
		// AudioListener, and turning it back on stores 0.
		menu.slider_traffic_density.value = 80;
		menu.slider_render_distance.value = 60;
		// One frame lets the traffic label redraw with the new slider value.
		Play.Frames(1);
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		Assert.True(AudioListener.pause);
		Assert.Equal("Traffic density:80%", menu.Text_traffic_density.text);

		// On a reload that keeps prefs, the toggle and sliders come back from the saved values,
		// and the listener stays paused.
		menu = Menu(true);
		Assert.False(menu.Toggle_Sound.isOn);
		Assert.True(AudioListener.pause);
		Assert.Equal(80f, menu.slider_traffic_density.value);
		Assert.Equal(60f, menu.slider_render_distance.value);
		menu.Toggle_Sound.isOn = true;
		// No frame is waited here: the toggle's value-change handler runs as soon as isOn is set.
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
		Assert.False(AudioListener.pause);

		// Button 4 logs a store search URL, closes the options and goes back to the main menu.
		Play.Call("Menu", "Button_Click", 4);
		Assert.True(Play.Logged("OpenURL: market://search?q=pub:EltaZa"));
		Assert.True(menu.Panel_MainMenu.activeSelf);
		Assert.False(menu.Panel_Options.activeSelf);
	}

	[Fact]
	public void ChangingLanguageTranslatesTheMenuAndIsRestoredNextLaunch()
	{
		UI_Menu menu = Menu();
		// This label changes within the change_lang call itself, while the UI_Menu texts below are
		// only right after a frame.
		Text label = Play.Get<Text>("Label_menu_start");
		Assert.Equal("Start", label.text);
		Play.Call("MainCamera", "change_lang");
		Assert.Equal("Старт", label.text);
		Play.Frames(1);
		Assert.Equal("Настройки", menu.Text_Options.text);
		Assert.Equal("Новая игра", menu.Text_Start.text);
		// One step from English stores language index 1.
		Assert.Equal(1, PlayerPrefs.GetInt("language"));

		// A new launch starts from English, as the manager would.
		LanguageManager.Instance.ChangeLanguage("en");
		// The manager is switched back to English before loading, so a Russian label afterwards
		// proves the saved index is applied at startup.
		menu = Menu(true);
		Assert.Equal("Старт", Play.Get<Text>("Label_menu_start").text);
		Assert.Equal("Русский", menu.Text_lang_name.text);
	}

	// change_lang wraps from the last language to the first; a language without a file keeps the current texts.
	[Theory]
	[InlineData(11, 0, "Start")]
	[InlineData(1, 2, "Старт")]
	public void ChangeLanguageWrapsAndKeepsTextsWithoutAFile(int from, int to, string start)
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("language", from);
		// The load applies the saved index first. From 11 the next step wraps to 0 and English.
		// From 1 the texts are already Russian, and index 2, having no file, leaves them in place.
		Menu(true);
		Play.Call("MainCamera", "change_lang");
		Assert.Equal(to, PlayerPrefs.GetInt("language"));
		Assert.Equal(start, Localization.menu_start);
		Assert.Equal(start, Play.Get<Text>("Label_menu_start").text);
	}

	[Fact]
	public void MenuShowsSavedMoneyAmmoAndOwnedWeapons()
	{
		// Only the Uzi is owned, with 40 rounds in reserve and 30 in the clip. The readout is
		// reserve|clip.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("pl_m", 1234);
		PlayerPrefs.SetInt("buy_gun_2", 1);
		PlayerPrefs.SetInt("ammunition_GUN_2", 40);
		PlayerPrefs.SetInt("CLIP_GUN_2", 30);
		UI_Menu menu = Menu(true);
		Assert.Equal("1234$", menu.Text_money.text);
		Assert.Equal("40|30", menu.Text_ammo_UZI.text);
		Assert.Equal("0|0", menu.Text_ammo_RPG.text);
		// An owned weapon's image is white and an unowned one black.
		Assert.Equal(Color.white, menu.im_UZI.color);
		Assert.Equal(Color.black, menu.im_Glock.color);
	}

	// Money going up counts up (5% of the gap in a 60 fps frame, snapping within 5); money going down shows at once.
	[Fact]
	public void MoneyCounterEasesUpAndDropsAtOnce()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("pl_m", 100);
		UI_Menu menu = Menu(true);
		Assert.Equal("100$", menu.Text_money.text);
		PlayerPrefs.SetInt("pl_m", 1100);
		Play.Frames(1);
		// The gap is 1100 - 100 = 1000, and 5% of it is 50, so the first frame shows 150.
		Assert.Equal("150$", menu.Text_money.text);
		Play.Frames(60);
		int shown = int.Parse(menu.Text_money.text.TrimEnd('$'));
		Assert.InRange(shown, 900, 1095);
		Play.Wait(1f);
		// Within another second the gap drops under 5 and the counter snaps to exactly 1100.
		Assert.Equal("1100$", menu.Text_money.text);
		PlayerPrefs.SetInt("pl_m", 300);
		// A lower sum is shown on the very next frame, with no easing.
		Play.Frames(1);
		Assert.Equal("300$", menu.Text_money.text);
	}

	// A weapon button opens the bank on the next frame: the starter kit while a gun is missing (slots 0-6
	// are checked), else ammo for an owned gun or the weapon itself.
	[Theory]
	[InlineData(-1, 2, "StarterKit_Panel")]
	[InlineData(7, 3, "Ammo_Panel")]
	[InlineData(6, 7, "Weapon_Panel")]
	public void ShopButtonOpensThePanelForWhatIsOwned(int ownedUpTo, int button, string panel)
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("First_run", 1);
		// ownedUpTo -1 owns nothing, which gives the starter kit. 7 owns slots 0-7, so button 3
		// gives ammo. 6 leaves slot 7 unowned, so button 7 offers that weapon.
		for (int i = 0; i <= ownedUpTo; i++)
			PlayerPrefs.SetInt("buy_gun_" + i, 1);
		UI_Menu menu = Menu(true);
		menu_weapon_buy shop = Play.One<menu_weapon_buy>();
		Play.Call("Menu", "id_weapon_button", button);
		// The bank opens a frame later: right after the call the main menu is still showing.
		Assert.True(menu.Panel_MainMenu.activeSelf);
		Play.Frames(1);
		Assert.True(menu.Panel_Bank.activeSelf);
		foreach (GameObject p in new[] { shop.StarterKit_Panel, shop.Money_Panel, shop.Weapon_Panel, shop.Ammo_Panel })
			Assert.Equal(p.name == panel, p.activeSelf);
		Assert.False(menu.Panel_MainMenu.activeSelf);
		Assert.False(menu.Panel_Gun.activeSelf);
		Assert.False(menu.Panel_Buttons.activeSelf);

		// Every gun owned in the same visit (slot 0 as the city saves it, tester weapons): ammo now.
		PlayerPrefs.SetInt("buy_gun_0", 1);
		// game_weapon_add sets guns 1-7, and with slot 0 set just above every checked slot is
		// owned, so the same button now gives ammo.
		Play.Call("Menu", "game_weapon_add");
		Play.Call("Menu", "id_weapon_button", button);
		Play.Frames(1);
		Assert.True(shop.Ammo_Panel.activeSelf);
		Assert.False(shop.StarterKit_Panel.activeSelf);
	}

	[Fact]
	public void UnpaidPurchaseGrantsNothingAndPaidStarterPackGrantsItsGoods()
	{
		UI_Menu menu = Menu();
		// The bank opens on its money offers.
		Play.Call("Menu", "Button_Click", 3);
		menu_weapon_buy shop = Play.One<menu_weapon_buy>();
		Assert.True(shop.Money_Panel.activeInHierarchy);
		Assert.False(shop.StarterKit_Panel.activeSelf);
		// Without the paid mark, products 9 and 0 grant nothing.
		Play.Call("Menu", "buy_button", 9);
		Play.Call("Menu", "buy_button", 0);
		Play.Frames(1);
		Saved(0, "pl_m", "buy_gun_2", "ammunition_GUN_2");

		// SetNextPurchasePaid marks only the next purchase as paid. Product 9 then grants guns 2,
		// 3 and 5 with 100 rounds each, and no money.
		OpenIAB.SetNextPurchasePaid(true);
		Play.Call("Menu", "buy_button", 9);
		Play.Frames(1);
		Saved(1, "buy_gun_2", "buy_gun_3", "buy_gun_5");
		Saved(0, "buy_gun_1", "buy_gun_4", "buy_gun_6", "buy_gun_7", "pl_m");
		Saved(100, "ammunition_GUN_2", "ammunition_GUN_3", "ammunition_GUN_5");
		Assert.Equal("100|0", menu.Text_ammo_Pump.text);
		Assert.Equal(Color.white, menu.im_AK_47.color);

		// The paid mark was for one purchase only.
		Play.Call("Menu", "buy_button", 9);
		// Bought again without the mark, the reserve stays at 100.
		Saved(100, "ammunition_GUN_2");
	}

	// What each kind of paid product grants: money on top of what is saved, every gun, ammo for all seven guns.
	[Theory]
	[InlineData(1, 14600, 0, 0)]
	[InlineData(5, 100, 1, 0)]
	[InlineData(7, 100, 0, 250)]
	public void PaidProductsGrantTheirGoods(int button, int money, int guns, int ammo)
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("pl_m", 100);
		Menu(true);
		OpenIAB.SetNextPurchasePaid(true);
		Play.Call("Menu", "buy_button", button);
		// Product 1 adds 14500 to the 100 already saved, giving 14600. Product 5 sets every gun,
		// and product 7 gives each gun 250 rounds.
		Saved(money, "pl_m");
		for (int i = 1; i <= 7; i++)
		{
			Saved(guns, "buy_gun_" + i);
			Saved(ammo, "ammunition_GUN_" + i);
		}
	}

	[Fact]
	public void FreeMoneyOfferPaysOnceAndHidesForGood()
	{
		Menu();
		Assert.Equal("Free money $500", Play.Get<Text>("text_info_0").text);
		Assert.True(Play.Find("game_button_0").activeSelf);
		// Taking the offer pays 500, logs a store URL and hides the button. A reload that keeps
		// prefs keeps it hidden and shows the next offer.
		Play.Call("Menu", "button_game", 0);
		Assert.Equal(500, PlayerPrefs.GetInt("pl_m"));
		Assert.True(Play.Logged("OpenURL: market://details?id=game.one"));
		Assert.False(Play.Find("game_button_0").activeSelf);

		Menu(true);
		Assert.False(Play.Find("game_button_0").activeSelf);
		Assert.True(Play.Find("game_button_1").activeSelf);
	}

	[Fact]
	public void TesterWeaponsGiveEveryGunAnd500Rounds()
	{
		PlayerPrefs.DeleteAll();
		// Slot 3 already holds 20 rounds, so the Pump readout of 520 shows the 500 added on top.
		PlayerPrefs.SetInt("ammunition_GUN_3", 20);
		UI_Menu menu = Menu(true);
		Play.Call("Menu", "game_weapon_add");
		Play.Frames(1);
		for (int i = 1; i <= 7; i++)
			Saved(1, "buy_gun_" + i);
		Saved(500, "ammunition_GUN_1", "ammunition_GUN_7");
		Assert.Equal("520|0", menu.Text_ammo_Pump.text);
		Assert.Equal(Color.white, menu.im_RPG.color);
	}

	// Four or five stars send the player to the store; fewer only thank. Rating once hides the button for good.
	[Theory]
	[InlineData(5, true)]
	[InlineData(3, false)]
	public void RatingDialogSavesTheRatingAndReopensTheMenu(int stars, bool store)
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("First_run", 1);
		UI_Menu menu = Menu(true);
		UI_Rating rating = Play.One<UI_Rating>();
		// Opening the rating hides the main menu and gun panels. Choosing stars swaps Skip for OK,
		// and within 2 s the stars have filled up to the one chosen.
		Play.Call("Menu", "ButtonStart");
		Assert.True(rating.PanelRating.activeSelf);
		Assert.False(menu.Panel_MainMenu.activeSelf);
		Assert.False(menu.Panel_Gun.activeSelf);

		Play.Call("Menu", "Button_Stars", stars);
		Assert.True(rating.ButtonOK.activeSelf);
		Assert.False(rating.buttonSkip.activeSelf);
		Play.Wait(2f);
		Assert.True(rating.Stars[stars - 1].fillAmount > 0.95f);
		if (stars < 5)
			Assert.Equal(0f, rating.Stars[stars].fillAmount);
		Play.Call("Menu", "ButtonApply");
		Assert.True(rating.Finish.activeSelf);
		Assert.False(rating.Rating.activeSelf);
		// Applying with five stars logs a store URL, and with three it does not. Finishing brings
		// the menu panels back.
		Assert.Equal(store, Play.Logged("OpenURL: market://details?id="));
		Play.Call("Menu", "ButtonFinish");
		Assert.False(rating.PanelRating.activeSelf);
		Assert.False(rating.Finish.activeInHierarchy);
		Assert.True(menu.Panel_MainMenu.activeSelf);
		Assert.True(menu.Panel_Gun.activeSelf);
		Assert.True(menu.Panel_Buttons.activeSelf);

		// After rating once, the rating button stays hidden on the next load.
		Menu(true);
		Assert.False(Play.One<UI_Rating>().ButtonRating.activeSelf);
	}

	[Fact]
	public void SkippingTheRatingKeepsItsButtonInTheMenu()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("First_run", 1);
		UI_Menu menu = Menu(true);
		UI_Rating rating = Play.One<UI_Rating>();
		Play.Call("Menu", "ButtonStart");
		// Skipping closes the dialog without saving isRating, so the rating button stays in the
		// menu.
		Play.Call("Menu", "ButtonSkip");
		Assert.False(rating.PanelRating.activeSelf);
		Assert.True(rating.ButtonRating.activeSelf);
		Assert.True(menu.Panel_MainMenu.activeSelf);
		Assert.False(PlayerPrefs.HasKey("isRating"));
	}
}
