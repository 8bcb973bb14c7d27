/*
 * Coordinates the game's missions. On start it reads the saved mission state from PlayerPrefs,
 * takes UI references from the main camera, and after a short delay finds the tagged player and
 * hands it to the pizza, medic, taxi and TorveVel mission components on the same object. Starting
 * a mission goes through StartMission, which loads the localized message and briefing arrays for
 * number_of_Mission, starts the matching component and shows briefing pages on a timer. The
 * mission components call back into add_Message, ShowTimer, Message_AddTime, Taxi_Time_Animator
 * and SaveLoadMoney to drive the HUD, the mission sounds and the saved money.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Mission_Controller : MonoBehaviour
{
    [HideInInspector]
    public Mission_Pizza_infin scr_Mission_Pizza_infin;
    [HideInInspector]
    public Mission_Medic_infin scr_Mission_Medic_infin;
    [HideInInspector]
    public Mission_Taxi_infin scr_Mission_Taxi_infin;
    [HideInInspector]
    public Missions_TorveVel scr_Missions_TorveVel;
    [HideInInspector]
    public IK_Manager scr_IK_Manager;
    [HideInInspector]
    public UI_element scr_UI_element;
    [HideInInspector]
    public GTA_Controller scr_GTA_Controller;
    [HideInInspector]
    public Mission_AddTimer Crazy_Joe_Mission;
    [HideInInspector]
    public select_control scr_select_control;
    [HideInInspector]
    public Button Button_Fire;
    [HideInInspector]
    public Button Button_Next_Gun;

    public GameObject UI_info_infinity_missions;
    public GameObject UI_info_Taxi_missions;
    private GameObject Player;
    private GameObject Button_controls_player;
    private GameObject Button_controls_vehicle;
    //
    [Header("RadarTargets_For_Disable")]
    public RadarTarget Warp_WeaponShop_RT;
    public RadarTarget Warp_Home_RT;
    public RadarTarget Car_Taxi_RT;
    public RadarTarget Car_Medic_RT;
    public RadarTarget Car_Pizza_RT;
    public RadarTarget Crazy_Joe_Mission_RT;

    //
    [Space(15)]
    public bool isBriefing;
    /// <summary>
    /// This class only reads this flag, in EnterCar_To_Mission and Enter_Point, to keep one mission
    /// from replacing another.
    /// </summary>
    public bool isAnyMission;

    public Text Text_Message;
    public Text Text_Infin_addTime;
    public Text Text_Infin_addMoney;
    public Text Text_Briefing;
    public Text Text_Timer;
    public Text Text_lvl_mission;
    public Text Text_Free_Place;
    public Text Text_Taxi_Fares;
    public Text Text_Taxi_Time;
    public Text Text_Taxi_Money;

    /// <summary>
    /// Selects the message set, briefing and component used by ChangeMessage, ChangeBriefing and
    /// ChangeMission: -3 starts the taxi component, -2 the medic, -1 the pizza, and 0 to 7 only
    /// load strings.
    /// </summary>
    public int number_of_Mission;
    /// <summary>
    /// Mirrors the PlayerPrefs key "Miss_State"; a value of 0 sends StartGet into its first-run
    /// branch.
    /// </summary>
    public int mission_State;

    /// <summary>
    /// Number of briefing pages still to show; ChangeBriefing sets it to the array length and
    /// Briefing_SwitchText counts it down.
    /// </summary>
    int briefing_Length;

    string text_DeactiveWeapon;
    string text_MissionComplete;
    string text_MissionBank_buy;
    string text_DownCops;
    string text_PizzaEmpty;
    string text_MissionEmpty;

    string[] text_Briefing;
    string[] text_Message;

    AudioSource ASource_Mission;
    //
    public AudioClip AClip_Mission;
    public AudioClip AClip_Miss_Complete;
    //
    public Image Taxi_Time_Line;

    public Animator Anim_Taxi_Time;
    [HideInInspector]
    public Animator Anim_Warp;

    /// <summary>
    /// Last fare level written to Text_Taxi_Fares; the text is only rewritten when a higher level
    /// arrives.
    /// </summary>
    [HideInInspector]
    public int old_Fares;

    void Start()
    {
        // A missing key reads as 0, so a fresh save is treated as the first run.
        mission_State = PlayerPrefs.GetInt("Miss_State");
        Crazy_Joe_Mission = Crazy_Joe_Mission_RT.gameObject.GetComponent<Mission_AddTimer>();
        Crazy_Joe_Mission.Mission = mission_State;

        // UI components are read from the main camera, so Camera.main must exist and carry
        // UI_element when Start runs.
        scr_UI_element = Camera.main.GetComponent<UI_element>();
        Anim_Warp = scr_UI_element.image_Warp.GetComponent<Animator>();
        Anim_Warp.Play("Locate_Disable");

        Button_Next_Gun = scr_UI_element.button_select_weapon;
        Button_Fire = scr_UI_element.button_fire;

        scr_Mission_Pizza_infin = GetComponent<Mission_Pizza_infin>();
        scr_Mission_Medic_infin = GetComponent<Mission_Medic_infin>();
        scr_Mission_Taxi_infin = GetComponent<Mission_Taxi_infin>();
        scr_Missions_TorveVel = GetComponent<Missions_TorveVel>();

        if (Text_Message.gameObject.activeSelf)
        {
            Text_Message.gameObject.SetActive(false);
        }
        if (Text_Briefing.gameObject.activeSelf)
        {
            Text_Briefing.gameObject.SetActive(false);
        }
        // Caches the condition strings before any add_Message call can need them.
        ChangeString();

        // The player lookup is delayed by 0.02 s, so Player, scr_IK_Manager, scr_GTA_Controller
        // and scr_select_control stay null for the first frames; nothing running right after Start
        // may use them.
        StartCoroutine("StartGet", 0.02f);
        Add_Use_button();
        //--------------------
        GameObject audioObject = new GameObject("Mission_audio");
        audioObject.transform.SetParent(Camera.main.transform);
        audioObject.transform.position = Camera.main.transform.position;

        audioObject.AddComponent<AudioSource>();
        ASource_Mission = audioObject.GetComponent<AudioSource>();
        ASource_Mission.playOnAwake = false;
        ASource_Mission.clip = AClip_Mission;
    }

    IEnumerator StartGet(float timer)
    {
        yield return new WaitForSeconds(timer);
        // If no object carries the Player tag, Player is null and the next line throws.
        Player = GameObject.FindGameObjectWithTag("Player");
        scr_IK_Manager = Player.GetComponent<IK_Manager>();
        scr_GTA_Controller = Player.GetComponent<GTA_Controller>();
        scr_select_control = Camera.main.GetComponent<select_control>();

        // The taxi component takes the Transform, the others take the GameObject.
        scr_Mission_Taxi_infin.Player = Player.transform;
        scr_Mission_Medic_infin.Player = Player;
        scr_Mission_Pizza_infin.Player = Player;
        scr_Missions_TorveVel.Player = Player;
        scr_Missions_TorveVel.scr_IK_Manager = scr_IK_Manager;

        // First run only: place the player at the fixed start point, begin mission 0 with no
        // warp animation (id -1), then bump the saved state to 1 so this branch never repeats.
        if (mission_State == 0)
        {

            number_of_Mission = 0;
            Player.transform.position = new Vector3(217, 6, 270);
            Player.transform.rotation = Quaternion.identity;
            StartCoroutine("StartMission", -1);
            SaveMissionState();
        }
    }
    //вызывается триггером входа в точку старта
    public IEnumerator StartMission(int id)
    {
        if (id == 0)//Радар не видеть
        {
            Anim_Warp.Play("Locate_Disable");
        }
        if (id == 1)
        {
            Anim_Warp.Play("Locate");
            yield return new WaitForSeconds(0.3f);
        }
        ASource_Mission.clip = AClip_Mission;
        ChangeMessage(); ChangeBriefing();
        isBriefing = true;
        ChangeMission();
        // Delay 0 shows the first briefing page at once.
        StartCoroutine("Briefing_SwitchText", 0);
    }
    /// <summary>
    /// Success plays the completion message with its own clip. Failure marks the Wasted panel as a
    /// mission failure before showing it.
    /// </summary>
    public void EndMission(bool isFail)//вызывается триггером окончания выполнения задания
    {
        if (!isFail)
        {
            Anim_Warp.Play("Locate");
            add_Message(3, 0, 0);
        }
        else
        {
            scr_UI_element.Wasted_Panel.gameObject.GetComponent<Wasted>().isMissionFail = true;
            scr_UI_element.Wasted_Panel.SetActive(true);
        }
        Radar_Icon(true);
    }
    public void Radar_Icon(bool isActive)
    {
    }
    /// <summary>
    /// Called once from Start; each further call would add another listener, and one press would
    /// then run EnterCar_To_Mission more than once.
    /// </summary>
    public void Add_Use_button()
    {
        scr_UI_element.button_USE.onClick.AddListener(() => { EnterCar_To_Mission(); });
    }
    /// <summary>
    /// Runs on each press of the USE button. While scr_select_control holds a control_object, a
    /// medic or taxi car starts its mission when no other mission is running, and Car_player_6 is
    /// passed on to TorveVel; these checks are skipped while the pizza mission runs. Without a
    /// control_object, a running taxi or medic mission ends with message 4 and its briefing is
    /// hidden. The pizza component gets Exit_Car with true or false depending on which branch ran.
    /// </summary>
    void EnterCar_To_Mission()//Используем вход в машину
    {
        if (scr_select_control.control_object)
        {
            if (!scr_Mission_Pizza_infin.isMission)
            {
                if (scr_select_control.control_object.name == "Car_medic" & !isAnyMission)
                {
                    number_of_Mission = -2;
                    StartCoroutine("StartMission", 0);
                }
                if (scr_select_control.control_object.name == "Car_taxi" & !isAnyMission)
                {
                    number_of_Mission = -3;

                    StartCoroutine("StartMission", 0);
                }
                if (scr_select_control.control_object.name == "Car_player_6")//взаимосвязь миссии с контроллером миссий
                {
                    scr_Missions_TorveVel.Enter_Car();
                }
            }
            // Runs after the block above, so a pizza mission with a control object reaches
            // Exit_Car(false) here.
            if (scr_Mission_Pizza_infin.isMission & scr_select_control.control_object)
            {
                scr_Mission_Pizza_infin.Exit_Car(false);
            }
        }
        else
        {
            if (scr_Mission_Taxi_infin.isMission)
            {
                add_Message(0, 4, 0);
                scr_Mission_Taxi_infin.End_Mission();
                isBriefing = false;
                Text_Briefing.gameObject.SetActive(false);
            }
            if (scr_Mission_Medic_infin.isMission)
            {
                add_Message(0, 4, 0);
                scr_Mission_Medic_infin.End_Mission();
                isBriefing = false;
                Text_Briefing.gameObject.SetActive(false);
            }
            if (scr_Mission_Pizza_infin.isMission)
            {
                scr_Mission_Pizza_infin.Exit_Car(true);
            }
        }

    }
    /// <summary>
    /// Shows the page at index Length - briefing_Length, so pages play in order. Example with one
    /// page: briefing_Length 1 shows index 0 and drops to 0; 15 s later the next call finds 0,
    /// clears isBriefing and hides the text. Clearing isBriefing is what releases mission
    /// components waiting on the briefing.
    /// </summary>
    IEnumerator Briefing_SwitchText(float timer)
    {
        if (isBriefing)
        {

            yield return new WaitForSeconds(timer);
            if (briefing_Length > 0)
            {
                Text_Briefing.text = text_Briefing[text_Briefing.Length - briefing_Length];
                briefing_Length--;
                StartCoroutine(Briefing_SwitchText(15));
                Text_Briefing.gameObject.SetActive(true);
            }
            else
            {
                isBriefing = false;
                Text_Briefing.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Clearing isBriefing here lets waiting mission components start at once instead of after the
    /// page timer.
    /// </summary>
    public void Button_Briefing_Stop()
    {
        StopCoroutine("Briefing_SwitchText");

        isBriefing = false;
        Text_Briefing.gameObject.SetActive(false);
    }

    /// <summary>
    /// Adds to the saved "pl_m" value and copies the result into scr_UI_element.pl_m; a negative
    /// amount subtracts. Example: a stored 100 with addMoney 25 saves and shows 125.
    /// </summary>
    public void SaveLoadMoney(int addMoney)
    {
        //Save
        PlayerPrefs.SetInt("pl_m", (PlayerPrefs.GetInt("pl_m") + addMoney));
        //Load
        scr_UI_element.pl_m = PlayerPrefs.GetInt("pl_m");
    }
    /// <summary>
    /// Increments from the in-memory value, then rereads it and passes it to Crazy_Joe_Mission.
    /// Example: 0 saves 1, and the first-run branch in StartGet no longer matches on later loads.
    /// </summary>
    public void SaveMissionState()
    {
        PlayerPrefs.SetInt("Miss_State", (mission_State + 1));
        mission_State = PlayerPrefs.GetInt("Miss_State");
        Crazy_Joe_Mission.Mission = mission_State;
    }
    /// <summary>
    /// number_of_Mission is only replaced when no mission is running or the point is -1. Only -1
    /// has a case: it needs the PlayerPrefs key "MissionTime" at 0 and a collider tagged Player,
    /// then starts with the Locate animation and hides the entry point and its radar target.
    /// </summary>
    public void Enter_Point(Collider other, Mission_AddTimer Ent_Pt, int Cur_miss)
    {
        if (!isAnyMission | Cur_miss == -1)
        {
            number_of_Mission = Cur_miss;
        }
        switch (Cur_miss)
        {
            case -1:
                if (PlayerPrefs.GetInt("MissionTime") == 0 && other.tag == "Player")
                {
                    StartCoroutine("StartMission", 1);
                    Ent_Pt.gameObject.SetActive(false);
                    Ent_Pt._RadarTarget.enabled = false;
                }
                break;
        }
    }
    /// <summary>
    /// The pizza mission takes priority over TorveVel. An empty temp_pick_obj means pick up; a held
    /// one means put down.
    /// </summary>
    public void Button_Pick_UP_Down()
    {
        if (scr_Mission_Pizza_infin.isMission)
        {
            if (!scr_Mission_Pizza_infin.temp_pick_obj)
            {
                scr_Mission_Pizza_infin.Button_UP();
            }
            else
            {
                scr_Mission_Pizza_infin.Button_Down();
            }
        }
        else
            if (scr_Missions_TorveVel.isMission)
        {
            if (!scr_Missions_TorveVel.temp_pick_obj)
            {
                scr_Missions_TorveVel.Button_UP();
            }
            else
            {
                scr_Missions_TorveVel.Button_Down();
            }
        }
    }
    /// <summary>
    /// State 0 shows text_Message[number_Message]. State 1 appends the level, so medic level 2
    /// shows text_Message[1] + " 2". States 3 to 8 ignore number_Message and use the cached
    /// strings. Any other state keeps the old text but still plays the sound and restarts the
    /// display. text_Message must come from ChangeMessage for the current mission, and an index
    /// past its length throws.
    /// </summary>
    public void add_Message(int State, int number_Message, int LVL)
    {
        // The default clip is reset here because state 3 swaps in the completion clip.
        ASource_Mission.clip = AClip_Mission;
        switch (State)
        {
            case 0:
                Text_Message.text = text_Message[number_Message];
                break;
            case 1:
                Text_Message.text = text_Message[number_Message] + " " + LVL;
                break;
            case 3://Задание выполнено
                Text_Message.text = text_MissionComplete;
                ASource_Mission.clip = AClip_Miss_Complete;
                break;
            case 4:
                Text_Message.text = text_DeactiveWeapon;
                break;
            case 5:
                Text_Message.text = text_MissionBank_buy;
                break;
            case 6:
                Text_Message.text = text_DownCops;
                break;
            case 7://работа пиццера закончилась
                Text_Message.text = text_PizzaEmpty;
                break;
            case 8:
                Text_Message.text = text_MissionEmpty;
                break;
        }
        ASource_Mission.Play();
        Text_Message.gameObject.SetActive(true);
        // Restores full opacity at once, since an earlier fade may have left the text transparent.
        Text_Message.CrossFadeAlpha(1, 0, false);
        // Stopping both pending coroutines restarts the cycle of 2 s shown, 3 s fade and then
        // disable, so an older Disable_Message cannot hide the new text early.
        StopCoroutine("Hide_Message");
        StopCoroutine("Disable_Message");
        StartCoroutine("Hide_Message", 2);
    }
    /// <summary>
    /// The disable delay of 3 s matches the fade length, so the object turns off just as the text
    /// becomes invisible.
    /// </summary>
    IEnumerator Hide_Message(float timer)
    {
        yield return new WaitForSeconds(timer);
        Text_Message.CrossFadeAlpha(0f, 3f, false);
        StartCoroutine("Disable_Message", 3);
    }
    IEnumerator Disable_Message(float timer)
    {
        yield return new WaitForSeconds(timer);
        Text_Message.gameObject.SetActive(false);
    }
    /// <summary>
    /// A zero value leaves its text alone. Each nonzero value flashes fully visible and fades over
    /// 3 s; for example, addTime 15 shows "+15 sec".
    /// </summary>
    public void Message_AddTime(int addTime, int addMoney)
    {
        if (addTime != 0)
        {
            Text_Infin_addTime.text = ("+" + addTime + " sec");
            Text_Infin_addTime.CrossFadeAlpha(1, 0, false);
            Text_Infin_addTime.CrossFadeAlpha(0, 3, false);
        }
        if (addMoney != 0)
        {
            Text_Infin_addMoney.text = ("+" + addMoney + " $");
            Text_Infin_addMoney.CrossFadeAlpha(1, 0, false);
            Text_Infin_addMoney.CrossFadeAlpha(0, 3, false);
        }
    }
    /// <summary>
    /// Seconds are cut to whole numbers and are not zero-padded, unlike in Taxi_Time_Animator.
    /// </summary>
    public void ShowTimer(float mm, float ss, int lvl, int freePlace)
    {
        Text_Timer.text = (Localization.Text_Timer + " " + mm + " : " + ((int)ss) + " ");
        Text_lvl_mission.text = (Localization.Text_lvl_mission + " " + lvl);
        Text_Free_Place.text = (Localization.Text_Free_Place + " " + freePlace);
    }
    /// <summary>
    /// Sets both bonus texts to transparent so they only appear when Message_AddTime fades them in.
    /// </summary>
    public void Info_Ifinity_Missions(bool isEnable)
    {
        UI_info_infinity_missions.SetActive(isEnable);
        if (isEnable)
        {
            if (!Text_Infin_addTime.gameObject.activeSelf)
            {
                Text_Infin_addTime.gameObject.SetActive(true);
            }
            Text_Infin_addTime.CrossFadeAlpha(0, 0, false);
            Text_Infin_addMoney.CrossFadeAlpha(0, 0, false);
        }
    }
    public void Info_Taxi_Missions(bool isEnable)
    {
        UI_info_Taxi_missions.SetActive(isEnable);
        if (isEnable)
        {
            if (Text_Taxi_Time.gameObject.activeSelf)
            {
                Text_Infin_addTime.gameObject.SetActive(false);
            }
            Text_Taxi_Money.CrossFadeAlpha(0, 0, false);
        }
    }

    /// <summary>
    /// Seconds below 10 are padded, so mm 1 and ss 5.7 show "1:05". A timer under 10 sets isGiveUp
    /// on the animator. The money popup only appears when the time bar turns from visible to
    /// hidden, and the fares text only changes when lvl rises above old_Fares.
    /// </summary>
    public void Taxi_Time_Animator(float timer, float mm, float ss, int lvl, int money, bool isActive_Anim)
    {
        if (ss < 10)
        {
            Text_Taxi_Time.text = (Localization.Text_Timer + " " + (int)mm + ":0" + (int)ss);
        }
        else
        {
            Text_Taxi_Time.text = (Localization.Text_Timer + " " + (int)mm + ":" + (int)ss);
        }
        if (timer < 10)
        {
            Anim_Taxi_Time.SetBool("isGiveUp", true);
        }
        else
        {
            Anim_Taxi_Time.SetBool("isGiveUp", false);
        }
        if (isActive_Anim)
        {
            if (!Taxi_Time_Line.gameObject.transform.parent.gameObject.activeSelf)
            {
                Taxi_Time_Line.gameObject.transform.parent.gameObject.SetActive(true);
            }
        }
        else
        {
            if (Taxi_Time_Line.gameObject.transform.parent.gameObject.activeSelf)
            {
                Taxi_Time_Line.gameObject.transform.parent.gameObject.SetActive(false);

                if (money != 0)
                {
                    Text_Taxi_Money.text = ("+" + money);
                    Text_Taxi_Money.CrossFadeAlpha(1, 0, false);
                    Text_Taxi_Money.CrossFadeAlpha(0, 3, false);
                }
            }
        }
        if (old_Fares < lvl)
        {
            Text_Taxi_Fares.text = (Localization.mission_task[2] + lvl);
            old_Fares = lvl;
        }
    }
    /// <summary>
    /// Only the negative numbers start a component; 0 to 7 load strings only. Radar_Icon(false)
    /// runs for every number.
    /// </summary>
    void ChangeMission()
    {
        switch (number_of_Mission)
        {
            case -3:
                scr_Mission_Taxi_infin.Start_Mission();
                break;
            case -2:
                scr_Mission_Medic_infin.Start_Mission();
                break;
            case -1:
                scr_Mission_Pizza_infin.Start_Mission();
                break;
        }
        Radar_Icon(false);
    }
    /// <summary>
    /// The array sizes set the valid number_Message range for add_Message; for example, the pizza
    /// set (-1) has 4 entries, so index 4 throws. A number outside -3 to 7 keeps the previous
    /// array.
    /// </summary>
    void ChangeMessage()
    {
        switch (number_of_Mission)
        {
            case -3:
                text_Message = new string[5];
                text_Message[0] = Localization.mission_task[0];
                text_Message[1] = Localization.mission_task[1];
                text_Message[2] = Localization.mission_task[2];
                text_Message[3] = Localization.mission_task[3];
                text_Message[4] = Localization.mission_task[4];
                break;
            case -2:
                text_Message = new string[5];
                text_Message[0] = text_DeactiveWeapon;
                text_Message[1] = Localization.mission_task[2];
                text_Message[2] = Localization.mission_task[5];
                text_Message[3] = Localization.mission_task[6];
                text_Message[4] = Localization.mission_task[4];
                break;
            case -1:
                text_Message = new string[4];
                text_Message[0] = text_DeactiveWeapon;
                text_Message[1] = Localization.mission_task[2];
                text_Message[2] = Localization.mission_task[5];
                text_Message[3] = Localization.mission_task[6];
                break;
            case 0:
                text_Message = new string[11];
                text_Message[0] = Localization.mission_task[7];
                text_Message[1] = Localization.mission_task[8];
                text_Message[2] = Localization.mission_task[9];
                text_Message[3] = Localization.mission_task[10];
                text_Message[4] = Localization.mission_task[11];
                text_Message[5] = Localization.mission_task[12];
                text_Message[6] = Localization.mission_task[13];
                text_Message[7] = Localization.mission_task[14];
                text_Message[8] = Localization.mission_task[15];
                text_Message[9] = Localization.mission_task[16];
                text_Message[10] = Localization.mission_task[17];
                break;
            case 1:
                text_Message = new string[1];
                text_Message[0] = Localization.mission_task[18];
                break;
            case 2:
                text_Message = new string[1];
                text_Message[0] = Localization.mission_task[19];
                break;
            case 3:
                text_Message = new string[1];
                text_Message[0] = Localization.mission_task[20];
                break;
            case 4:
                text_Message = new string[2];
                text_Message[0] = Localization.mission_task[21];
                text_Message[1] = Localization.mission_task[22];
                break;
            case 5:
                text_Message = new string[5];
                text_Message[0] = Localization.mission_task[23];
                text_Message[1] = Localization.mission_task[24];
                text_Message[2] = Localization.mission_task[25];
                text_Message[3] = Localization.mission_task[26];
                text_Message[4] = Localization.mission_task[27];
                break;
            case 6:
                text_Message = new string[8];
                text_Message[0] = Localization.mission_task[28];
                text_Message[1] = Localization.mission_task[29];
                text_Message[2] = Localization.mission_task[30];
                text_Message[3] = Localization.mission_task[31];
                text_Message[4] = Localization.mission_task[32];
                text_Message[5] = Localization.mission_task[33];
                text_Message[6] = Localization.mission_task[34];
                text_Message[7] = Localization.mission_task[35];
                break;
            case 7:
                text_Message = new string[1];
                text_Message[0] = Localization.mission_task[36];
                break;
        }
    }
    /// <summary>
    /// Each case loads one page. Resetting briefing_Length to the length makes Briefing_SwitchText
    /// start from the first page. A number outside -3 to 7 keeps the previous array, and if none
    /// was ever loaded, reading Length throws.
    /// </summary>
    void ChangeBriefing()
    {
        switch (number_of_Mission)
        {
            case -3:
                text_Briefing = new string[1];
                text_Briefing[0] = Localization.mission_text[0];
                break;
            case -2:
                text_Briefing = new string[1];
                text_Briefing[0] = Localization.mission_text[1];
                break;
            case -1:
                text_Briefing = new string[1];
                text_Briefing[0] = Localization.mission_text[2];
                break;
            case 0:
                text_Briefing = new string[1];
                text_Briefing[0] = Localization.mission_text[3];
                break;
            case 1:
                text_Briefing = new string[1];
                text_Briefing[0] = Localization.mission_text[4];
                break;
            case 2:
                text_Briefing = new string[1];
                text_Briefing[0] = Localization.mission_text[5];
                break;
            case 3:
                text_Briefing = new string[1];
                text_Briefing[0] = Localization.mission_text[6];
                break;
            case 4:
                text_Briefing = new string[1];
                text_Briefing[0] = Localization.mission_text[7];
                break;
            case 5:
                text_Briefing = new string[1];
                text_Briefing[0] = Localization.mission_text[8];
                break;
            case 6:
                text_Briefing = new string[1];
                text_Briefing[0] = Localization.mission_text[9];
                break;
            case 7:
                text_Briefing = new string[1];
                text_Briefing[0] = Localization.mission_text[10];
                break;
        }
        briefing_Length = text_Briefing.Length;
    }
    /// <summary>
    /// Fills the fixed strings that add_Message uses for states 3 to 8 and that the medic and pizza
    /// message sets reuse.
    /// </summary>
    void ChangeString()
    {
        text_DeactiveWeapon = Localization.mission_if[0];
        text_MissionComplete = Localization.mission_if[1];
        text_MissionBank_buy = Localization.mission_if[2];
        text_DownCops = Localization.mission_if[3];
        text_PizzaEmpty = Localization.mission_if[4];
        text_MissionEmpty = Localization.mission_if[5];
    }
}
