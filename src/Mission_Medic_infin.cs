/*
 * Runs a repeating timed medic mission with rising levels. Start_Mission takes the car currently
 * controlled through select_control and sets a 120 s timer at level 1. Update then drives a small
 * state machine once the controller's briefing ends. Each level activates as many random waypoints
 * as its level number, capped at the waypoint count. Increases of Count_Mission add to
 * Steal_Count, and a set isRetransform pays out and may advance the level. The mission ends when
 * the car's HP reaches zero or the timer runs out.
 */
using UnityEngine;
using SmartLocalization;

public class Mission_Medic_infin : MonoBehaviour
{
    [HideInInspector]
    public Mission_Controller scr_Mission_Controller;

    public Mission_AddTimer[] Waypoints;
    public Mission_AddTimer Waypoint_Finish;
    RadarTarget RadarTarget_finishPoint;
    HP_obj _HP_obj;
    [HideInInspector]
    public GameObject Player;
    GameObject temp_Car;

    public int Steal_Count;
    int old_Steal_Count;
    int Mission_Steal_State;
    float timer_, mm, ss;

    public bool isMission;
    bool isTimer;
    int temp_LVL_Mission;
    int LVL_Mission;
    int FreePlace_;

    int RandomInt;

    public float Add_Timer;
    public int Count_Mission; int old_Count_Mission;

    public bool isRetransform;
    public int Count_ = 3;

    GameObject[] temp_Waypoints;

    Vector3[] old_position_pizza;
    bool isDrive;

    public GameObject[] Test;

