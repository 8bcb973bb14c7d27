using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void ResetGameClearsProgressAndShowsMainMenu()
	{
		PlayerPrefs.SetInt("pl_m", 700);
		PlayerPrefs.SetInt("MissionNumber", 3);
		Play.Load("menu", true);
		UI_Menu menu = Play.One<UI_Menu>();
		menu.Button_Click(5);
		menu.Reset_Game();
		Assert.False(PlayerPrefs.HasKey("MissionNumber"));
		Assert.Equal(0, PlayerPrefs.GetInt("pl_m"));
		Assert.True(menu.Panel_MainMenu.activeSelf);
		Assert.False(menu.Panel_Reset.activeSelf);
	}
}
