using UnityEngine;
using System.Collections;

// The start_scene tutorial: comic, fight with the bandits (combo 8-2-4-8), medicine, Cactus Cola,
// then testlevel. The medicine may be used before the combo; after it the first task not done shows.
// GameText[0]: 1-7 comic, 11 fight, 12-14 the next combo button, 15 medicine, 16 cola, 17 done.
public class Mission0 : MonoBehaviour
{
	Localization ComicsManager;
	public GameObject[] ComicsPrefabs;
	public GameObject[] enemies; //children of this object, so their deaths come back as CheckBots

	[HideInInspector]
	public bool step8; //medicine used
	bool step10; //Cactus Cola bought
	int step; //2 waiting for the combo, 3..5 combo under way, 6 combo done, 7 finished

	GameObject player;
	UI_element ui;

	void Start()
	{
		ComicsManager = Camera.main.GetComponent<Localization>();
		ui = Camera.main.GetComponent<UI_element>();
		// The player was spawned in the same call that switched this object on.
		player = Camera.main.GetComponent<StartGame>().Player;
		player.GetComponent<GTA_Controller>().mis0 = this;
		player.GetComponent<Fight_Melee>().mis0 = this;
		Step0();
	}

	void Step0()
	{
		ComicsManager.Comics(ComicsPrefabs[0], Localization.GameText[0][1], Localization.GameText[0][2], Localization.GameText[0][3], Localization.GameText[0][4], Localization.GameText[0][5], Localization.GameText[0][6], Localization.GameText[0][7]);
		StartCoroutine(Step1());
	}

	// The comic stops time, so this waits until it is closed.
	IEnumerator Step1()
	{
		yield return new WaitForSeconds(1f);
		for (int i = 0; i < enemies.Length; i++)
		{
			enemies[i].SetActive(true);
			enemies[i].SendMessage("SetTarget", player.transform);
			enemies[i].SendMessage("SetAtack", true);
		}
		Step2();
	}

	// Bandits are untagged in start_scene (no click targeting), so the tutorial aims the fists.
	void Step2()
	{
		if (step < 2)
		{
			step = 2;
			ComicsManager.MissionTask(5, 1, Localization.GameText[0][11]);
		}
		for (int i = 0; i < enemies.Length; i++)
		{
			if (enemies[i].activeSelf && enemies[i].GetComponent<HP_Character>().curHP > 0)
			{
				player.SendMessage("SetTarget", enemies[i].transform);
				ui.HideUnhide_Panels(1);
				return;
			}
		}
	}

	public void CheckBots(int botID)
	{
		Step2();
	}

	// Fight_Melee.Event_kick: the hits of 8-2-4-8 land as -13, 1, 8, -10. Between them time slows
	// (UI_element.Melee_attack restores it) so the next button can be read and pressed in time.
	public void Step3()
	{
		if (step >= 2 && step <= 5)
			Combo(3, 12);
	}

	public void Step4()
	{
		if (step == 3)
			Combo(4, 13);
	}

	public void Step5()
	{
		if (step == 4)
			Combo(5, 14);
	}

	public void Step6()
	{
		if (step == 5)
		{
			step = 6;
			Time.timeScale = 1f;
			NextTask();
		}
	}

	void Combo(int newStep, int textIndex)
	{
		step = newStep;
		Time.timeScale = 0.3f;
		ui.SoundSlowMotion();
		ComicsManager.MissionTask(2, 0.5f, Localization.GameText[0][textIndex]);
	}

	// UI_element.USE_medicine
	public void Step8()
	{
		step8 = true;
		NextTask();
	}

	// UI_element.button_buy: Cactus Cola bought after the medicine
	public void Step10()
	{
		step10 = true;
		NextTask();
	}

	void NextTask()
	{
		if (step != 6)
			return;
		if (!step8)
			ComicsManager.MissionTask(5, 1, Localization.GameText[0][15]);
		else if (!step10)
			ComicsManager.MissionTask(5, 1, Localization.GameText[0][16]);
		else
		{
			step = 7;
			ComicsManager.MissionTask(3, 1, Localization.GameText[0][17]);
			// In start_scene this loads testlevel; the reward replaces the money spent on the cola.
			ComicsManager.ComicsFinish(0, 3, 500, this.gameObject);
		}
	}
}
