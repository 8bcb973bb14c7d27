/*
 * Drives the in-game HUD each frame. Update reads shared static state (health, wanted level,
 * arrest progress, ammo granted by pickups) and turns it into text, fill amounts, a blood overlay,
 * sounds and panel visibility. Money is stored in PlayerPrefs under "pl_m": pl_m holds the
 * balance, and temp_pl_m is the shown counter that eases toward it. Pickups and purchases set
 * enable_add_loot, and the next Update shows a money or ammo message and clears the flag. Button
 * handlers forward input to the player controller, buy goods by matching the text of
 * text_buy_info, and pause the game or leave the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_element : MonoBehaviour
{
    public TSTrafficSpawner TSTrafficSpawner_scr;
    /// <summary>
    /// Current aim reticle size; any value above 35 is eased back to 35 by Update.
    /// </summary>
    [HideInInspector]
    public float size_aim;
    public AudioClip[] clip_hit;
    public AudioClip clip_Money_pick;
    public AudioClip clip_Ammo_pick;
    public AudioClip clip_Buy;
    public AudioClip SlowMotion;
    public AudioSource Source_sound;
    /// <summary>
    /// Seconds until the next connectivity check that decides whether the free-money button is
    /// shown; it starts at 0, so the first Update checks at once.
    /// </summary>
    private float timer_show_free_money;
    private float dist_pl_cop;
    private float timer_cop_level;
    private float timer_show_loot_info;
    /// <summary>
    /// Displayed money value, eased toward pl_m in Update; at pickup time, a gap between it and the
    /// stored balance is reported as collected money.
    /// </summary>
    private float temp_pl_m;
    private float timer_jump;
    /// <summary>
    /// Wanted level, kept between 0 and 6.9 by Update; its integer part is the star count in
    /// indicator_cop_level.
    /// </summary>
    public static float cop_level;
    /// <summary>
    /// Arrest progress from 0 to 1; at 0.99 or more the wasted panel is shown.
    /// </summary>
    public static float arrest_level = 0f;
    public static bool cop_active;
    public static bool status_player;
    /// <summary>
    /// Set by pickups and purchases; the next Update shows the loot message, plays a sound and
    /// clears it.
    /// </summary>
    public static bool enable_add_loot;
    private bool show_button_add_hp;
    private bool paused;
    private bool isBank;
    public static int indicator_cop_level;
    public static int HP_player;
    /// <summary>
    /// Ammo amounts just granted by the last pickup or purchase, one per weapon type; the loot
    /// message reports the last positive one.
    /// </summary>
    public static int ammunition_HANDGUN;
    public static int ammunition_SUBMACHINEGUN;
    public static int ammunition_SHOTGUN;
    public static int ammunition_DAO_12;
    public static int ammunition_RIFLE;
    public static int ammunition_M16;
    public static int ammunition_HEAVY;
    [HideInInspector]
    public int medicine;
    [HideInInspector]
    public int price_goods;
    [HideInInspector]
    public int pl_m;
    [HideInInspector]
    public int HP_player_temp;
    [HideInInspector]
    public GTA_Controller GTA_Controller_scr;
    public GameObject[] image_icon_weapon;
    public GameObject Paused_panel;
    public GameObject Wasted_Panel;
    public GameObject Gameplay_Panel;
    public GameObject Bank_Panel;
    public GameObject Fight_panel;
    public GameObject Black_Comics_Panel;
    public GameObject Loading_Panel;
    public GameObject Combos_panel;
    public GameObject canvas;
    public static Transform police_obj;
    [HideInInspector]
    public Transform player;
    public Image image_Arrest;
    public Image image_indicator_cop;
    public Image pointer_auto_focus;
    public Image button_control_player;
    public Image image_aim;
    public Image image_blood;
    public Image image_Warp;
    public Text text_sum_add_hp;
    public Text text_HP_Player;
    public Text text_price;
    public Text text_buy_info;
    public Text text_loot_info;
    public Text text_money;
    public Text text_ammunition;
    public Text text_resume;
    public Text text_menu;
    public Text text_mission_passed;
    public Text text_next;
    public Text text_combos;
    public Text text_back;
    public Button Button_add_HP;
    public Button button_free_money;
    public Button button_select_weapon;
    public Button button_USE;
    public Button button_BUY;
    public Button button_jump;
    public Button button_aim;
    public Button button_fire;
    public Button button_PickUpDown;
    private Vector2 size_image_aim;
    public Color color_active;
    public Color color_defoult;
    private Vector2 Acc;
    public Radar radar;
    private Animator anim_HP;
    [HideInInspector]
    public Animator anim_image_warp;
    /// <summary>
    /// Fill amount of the star indicator for each whole wanted level from 0 to 6; the 6.9 clamp
    /// keeps the index in range.
    /// </summary>
    private float[] cop_level_image_pos = new float[7] { 0f, 0.165f, 0.335f, 0.504f, 0.67f, 0.83f, 1f };
    public Sprite Sprite_Up;
    public Sprite Sprite_Down;
    [HideInInspector]
    public int[] buy_gun = new int[8];
    /// <summary>
    /// Weapon prices in the order Glock 18, Uzi, Pump SG, DAO 12, AK-47, M4, RPG; price_ammo uses
    /// the same order.
    /// </summary>
    private int[] price_weapon = new int[7] { 500, 750, 1000, 1500, 2000, 2250, 3000 };
    private int[] price_ammo = new int[7] { 24, 60, 24, 18, 90, 90, 50 };
    private int price_big_house = 50000;
    private int price_cactus_cola = 500;
    /// <summary>
    /// True while the mission is paused because the player is wanted, so the pause and the resume
    /// each run only once.
    /// </summary>
    public bool PoliceMessage;
    public bool EscapeCops;
    public int missionNumber;
    public float time;
    /// <summary>
    /// Running total of melee button ids, used to track tutorial progress.
    /// </summary>
    private int melee_button_sum;
    private float t;
    private GameObject mission;
    private RadarTarget[] radarPoints;
    void Start()
    {
        Wasted_Panel.SetActive(false);
        // Time scale persists across scene loads, so it is reset here.
        Time.timeScale = 1.0f;
        Camera.main.GetComponent<GrayscaleEffect>().enabled = false;
        if (Application.loadedLevelName == "testlevel")
        { TSTrafficSpawner_scr.amount = PlayerPrefs.GetInt("slider_traffic_density_value") - 10; }
        if (PlayerPrefs.HasKey("slider_distance_renderer_value"))
        { GetComponent<Camera>().farClipPlane = (PlayerPrefs.GetInt("slider_distance_renderer_value") * 4); }
        else { GetComponent<Camera>().farClipPlane = 300; }
        // The tutorial scene starts with a fixed 500 money and one medicine instead of the saved
        // values.
        pl_m = Application.loadedLevelName == "start_scene" ? 500 : PlayerPrefs.GetInt("pl_m");
        // The counter starts equal to the balance, so no count-up and no money message appears at
        // load.
        temp_pl_m = pl_m;
        medicine = Application.loadedLevelName == "start_scene" ? 1 : PlayerPrefs.GetInt("medicine");
        size_aim = 35f;
        timer_jump = 1.0f;
        // The tutorial starts hurt, so its medicine task can always be done.
        HP_player = Application.loadedLevelName == "start_scene" ? 75 : 100;
        // Static fields keep their values across scene loads, so granted ammo and wanted state are
        // cleared here.
        ammunition_HANDGUN = 0;
        ammunition_SUBMACHINEGUN = 0;
        ammunition_SHOTGUN = 0;
        ammunition_DAO_12 = 0;
        ammunition_RIFLE = 0;
        ammunition_M16 = 0;
        ammunition_HEAVY = 0;
        cop_level = 0f;
        arrest_level = 0;
        timer_cop_level = 30;
        enable_add_loot = false;
        paused = false;
        // Slot 0 is marked owned before the flags are loaded.
        PlayerPrefs.SetInt("buy_gun_0", 1);
        for (int i = 0; i < buy_gun.Length; i++)
        { buy_gun[i] = PlayerPrefs.GetInt("buy_gun_" + i); }
        anim_HP = text_HP_Player.GetComponent<Animator>();
        anim_image_warp = image_Warp.GetComponent<Animator>();
        // The blood overlay starts active but fully transparent.
        Bloods_Deactive();
        // The free-money button stays hidden until a connectivity check succeeds.
        button_free_money.gameObject.SetActive(false);
        if (Application.loadedLevelName == "testlevel") { StartCoroutine(wwwGETUrl()); }
        text_resume.text = Localization.game_continue;
        text_menu.text = Localization.game_quit;
        text_mission_passed.text = Localization.mission_if[1];
        text_next.text = Localization.game_next;
        if (Application.loadedLevelName == "testlevel")
        {
            text_combos.text = Localization.menu_combos;
            text_back.text = Localization.back;
        }
    }

    IEnumerator find_scr()
    {
        yield return new WaitForSeconds(0.5f);
        player = GetComponent<StartGame>().Player.transform;
        GTA_Controller_scr = player.GetComponent<GTA_Controller>();
    }

    /// <summary>
    /// Sends a web request and shows the free-money button only if the request completes without an
    /// error, so the button appears only when a connection is available.
    /// </summary>
    IEnumerator wwwGETUrl()
    {
        WWW www = new WWW("http://www.google.com");
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        { button_free_money.gameObject.SetActive(false); }
        else
        { button_free_money.gameObject.SetActive(true); }
    }

    void Update()
    {
        text_sum_add_hp.text = "" + medicine;

        // The connectivity check repeats every 60 seconds; free_money pushes the next check out to
        // 180 seconds.
        if (timer_show_free_money > 0)
        {
            timer_show_free_money -= Time.deltaTime;
        }
        else
        {
            StartCoroutine(wwwGETUrl());
            timer_show_free_money = 60f;
        }

        // Clamping comes first so the star index and the health text below stay in range.
        HP_player = Mathf.Clamp(HP_player, 0, 100);
        cop_level = Mathf.Clamp(cop_level, 0f, 6.9f);
        indicator_cop_level = (int)cop_level;

        // While show_button_hp runs, the button and count fade out instead of following health;
        // otherwise the heal button shows whenever health is below 100.
        if (!show_button_add_hp)
        {
            if (HP_player < 100)
            {
                Button_add_HP.gameObject.SetActive(true);
            }
            else
            {
                Button_add_HP.gameObject.SetActive(false);
            }
        }
        else
        {
            text_sum_add_hp.CrossFadeAlpha(0.0f, 2f, false);
            Button_add_HP.GetComponent<Image>().CrossFadeAlpha(0f, 2f, false);
        }

        // Runs while cop_active is false and the player has a wanted level.
        if (!cop_active & cop_level > 0f)
        {
            // Pauses the current mission once on becoming wanted, and only in missions flagged by
            // MissionTime.
            if (!PoliceMessage && PlayerPrefs.GetInt("MissionTime") == 1)
            {
                PoliceMessage = true;
                SetMissionPaused(true);
            }

            // At about one star the level lasts through a 30-second countdown: the radar shows
            // cops for the first 15 seconds and a search for the rest, then the level drops to 0.
            if (cop_level <= 1.05f)
            {

                if (timer_cop_level > 0f)
                {
                    timer_cop_level -= Time.deltaTime;

                    if (timer_cop_level > 15f)
                    {
                        radar.Cops = true;
                    }
                    else
                    {
                        radar.Cops = false;
                        radar.CopsSearch = true;
                    }

                    cops_stars.enabled = true;
                }
                else
                {
                    cop_level = 0f;
                    radar.Cops = false;
                    radar.CopsSearch = false;
                }
            }
            else
            {
                // Higher levels keep the countdown full and decay slowly. The loss per second is 1
                // / (100 + stars), e.g. about 103 seconds per star at 3 stars, until the low-level
                // countdown takes over.
                timer_cop_level = 30f;
                cop_level -= Time.deltaTime / (100 + indicator_cop_level);
                radar.Cops = true;

                cops_stars.enabled = false;
                cops_stars.GetComponent<Image>().color = new Color(255f, 255f, 255f, 255f);
            }
        }
        else
        {
            // Resumes the mission once the wanted branch above is left.
            if (PoliceMessage && PlayerPrefs.GetInt("MissionTime") == 1)
            {
                PoliceMessage = false;
                SetMissionPaused(false);
            }

            // With no stars the countdown waits at 30 seconds for the next low level.
            timer_cop_level = 30f;

            if (Application.loadedLevelName == "testlevel")
            {
                cops_stars.enabled = false;
                cops_stars.GetComponent<Image>().color = new Color(255f, 255f, 255f, 255f);
            }
        }



        arrest_level = Mathf.Clamp(arrest_level, 0.0f, 1.0f);

        image_Arrest.gameObject.SetActive(arrest_level > 0.0f ? true : false);
        image_Arrest.fillAmount = arrest_level;

        // Arrest fills only while a police car is set, the player status is set, and the car is
        // within 10 units and slower than 50. The rate is 1 / (15 + 2 × distance) per second, e.g.
        // 1/25 at 5 units, so 25 seconds from zero. Otherwise arrest drains at 1/10 per second.
        if (arrest_level < 0.99f)
        {
            if (police_obj != null && status_player)
            {
                dist_pl_cop = Vector3.Distance(player.position, police_obj.position);
                if (dist_pl_cop < 10f && police_obj.GetComponent<CarControl>().Speed < 50f)
                {
                    arrest_level = Mathf.MoveTowards(arrest_level, 1f, Time.deltaTime / (15 + dist_pl_cop * 2f));
                }
                else
                {
                    arrest_level = Mathf.MoveTowards(arrest_level, 0f, Time.deltaTime / 10f);
                    // A police car farther than 25 units away is forgotten, so arrest only drains
                    // until another car is assigned.
                    if (dist_pl_cop > 25f) { police_obj = null; }
                }
            }
            else
            {
                arrest_level = Mathf.MoveTowards(arrest_level, 0f, Time.deltaTime / 10f);
            }
        }

        else
        {
            // Once the bar is full it stops changing here, and the wasted panel stays shown.
            Wasted_Panel.gameObject.SetActive(true);
        }

        // A reticle larger than 35 eases back to 35 at 30 units per second.
        if (size_aim > 35f)
        {
            size_aim = Mathf.MoveTowards(size_aim, 35f, Time.deltaTime * 30f);
            size_image_aim = new Vector2(size_aim, size_aim);
            image_aim.rectTransform.sizeDelta = size_image_aim;
        }

        if (GTA_Controller_scr != null)
        {
            button_aim.image.color = GTA_Controller_scr.IS_AIMING == true ? color_active : color_defoult;
        }

        // Jump cooldown counts down here; button_control jumps only when it is at zero or below.
        if (timer_jump > .0f) { timer_jump -= Time.deltaTime; }

        /////PICK UP LOOT
        if (enable_add_loot)
        {
            // Reloads the stored balance, which add_loot may have raised directly in PlayerPrefs.
            pl_m = PlayerPrefs.GetInt("pl_m");
            // Full alpha again, as the last message faded it out.
            text_loot_info.CrossFadeAlpha(1f, 0f, false);
            // A balance different from the shown counter means money was picked up, and the
            // message shows the gap, e.g. a balance of 1020 with a counter of 1000 shows Money
            // 20$. A purchase sets the counter to the new balance first, so it falls through to
            // the ammo message.
            if (pl_m != temp_pl_m)
            {
                text_loot_info.gameObject.SetActive(true);
                text_loot_info.text = "Money " + (pl_m - (int)temp_pl_m) + "$";
                text_loot_info.CrossFadeAlpha(0.0f, 2.5f, false);
                timer_show_loot_info = 3f;
                Source_sound.clip = clip_Money_pick;
                Source_sound.Play();
            }
            else
            {
                text_loot_info.gameObject.SetActive(true);
                // Each later check overwrites the text, so only the last positive ammo type is
                // named; add_loot zeroes the other types so that only one is set.
                if (ammunition_HANDGUN > 0)
                {
                    text_loot_info.text = "+" + ammunition_HANDGUN + " Glock 18 ammo";
                }
                if (ammunition_SUBMACHINEGUN > 0)
                {
                    text_loot_info.text = "+" + ammunition_SUBMACHINEGUN + " Uzi ammo";
                }
                if (ammunition_SHOTGUN > 0)
                {
                    text_loot_info.text = "+" + ammunition_SHOTGUN + " Pump SG ammo";
                }
                if (ammunition_DAO_12 > 0)
                {
                    text_loot_info.text = "+" + ammunition_DAO_12 + " Dao 12 ammo";
                }
                if (ammunition_RIFLE > 0)
                {
                    text_loot_info.text = "+" + ammunition_RIFLE + " AK-47 ammo";
                }
                if (ammunition_M16 > 0)
                {
                    text_loot_info.text = "+" + ammunition_M16 + " M4 ammo";
                }
                if (ammunition_HEAVY > 0)
                {
                    text_loot_info.text = "+" + ammunition_HEAVY + " RPG ammo";
                }
                text_loot_info.CrossFadeAlpha(0.0f, 2.5f, false);
                timer_show_loot_info = 3f;
                GTA_Controller_scr.update_ammo = true;
                Source_sound.clip = clip_Ammo_pick;
                Source_sound.Play();
            }
            enable_add_loot = false;
        }

        else
        {
            // The shown counter eases toward the balance by a factor of twice the frame time, e.g.
            // going from 1000 toward 1500 at 0.016 s per frame, it gains 16 on the first frame.
            if (temp_pl_m != pl_m)
            {
                // With time frozen, deltaTime is zero, so the real-time clock drives the factor
                // instead. Lerp clamps the factor to 1, so after the first half second of play the
                // counter jumps straight to the balance.
                if (Time.timeScale < 0.1f)
                {
                    temp_pl_m = Mathf.Lerp(temp_pl_m, pl_m, Time.realtimeSinceStartup * 2);
                }
                else
                {
                    temp_pl_m = Mathf.Lerp(temp_pl_m, pl_m, Time.deltaTime * 2);
                }
                // Snaps the last few units, and also any drop, since a lower balance gives a
                // negative gap.
                if (pl_m - temp_pl_m < 5f) { temp_pl_m = pl_m; }
            }
            // Hides the loot text once the 3-second timer set by a pickup runs out.
            text_loot_info.gameObject.SetActive((timer_show_loot_info -= Time.deltaTime) >= 0 ? true : false);
        }

        text_money.text = "" + (int)temp_pl_m + " $";

        // The price follows the text of text_buy_info; text that matches no item keeps the
        // previous price.
        if (text_buy_info.text == "Glock 18") { price_goods = price_weapon[0]; }
        if (text_buy_info.text == "Uzi") { price_goods = price_weapon[1]; }
        if (text_buy_info.text == "Pump SG") { price_goods = price_weapon[2]; }
        if (text_buy_info.text == "DAO 12") { price_goods = price_weapon[3]; }
        if (text_buy_info.text == "AK-47") { price_goods = price_weapon[4]; }
        if (text_buy_info.text == "M4") { price_goods = price_weapon[5]; }
        if (text_buy_info.text == "RPG") { price_goods = price_weapon[6]; }
        if (text_buy_info.text == "Ammo Glock 18") { price_goods = price_ammo[0]; }
        if (text_buy_info.text == "Ammo Uzi") { price_goods = price_ammo[1]; }
        if (text_buy_info.text == "Ammo Pump SG") { price_goods = price_ammo[2]; }
        if (text_buy_info.text == "Ammo DAO 12") { price_goods = price_ammo[3]; }
        if (text_buy_info.text == "Ammo AK-47") { price_goods = price_ammo[4]; }
        if (text_buy_info.text == "Ammo M4") { price_goods = price_ammo[5]; }
        if (text_buy_info.text == "Ammo RPG") { price_goods = price_ammo[6]; }
        if (text_buy_info.text == "Cactus Cola") { price_goods = price_cactus_cola; }
        if (text_buy_info.text == "Big house") { price_goods = price_big_house; }

        text_price.text = "" + price_goods + " $";

        text_HP_Player.text = "" + HP_player + " HP";

        // Star indicator fill comes from the whole wanted level, e.g. 3.4 gives index 3 and a fill
        // of 0.504.
        image_indicator_cop.fillAmount = cop_level_image_pos[indicator_cop_level];
        Bloods();

        // A stored Sound value of 1 mutes all audio through the listener.
        if (PlayerPrefs.GetInt("Sound")==1)
        { AudioListener.pause = true; }
        else { AudioListener.pause = false; }

        CopsMusic();
    }

    public AudioSource copsMusic;
    bool isCops;
    /// <summary>
    /// Chase music starts once the level passes 1 and stops only when it is exactly 0, so it keeps
    /// playing while the level decays through the low range.
    /// </summary>
    private void CopsMusic()
    {
        if (!isCops && cop_level > 1)
        {
            isCops = true;
            copsMusic.Play();
        }

        if (isCops && cop_level == 0)
        {
            isCops = false;
            copsMusic.Stop();
        }
    }

    public Animator cops_stars;

    /// <summary>
    /// Pausing caches the current mission and its radar targets, and resuming reuses that cache, so
    /// a pause must come before any resume. Both post a message through Localization and switch the
    /// mission object and the k and j objects of each target.
    /// </summary>
    private void SetMissionPaused(bool pause)
    {

        if (pause)
        {
            mission = GetComponent<Localization>()._Missions.curMission;
            radarPoints = mission.GetComponentsInChildren<RadarTarget>();
        }
        
        GetComponent<Localization>().MessageTime(5, 1, new string[] { pause ? Localization.mission_if[3] : Localization.GameText[0][10] });
        mission.gameObject.SetActive(!pause);
        
        foreach (RadarTarget target in radarPoints)
        {
            target.k.SetActive(!pause);
            target.j.SetActive(!pause);
        }

    }

    

    /// <summary>
    /// Buys the item named by text_buy_info at price_goods and saves the new balance. Weapons set
    /// their owned flag and a starting ammo amount; ammo items set only the amount. Every item
    /// except the big house raises enable_add_loot, so the next Update reports the grant.
    /// </summary>
    public void button_buy()
    {
        // Nothing happens when the balance is too low.
        if (pl_m >= price_goods)
        {
            pl_m -= price_goods;
            PlayerPrefs.SetInt("pl_m", pl_m);
            // The counter drops with the balance, so the loot path shows what was bought, not a
            // money message.
            temp_pl_m = pl_m;

            // Owned flags use the keys buy_gun_1 to buy_gun_7 in price-table order; the ammo
            // amount set here is what the loot message reports.
            if (text_buy_info.text == "Glock 18")
            {
                PlayerPrefs.SetInt("buy_gun_1", 1);
                ammunition_HANDGUN = 12;
            }
            if (text_buy_info.text == "Uzi")
            {
                PlayerPrefs.SetInt("buy_gun_2", 1);
                ammunition_SUBMACHINEGUN = 30;
            }
            if (text_buy_info.text == "Pump SG")
            {
                PlayerPrefs.SetInt("buy_gun_3", 1);
                ammunition_SHOTGUN = 8;
            }
            if (text_buy_info.text == "DAO 12")
            {
                PlayerPrefs.SetInt("buy_gun_4", 1);
                ammunition_DAO_12 = 6;
            }
            if (text_buy_info.text == "AK-47")
            {
                PlayerPrefs.SetInt("buy_gun_5", 1);
                ammunition_RIFLE = 30;
            }
            if (text_buy_info.text == "M4")
            {
                PlayerPrefs.SetInt("buy_gun_6", 1);
                ammunition_M16 = 30;
            }
            if (text_buy_info.text == "RPG")
            {
                PlayerPrefs.SetInt("buy_gun_7", 1);
                ammunition_HEAVY = 1;
            }
            if (text_buy_info.text == "Ammo Glock 18")
            {
                ammunition_HANDGUN = 12;
            }
            if (text_buy_info.text == "Ammo Uzi")
            {
                ammunition_SUBMACHINEGUN = 30;
            }
            if (text_buy_info.text == "Ammo Pump SG")
            {
                ammunition_SHOTGUN = 8;
            }
            if (text_buy_info.text == "Ammo DAO 12")
            {
                ammunition_DAO_12 = 6;
            }
            if (text_buy_info.text == "Ammo AK-47")
            {
                ammunition_RIFLE = 30;
            }
            if (text_buy_info.text == "Ammo M4")
            {
                ammunition_M16 = 30;
            }
            if (text_buy_info.text == "Ammo RPG")
            {
                ammunition_HEAVY = 1;
            }

            // Cactus Cola heals fully and adds one medicine, saved at once; in the tutorial it
            // advances the mission once step8 is set.
            if (text_buy_info.text == "Cactus Cola")
            {
                HP_player = 100;
                medicine++;
                PlayerPrefs.SetInt("medicine", medicine);
                medicine = PlayerPrefs.GetInt("medicine");
                // Makes Update fade the heal button instead of toggling it while show_button_hp
                // runs.
                show_button_add_hp = true;
                StartCoroutine(show_button_hp());
                if (Application.loadedLevelName == "start_scene" && GetComponent<StartGame>().Player.GetComponent<GTA_Controller>().mis0.step8)
                {
                    GetComponent<StartGame>().Player.GetComponent<GTA_Controller>().mis0.Step10();
                }
            }

            // The big house only saves its flag, with no sound and no loot message.
            if (text_buy_info.text == "Big house")
            {
                PlayerPrefs.SetInt("buy_big_house", 1);
            }
            else
            {
                Source_sound.clip = clip_Buy;
                Source_sound.Play();
                enable_add_loot = true;
                GTA_Controller_scr.update_ammo = true;
                // Reloads the flags just saved, so buy_gun matches PlayerPrefs.
                for (int i = 0; i < buy_gun.Length; i++)
                { buy_gun[i] = PlayerPrefs.GetInt("buy_gun_" + i); }
            }
        }
    }

    /// <summary>
    /// Shows the heal button and medicine count for 5 seconds of scaled time, then hides them and
    /// hands the button back to Update's health check.
    /// </summary>
    IEnumerator show_button_hp()
    {
        Button_add_HP.gameObject.SetActive(true);
        text_sum_add_hp.gameObject.SetActive(true);
        yield return new WaitForSeconds(5f);
        show_button_add_hp = false;
        Button_add_HP.gameObject.SetActive(false);
        text_sum_add_hp.gameObject.SetActive(false);
    }

    /// <summary>
    /// Cycles to the next weapon. Any slot other than 0 ends melee targeting and hides the fight
    /// panel; slot 0 clears aiming on the character controller.
    /// </summary>
    public void select_weapon()
    {
        GTA_Controller_scr.Update_WeaponSelection_next();
        if (GTA_Controller_scr.weapons.currentSlot != 0)
        {
            EndTarget_Melee();
        }
        else
        {
            GTA_Controller_scr.scr_UniCharacterControl.isAiming = false;
        }
    }

    /// <summary>
    /// Ids: 0 toggles aiming, 1 jumps once the 1-second cooldown has run out, 2 toggles between run
    /// and walk.
    /// </summary>
    public void button_control(int id_button)
    {
        if (id_button == 0)
        {
            if (!GTA_Controller_scr.IS_AIMING)
            {
                GTA_Controller_scr.IS_AIMING = true;
            }
            else
            {
                GTA_Controller_scr.IS_AIMING = false;
            }
        }
        if (id_button == 1 & timer_jump <= 0f)
        {
            GTA_Controller_scr.JUMP = true;
            timer_jump = 1f;
        }
        if (id_button == 2)
        {
            if (!GTA_Controller_scr.RUN_WALK)
            {
                GTA_Controller_scr.RUN_WALK = true;
            }
            else
            {
                GTA_Controller_scr.RUN_WALK = false;
            }
        }
    }

    /// <summary>
    /// Ids: 0 toggles the pause menu, 1 loads the menu scene, 2 toggles the bank panel, and 3 and 4
    /// swap the pause panel with the combos panel. Pause and bank both stop time with a time scale
    /// of 0.
    /// </summary>
    public void Paused_button(int id_button) {

        if (id_button == 0)
        {
            if (!paused)
            {
                paused = true;
                Time.timeScale = 0.0f;
                GetComponent<GTA_CameraOrbit>().canControl = false;
                Paused_panel.SetActive(true);
                Gameplay_Panel.SetActive(false);

                // The radar is switched off only in testlevel but switched back on in every scene.
                if (Application.loadedLevelName == "testlevel")
                { radar.enabled = false; }
                Bloods_Deactive();
            }

            else
            {
                GetComponent<GTA_CameraOrbit>().canControl = true;
                paused = false;
                Time.timeScale = 1;
                Paused_panel.SetActive(false);
                Gameplay_Panel.SetActive(true);
                radar.enabled = true;
            }
        }

        if (id_button == 1)
        {
            LoadLevelWithFade("menu");
        }
        if (id_button == 2)
        {
            if (!isBank)
            {
                (radar.gameObject).SetActive(false);
                isBank = true;
                Time.timeScale = 0;
                Bank_Panel.SetActive(true);
            }
            else
            {
                (radar.gameObject).SetActive(true);
                isBank = false;
                Time.timeScale = 1;
                Bank_Panel.SetActive(false);
            }
        }
        if (id_button == 3)
        {
            Paused_panel.SetActive(false);
            Combos_panel.SetActive(true);
        }
        if (id_button == 4)
        {
            Paused_panel.SetActive(true);
            Combos_panel.SetActive(false);
        }
    }

    IEnumerator LoadSceneFading(string sceneName)
    {
        Loading_Panel.SetActive(true);
        // WaitForSeconds uses scaled time, so time is restarted first; when called from the pause
        // menu at a scale of 0, the wait would otherwise never end.
        Time.timeScale = 1f;
        yield return new WaitForSeconds(1);
        Application.LoadLevel(sceneName);
    }

    public void LoadLevelWithFade(string SceneName)
    {
        StartCoroutine(LoadSceneFading(SceneName));
    }

    /// <summary>
    /// Adds 150 to the stored balance, hides the button and puts the next check 180 seconds away.
    /// The counter then counts up to the new balance, because temp_pl_m is left behind.
    /// </summary>
    public void free_money()
    {
        pl_m = PlayerPrefs.GetInt("pl_m");
        button_free_money.gameObject.SetActive(false);
        pl_m = pl_m + 150;
        PlayerPrefs.SetInt("pl_m", pl_m);
        timer_show_free_money = 180f;
    }

    /// <summary>
    /// 1 shows the fight panel and 2 hides it; other values do nothing.
    /// </summary>
    public void HideUnhide_Panels(int i)
    {
        switch (i)
        {
            case 1:
                Fight_panel.SetActive(true);
                break;
            case 2:
                Fight_panel.SetActive(false);
                break;

        }
    }

    /// <summary>
    /// Asks the controller object to drop its target through SendMessage, then hides the fight
    /// panel.
    /// </summary>
    public void EndTarget_Melee()
    {
        GTA_Controller_scr.gameObject.SendMessage("DelTarget");
        HideUnhide_Panels(2);
    }

    /// <summary>
    /// In the tutorial, this resumes normal time and tracks progress in the study key: 3 at once, 4
    /// after the button ids sum past 25, and 5 past 50. Every press is forwarded to the controller
    /// as RecButton with its id.
    /// </summary>
    public void Melee_attack(int i)
    {
        if (Application.loadedLevelName == "start_scene")
        {
            Time.timeScale = 1f;
            PlayerPrefs.SetInt("study", 3);
            melee_button_sum = melee_button_sum + i;
            if (melee_button_sum > 25 )
            {
                PlayerPrefs.SetInt("study", 4);
            }
            if (melee_button_sum > 50)
            {
                 PlayerPrefs.SetInt("study", 5);
            }
        }
        GTA_Controller_scr.gameObject.SendMessage("RecButton", i);
    }

    /// <summary>
    /// Compares health with last frame's value. A drop flashes the blood overlay at (1 - health /
    /// 100) × 2, e.g. 0.5 at 75 health, then fades it over a second and plays a random hit sound
    /// and the health animation. Health at 0 runs the death setup once, guarded by the wasted panel
    /// already being active.
    /// </summary>
    private void Bloods()
    {
        if (HP_player_temp > HP_player)
        {
            image_blood.CrossFadeAlpha((1f - Mathf.InverseLerp(0f, 100, HP_player)) * 2f, 0f, false);

            image_blood.CrossFadeAlpha(0f, 1.0f, false);

            Source_sound.clip = clip_hit[Random.Range(0, clip_hit.Length)];
            Source_sound.Play();

            anim_HP.Play("UI_HP_Lost");

        }

        if (HP_player <= 0 && !Wasted_Panel.activeSelf)
        {
            Bloods_Deactive();
            Wasted_Panel.SetActive(true);

            GTA_Controller_scr.a.Play("Death_1");
            GTA_Controller_scr.a.SetLayerWeight(1, 0);
            GTA_Controller_scr.a.SetLayerWeight(2, 0);
            GTA_Controller_scr.a.SetLayerWeight(3, 0);
            GTA_Controller_scr.a.SetBool("isStandup", false);
            GTA_Controller_scr.GetComponent<IK_Manager>().useIK = false;

            GTA_Controller_scr.IS_AIMING = false;

        }

        HP_player_temp = HP_player;

    }

    /// <summary>
    /// Keeps the overlay object active so later fades can show it, and makes it fully transparent
    /// at once.
    /// </summary>
    public void Bloods_Deactive()
    {
        if (!image_blood.gameObject.activeSelf)
        { image_blood.gameObject.SetActive(true); }

        image_blood.CrossFadeAlpha(0.0f, 0.0f, false);
    }

    /// <summary>
    /// Changes only PlayerPrefs; pl_m and the counter pick up the value when it is next read from
    /// PlayerPrefs.
    /// </summary>
    public void ResetPP()
    {
        PlayerPrefs.SetInt("pl_m", 10000);
    }

    public void SoundSlowMotion()
    {
        Source_sound.clip = SlowMotion;
        Source_sound.Play();
    }

    /// <summary>
    /// Spends one medicine for full health, but only when health is below 100; in the tutorial this
    /// advances the mission to Step8.
    /// </summary>
    public void USE_medicine()
    {
        if (medicine > 0 && HP_player < 100)
        {
            HP_player = 100;
            medicine--;
            PlayerPrefs.SetInt("medicine", medicine);
            medicine = PlayerPrefs.GetInt("medicine");

            if (Application.loadedLevelName == "start_scene")
            {
                GetComponent<StartGame>().Player.GetComponent<GTA_Controller>().mis0.Step8();
            }

        }
    }
}
