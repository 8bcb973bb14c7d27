using UnityEngine;

public class StartGame : MonoBehaviour 
{
	public bool isTest; //режим теста - сразу загрузка в миссию

	public GameObject PlayerPrefab; //префаб игрока	
	public Transform SpawnPoint; //точка где спавним нашего игрока 

	[HideInInspector]
	public GameObject Player; //НАШ ИГРОКИН
	[HideInInspector]
	public GameObject Mission0; //Обьекты миссии - стартовая локация
	[HideInInspector]
	public GameObject ButtonNext; //кнопка далее

	
	public AudioClip startMusic; //начальна музыка

	public void StartSpawn()
	{
		// Every call spawns another player, and Player holds only the latest.
		Player = Instantiate (PlayerPrefab, SpawnPoint.position, SpawnPoint.rotation) as GameObject;
		Player.name = "Local_Player"; //CarControl finds the player by this name
		GetComponent<select_control> ().player = Player;
		GetComponent<select_control> ().GTA_Controller_scr = Player.GetComponent<GTA_Controller> ();
		GetComponent<UI_element> ().player = Player.transform; //characters read it after one physics step, before find_scr's wait ends
		GetComponent<UI_element> ().StartCoroutine ("find_scr");
	}

	void Awake(){
		// testlevel spawns the player directly. start_scene with isTest stops the intro animation
		// and opens the mission at once.
		if (Application.loadedLevelName == "testlevel") { //если загрузка в теста уровень
			StartSpawn (); //спавн играко и все
		} 
		if (Application.loadedLevelName == "start_scene" && isTest) {
			GetComponent<Animator> ().enabled = false; //стоп старт анимация
			StartScene0 (1); //загрузка в миссию
		}
	}

	//стартовая сцена - с комиксами (для режима запуска миссий)
	public void StartScene0(int i){
		if (i == 0) {
			GetComponent<UI_element> ().Black_Comics_Panel.SetActive (true); //панель комиксов
		} 
		if (i == 1) { //ставим миссию, спавним игрока
			Mission0.SetActive (true);
			StartSpawn ();
			GetComponent<UI_element> ().text_HP_Player.GetComponent<Animator> ().Play ("UI_HP_Lost");
		}
	}
}
