/*
 * Plays audios[0] through the AudioSource, and starts mission zero by activating its root and
 * canvas around StartGame.StartSpawn.
 */
using UnityEngine;

public class Mission0Start : MonoBehaviour {
	public AudioClip[] audios;
	public GameObject MissionRoot;
	public GameObject canvas;

	public void SoundSlowMotion(){
		AudioSource a = GetComponent<AudioSource>();
		a.clip = audios[0];
		a.Play();
	}

	public void StartMis0(){
		MissionRoot.SetActive(true);
		GetComponent<StartGame>().StartSpawn();
		canvas.SetActive(true);
	}
}
