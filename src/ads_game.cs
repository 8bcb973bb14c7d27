/*
 * Offers one button per game_button entry; pressing it credits money_add to the saved "pl_m"
 * total, opens game_URL and saves an "active_game_" flag so Start hides that button afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class ads_game : MonoBehaviour {
	public GameObject[] game_button;
	public int[] money_add;
	private int money;
	private int active_game;

	public string[] game_URL;
	public Text[] text_info;

	// Use this for initialization
	void Start () {
		for (int i = 0; i < game_button.Length; i++) {
			active_game = PlayerPrefs.GetInt("active_game_"+i);
			if (active_game == 1) game_button[i].SetActive(false);
			else game_button[i].SetActive(true);

			// text_info and money_add must have at least as many entries as game_button.
			text_info[i].text = Localization.text_free_money_info + " $" + money_add[i];
		}
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void button_game (int id_game) {
		money = PlayerPrefs.GetInt("pl_m");
		money += money_add[id_game];
		PlayerPrefs.SetInt("pl_m",money);
		PlayerPrefs.SetInt("active_game_"+id_game,1);
		Application.OpenURL(game_URL[id_game]);
		game_button[id_game].SetActive(false);
	}
}
