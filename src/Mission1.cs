/*
 * Runs a scripted mission as numbered steps, each showing a comic through the Localization
 * component on the main camera and setting task text from GameText row 1. Start calls Step0,
 * CheckBots calls Step2 once enough enemies have reported, and Step1 and Step3 are public entry
 * points. Step1 adds a listener to the shared Next button that Step3 clears.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Mission1 : MonoBehaviour {

	[HideInInspector]
	public Localization ComicsManager;
	
	public GameObject[] Points;
	MissionStepPriority[] Priority;
	RadarTarget[] RadarPoints;
	
	public GameObject[] ComicsPrefabs;

	Missions missions;

	public GameObject[] enemies;
	public GameObject Buddy;
	public GameObject bigBoss;
	public GameObject playerPos;
	public GameObject ak47;
	public GameObject carPos;
	public GameObject car;

	GameObject player;
	GameObject playerCar;
	int botsCount;

	/// <summary>
	/// Caches each point's MissionStepPriority and RadarTarget in parallel arrays. Every point
	/// needs a MissionStepPriority, or reading PriorityLevel throws. Only points with PriorityLevel
	/// 0 start active.
	/// </summary>
	void Awake()
	{
		ComicsManager = Camera.main.GetComponent<Localization>();
		missions = ComicsManager._Missions;
		Priority = new MissionStepPriority[Points.Length];
		RadarPoints = new RadarTarget[Points.Length];
		for (int i=0;i<Points.Length;i++)
		{
			Points[i].SetActive(false);
			Priority[i] = Points[i].GetComponent<MissionStepPriority>();
			RadarPoints[i] = Points[i].GetComponent<RadarTarget>();
			if (Priority[i].PriorityLevel==0)
			{
				Points[i].SetActive(true);										
			}
		}
	}

	/// <summary>
	/// Removes the radar target at CurLevel and hides that point; CurLevel must index Points.
	/// </summary>
	public void PointEnter(int CurLevel)
	{	
		RadarPoints[CurLevel].RemoveTarget();
		
		Points[CurLevel].SetActive(false);
		if (CurLevel<Points.Length-1)
		{
			CurLevel++;		
		}					
	}

	void Start ()
    {
        Step0();
    }

	public void Step0()
	{
		missions.HideRadarSkins(true);		
		ComicsManager.Comics(ComicsPrefabs[0],new string[8]{Localization.GameText[1][1],Localization.GameText[1][2],Localization.GameText[1][3],Localization.GameText[1][4],Localization.GameText[1][5],Localization.GameText[1][6],Localization.GameText[1][7],Localization.GameText[1][8]});

		// Reuses the first car in missions.cars when it exists and has HP above zero; otherwise
		// spawns a new car at carPos.
		if (missions.cars[0] && missions.cars[0].GetComponent<HP_obj>().HP>0)
			playerCar = missions.cars[0];
		else playerCar = Instantiate (car, carPos.transform.position, carPos.transform.rotation) as GameObject;

		// Seating runs through sitInCar, which waits for the end of the frame before calling
		// SitInVehicle.
		StartCoroutine (sitInCar());

		player = Camera.main.GetComponent<StartGame>().Player;

		ComicsManager.MissionTask(5,1,Localization.GameText[1][12]);
	}

	public IEnumerator sitInCar()
	{
		yield return new WaitForEndOfFrame();
		missions.SitInVehicle(playerCar, true, true);
	}

	public void Step1()
	{
		ComicsManager.Comics(ComicsPrefabs[1],new string[2]{Localization.GameText[1][9],Localization.GameText[1][10]});
		// On each click until Step3 removes it, swaps the comic image for the sprite of the third
		// comic prefab, when an Image exists, and shows task entry 13.
		Camera.main.GetComponent<StartGame>().ButtonNext.GetComponent<Button>().onClick.AddListener(()=>
        {
			if (ComicsManager.comm.GetComponentInChildren<Image>())
            {
				ComicsManager.comm.GetComponentInChildren<Image>().sprite = ComicsPrefabs[2].GetComponentInChildren<Image>().sprite;
			}
			ComicsManager.MissionTask(5,1,Localization.GameText[1][13]);
        });
		
		// Takes the player out of the car and moves them to playerPos, while the buddy appears
		// lying on its back with a rifle spawned at its position and its tag cleared.
		missions.SitInVehicle(playerCar, false, false);
		Buddy.SetActive(true);
		Instantiate(ak47, Buddy.transform.position, Quaternion.identity);
		Buddy.GetComponent<Animator>().Play ("LayOnBack_Loop");
		Buddy.GetComponent<Animator>().SetBool("isStandup",false);
		Buddy.tag = "Untagged";
		player.transform.position = playerPos.transform.position;
		player.transform.rotation = playerPos.transform.rotation;

		bigBoss.SetActive (false);

		// Only enemies 0 and 1 start here; CheckBots starts each later one.
		StartEnemies (0);
		StartEnemies (1);
	}

	public void Step2()
	{
		Points[1].SetActive (true);
		ComicsManager.MissionTask(5,1,Localization.GameText[1][14]);
	}

	public void Step3()
	{
		// Clears the Next button listener added in Step1 and restores radar skins before the
		// closing comic.
		RadarPoints [1].RemoveTarget ();
		Camera.main.GetComponent<StartGame>().ButtonNext.GetComponent<Button>().onClick.RemoveAllListeners();
		missions.HideRadarSkins(false);
		ComicsManager.Comics(ComicsPrefabs[3],new string[]{Localization.GameText[1][11]});
		ComicsManager.ComicsFinish(1,3,600, this.gameObject);
	}

	/// <summary>
	/// Trace with three enemies: the first call makes the count 1 and starts enemy 2; the second
	/// makes it 2 and asks for enemy 3, which StartEnemies skips; the third makes it 3 and runs
	/// Step2.
	/// </summary>
	public void CheckBots(int botID)
    {
		botsCount++;

		if (botsCount<enemies.Length)
        {
			StartEnemies (botsCount+1);
		}
		else Step2 ();
	}

	/// <summary>
	/// Ids past the end of enemies are ignored. SetTarget and SetAtack are sent by message, so the
	/// enemy's scripts need methods with those names.
	/// </summary>
	void StartEnemies(int botID)
	{
		if (botID<enemies.Length)
		{
			enemies[botID].SetActive (true);
			enemies [botID].SendMessage ("SetTarget", Camera.main.GetComponent<StartGame> ().Player.transform);
			enemies [botID].SendMessage ("SetAtack", true);
		}
	}
}
