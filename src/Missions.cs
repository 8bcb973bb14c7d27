/*
 * Keeps mission progress in PlayerPrefs and moves the player into and out of vehicles. MissionRun
 * shows the saved mission point marker while idle (0) and the mission text while running (1).
 * StartMissions loads the mission prefab named by the saved number and switches to running.
 * SitInVehicle relies on the select_control fetched in Start, so it must not run before Start.
 */
using UnityEngine;

public class Missions : MonoBehaviour 
{

    public GameObject[] cars;
    public GameObject pointer;
    GameObject arrow;
    public GameObject carArrow;
    public GameObject curMission;

    select_control cntr;
    public GameObject[] missionPoint;

    public void StartMissions()
    {
        UI_element.cop_level = 0;
        // Resources.Load looks the prefab up by the mission number used as a name: a saved 3 loads
        // "3", and with no saved key it loads "1".
        curMission = Instantiate(Resources.Load(PlayerPrefs.HasKey("MissionNumber") ? PlayerPrefs.GetInt("MissionNumber").ToString() : "1")) as GameObject;
        MissionRun(1);
    }

    public void ResetMissions()
    {
        PlayerPrefs.DeleteKey("MissionNumber");
        PlayerPrefs.DeleteKey("MissionPoint");
        PlayerPrefs.DeleteKey("First_run");
    }

    public void MissionLoad(int missionNumber)
    {
        PlayerPrefs.SetInt("MissionNumber", missionNumber);
        StartMissions();
    }

    void Start()
    {
        MissionRun(0);
        cntr = Camera.main.GetComponent<select_control>();
    }

    public void MissionRun(int missionTime)
    {
        PlayerPrefs.SetInt("MissionTime", missionTime);
        for (int i = 0; i < missionPoint.Length; i++)
        {
            // A missing MissionPoint key reads as 0, so the first marker is the one controlled.
            if (i == PlayerPrefs.GetInt("MissionPoint"))
            {
                // With missionTime 1 the marker hides and the mission text shows; with 0 it is the
                // reverse.
                missionPoint[i].SetActive(PlayerPrefs.GetInt("MissionTime") == 1 ? false : true);
                Camera.main.GetComponent<Localization>().MissionText.gameObject.SetActive(PlayerPrefs.GetInt("MissionTime") == 1 ? true : false);
            }
            else
            {
                missionPoint[i].SetActive(false);
            }
        }
    }

    public void SitInVehicle(GameObject vehicle, bool isSitIn, bool isArrow)
    {
        vehicle.GetComponent<Rigidbody>().velocity = Vector3.zero;
        // && binds before ||, so button_USE is called to enter only when state_USE is 0 and to
        // leave only when it is 1; a repeated call with the same isSitIn does nothing.
        if (isSitIn && cntr.state_USE == 0 || !isSitIn && cntr.state_USE == 1)
        {
            cntr.control_object = vehicle;
            cntr.button_USE();
        }
        vehicle.GetComponent<CarControl>().isMainTarget = isArrow;
        // This drops the pointer made by CreateArrow; a later CreateArrow makes a new one.
        if (!isArrow)
            Destroy(carArrow);
    }

    public void CreateArrow(GameObject vehicle)
    {
        carArrow = Instantiate(pointer) as GameObject;
        carArrow.GetComponent<Look_at>().Pos_target = vehicle;
        carArrow.GetComponent<Look_at>().Look_Target = Camera.main.GetComponent<StartGame>().Player;
        carArrow.GetComponent<Look_at>().Height_offset = 3;
    }

    public void HideRadarSkins(bool hide)
    {
        // Plain arrows go fully transparent while hidden; Radar uses this value only for non-cop,
        // non-main, non-mission targets, so mission arrows stay.
        Camera.main.GetComponent<select_control>().radar.ArrowsTransparency = (hide)? 0: 1;
    }
}
