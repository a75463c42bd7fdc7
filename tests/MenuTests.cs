/*
 * Tests that drive the main menu from a fresh start: AtTitle builds a TestGame and waits until the
 * menu is drawn, then taps at fixed GUI pixels go through Command. Each check reads the GUI draws
 * recorded by GuiRecorder, AudioListener.volume, the game's Quit flag, the requested scene or the
 * prefs file. A restart on the same PrefsPath shows which settings and progress were saved.
 * ProgressRuleTests skips the menu entirely and only reads the values CM_AppDataManager loaded
 * from a prefs file written by hand.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// The main menu from the host's start: title page, quit prompt, credits, level selection, saved settings.
public class MenuTests
{
	// GUI pixels of the buttons, as `screen` prints them (placeholder art is 64×64 at the sprite's centre)
	const string PLAY = "400 1040", AUDIO = "110 1040", CREDITS = "690 1040", QUIT_YES = "311 847", QUIT_NO = "489 847";
	/// <summary>
	/// Level-selection GUI pixels: the first two level buttons and the page arrows.
	/// </summary>
	const string LEVEL_1 = "200 280", LEVEL_2 = "400 280", NEXT_PAGE = "745 585", PREV_PAGE = "55 585";

	/// <summary>
	/// With sPrefs null a new prefs file is made, and the 30 frames after the scene loads let the
	/// title page finish appearing.
	/// </summary>
	static TestGame AtTitle(string sPrefs = null)
	{
		TestGame rGame = new TestGame(sPrefs);
		rGame.FramesUntilScene("scene_mainmenu");
		rGame.Frames(30);
		return rGame;
	}

	[Fact]
	public void TitlePlayOpensLevelSelectionAndCreditsComeBack()
	{
		TestGame rGame = AtTitle();
		rGame.Command("tap " + CREDITS + "\nframes 30");
		Assert.True(rGame.Draws("TextureCredits"));
		// Escape leads from credits back to the title page.
		rGame.Command("key Escape\nframes 30");
		Assert.True(rGame.Draws("tex_main_playButton_unpressed"));
		rGame.Command("tap " + PLAY + "\nframes 30");
		Assert.True(rGame.Draws("tex_levels_backButton_unpressed"));
	}

	[Fact]
	public void QuitPromptNoReturnsAndYesEndsTheProgram()
	{
		TestGame rGame = AtTitle();
		rGame.Command("key Escape\nframes 30");
		Assert.True(rGame.Draws("tex_quit_exit"));
		rGame.Command("tap " + QUIT_NO + "\nframes 30");
		Assert.True(rGame.Draws("tex_main_playButton_unpressed"));
		Assert.False(rGame.Quit);
		// After a yes the game reports Quit.
		rGame.Command("key Escape\nframes 30\ntap " + QUIT_YES);
		Assert.True(rGame.Quit);
	}

	[Fact]
	public void SoundOffIsSavedAndReadBackOnTheNextStart()
	{
		TestGame rGame = AtTitle();
		rGame.Command("tap " + AUDIO + "\nframes 5");
		Assert.Equal(0.0f, AudioListener.volume);
		// Quitting writes the prefs, where sound off is stored as the int 0.
		rGame.Command("quit");
		Assert.Contains("sound_status\tint\t0", File.ReadAllText(rGame.PrefsPath));
		// The returned game is not kept; the assertions read the draws and volume recorded for the
		// new start.
		AtTitle(rGame.PrefsPath);
		Assert.Contains(GuiRecorder.Draws, d => d.Texture == "tex_main_audioButton_off_unpressed");
		Assert.Equal(0.0f, AudioListener.volume);
	}

	[Fact]
	public void AppPauseMutesAndResumeRestoresTheSound()
	{
		TestGame rGame = AtTitle();
		Assert.Equal(1.0f, AudioListener.volume);
		rGame.Command("pause");
		Assert.Equal(0.0f, AudioListener.volume);
		rGame.Command("resume");
		Assert.Equal(1.0f, AudioListener.volume);
	}

	[Fact]
	public void LevelSelectionPagesLocksAndLoadsAnUnlockedLevel()
	{
		TestGame rGame = AtTitle();
		rGame.Command("tap " + PLAY + "\nframes 30");
		// A fresh save shows exactly one level in the unlocked basic style.
		Assert.Equal(1, GuiRecorder.Draws.Count(d => d.Texture == "tex_levels_button_basic_unpressed"));
		Assert.True(rGame.Draws("tex_levels_prevButton_disabled"));
		// The 60 frames cover the page change.
		rGame.Command("tap " + NEXT_PAGE + "\nframes 60");
		Assert.True(rGame.Draws("tex_levels_prevButton_unpressed"));
		Assert.False(rGame.Draws("tex_levels_button_basic_unpressed"));
		rGame.Command("tap " + PREV_PAGE + "\nframes 60\ntap " + LEVEL_2 + "\nframes 30");
		// Tapping the locked second level requests no level scene.
		Assert.Equal("scene_mainmenu", Player.RequestedScene);
		rGame.Command("tap " + LEVEL_1 + "\nframes 2");
		Assert.Equal("world_0_tut_traccia", Player.RequestedScene);
		// Two frames after the tap, level 1's scene is requested and the loading bar is drawn
		// full.
		Assert.True(rGame.Draws("tex_loading_progress_full"));
	}

	[Fact]
	public void SavedProgressShowsStarsAndScoreOnLevelSelection()
	{
		string sPrefs = TestGame.NewPrefsPath();
		File.WriteAllText(sPrefs, "world_0_tut_traccia_played\tint\t1\nworld_0_tut_traccia_consumedsmell\tfloat\t10\nworld_0_tut_traccia_personaltime\tfloat\t3\n");
		TestGame rGame = AtTitle(sPrefs);
		rGame.Command("tap " + PLAY + "\nframes 30");
		// Consumed 10 of 50 leaves 40, enough for three stars.
		Assert.Equal(3, GuiRecorder.Draws.Count(d => d.Texture == "tex_levels_starButton_on"));
		Assert.Contains(GuiRecorder.Draws, d => d.Text == "3");
		// "3" is the saved time and "600" the level's points from three stars and that time.
		Assert.Contains(GuiRecorder.Draws, d => d.Text == "600");
	}
}

/// The rules the menu rests on: stars from the smell left, points from stars and time, unlock by total stars.
public class ProgressRuleTests
{
	static CM_AppDataManager Load(string sPrefsText)
	{
		string sPrefs = TestGame.NewPrefsPath();
		File.WriteAllText(sPrefs, sPrefsText);
		// The game is built only to clear the singletons and load the file; the data manager it
		// leaves is what gets read.
		new TestGame(sPrefs);
		return CM_AppDataManager.Instance();
	}

	[Theory]
	[InlineData(21.0f, 2)]	// 50 - 21 = 29 left: under the third star's 30
	[InlineData(20.0f, 3)]
	[InlineData(36.0f, 1)]	// 14 left: under the second star's 15, over the first's 0
	public void StarsComeFromTheSmellLeft(float fConsumed, int iStars)
	{
		CM_AppDataManager rData = Load("world_0_tut_traccia_consumedsmell\tfloat\t" + fConsumed + "\n");
		Assert.Equal(iStars, rData.GetLevelEarnedStars(0, 0, true));
	}

	[Fact]
	public void PointsAddStarPointsAndTenPerTenthOfSecondUnderTheTimeToBeat()
	{
		CM_AppDataManager rData = Load("world_0_tut_traccia_consumedsmell\tfloat\t25\nworld_0_tut_traccia_personaltime\tfloat\t3.45\n");
		// 25 consumed leaves 25, which gives two stars worth 200, plus 50 for the 3.45 s time.
		Assert.Equal(200.0f + 50.0f, rData.GetLevelPoints(0, 0));
		Assert.True(rData.HasCup(0, 0, true));
	}

	[Fact]
	public void LevelsUnlockWithTotalStars()
	{
		// 40 consumed leaves 10: one star, which opens level 1 but not level 2.
		CM_AppDataManager rData = Load("world_0_tut_traccia_consumedsmell\tfloat\t40\n");
		Assert.Equal(1, rData.GetTotalEarnedStars());
		Assert.True(rData.IsLevelUnlocked(0, 1, rData.GetTotalEarnedStars()));
		Assert.False(rData.IsLevelUnlocked(0, 2, rData.GetTotalEarnedStars()));
		Assert.True(rData.IsNextLevelUnlocked());
	}
}
