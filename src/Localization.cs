/*
 * Loads localized UI and mission text from SmartLocalization's LanguageManager into static fields,
 * and runs the comic, message and mission-finish panels. Awake reads the saved language index,
 * switches the manager and fills the statics through select_lang, and change_lang cycles the index
 * and fills them again. Comics shows a paused, click-through message sequence that ButtonMessage
 * advances. ComicsTime and MessageTime instead schedule timed overlays as coroutines, each item
 * delayed by AllTime times its index. FinishLoad saves mission progress and money to PlayerPrefs,
 * then either runs another mission or loads the "testlevel" scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SmartLocalization;

public class Localization : MonoBehaviour {
	/// <summary>
	/// The saved "language" preference is an index into this array, so reordering entries changes
	/// which language a saved player gets.
	/// </summary>
	public string[] langs = new string[]{ "en", "ru", "ja", "ko", "pt", "zh-CN", "fr", "de", "es", "id", "it", "tr" };
	/// <summary>
	/// PlayerPrefs.GetInt returns 0 when the key was never set, so a first launch starts on the
	/// first entry, "en".
	/// </summary>
	private int language;
	public static string menu_start;
	public static string menu_start_game;
	public static string menu_continue_game;
	public static string menu_options;
	public static string menu_options_sound;
	public static string menu_options_language;
	public static string menu_options_reset_game;
	public static string menu_options_info;
	public static string menu_language_name;
	public static string menu_language_choose;
	public static string menu_next;
	public static string menu_combos;
	public static string back;
	public static string yes;
	public static string no;
	public static string text_free_money_info;
	public static string text_traffic_density;
	public static string text_renderer_distance;

	public static string rate_game;
	public static string rate_start;
	public static string rate_thanks;
	public static string rate_confirm;
	public static string rate_later;

	public static string store_text_Starter_Kit;
	public static string store_text_Money;
	public static string store_text_Weapon;
	public static string store_text_Ammo;

	public static string game_continue;
	public static string game_quit;
	public static string game_next;
	public static string game_combos;

	[HideInInspector]
	public UnityEngine.UI.Text ComicsText;
	[HideInInspector]
	public UnityEngine.UI.Text MissionText;
	[HideInInspector]
	public GameObject ComicsPanel;
	[HideInInspector]
	public GameObject ComicsAnchor;
	[HideInInspector]
	public GameObject GamePlayUI;
	[HideInInspector]
	public GameObject FinishPanel;
	[HideInInspector]
	public UnityEngine.UI.Button ButtonNext;
	[HideInInspector]
	public Missions _Missions;
	public Animator fading;

	private string[] tempMessages;
	/// <summary>
	/// Counts the messages still to show, including the one on screen; ButtonMessage derives the
	/// next index from it.
	/// </summary>
	private int messCount;

	/// <summary>
	/// select_lang fills indices 0 through 10 only, so entries 11 to 13 stay null.
	/// </summary>
	public static string[] mission_text = new string[14];
	public static string[] mission_if = new string[6];
	public static string[] mission_task = new string[37];

	/// <summary>
	/// select_lang allocates 100 entries per row and loads each from a key built from the row and
	/// column numbers.
	/// </summary>
	public static string[][] GameText = new string[100][];

	public static string Text_Timer;
	public static string Text_lvl_mission;
	public static string Text_Free_Place;
	
	private void Awake()
	{
		language = PlayerPrefs.GetInt("language");
		LanguageManager.Instance.ChangeLanguage(langs[language]);
		select_lang();
	}
	
	public void change_lang()
	{
		// Wraps to the first language after the last; with 12 codes, index 11 goes back to 0.
		if (language != langs.Length - 1)
		{
			language += 1;
		}
		else
		{
			language = 0;
		}
		LanguageManager.Instance.ChangeLanguage(langs[language]);
		// Saving the index lets Awake restore the same language on the next launch.
		PlayerPrefs.SetInt("language", language);
		select_lang();
	}

	public void Comics(GameObject comics, params string[] messages)
	{
		// A time scale of zero freezes scaled time, so the game stays paused until ButtonMessage
		// restores it after the last message.
		Time.timeScale = 0;
		// Resets the text to fully opaque at once, in case an earlier timed message left it faded
		// to zero.
		ComicsText.CrossFadeAlpha(1, 0, false);
		tempMessages = messages;
		messCount = messages.Length;
		ComicsPanel.SetActive(true);
		ButtonNext.gameObject.SetActive(true);

		MessageStart(0);
		// The radar and the fading animator are only touched in the "testlevel" scene.
		if (Application.loadedLevelName == "testlevel")
		{
			fading.Play("Locate_Disable");
			GetComponent<UI_element>().radar.enable = false;
		}
		// The instance is kept in comm so ButtonMessage can destroy it when the sequence ends.
		comm = Instantiate(comics, ComicsAnchor.transform.position, Quaternion.identity) as GameObject; 
		comm.transform.SetParent (ComicsAnchor.transform);
		comm.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		// With a zero anchored position and a zero sizeDelta, the comic's rect matches the area
		// spanned by its anchors inside ComicsAnchor.
		comm.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
		comm.GetComponent<RectTransform>().localScale = new Vector3(1f,1f,1f);
	}

	protected void MessageStart(int i)
	{
		ComicsText.text = tempMessages[i];
		MissionText.text = tempMessages[i];
	}
	
	public void ButtonMessage()
	{
		// Example with three messages: Comics shows index 0 with messCount 3; the first click
		// leaves 2 and shows 3-2=1, the second leaves 1 and shows index 2, and the third leaves 0
		// and closes.
		messCount--;
		if (messCount >= 1)
			MessageStart(tempMessages.Length - messCount);
		else
		{
			ComicsPanel.SetActive(false);

			if (comm)
				Destroy(comm);

			Time.timeScale = 1;
			if (Application.loadedLevelName == "testlevel")
			{
				GetComponent<UI_element>().radar.enable = true;
			}
		}
	}

	[HideInInspector]
	public GameObject comm;
	public void ComicsTime(float AllTime, params GameObject[] comics)
	{
		if (Application.loadedLevelName == "testlevel")
		{
			GetComponent<UI_element>().radar.enable = false;
		}

		// Each comic waits AllTime*i and then stays for AllTime; with AllTime 4 and three comics
		// they appear at 0, 4 and 8 seconds.
		for (int i=0; i<comics.Length; i++)
		{
			StartCoroutine(LoadComics(comics[i], AllTime, AllTime * i));
		}
		// Fires once the last comic has run, at AllTime times the count (12 seconds in the
		// example), to turn the radar back on.
		StartCoroutine(RadarStop(AllTime * comics.Length));
	}
	
	protected IEnumerator LoadComics(GameObject comics, float time, float delay)
	{
		yield return new WaitForSeconds(delay);
		StartCoroutine(StartComics(comics, time));
	}
	/// <summary>
	/// Hides the Next button for the comic's lifetime and destroys the instance after time seconds.
	/// </summary>
	protected IEnumerator StartComics(GameObject comics, float time)
	{
		ButtonNext.gameObject.SetActive(false);
		GameObject com = Instantiate(comics, ComicsAnchor.transform.position, Quaternion.identity) as GameObject;
		com.transform.parent = ComicsAnchor.transform;
		yield return new WaitForSeconds(time);
		Destroy(com);
	}
	
	protected IEnumerator RadarStop(float t)
	{
		yield return new WaitForSeconds(t);
		GetComponent<UI_element>().radar.enable = true;
		ButtonNext.gameObject.SetActive(false);
	}

	public void MessageTime(float AllTime, float fadeTime, params string[] messages)
	{
		// Messages are staggered the same way as comics; each one replaces the text of the one
		// before it.
		for (int i=0; i<messages.Length; i++)
		{
			StartCoroutine(LoadMessage(messages[i], AllTime, fadeTime, AllTime * i));
		}
		// The single float argument selects the public ComicsTime(float) coroutine, which closes
		// the panel after the last message.
		StartCoroutine(ComicsTime(AllTime * messages.Length));
	}
	protected IEnumerator LoadMessage(string message, float time, float fadeTime, float delay)
	{
		yield return new WaitForSeconds(delay);
		StartCoroutine(StartMessage(message, time, fadeTime));
	}
	protected IEnumerator StartMessage(string message, float time, float fadeTime)
	{
		ButtonNext.gameObject.SetActive(false);
		if (Application.loadedLevelName == "testlevel")
		{
			fading.gameObject.SetActive(false);
		}
		ComicsPanel.SetActive(true);
		ComicsText.text = message;
		MissionText.text = message;
		ComicsText.CrossFadeAlpha(1, 0, false);
		// The text stays opaque for time minus fadeTime and then fades over fadeTime; with time 5
		// and fadeTime 1 it holds for 4 seconds and fades for 1.
		yield return new WaitForSeconds(time - fadeTime);
		ComicsText.CrossFadeAlpha(0, fadeTime, false);
	}
	
	/// <summary>
	/// Restores the panel state after timed messages: hides the panel, resets alpha to opaque and
	/// shows the Next button again.
	/// </summary>
	public IEnumerator ComicsTime(float time)
	{
		yield return new WaitForSeconds(time);
		ComicsPanel.SetActive(false);
		ComicsText.CrossFadeAlpha(1, 0, false);
		ButtonNext.gameObject.SetActive(true);
		if (Application.loadedLevelName == "testlevel")
		{
			fading.gameObject.SetActive(true);
		}
	}
	
	public void MissionTask(float time, float fadeTime, string message)
	{
		StartCoroutine(LateTask(time, fadeTime, message));
	}
	protected IEnumerator LateTask(float time, float fadeTime, string message)
	{
		// Waits 0.1 seconds and then one fixed update before calling MessageTime with the single
		// message.
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(Task(time, fadeTime, message));
	}
	protected IEnumerator Task(float time, float fadeTime, string message)
	{
		yield return new WaitForFixedUpdate();
		MessageTime(time, fadeTime, message);
	}

	public void ComicsFinish(int MissionNumber, float time, int money, GameObject destroyTarget)
	{
		Finish(MissionNumber, time, money, destroyTarget);
	}
	
	public void Finish(int MissionNumber, float time, int money, GameObject destroyTarget)
	{
		StartCoroutine(FinishLoad(MissionNumber, time, money, destroyTarget));
	}
	protected IEnumerator FinishLoad(int MissionNumber, float t, int money, GameObject destroyTarget)
	{
		// Advances the stored mission number only below 5; for example, 3 becomes 4, while 5 stays
		// 5.
		PlayerPrefs.SetInt("MissionNumber", (MissionNumber < 5) ? MissionNumber+1 : MissionNumber);
		FinishPanel.SetActive(true);
		FinishPanel.GetComponentInChildren<UnityEngine.UI.Text>().CrossFadeAlpha(1, 0, false);
		// Adds the reward to the saved total and copies the new total into UI_element.pl_m so the
		// two match.
		PlayerPrefs.SetInt("pl_m", PlayerPrefs.GetInt("pl_m") + money);
		GetComponent<UI_element>().pl_m = PlayerPrefs.GetInt("pl_m");
		
		yield return new WaitForSeconds(t);
		if (Application.loadedLevelName != "start_scene")
		{
			_Missions.MissionRun(0);
			// The text fades over two thirds of t, and CloseFinishPanel hides the panel when that
			// fade ends; with t 3 both take 2 seconds.
			FinishPanel.GetComponentInChildren<UnityEngine.UI.Text>().CrossFadeAlpha(0, (t*2)/3, false);
			StartCoroutine(CloseFinishPanel((t*2)/3));
			// The mission's target object is destroyed 10 seconds later, independent of t.
			StartCoroutine(DestroyMission(destroyTarget));
		}
		else
		{
			GetComponent<UI_element>().LoadLevelWithFade("testlevel");
		}
	}

	protected IEnumerator CloseFinishPanel(float t)
	{
		yield return new WaitForSeconds(t);
		// Alpha is restored before the panel is hidden so the next FinishLoad shows opaque text.
		FinishPanel.GetComponentInChildren<UnityEngine.UI.Text>().CrossFadeAlpha(1, 0, false);
		FinishPanel.SetActive(false);
	}

	protected IEnumerator DestroyMission(GameObject target)
	{
		yield return new WaitForSeconds(10);
		Destroy(target);
	}

	protected void select_lang()
	{
		// Every static is re-read from the current language, so callers must run this after each
		// ChangeLanguage to get the new strings.
		menu_start = LanguageManager.Instance.GetTextValue("menu_start");
		menu_start_game = LanguageManager.Instance.GetTextValue("menu_new_game");
		menu_continue_game = LanguageManager.Instance.GetTextValue("menu_continue_game");
		menu_options = LanguageManager.Instance.GetTextValue("menu_options");
		menu_options_sound = LanguageManager.Instance.GetTextValue("menu_options_sound");
		menu_options_language = LanguageManager.Instance.GetTextValue("menu_options_lang");
		menu_language_name = LanguageManager.Instance.GetTextValue("menu_lang_name");
		menu_language_choose = LanguageManager.Instance.GetTextValue("menu_lang_choose");
		menu_options_reset_game = LanguageManager.Instance.GetTextValue("menu_reset_game");
		menu_options_info = LanguageManager.Instance.GetTextValue("menu_delete_saves");
		menu_combos = LanguageManager.Instance.GetTextValue("game_combos");

		text_renderer_distance = LanguageManager.Instance.GetTextValue("text_renderer_distance");

		back = LanguageManager.Instance.GetTextValue("menu_back");
		yes = LanguageManager.Instance.GetTextValue("menu_yes");
		no = LanguageManager.Instance.GetTextValue("menu_no");

		text_free_money_info = LanguageManager.Instance.GetTextValue("menu_free_money");
		
		rate_game = LanguageManager.Instance.GetTextValue("menu_rate");
		rate_start = LanguageManager.Instance.GetTextValue("menu_rate_please");
		rate_thanks = LanguageManager.Instance.GetTextValue("menu_rate_thanks");
		rate_confirm = LanguageManager.Instance.GetTextValue("menu_rate_confirm");
		rate_later = LanguageManager.Instance.GetTextValue("menu_rate_later");

		store_text_Starter_Kit = LanguageManager.Instance.GetTextValue("store_starter");
		store_text_Money = LanguageManager.Instance.GetTextValue("store_money");
		store_text_Weapon = LanguageManager.Instance.GetTextValue("store_weapon");
		store_text_Ammo = LanguageManager.Instance.GetTextValue("store_ammo");

		// Reads the same key as menu_continue_game, so both fields hold the same text.
		game_continue = LanguageManager.Instance.GetTextValue("menu_continue_game");
		game_quit = LanguageManager.Instance.GetTextValue("menu_menu");
		game_next = LanguageManager.Instance.GetTextValue("game_next");
		game_combos = LanguageManager.Instance.GetTextValue("game_combos");
		Text_Timer = LanguageManager.Instance.GetTextValue("game_timer");
		Text_lvl_mission = LanguageManager.Instance.GetTextValue("game_level");
		Text_Free_Place = LanguageManager.Instance.GetTextValue("game_free_place");

		for (int i=0; i<=10; i++)
		{
			// Keys use a three-digit index; i = 7 gives "mis_text007".
			mission_text[i] = LanguageManager.Instance.GetTextValue("mis_text" + i.ToString("000"));
		}

		for (int i=0; i<=5; i++)
		{
			mission_if[i] = LanguageManager.Instance.GetTextValue("mis_if" + i.ToString("000"));
		}

		for (int i=0; i<=36; i++)
		{
			mission_task[i] = LanguageManager.Instance.GetTextValue("mis_task" + i.ToString("000"));
		}

		text_traffic_density = LanguageManager.Instance.GetTextValue("menu_traffic_density");

		for (int i=0; i<GameText.Length; i++)
		{
			// Rows are allocated again on every call, so a language change replaces the whole
			// table.
			GameText[i] = new string[GameText.Length];
		}

		for (int i=0; i<GameText.Length; i++)
		{
			for (int a=0; a<100; a++)
			{
				// Row and column are padded to two digits; i = 5, a = 12 gives "mt05-12", and i =
				// 42, a = 3 gives "mt42-03".
				string rowPad = i < 10 ? "0" : string.Empty;
				string columnPrefix = a < 10 ? "-0" : "-";
				GameText[i][a] = LanguageManager.Instance.GetTextValue("mt" + rowPad + i + columnPrefix + a);
			}
		}
	}
}
