/*
 * Checks a fresh start: after one frame the scene manager exists, the screen is 800x1280, sleep is
 * off and the splash scene is loaded, then the splash, intro and main menu follow one another at
 * frames 50, 150 and 350.
 */
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartUpSetsUpTheGameAndLoadsTheSplash()
	{
		TestGame rGame = new TestGame();
		rGame.Frames(1);
		GameObject rManager = GameObject.Find("SceneManager");
		Assert.NotNull(rManager.GetComponent<CM_SceneManager>());
		Assert.Equal(800, CM_Utils.ScreenWidth);
		Assert.Equal(1280, CM_Utils.ScreenHeight);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.Equal("scene_splashscreens", Player.CurrentScene);
	}

	[Fact]
	public void SplashThenIntroThenMainMenu()
	{
		TestGame rGame = new TestGame();
		rGame.Frames(50);
		Assert.True(rGame.Draws("tex_splashscreen"));
		rGame.Frames(100);
		Assert.Equal("scene_intro", Player.CurrentScene);
		rGame.Frames(200);
		Assert.Equal("scene_mainmenu", Player.CurrentScene);
		Assert.True(rGame.Draws("tex_main_playButton_unpressed"));
	}
}