    // Use this for initialization
    void Start()
    {
        RadarTarget_finishPoint = Waypoint_Finish.GetComponent<RadarTarget>();
        scr_Mission_Controller = GetComponent<Mission_Controller>();
    }
    // Update is called once per frame
    void Update()
    {
        if (isTimer)
        {
            timer_ -= Time.deltaTime;
            // Example: timer_ 75.34 gives mm 1 and ss 75.3 - 60 = 15.3.
            mm = Mathf.Floor(timer_ / 60);
            if (mm < 1)
            {

                ss = Mathf.Round(timer_ * 10) / 10;
            }
            else
            {
                ss = (Mathf.Round(timer_ * 10) / 10) - (60 * mm);
            }
            // The free count is Count_ minus Steal_Count; with the default 3 and one counted, it
            // shows 2.
            scr_Mission_Controller.ShowTimer(mm, ss, LVL_Mission, (Count_ - Steal_Count));
        }
        if (isMission)
        {
            // _HP_obj is only assigned in Start_Mission, so isMission must not be raised any other
            // way.
            if (_HP_obj.HP <= 0)
            {
                End_Mission();
                return;
            }
            if (timer_ <= 0)
            {
                scr_Mission_Controller.add_Message(0, 2, 0);
                End_Mission();
                return;
            }
            // Bonus time is applied once, shown, and reset, so each value set on Add_Timer counts
            // a single time.
            if (Add_Timer > 0f)
            {
                timer_ += Add_Timer;
                scr_Mission_Controller.Message_AddTime((int)Add_Timer, 0);
                Add_Timer = 0;
            }
            // State 0 waits for the briefing to finish before building the first level. State 2
            // reveals the finish point once something has been counted.
            switch (Mission_Steal_State)
            {
                case 0:
                    if (!scr_Mission_Controller.isBriefing)
                    {
                        ChangeMissions();
                        Mission_Steal_State = 1;
                        Mission_Steal_Next_State();
                    }
                    break;
                case 2:
                    if (Steal_Count != 0 & !Waypoint_Finish.gameObject.activeSelf)
                    {
                        Waypoint_Finish.gameObject.SetActive(true);
                        RadarTarget_finishPoint.enabled = true;
                    }
                    break;

            }
            if (isRetransform)
            {
                if (Steal_Count > 0)
                {
                    // Example: Steal_Count 2 at level 3 pays 2 * (10 + 4.2) = 28.4, cut to 28.
                    float pay = Steal_Count * (10 + LVL_Mission * 1.4f);
                    scr_Mission_Controller.Message_AddTime(0, (int)pay);
                    scr_Mission_Controller.SaveLoadMoney((int)pay);
                }
                // The level advances only when the count matches the level, that is, when every
                // waypoint of the level has been counted.
                if (Count_Mission == LVL_Mission)
                {
                    Mission_Steal_Next_State();
                }
                Steal_Count = 0;

                isRetransform = false;
            }

            // Adds one per frame in which Count_Mission grew, whatever the size of the rise.
            if (Count_Mission > old_Count_Mission)
            {
                Steal_Count++;
            }
            if (old_Steal_Count < Steal_Count)
            {
                scr_Mission_Controller.Anim_Warp.Play("Locate_Disable");
            }

            old_Steal_Count = Steal_Count;
            old_Count_Mission = Count_Mission;
        }
    }
    /// <summary>
    /// Mission_Steal_State is 0 here, so Mission_Steal_Next_State has no effect yet; isTimer stays
    /// off until ChangeMissions runs after the briefing.
    /// </summary>
    public void Start_Mission()
    {
        temp_Car = UnityEngine.Camera.main.GetComponent<select_control>().control_object;
        _HP_obj = temp_Car.GetComponent<HP_obj>();
        temp_LVL_Mission = 0;
        LVL_Mission = 1;
        Count_Mission = 0;
        Steal_Count = 0;
        isMission = true;
        Mission_Steal_Next_State();
        timer_ = 120;
    }
    public void End_Mission()
    {
        LVL_Mission = 0;
        isMission = false;
        scr_Mission_Controller.Info_Ifinity_Missions(false);
        isTimer = false;
        Mission_Steal_State = 0;

        scr_Mission_Controller.Radar_Icon(true);
        if (temp_Waypoints != null)
        {
            for (int i = 0; i < temp_Waypoints.Length; i++)
            {
                temp_Waypoints[i].GetComponent<RadarTarget>().RemoveTarget();
                temp_Waypoints[i].SetActive(false);
            }
        }
        if (RadarTarget_finishPoint.gameObject.activeSelf)
        {
            RadarTarget_finishPoint.RemoveTarget();
            RadarTarget_finishPoint.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// State 1 moves to 2. State 2 raises the level, clears the count, builds new waypoints and
    /// recurses once, which lands back in state 2.
    /// </summary>
    void Mission_Steal_Next_State()
    {
        if (isMission)
        {
            switch (Mission_Steal_State)
            {
                case 1:
                    Mission_Steal_State = 2;
                    break;
                case 2:
                    LVL_Mission += 1;
                    Count_Mission = 0;
                    Mission_Steal_State = 1;
                    ChangeMissions();
                    Mission_Steal_Next_State();
                    break;
            }
        }
    }
    /// <summary>
    /// temp_LVL_Mission keeps a level from being built twice. Picking retries until it finds an
    /// inactive waypoint, so the waypoints of a level are distinct and cannot outnumber the
    /// inactive ones.
    /// </summary>
    void ChangeMissions()
    {
        if (temp_LVL_Mission < LVL_Mission)
        {
            scr_Mission_Controller.add_Message(1, 1, LVL_Mission);
            int temp_WP;
            if (LVL_Mission > Waypoints.Length)
            {
                temp_WP = Waypoints.Length;
                LVL_Mission = temp_WP;
            }
            else
            {
                temp_WP = LVL_Mission;
            }
            temp_Waypoints = new GameObject[temp_WP];
            for (int i = 0; i < temp_WP; i++)
            {
                RandomInt = Random.Range(0, Waypoints.Length);
                while (Waypoints[RandomInt].gameObject.activeSelf)
                {
                    RandomInt = Random.Range(0, Waypoints.Length);
                }
                Waypoints[RandomInt].gameObject.SetActive(true);
                temp_Waypoints[i] = Waypoints[RandomInt].gameObject;
                Waypoints[RandomInt].gameObject.GetComponent<RadarTarget>().enabled = true;
            }
            temp_LVL_Mission = LVL_Mission;
            isTimer = true;
            scr_Mission_Controller.Info_Ifinity_Missions(true);
        }
    }
    /// <summary>
    /// An editor menu action that fills Waypoints from objects tagged Earth; each such object needs
    /// a Mission_AddTimer component, which is then linked to this object's controller.
    /// </summary>
    [ContextMenu("Find_all_components")]
    public void Import()
    {
        Test = GameObject.FindGameObjectsWithTag("Earth");
        Waypoints = new Mission_AddTimer[Test.Length];
        for (int i = 0; i < Test.Length; ++i)
        {
            Waypoints[i] = Test[i].GetComponent<Mission_AddTimer>();
            Waypoints[i].scr_Mission_Controller = GetComponent<Mission_Controller>();
        }
    }
}
