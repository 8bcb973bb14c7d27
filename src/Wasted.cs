/*
 * Runs the death or mission-failure screen. Enabling it sets the caption and finds the UI, radar
 * and grayscale effect on the main camera. It also creates two audio sources under the camera and
 * hides the gameplay UI. First_Slow and Second_Slow then slow time in two steps, and Check undoes
 * this only after a mission failure.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class Wasted : MonoBehaviour
{
    public bool isMissionFail;

    public Text Text_Wasted;   
    public GameObject GamePlay;

    private UI_element scr_UI_element;
    private GrayscaleEffect scr_GrayscaleEffect;

    private AudioSource AudioSource_SlowMo;
    private AudioSource AudioSource_Heart;
    private AudioSource AudioSource_Ambient_City;

    private GameObject Radar;

    void OnEnable()
    {
        
        if (isMissionFail)
        {
            Text_Wasted.text = "Mission fail";
        }
        else
        {
            Text_Wasted.text = "Wasted";
        }

        // Each lookup and audio object is made only while its field is empty, so enabling the
        // screen again reuses them.
        if (!scr_UI_element)
            scr_UI_element = Camera.main.GetComponent<UI_element>();

        if (!this.Radar)
            this.Radar = scr_UI_element.radar.gameObject;

        if (!scr_GrayscaleEffect)
            this.scr_GrayscaleEffect = Camera.main.GetComponent<GrayscaleEffect>();

        if (!AudioSource_SlowMo)
        {
            GameObject _audio = new GameObject("Wasted_SlowMo");

            _audio.transform.SetParent(Camera.main.transform);
            _audio.transform.position = Camera.main.transform.position;

            _audio.AddComponent<AudioSource>();

            AudioSource_SlowMo = _audio.GetComponent<AudioSource>();
            AudioSource_SlowMo.playOnAwake = false;
        }

        if (!AudioSource_Heart)
        {
            GameObject _audio = new GameObject("Wasted_Heart");

            _audio.transform.SetParent(Camera.main.transform);
            _audio.transform.position = Camera.main.transform.position;

            _audio.AddComponent<AudioSource>();

            AudioSource_Heart = _audio.GetComponent<AudioSource>();
            AudioSource_Heart.playOnAwake = false;
        }


        AudioSource_SlowMo.clip = Resources.Load("Sounds/Wasted/SlowMo") as AudioClip;
        AudioSource_Heart.clip = Resources.Load("Sounds/Wasted/Heart_BumpBump") as AudioClip;
        AudioSource_Heart.loop = true;
        AudioSource_Heart.volume = 0.58f;

        GamePlay.SetActive(false);
    }

    void OnDisable()
    {
        
    }

    public void First_Slow()
    {
        this.Radar.SetActive(false);

        // Time.timeScale scales all game time, so the game runs at 30% speed until it is reset.
        Time.timeScale = 0.3f;
        AudioSource_SlowMo.Play();
        AudioSource_Heart.Play();
    }

    public void Second_Slow()
    {
        Time.timeScale = 0.1f;
        scr_GrayscaleEffect.enabled = true;
    }

    /// <summary>
    /// For a plain Wasted this does nothing and time stays slowed; for a mission failure it
    /// restores time, grayscale, heartbeat, radar and gameplay.
    /// </summary>
    public void Check()
    {
        if (isMissionFail)
        {
            this.Radar.SetActive(true);
            Time.timeScale = 1f;
            scr_GrayscaleEffect.enabled = false;
            AudioSource_Heart.Stop();
            gameObject.SetActive(false);
            isMissionFail = false;
            GamePlay.SetActive(true);
            scr_UI_element.Bloods_Deactive();
        }
        
    }
}
