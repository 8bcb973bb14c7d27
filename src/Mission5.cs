/*
 * Runs a four-step delivery mission. Step0 spawns a car and a girl and shows a comic. Step1 seats
 * the player, removes the girl and lights one randomly chosen point. Step2 clears that point and
 * lights Points[1], and Step3 closes the mission. Step1 to Step3 are public and not called here,
 * so outside callers must invoke them in order. Awake and PointEnter treat the trigger points as
 * in Mission4, and plain radar arrows stay hidden from Step0 until Step3.
 */
using UnityEngine;

public class Mission5 : MonoBehaviour 
{
	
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
    GameObject car, girl;
    public GameObject[] randomPoints;
    int randomCount;

    void Awake()
    {
        ComicsManager = Camera.main.GetComponent<Localization>();
        missions = ComicsManager._Missions;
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
        girl = Instantiate(girlPrefab, girlPos.transform.position, girlPos.transform.rotation) as GameObject;
        ComicsManager.Comics(ComicsPrefabs[0], Localization.GameText[5][1]);
        ComicsManager.MissionTask(5, 1, Localization.GameText[5][2]);
    }

    public void Step1()
    {
        // The integer Random.Range excludes its top, so the index is 0 to Length-1; with an empty
        // randomPoints it returns 0 and the indexing below throws.
        randomCount = Random.Range(0, randomPoints.Length);
        missions.SitInVehicle(car, true, true);
        Destroy(girl);
        randomPoints[randomCount].SetActive(true);
        ComicsManager.MissionTask(5, 1, Localization.GameText[5][3]);
    }

    public void Step2()
    {
        // randomCount still holds Step1's pick, so the same point is hidden and dropped from the
        // radar; calling Step2 before Step1 acts on index 0.
        randomPoints[randomCount].SetActive(false);
        Points[1].SetActive(true);      
        randomPoints[randomCount].GetComponent<RadarTarget>().RemoveTarget();
        // SitInVehicle toggles the seat only if the player is currently out, so this call mainly
        // keeps the car marked as main target.
        missions.SitInVehicle(car, true, true);
        ComicsManager.MissionTask(5, 1, Localization.GameText[5][4]);
    }

    public void Step3()
    {
        ComicsManager.ComicsFinish(5, 3, 300, this.gameObject);
        missions.SitInVehicle(car, false, false);
        missions.HideRadarSkins(false);
    }
}
