/*
 * Runs a drive-and-pick-up mission in four steps. Step0 spawns a car and seats the player after a
 * short delay. Step1 takes them out and spawns a girl, Step2 seats them again and removes her, and
 * Step3 finishes the mission and takes them out. Step0 runs from Start; later steps are public
 * entry points.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Mission3 : MonoBehaviour {

	GameObject car;
	public GameObject carPos;
	public GameObject carPrefab;

	GameObject girl;
	public GameObject girlPos;
	public GameObject girlPrefab;

	[HideInInspector]
	public Localization ComicsManager;

	public GameObject[] Points;
	MissionStepPriority[] Priority;
	RadarTarget[] RadarPoints;

	public GameObject[] ComicsPrefabs;

	Missions missions;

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
			if (Priority[i].PriorityLevel == 0)
			{
				Points[i].SetActive(true);
			}
		}
	}

	/// <summary>
	/// Hides the reached point and, unless it is the last, activates the next, so points are
	/// visited in array order.
	/// </summary>
	public void PointEnter(int CurLevel)
	{
		RadarPoints[CurLevel].RemoveTarget();
		
		Points[CurLevel].SetActive(false);
		if (CurLevel < Points.Length-1)
		{
			CurLevel++;
			Points[CurLevel].SetActive(true);
		}
	}


	void Start ()
	{
		Step0();
	}

	public void Step0()
	{
		missions.HideRadarSkins(true);
		car = Instantiate (carPrefab, carPos.transform.position, carPos.transform.rotation) as GameObject;
		ComicsManager.Comics(ComicsPrefabs[0],new string[5]{Localization.GameText[3][1],Localization.GameText[3][2],Localization.GameText[3][3],Localization.GameText[3][4],Localization.GameText[3][5],});			
		// SitCar waits 0.3 seconds before seating the player in the car spawned above.
		StartCoroutine (SitCar ());
		ComicsManager.MissionTask(5,1, Localization.GameText[3][6]);	
	}
	
	public void Step1()
	{
		missions.SitInVehicle(car, false, false);
		girl = Instantiate (girlPrefab, girlPos.transform.position, girlPos.transform.rotation) as GameObject;
		ComicsManager.MissionTask(5,1,Localization.GameText[3][7]);
	}

	public void Step2()
	{
		// Seats the player back in the car from Step0 and destroys the girl spawned in Step1.
		missions.SitInVehicle(car, true, true);
		Destroy (girl);
		ComicsManager.MissionTask(5,1,Localization.GameText[3][8]);
	}

	public void Step3()
	{
		ComicsManager.ComicsFinish(3,3,800, this.gameObject);
		missions.SitInVehicle(car, false, false);
		missions.HideRadarSkins(false);
	}

	public IEnumerator SitCar()
	{
		yield return new WaitForSeconds(.3f);
		missions.SitInVehicle(car, true, true);
	}

}
