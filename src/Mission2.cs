/*
 * Runs a two-step mission. Start calls Step0, which hides radar skins and shows the opening comic
 * and task from GameText row 2. Step1 closes it with a comic and ComicsFinish and restores the
 * skins. Waypoints chain through PointEnter, which hides the reached point and activates the next.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Mission2 : MonoBehaviour {
	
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
			if (Priority[i].PriorityLevel==0)
			{
				Points[i].SetActive(true);										
			}
		}
	}

	/// <summary>
	/// Reaching the last point hides it without activating another; CurLevel must index Points.
	/// </summary>
	public void PointEnter(int CurLevel)
	{	
		RadarPoints[CurLevel].RemoveTarget();

		Points[CurLevel].SetActive(false);
		if (CurLevel<Points.Length-1)
		{
			CurLevel++;		
			Points[CurLevel].SetActive(true);
		}				
	}

	void Start ()
	{
		Step0 ();
	}
	
	public void Step0()
	{
		missions.HideRadarSkins(true);				
		ComicsManager.Comics(ComicsPrefabs[0],new string[1]{Localization.GameText[2][1]});
		ComicsManager.MissionTask(5f,1f,Localization.GameText[2][8]);
	}
	
	public void Step1()
	{
		ComicsManager.Comics(ComicsPrefabs[1],new string[6]{Localization.GameText[2][2],Localization.GameText[2][3],Localization.GameText[2][4],Localization.GameText[2][5],Localization.GameText[2][6],Localization.GameText[2][7]});			
		ComicsManager.ComicsFinish(2,3,700, this.gameObject);
		missions.HideRadarSkins(false);
		// Stores MissionPoint as 1 in PlayerPrefs and removes the radar marker of the first
		// mission point.
		PlayerPrefs.SetInt("MissionPoint", 1);
		missions.missionPoint[0].GetComponent<RadarTarget> ().RemoveTarget ();
	}
}
