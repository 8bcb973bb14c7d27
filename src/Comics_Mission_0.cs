/*
 * Plays an intro comic in one of two modes chosen by State, using real-time waits that ignore
 * Time.timeScale. In Comics_Father_0 it hides Text and Button, then shows them after 4.5 seconds.
 * In Comics_Child_0 it hides the text area and the gameplay panel, then wires the ButtonNext
 * button, found on the grandparent, to Switch_Comics. Each click advances a counter that swaps
 * sprites and calls scr_Localization.ButtonMessage. Clicks 6 and 7 run Black_panel: the first
 * changes the background and music, the second brings the gameplay panel back.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;

public class Comics_Mission_0 : MonoBehaviour {
	public enum St {Comics_Father_0,Comics_Child_0};
	public  St State;

	
	[Header ("Comics_Father")]
	public GameObject Text;
	public  GameObject Button;
	Animator anim;
	Localization scr_Localization;
	UI_Black_Comics_Panel scr_UI_Black_Comics_Panel;

	[Header ("Comics_Child")]
	public GameObject Text_arrea;
	public Sprite sprite_Player;
	public Sprite sprite_Bandits;
	public Sprite BG_2;
	int count_comiscs;
	public Image im_BG;
	public Image im_Player;
	public Image im_Bandits;

	/// <summary>
	/// The Black_Comics_Panel and Localization lookups run in both modes, but anim is fetched only
	/// in Child mode. Child mode is also the only one that wires clicks to Switch_Comics, which
	/// uses anim.
	/// </summary>
	public void Start () {
		scr_UI_Black_Comics_Panel = Camera.main.GetComponent<UI_element>().Black_Comics_Panel.GetComponent<UI_Black_Comics_Panel>();
		scr_Localization = Camera.main.GetComponent<Localization>();
		if(State ==St.Comics_Father_0){
			Text.SetActive(false);
			Button.SetActive(false);
		}
		if(State ==St.Comics_Child_0){
			Text_arrea.SetActive(false);
			anim = GetComponent<Animator>();
			// The button is searched by name two transform levels up, so this object must sit
			// exactly two levels below the object that holds ButtonNext.
			transform.parent.transform.parent.FindChild("ButtonNext").GetComponent<Button>().onClick.AddListener(()=>{
				Switch_Comics();
			});
			Camera.main.GetComponent<UI_element>().Gameplay_Panel.SetActive(false);
		}
		StartCoroutine("Unhide_Comics_Text");
	}
	IEnumerator Unhide_Comics_Text () {
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds (4.5f));
		if(State ==St.Comics_Father_0){
			Text.SetActive(true);
			Button.SetActive(true);
		}
		if(State ==St.Comics_Child_0){
			Text_arrea.SetActive(true);
		}
	}
	public void Switch_Comics () {
		// count_comiscs starts at 0, so the first click is case 1. After the seventh click no case
		// matches and further clicks do nothing.
		count_comiscs++;
		switch(count_comiscs)
		{
		case 1:
			anim.enabled = false;
			scr_Localization.ButtonMessage();
			break;
		case 2:
			scr_Localization.ButtonMessage();
			break;
		case 3:
			im_Player.sprite = sprite_Player;
			scr_Localization.ButtonMessage();
			break;
		case 4:
			scr_Localization.ButtonMessage();
			break;
		case 5:
			scr_Localization.ButtonMessage();
			break;
		case 6:
			StartCoroutine("Black_panel",0);
			// The main camera's AudioSource clip is replaced with StartGame.startMusic and
			// restarted, alongside the fade of stage 0.
			Camera.main.GetComponent<AudioSource>().clip = Camera.main.GetComponent<StartGame>().startMusic;
			Camera.main.GetComponent<AudioSource>().Play();
			break;
		case 7:
			StartCoroutine("Black_panel",1);
			break;
		}
	}
	/// <summary>
	/// The black panel is enabled with 1f first. After 0.8 real seconds, stage 0 hides both
	/// character images and sets the second background, while stage 1 restores the gameplay panel
	/// and calls Bloods_Deactive.
	/// </summary>
	IEnumerator Black_panel (int stage) {
		scr_UI_Black_Comics_Panel.Enabled_Black(1f);
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds (0.8f));
		if(stage==0){
			im_Player.gameObject.SetActive(false);
			im_Bandits.gameObject.SetActive(false);
			im_BG.sprite = BG_2;
			scr_Localization.ButtonMessage();
		}
		if(stage==1){
			Camera.main.GetComponent<UI_element>().Gameplay_Panel.SetActive(true);
			Camera.main.GetComponent<UI_element>().Bloods_Deactive();
			scr_Localization.ButtonMessage();
		}
	}
}
