/*
 * While the linked CarControl has search_target set, plays the siren and swaps the white and red
 * flasher groups every 0.3 seconds; otherwise stops the siren and switches every flasher off.
 */
using UnityEngine;

public class flashers : MonoBehaviour {
	public CarControl CarControl_scr;
	public GameObject[] flashers_White;
	public GameObject[] flashers_red;
	private AudioSource sound_Siren;
	private float timer_select;
	private bool select;

	// Use this for initialization
	void Start () {
		timer_select = 0.3f;
		select = false;
		sound_Siren = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		if (CarControl_scr.search_target) {
			if(!sound_Siren.isPlaying) sound_Siren.Play();
			if(!select) {
				timer_select -= Time.deltaTime;
				if(timer_select <= 0) {
					// The loop runs over flashers_White but also indexes flashers_red, so both
					// arrays need equal length.
					for (int i = 0; i < flashers_White.Length; i++) {
						flashers_White[i].SetActive(true);
						flashers_red[i].SetActive(false);
					}
					select = true;
					timer_select = 0.3f;
				}
			} else {
				timer_select -= Time.deltaTime;
				if(timer_select <= 0) {
					for (int i = 0; i < flashers_red.Length; i++) {
						flashers_red[i].SetActive(true);
						flashers_White[i].SetActive(false);
					}
					select = false;
					timer_select = 0.3f;
				}
			}
		} else {
			if(sound_Siren.isPlaying) sound_Siren.Stop();
			// Right after a swap the timer is back at 0.3 with one colour still lit.
			if (timer_select != 0.3f || flashers_White[0].activeSelf != flashers_red[0].activeSelf) {
				// Turning everything off resets the timer to 0.3 and leaves both colours inactive
				// and equal, so later frames skip this loop.
				for (int i = 0; i < flashers_White.Length; i++) {
					flashers_White[i].SetActive(false);
					flashers_red[i].SetActive(false);
				}
				timer_select = 0.3f;
			}
			
		}
	}
}
