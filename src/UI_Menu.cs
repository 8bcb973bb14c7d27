/*
 * Runs the main menu from values kept in PlayerPrefs. Start reads the saved money and slider
 * settings, writing defaults where the key is missing. It then either opens the language chooser
 * on first run or hides it. Update re-reads money, ammo, gun ownership and the sound flag every
 * frame and rewrites every label, so changes made elsewhere show up without extra calls.
 * Button_Click is the single entry for panel changes: it hides all six panels, shows the ones for
 * the given id and plays a click sound. Scene loads go through LoadLevelWithFade, which shows the
 * loading panel for one second first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

//меню
public class UI_Menu : MonoBehaviour
{
	//для первого запуска
	//если первый запуск - выбор языка
	public GameObject Choose_Lang;

	//активное меню(?)
	public MenuState menuState;
	//всевозможные панели меню для быстрого переключения
	private bool[] activePanel;

	//анимация счётчика денег
	private float temp_pl_m;

	//сохранения переключателей
	private int slider_distance_renderer_value;
	private int slider_traffic_density_value;

	//игроковы монетки
	private int pl_m;

	//set-up localisation
	private int language;
	public string[] lang_ids;

	//ссылки на элементы управления	
	public Text Text_menu_start;
	public Text Text_Checkmark;
	public Text Text_Start;
	public Text Text_Options;
	public Text Text_options_sound;
	public Text Text_options_language;
	public Text Text_options_reset_game;
	public Text Text_back;
	public Text Text_menu_options_info;
	public Text Text_yes;
	public Text Text_no;
	public Text Text_money;	
	public Text Text_ammo_Glock;
	public Text Text_ammo_UZI;
	public Text Text_ammo_Pump;
	public Text Text_ammo_Dao;
	public Text Text_ammo_AK_47;
	public Text Text_ammo_M4;
	public Text Text_ammo_RPG;
	public Text Text_free_money;
	public Text Text_free_rate;
	public Text Text_traffic_density;
	public Text Text_distance_renderer;
	public Text Text_lang_choose;
	public Text Text_lang;
	public Text Text_lang_name;
	public Text Text_lang_back;

	//переключатели настроек
	public Slider slider_render_distance;
	public Slider slider_traffic_density;

	//иконки оружия в меню
	public Image im_Glock;
	public Image im_UZI;
	public Image im_Pump;
	public Image im_Dao;
	public Image im_AK_47;
	public Image im_M4;
	public Image im_RPG;

	//панели меню
	public GameObject Panel_MainMenu;
	public GameObject Panel_Options;
	public GameObject Panel_Bank;
	public GameObject Panel_Reset;
	public GameObject Panel_Gun;
	public GameObject Panel_Buttons;

	//иконки меню
	public GameObject Icon_Bank;
	public GameObject Icon_MoreGames;

	//Панель загрузки
	public GameObject Loading_Panel;

	public GameObject Button_Start;
	public GameObject Button_Back;

	//переключатель звука
	public Toggle Toggle_Sound;


	//Отдельный сорс для звуков кнопок
	[Header("-----------Sounds-----------")]
	public AudioSource ASourse;
	//аудиоисточники для фоновой музыки меню
	[Header("-----------Music------------")]
	public AudioSource MSourse;
	//звуки для кнопок
	public AudioClip UI_On;
	public AudioClip UI_Off;

	//состояния меню
	public enum MenuState
	{
		MainMenu = 0,
		CreateGame = 1
	}

	//set sound for menu, go back
	void Start () 
	{
		// Id 0 copies the saved "Sound" flag into the toggle and AudioListener.pause before
		// anything else reads it; a stored 1 means muted.
		Switch_Options (0);
		
		pl_m = PlayerPrefs.GetInt ("pl_m");
		temp_pl_m = pl_m;
			
		slider_traffic_density_value = PlayerPrefs.GetInt ("slider_traffic_density_value");
		// PlayerPrefs.GetInt returns 0 for a missing key, so 0 is taken as "never saved"; the
		// slider minimum of 20 means a real saved value is never 0. The default 35 is written and
		// then read back.
		if(slider_traffic_density_value == 0) {
			PlayerPrefs.SetInt ("slider_traffic_density_value", 35);
			slider_traffic_density_value = PlayerPrefs.GetInt ("slider_traffic_density_value");
		}
		
		slider_distance_renderer_value = PlayerPrefs.GetInt ("slider_distance_renderer_value");
		// Same missing-key rule as above, with a default of 25 that matches the render-distance
		// slider minimum.
		if(slider_distance_renderer_value == 0) {
			PlayerPrefs.SetInt ("slider_distance_renderer_value", 25);
			slider_distance_renderer_value = PlayerPrefs.GetInt ("slider_distance_renderer_value");
		}
		// Both are read before a slider is set: a slider's change saves both (OnSliderDensity).
		slider_traffic_density.minValue = 20;
		slider_traffic_density.maxValue = 100;
		slider_traffic_density.value = slider_traffic_density_value;
		slider_render_distance.minValue = 25;
		slider_render_distance.maxValue = 100;
		slider_render_distance.value = slider_distance_renderer_value;


		// "First_run" is 0 until case 7 of Button_Click stores 1, so a fresh install or a
		// Reset_Game opens the language chooser via case 6.
		if (PlayerPrefs.GetInt ("First_run") == 0) {
			Button_Click(6); //first run - lang
		} else {
			Choose_Lang.SetActive(false);
		}
	}
	void Update () 
	{

		//money update
		pl_m = PlayerPrefs.GetInt ("pl_m");

		// Eases the displayed money toward the saved amount. For example, at 60 fps the factor is
		// about 0.05, so going from 0 to 100 the shown value becomes 5 after one frame, and it
		// snaps to 100 once the gap is under 5. A decrease makes the difference negative, which is
		// under 5, so it snaps at once.
		if (temp_pl_m != pl_m)
		{
			temp_pl_m = Mathf.Lerp(temp_pl_m, pl_m, Time.deltaTime * 3);			
			
			if ((pl_m - temp_pl_m) < 5) 
			{	temp_pl_m = pl_m; }
		}

		// Slider values are shown raw with a percent sign, e.g. 35 shows as "35%".
		Text_traffic_density.text = Localization.text_traffic_density + ":" + slider_traffic_density.value.ToString() + "%";
		Text_distance_renderer.text = Localization.text_renderer_distance + ":" + slider_render_distance.value.ToString() + "%";		
		Text_money.text = Mathf.Round(temp_pl_m) + "$";	
	
		//markups number of ammuntiun in images
		Text_ammo_Glock.text = PlayerPrefs.GetInt ("ammunition_GUN_1") + "|" + PlayerPrefs.GetInt ("CLIP_GUN_1");
		Text_ammo_UZI.text = PlayerPrefs.GetInt ("ammunition_GUN_2") + "|" + PlayerPrefs.GetInt ("CLIP_GUN_2");
		Text_ammo_Pump.text = PlayerPrefs.GetInt ("ammunition_GUN_3") + "|" + PlayerPrefs.GetInt ("CLIP_GUN_3");
		Text_ammo_Dao.text = PlayerPrefs.GetInt ("ammunition_GUN_4") + "|" + PlayerPrefs.GetInt ("CLIP_GUN_4");
		Text_ammo_AK_47.text = PlayerPrefs.GetInt ("ammunition_GUN_5") + "|" + PlayerPrefs.GetInt ("CLIP_GUN_5");
		Text_ammo_M4.text = PlayerPrefs.GetInt ("ammunition_GUN_6") + "|" + PlayerPrefs.GetInt ("CLIP_GUN_6");
		Text_ammo_RPG.text = PlayerPrefs.GetInt ("ammunition_GUN_7") + "|" + PlayerPrefs.GetInt ("CLIP_GUN_7");

		//if you don't have weapons, say
		im_Glock.color = PlayerPrefs.GetInt ("buy_gun_1") == 0 ? Color.black : Color.white;
		im_UZI.color = PlayerPrefs.GetInt ("buy_gun_2") == 0 ? Color.black : Color.white;
		im_Pump.color = PlayerPrefs.GetInt ("buy_gun_3") == 0 ? Color.black : Color.white;
		im_Dao.color = PlayerPrefs.GetInt ("buy_gun_4") == 0 ? Color.black : Color.white;
		im_AK_47.color = PlayerPrefs.GetInt ("buy_gun_5") == 0 ? Color.black : Color.white;
		im_M4.color = PlayerPrefs.GetInt ("buy_gun_6") == 0 ? Color.black : Color.white;
		im_RPG.color = PlayerPrefs.GetInt ("buy_gun_7") == 0 ? Color.black : Color.white;

		// Texts are reassigned every frame, so switching the language updates all labels on the
		// next frame without any extra call.
		Replase_Text();	

		//return from bank in main menu
		if (Input.GetKeyDown (KeyCode.Escape) && Panel_Bank.activeSelf) {
			Button_Click(2);
		}
	//sound switch in menu
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			AudioListener.pause = true; } else { AudioListener.pause = false;}
	}
	
		//смена панели меню по кнопкам
		public void Button_Click(int id){
			// UI_On is the default click sound; only case 2 swaps it for UI_Off before the final
			// Play.
			ASourse.clip = UI_On;

			// All panels are hidden first, so each case enables only what it needs; cases 0 and 7
			// leave every panel hidden while the scene loads.
			Panel_MainMenu.SetActive(false);
			Panel_Options.SetActive(false);
			Panel_Bank.SetActive(false);
			Panel_Reset.SetActive(false);
			Panel_Gun.SetActive(false);
			Panel_Buttons.SetActive(false);
			
			switch(id)
			{

			case 0://start					
				Icon_Bank.SetActive(false);Icon_MoreGames.SetActive(false);
				// A saved "MissionNumber" sends the player straight to the level; without it the
				// start scene is loaded.
				if(PlayerPrefs.HasKey("MissionNumber"))
				{	LoadLevelWithFade("testLevel");}
				else
				{	LoadLevelWithFade("start_scene");}
				break;
				
			case 1://options
				Panel_Options.SetActive(true);
				Button_Back.SetActive(true);
				Button_Start.SetActive(false);
				break;
				
			case 2://back
				Button_Back.SetActive(false);
				ASourse.clip = UI_Off;
				Panel_MainMenu.SetActive(true);
				Panel_Gun.SetActive(true);
				Choose_Lang.SetActive(false);
				Panel_Buttons.SetActive(true);
				break;
				
			case 3://bank
				Panel_Bank.SetActive(true);
				break;
				
			case 4://rate				
				Panel_MainMenu.SetActive(true);
				// The nested call shows the main menu and sets the clip to UI_Off, so this case
				// ends up playing the Back sound (twice) before opening the URL.
				Button_Click(2);
				//Damn, it works for windows 8 and android as well
				Application.OpenURL("market://search?q=pub:EltaZa");
				break;
				
			case 5://reset
				Panel_Reset.SetActive(true);					
				break;

			// Language chooser mode: Start is shown and Back is hidden, so the first run can only
			// go forward through case 7.
			case 6:
				Choose_Lang.SetActive(true);
				Button_Start.SetActive(true);
				Button_Back.SetActive(false);
				break;
			case 7://Start game
				Icon_Bank.SetActive(false);Icon_MoreGames.SetActive(false);
				PlayerPrefs.SetInt ("First_run", 1);
				LoadLevelWithFade("start_scene");
				break;
			}
			ASourse.Play();
		}
	
	IEnumerator LoadSceneFading(string sceneName) 
	{
		Loading_Panel.SetActive (true);
		// Time is reset to normal speed because WaitForSeconds uses scaled time and would never
		// finish if the game had been left at timeScale 0.
		Time.timeScale = 1;
		yield return new WaitForSeconds(1);
		Application.LoadLevel(sceneName);
	}
	
	public void LoadLevelWithFade(string SceneName)
	{
		StartCoroutine(LoadSceneFading(SceneName));
	}

	//для переключателей в настройках для быстрого обновления
	public void OnSliderDensity()
	{
		// Either slider change saves both values, which is why Start reads both keys before
		// assigning any slider value.
		PlayerPrefs.SetInt("slider_traffic_density_value", (int)slider_traffic_density.value);
		PlayerPrefs.SetInt("slider_distance_renderer_value", (int)slider_render_distance.value);
	}
	//строки написанны в переменных, этот скрипт якобы следит за сменой языка и заменяет текст автоматически
	public void Replase_Text()
	{
		// The same "First_run" flag picks between the "start game" and "continue game" labels.
		if (PlayerPrefs.GetInt ("First_run") == 0) {
			Text_Start.text = Localization.menu_start_game; } else {
			Text_Start.text = Localization.menu_continue_game;
		}
		Text_menu_start.text = Localization.menu_start;
		Text_Options.text = Localization.menu_options;
		Text_options_sound.text = Localization.menu_options_sound;
		Text_options_language.text = Localization.menu_options_language;
		Text_Checkmark.text = Localization.menu_language_name;
		Text_options_reset_game.text = Localization.menu_options_reset_game;
		Text_back.text = Localization.back;		
		Text_menu_options_info.text = Localization.menu_options_info;
		Text_yes.text = Localization.yes;
		Text_no.text = Localization.no;	
		Text_free_money.text =  Localization.text_free_money_info;
		Text_free_rate.text =  Localization.rate_game;
		Text_lang_choose.text = Localization.menu_language_choose;
		Text_lang.text = Localization.menu_options_language;
		Text_lang_name.text = Localization.menu_language_name;
		Text_lang_back.text = Localization.back;
	}
		//сброс игры
		public void Reset_Game(){
			// Wipes every saved key, including money, guns and the sound flag. Defaults are only
			// re-seeded the next time Start runs; until then Update shows zeros.
			PlayerPrefs.DeleteAll();
			Button_Click(2);
		}
	    //switch settings options
		public void Switch_Options(int id){

			// Id 0 reads the saved setting into the toggle; id 1 writes the toggle back. A toggle
			// that is on means sound on, stored as "Sound" 0.
			switch(id){

			case 0:
				if(PlayerPrefs.GetInt("Sound")==1){
					Toggle_Sound.isOn = false;AudioListener.pause=true;
				}else{
					Toggle_Sound.isOn = true;AudioListener.pause=false; 
				}
				break;
			case 1:
				if(Toggle_Sound.isOn != true){
					PlayerPrefs.SetInt("Sound",1);AudioListener.pause=true;
				}else{
					PlayerPrefs.SetInt("Sound",0);AudioListener.pause=false;
				}
				break;
			}
		}
		
		//free weapons for Replics
		public void game_weapon_add()
		{
		// Marks all seven guns as owned, which turns their menu icons white on the next Update.
		PlayerPrefs.SetInt("buy_gun_1",1);
		PlayerPrefs.SetInt("buy_gun_2",1);
		PlayerPrefs.SetInt("buy_gun_3",1);
		PlayerPrefs.SetInt("buy_gun_4",1);
		PlayerPrefs.SetInt("buy_gun_5",1);
		PlayerPrefs.SetInt("buy_gun_6",1);
			PlayerPrefs.SetInt("buy_gun_7",1);
			//add ammo
			int Ammo = 0;
			// Keys 1 to 7 each gain 500 rounds; e.g. a stored 120 becomes 620, and a missing key
			// becomes 500.
			for (int i = 1; i <8; i++) {
				Ammo = PlayerPrefs.GetInt ("ammunition_GUN_" + i);
				Ammo += 500;
				PlayerPrefs.SetInt ("ammunition_GUN_" + i, Ammo);
			}
	}
}
