using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartSceneTests
{
	static UI_element UI
	{
		get { return Play.Get<UI_element>("MainCamera"); }
	}

	// The intro clip: the father's page at 0.5 s, the player and the tutorial at 6 s.
	static void ToTheComic()
	{
		Play.Load("start_scene");
		Play.Wait(6.1f);
	}

	static void Next(int clicks)
	{
		for (int i = 0; i < clicks; i++)
		{
			Play.Get<Button>("ButtonNext").onClick.Invoke();
			Play.Wait(0.9f);
		}
	}

	// 8-2-4-8 on the fight buttons; each of the first three links slows time and names the next button.
	static void Combo()
	{
		int[] buttons = { 8, 2, 4, 8 };
		for (int i = 0; i < 4; i++)
		{
			Play.Call("MainCamera", "Melee_attack", buttons[i]);
			Play.Wait(0.8f);
			if (i < 3)
			{
				Assert.Equal(0.3f, Time.timeScale);
				Assert.Equal(Localization.GameText[0][12 + i], Play.Get<Text>("MissionText").text);
			}
		}
	}

	[Fact]
	public void IntroSpawnsThePlayerAndOpensTheTutorialAtItsEnd()
	{
		Play.Load("start_scene");
		Assert.False(UI.canvas.activeSelf);
		Assert.True(GameObject.Find("Mission0") == null);
		Play.Wait(4.1f);
		Assert.Same(Play.Get<Mission0Start>("MainCamera").audios[0], Play.Get<AudioSource>("MainCamera").clip);
		Assert.True(GameObject.Find("Local_Player") == null);
		Play.Wait(2f);
		GameObject player = GameObject.Find("Local_Player");
		Assert.True(player != null);
		Assert.Equal(new Vector3(20, 0, 20), player.transform.position);
		Assert.Same(player, Play.Get<StartGame>("MainCamera").Player);
		Assert.Same(player, Play.Get<select_control>("MainCamera").player);
		Assert.True(Play.Find("Mission0").activeSelf);
		Assert.True(UI.canvas.activeSelf);
	}

	[Fact]
	public void IntroComicPagesStepThroughTheTextsAndEndWithTheGame()
	{
		Play.Load("start_scene");
		Play.Wait(0.6f);
		// The father's page: its text and button come after 4.5 s; the button closes it.
		Comics_Mission_0 father = Play.Get<Comics_Mission_0>("Comics_Father");
		Assert.True(UI.Black_Comics_Panel.activeSelf);
		Assert.False(father.Button.activeSelf);
		Play.Wait(4.6f);
		Assert.True(father.Text.activeSelf);
		father.Button.GetComponent<Button>().onClick.Invoke();
		Assert.False(father.gameObject.activeSelf);
		Assert.True(UI.Black_Comics_Panel.activeSelf);

		Play.Wait(1f);
		Comics_Mission_0 child = Play.One<Comics_Mission_0>();
		Text text = Play.Get<Text>("ComicsText");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Play.Find("ComicsPanel").activeSelf);
		Assert.False(UI.Gameplay_Panel.activeSelf);
		Assert.Equal("Intro, page 1 of 7.", text.text);
		Assert.False(child.Text_arrea.activeSelf);
		Play.Wait(4.6f);
		Assert.True(child.Text_arrea.activeSelf);

		Next(3);
		Assert.Equal("Intro, page 4 of 7.", text.text);
		Assert.Same(child.sprite_Player, child.im_Player.sprite);
		Next(3);
		Assert.Equal("Intro, page 7 of 7.", text.text);
		Assert.Same(child.BG_2, child.im_BG.sprite);
		Assert.False(child.im_Bandits.gameObject.activeSelf);
		Assert.Same(Play.Get<StartGame>("MainCamera").startMusic, Play.Get<AudioSource>("MainCamera").clip);
		Assert.True(UI.Black_Comics_Panel.GetComponent<UI_Black_Comics_Panel>().image.enabled);
		Next(1);
		Assert.False(Play.Find("ComicsPanel").activeSelf);
		Assert.True(UI.Gameplay_Panel.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(child == null);
	}

	// Combo 8-2-4-8 (each link named in turn, in slow motion), the medicine (the player starts hurt, and
	// may beat the bandits unhit), a Cactus Cola from the shop; then the reward and the city.
	[Fact]
	public void TutorialTeachesTheComboMedicineAndColaThenLoadsTheCity()
	{
		ToTheComic();
		Next(7);
		Text task = Play.Get<Text>("MissionText");
		Play.Wait(1.3f);
		Assert.True(UI.Fight_panel.activeSelf);
		Assert.Equal(Localization.GameText[0][11], task.text);
		Combo();
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(Localization.GameText[0][15], task.text);

		UI.Button_add_HP.onClick.Invoke();
		Assert.Equal(100, UI_element.HP_player);
		Play.Wait(0.3f);
		Assert.Equal(Localization.GameText[0][16], task.text);

		UI.text_buy_info.text = "Cactus Cola";
		Play.Frames(1);
		UI.button_BUY.onClick.Invoke();
		Play.Wait(0.3f);
		Assert.Equal(Localization.GameText[0][17], task.text);
		Assert.Equal(Localization.mission_if[1], Play.One<Localization>().FinishPanel.GetComponentInChildren<Text>().text);
		Assert.Equal(1, PlayerPrefs.GetInt("MissionNumber"));
		Assert.Equal(500, PlayerPrefs.GetInt("pl_m"));
		Play.Wait(3.9f);
		Assert.Equal("testlevel", Application.loadedLevelName);
	}

	// The medicine may come before the combo; the tutorial then asks for the Cactus Cola next.
	[Fact]
	public void TutorialAsksOnlyForTasksNotYetDone()
	{
		ToTheComic();
		Next(7);
		Play.Call("MainCamera", "USE_medicine");
		Play.Wait(1.3f);
		Text task = Play.Get<Text>("MissionText");
		Assert.Equal(Localization.GameText[0][11], task.text);
		Combo();
		Assert.Equal(Localization.GameText[0][16], task.text);
	}

	// The player can't drop below 75 HP in the start scene (bandits too weak to kill him there); elsewhere he can.
	[Theory]
	[InlineData("start_scene", 75)]
	[InlineData("testlevel", 50)]
	public void PlayerHpFloorIs75OnlyInTheStartScene(string scene, int hp)
	{
		if (scene == "start_scene")
			ToTheComic();
		else
			Play.Load(scene);
		GameObject player = GameObject.Find("Local_Player");
		player.SendMessage("ApplyDamage", 50f);
		Assert.Equal(hp, player.GetComponent<HP_Character>().curHP);
		Assert.Equal(hp, UI_element.HP_player);
	}
}
