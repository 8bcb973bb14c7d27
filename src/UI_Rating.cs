/*
 * Runs a star-rating panel. ButtonStart opens it and hides PanelsToClose, remembering which of
 * them were active. Button_Stars picks a rating, which Update animates as a filling row of stars.
 * ButtonApply saves that the game was rated, and ButtonFinish or ButtonSkip close the panel and
 * bring panels back. A saved isRating of 1 hides the rating button at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Rating : MonoBehaviour
{
    public Image[] Stars = new Image[5];
    public GameObject ButtonRating;
    public GameObject PanelRating;
    public GameObject Rating;
    public GameObject Finish;
    public GameObject ButtonOK;
    public GameObject buttonSkip;
    public GameObject[] PanelsToClose;
    bool[] activePanel;
    public Text TextRate;
    public Text TextThanks;
    public Text TextConfirm;
    public Text TextContinue;
    public Text TextLater;
    public Color Color_Active;
    public Color Color_Deactive;
    int Animation_Stars_Index;
    float fill_Rate;

    void Start()
    {
        if (PanelsToClose.Length != 0)
        {
            // activePanel stays null when PanelsToClose is empty; the loops over it then run zero
            // times.
            activePanel = new bool[PanelsToClose.Length];
        }
        TextRate.text = Localization.rate_start;
        TextThanks.text = Localization.rate_thanks;
        TextConfirm.text = Localization.rate_confirm;
        TextContinue.text = Localization.game_continue;
        TextLater.text = Localization.rate_later;
        if (PlayerPrefs.GetInt("isRating") == 1)
            ButtonRating.SetActive(false);
    }

    void Update()
    {
        // fill_Rate eases toward the chosen count by a fraction deltaTime*5 of the gap each frame,
        // about 8% per frame at 60 fps.
        fill_Rate = Mathf.Lerp(fill_Rate, Animation_Stars_Index, Time.deltaTime * 5);
        Stars[0].fillAmount = fill_Rate;
        // Star i gets fill_Rate - i, which fillAmount clamps to 0..1: at fill_Rate 2.5, stars 0
        // and 1 are full, star 2 is half and stars 3 and 4 are empty.
        Stars[1].fillAmount = fill_Rate - 1;
        Stars[2].fillAmount = fill_Rate - 2;
        Stars[3].fillAmount = fill_Rate - 3;
        Stars[4].fillAmount = fill_Rate - 4;
    }


public void ButtonStart()
	{
		PanelRating.SetActive (true);
		if (PanelsToClose.Length != 0)
		{
			for (int i = 0; i < PanelsToClose.Length; i++)
			{
				if (PanelsToClose[i].activeSelf)
				{
					activePanel[i] = true;
					PanelsToClose[i].SetActive(false);
				}
				else 
				{
					activePanel[i] = false;
				}
			}
		}
	}

	public void ButtonApply()
	{
		Finish.SetActive(true);
		Rating.SetActive(false);
        PlayerPrefs.SetInt("isRating", 1);
        // Only ratings of 4 stars or more open the store page; lower ratings just show the
        // thanks panel.
        if (Animation_Stars_Index >= 4)
			Application.OpenURL("market://details?id=com.example.crimegame");
    }

	public void ButtonFinish()
	{
		ButtonRating.SetActive(false);
		PanelRating.SetActive (false);
		
		for (int i = 0; i < PanelsToClose.Length; i++)
		{
			if (activePanel[i])
			{
				PanelsToClose[i].SetActive(true);
			}
		}
	}

	
	public void Button_Stars(int stars)
	{		
		ButtonOK.SetActive (true);		
		Animation_Stars_Index = stars;
		buttonSkip.SetActive (false);	
	}
	public void ButtonSkip()
	{
		// ButtonFinish hides ButtonRating, so the menu scene shows it again; in start_scene every
		// panel is reopened whatever was remembered.
		ButtonFinish();
		if (Application.loadedLevelName == "menu")
		{
			ButtonRating.SetActive(true);
		}
		if (Application.loadedLevelName == "start_scene")
		{
			for (int i = 0; i < PanelsToClose.Length; i++)
			{				
				PanelsToClose[i].SetActive(true);
				
			}
		}
	}
}
