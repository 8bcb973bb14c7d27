// The menu scene: panels, texts, sliders and toggle for UI_Menu, the shop, billing, free-money offers and rating.
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization.Editor;

public static partial class Scenes
{
	static void Menu()
	{
		GameObject cam = Go("MainCamera", null, V(0, 1, -10), typeof(Camera), typeof(AudioListener), typeof(AudioSource), typeof(Localization));
		cam.tag = "MainCamera";
		Fill(cam.GetComponent<Localization>(), cam.transform);
		Transform canvas = Go("Canvas", null).transform;

		// One object carries the menu scripts, as the buttons' inspector calls target it: call Menu Button_Click 1.
		GameObject menu = Go("Menu", canvas);
		UI_Menu ui = Add<UI_Menu>(menu);
		Fill(ui, canvas);
		foreach (GameObject g in new[] { ui.Panel_Options, ui.Panel_Bank, ui.Panel_Reset, ui.Loading_Panel, ui.Button_Back })
			g.SetActive(false);
		// The options' inspector calls: either slider saves both values, the toggle saves the sound.
		Engine.Wire(ui.slider_traffic_density.onValueChanged, v => ui.OnSliderDensity());
		Engine.Wire(ui.slider_render_distance.onValueChanged, v => ui.OnSliderDensity());
		Engine.Wire(ui.Toggle_Sound.onValueChanged, on => ui.Switch_Options(1));

		menu_weapon_buy shop = Add<menu_weapon_buy>(menu, s =>
		{
			s.Panel_gun = ui.Panel_Gun;
			s.Panel_Main_Menu = ui.Panel_MainMenu;
			s.Panel_Buttons = ui.Panel_Buttons;
			s.Panel_bank = ui.Panel_Bank;
		});
		Fill(shop, ui.Panel_Bank.transform);
		// The bank opens on the money offers (no code turns them on); the others wait for a weapon button.
		foreach (GameObject g in new[] { shop.StarterKit_Panel, shop.Weapon_Panel, shop.Ammo_Panel })
			g.SetActive(false);

		menu.AddComponent<Billing>();

		Add<ads_game>(menu, a =>
		{
			a.game_button = Objects(canvas, "game_button", 2);
			a.money_add = new[] { 500, 1000 };
			a.game_URL = new[] { "market://details?id=game.one", "market://details?id=game.two" };
			a.text_info = Many<Text>(canvas, "text_info", 2);
		});

		// The rating's parts sit in its panel, so closing the panel hides them; the menu's button opens it.
		UI_Rating rating = Add<UI_Rating>(menu, r =>
		{
			r.ButtonRating = Go("ButtonRating", canvas);
			r.PanelRating = Go("PanelRating", canvas);
			r.Stars = Many<Image>(r.PanelRating.transform, "Star", 5);
			r.PanelsToClose = new[] { ui.Panel_MainMenu, ui.Panel_Gun, ui.Panel_Buttons };
		});
		Fill(rating, rating.PanelRating.transform);
		foreach (GameObject g in new[] { rating.PanelRating, rating.Finish, rating.ButtonOK })
			g.SetActive(false);

		// Labels translated by LocalizedText when the language changes.
		foreach (string key in new[] { "menu_start", "menu_options", "menu_back" })
			Add<LocalizedText>(Go("Label_" + key, canvas, typeof(Text)), l => l.localizedKey = key);
	}
}
