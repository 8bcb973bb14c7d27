/*
 * Runs a scripted mission as a chain of steps. Start enters Step0, which spawns a car and starts a
 * coroutine that seats the player in it. Step1, Step3 and Step4 are public and never called here,
 * so outside callers drive them; Step2 is entered only by CheckBots once enough enemies have been
 * counted. Points are trigger markers whose MissionStepPriority sends PointEnter: Awake hides
 * every point except those with PriorityLevel 0, and Step2 and Step3 turn on Points[1] and
 * Points[2] directly. Plain radar arrows are hidden from Step0 until Step4 shows them again.
 */
using UnityEngine;
using System.Collections;

public class Mission4 : MonoBehaviour {

    [HideInInspector]
    public Localization ComicsManager;
    public GameObject[] Points;
    MissionStepPriority[] Priority; //Приорите для точки выведет на след точку
    RadarTarget[] RadarPoints;
    public GameObject[] ComicsPrefabs;

    Missions missions;
    public GameObject carPos;
    public GameObject carPrefab;
    public GameObject girlPos;
    public GameObject girlPrefab;
    //bots
    GameObject car, girl;
    public GameObject[] enemies;
    int botsCount;

    void Awake()
    {
        ComicsManager = Camera.main.GetComponent<Localization>();
        missions = ComicsManager._Missions;
        // Priority and RadarPoints are indexed in step with Points, so every point needs a
        // MissionStepPriority (read at once below) and a RadarTarget (used later by PointEnter).
        Priority = new MissionStepPriority[Points.Length];
        RadarPoints = new RadarTarget[Points.Length];

        for (int i = 0; i < Points.Length; i++)
        {
            Points[i].SetActive(false);
            Priority[i] = Points[i].GetComponent<MissionStepPriority>();
            RadarPoints[i] = Points[i].GetComponent<RadarTarget>();

            if (Priority[i].PriorityLevel == 0)
            {
                Points[i].SetActive(true);
            }
        }
    }

    public void PointEnter(int CurLevel)
    {
        // CurLevel arrives as the point's PriorityLevel, so that value must also be the point's
        // index in Points.
        RadarPoints[CurLevel].RemoveTarget();
        Points[CurLevel].SetActive(false);
        if (CurLevel < Points.Length - 1)
        {
            CurLevel++;
        }
    }

    void Start()
    {
        Step0();
    }

    void Step0()
    {            
        missions.HideRadarSkins(true);
        car = Instantiate(carPrefab, carPos.transform.position, carPos.transform.rotation) as GameObject;
        ComicsManager.Comics(ComicsPrefabs[0], Localization.GameText[4][1], Localization.GameText[4][2]);
        // SitCar runs alongside the rest of Step0, so the task text below is set before the player
        // is seated 0.3 s later.
        StartCoroutine(SitCar());
        ComicsManager.MissionTask(5, 1, Localization.GameText[4][3]);
    }

    public void Step1()
    {        
        // Getting out with isArrow false also makes Missions destroy the car's pointer arrow.
        missions.SitInVehicle(car, false, false);
        girl = Instantiate(girlPrefab, girlPos.transform.position, girlPos.transform.rotation) as GameObject;
        StartEnemies(0);     
        StartEnemies(1);     
        ComicsManager.MissionTask(5, 1, Localization.GameText[4][4]);
    }

    void Step2()
    {        
        Points[1].SetActive(true);
        ComicsManager.MissionTask(5, 1, Localization.GameText[4][5]);
    }

    public void Step3()
    {
        missions.SitInVehicle(car, true, true);
        Destroy(girl);
        Points[2].SetActive(true);
        ComicsManager.MissionTask(5, 1, Localization.GameText[4][6]);
    }

    public void Step4()
    {
        ComicsManager.ComicsFinish(4, 3, 900, this.gameObject);
        missions.SitInVehicle(car, false, false);
        missions.HideRadarSkins(false);
    }

    public IEnumerator SitCar()
    {
        yield return new  WaitForSeconds(0.3f);
        missions.SitInVehicle(car, true, true);
    }

    public void CheckBots(int botID)
    {        
        // Worked case with four enemies: Step1 starts 0 and 1, and kills one to three start
        // enemies 2, 3 and 4 (ignored). The fourth kill makes botsCount 4 and enters Step2. With
        // two enemies, the first kill asks for enemy 2 (ignored) and the second enters Step2.
        botsCount++;
        if (botsCount < enemies.Length)
            StartEnemies(botsCount + 1);       
        else 
            Step2();
    }

    void StartEnemies(int botID)
    {
        // Out-of-range ids are ignored, as in Mission1: the last kills ask for enemies past the end.
        if (botID >= enemies.Length)
            return;
        enemies[botID].SetActive(true);
        // Each enemy is aimed at the Player held by StartGame on the main camera; SendMessage
        // reaches whichever components on that enemy have these method names.
        enemies[botID].SendMessage("SetTarget", Camera.main.GetComponent<StartGame>().Player.transform);
        enemies[botID].SendMessage("SetAtack", true);     
    }
}
