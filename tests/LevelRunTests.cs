/*
 * Tests that start the game fresh, enter world-0 levels through TestGame.InLevel, draw a trail and
 * press play, then check how the level ended, the score screen, the saved prefs file and which
 * scene loads next. Edit must run first: it fills the static L and Mouse, which Draw, the Until
 * lambdas and the assertions all read. NewLevel detects a level rebuild by comparing the scene's
 * CM_Level against L, so after a reload a test must look L up again. Prefs writes tab-separated
 * "key\ttype\tvalue" lines for a run to start from, and Saved reads a value back from the file the
 * game wrote.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using static TestGame;

/// A level played to its end from the host's start: the run, outcomes, score screen, saved progress, routes.
public class LevelRunTests
{
	/// <summary>
	/// Host tap commands at GUI pixels, passed through Command; PLAY and SHIFT are HUD buttons and
	/// PAUSE opens the pause menu.
	/// </summary>
	const string PLAY = "tap 101 1196", SHIFT = "tap 699 1196", PAUSE = "tap 41 37";
	/// <summary>
	/// The three buttons of the score screen, usable only once its count-up has finished.
	/// </summary>
	const string SCORE_MENU = "tap 240 1060", SCORE_REPLAY = "tap 400 1060", SCORE_NEXT = "tap 560 1060";
	const int CORRIDOR = 23;	// host/levels/world_0_maze_topo_c_cheese_c: C....M, no tutorial, strong smell allowed
	/// <summary>
	/// Static so the lambdas passed to Until can read it; reset by Edit and looked up again by the
	/// retry test after a reload.
	/// </summary>
	static CM_Level L;
	static CM_Rodent Mouse;

	/// <summary>
	/// True once a Level object exists whose CM_Level is not L: with L null any built level counts,
	/// and with L set it waits for the reloaded level that replaces it.
	/// </summary>
	static bool NewLevel() { GameObject r = GameObject.Find("Level"); return r != null && r.GetComponent<CM_Level>() != L; }

	/// Level iLevel entered as from level selection, its intro over and the edit camera settled (level 0: its two hints read).
	static TestGame Edit(int iLevel, string sPrefs = null)
	{
		// Cleared so NewLevel accepts the first level this run builds instead of one left by an
		// earlier test.
		L = null;
		TestGame g = TestGame.InLevel(iLevel, sPrefs);
		g.Until(NewLevel);
		L = GameObject.Find("Level").GetComponent<CM_Level>();
		Mouse = GameObject.Find("Mouse").GetComponent<CM_Rodent>();
		// STATE_IDLE is where the intro has ended and a trail can be drawn.
		g.Until(() => L.CurrentState == (int)CM_Level.States.STATE_IDLE);
		// Level 0 needs two taps, 100 frames apart, to close its hints; other levels only wait 150
		// frames for the camera.
		g.Command(iLevel == 0 ? "frames 30\ntap 400 600\nframes 100\ntap 400 600\nframes 100" : "frames 150");
		return g;
	}

	/// A drag from the cheese towards the mouse, fPart of the way.
	static void Draw(TestGame g, float fPart = 1f)
	{
		Vector3 c = At("Cheese");
		// With fPart 0.5 the drag ends halfway between the cheese and the mouse in GUI pixels, so
		// the trail does not reach the mouse.
		g.Drag(c, c + (At("Mouse") - c) * fPart);
	}

	/// Level 0 won with a trail from the cheese to the mouse, until the score screen shows.
	static TestGame Won(string sPrefs = null)
	{
		TestGame g = Edit(0, sPrefs);
		Draw(g);
		g.Command(PLAY);
		// Waits up to Until's default of 1500 frames for the results background to be drawn.
		g.Until(() => g.Draws("tex_results_score_background"));
		return g;
	}

	static string Prefs(params string[] v) { string s = TestGame.NewPrefsPath(); File.WriteAllText(s, string.Join("\n", v) + "\n"); return s; }

	static float Saved(TestGame g, string sKey)
	{
		// Takes the first line whose key matches and parses its third tab field with the invariant
		// culture, so "world_0_tut_traccia_played\tfloat\t1" gives 1; First throws if no line
		// matches.
		return float.Parse(File.ReadAllLines(g.PrefsPath).First(s => s.StartsWith("world_0_tut_traccia_" + sKey + "\t")).Split('\t')[2], System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The score label is the last text drawn in a rect taller than 500 pixels; this throws if no
	/// such draw was recorded.
	/// </summary>
	static string ScoreLabel() { return GuiRecorder.Draws.Last(d => d.Text != null && d.Rect.height > 500f).Text; }

	[Fact]
	public void MouseFollowsTheTrailToTheCheeseAndTheWinIsSavedScoredAndReported()
	{
		TestGame g = null;
		// Stderr captures output for the whole run, so the log includes both the score report and
		// its failure.
		string sLog = Stderr(() => g = Won());
		Assert.Equal(CM_Level.EndType.END_MOUSE_WON, L.EndReason);
		Assert.Equal(CM_Rodent.FinalStateReason.REASON_CHEESE, Mouse.FinalReason);
		Assert.Equal(1f, Saved(g, "played"));
		// Consumed smell is the total minus what the trail has left.
		Assert.Equal(L.PathManager.TotalSmellAmount - L.PathManager.ActualSmellAmount, Saved(g, "consumedsmell"));
		CM_AppDataManager rData = CM_AppDataManager.Instance();
		Assert.Equal(3, rData.GetLevelEarnedStars(0, 0, true));
		Assert.Equal(500f, rData.GetTotalPoints());
		Assert.True(rData.IsNextLevelUnlocked());
		Assert.Contains("game center: 500", sLog);
		Assert.Contains("Report failed", sLog);	// nobody signed in to the stand-in
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ScoreScreenCountsUpStarsTimeCupPointsAndImprovedAndATapSkipsIt(bool bTap)
	{
		// a saved best time of 10 s: this run (about 5 s) beats it and wins the cup
		TestGame g = Won(Prefs("world_0_tut_traccia_personaltime\tfloat\t10"));
		// A tap anywhere on the score screen skips its count-up.
		if (bTap) g.Command("tap 400 400");
		g.Frames(20);
		// After only 20 frames the label is already final only when the count-up was skipped.
		Assert.Equal(bTap, ScoreLabel() == "500");
		bool bImproved = false;
		// ORs across 400 frames whether the improved animation played in any frame; a skipped
		// count-up never starts it.
		for (int i = 0; i < 400; i++) { g.Frame(); bImproved |= GameObject.Find("ImprovedResult_r").animation.isPlaying; }
		Assert.Equal(!bTap, bImproved);
		Assert.Equal("500", ScoreLabel());
		Assert.All(new[] { 1, 2, 3 }, i => Assert.Equal("levelscore_star_enter", GameObject.Find("Star_" + i).animation.clip.name));
		Assert.True(g.Draws("tex_results_time_on"));
		// The time is shown with two digits on each side of the point, so 4.8 s shows as "04.80".
		Assert.Contains(GuiRecorder.Draws, d => d.Text == string.Format("{0:00.00}", CM_AppDataManager.Instance().GetCurrentLevelTime()));
	}

	[Theory]
	[InlineData(SCORE_NEXT, "world_0_tut_muri", CM_AppDataManager.RestartType.RESTART_NONE)]
	[InlineData(SCORE_REPLAY, "world_0_tut_traccia", CM_AppDataManager.RestartType.RESTART_FROM_REPLAY)]
	public void ScoreScreenLoadsTheNextLevelOrTheSameOne(string sButton, string sScene, CM_AppDataManager.RestartType eRestart)
	{
		TestGame g = Won();
		// The 400 frames let the score screen finish before its button is tapped.
		g.Command("frames 400\n" + sButton);
		g.Until(NewLevel);
		Assert.Equal(sScene, Player.CurrentScene);
		Assert.Equal(eRestart, CM_AppDataManager.Instance().RestartLevel);
	}

	[Theory]
	[InlineData("tap 647 998", "scene_featurecut_door")]	// skip: level 4 opens with its door cut
	[InlineData("tap 153 998", "scene_mainmenu")]
	public void PauseSkipsToTheNextLevelOrGoesBackToLevelSelection(string sButton, string sScene)
	{
		// Gives levels 0, 1 and 2 a saved consumed smell of 0, the key a win saves, as progress
		// for the run to start from.
		string sStars = string.Join("\n", new[] { "tut_traccia", "tut_muri", "percorso_muri" }.Select(s => "world_0_" + s + "_consumedsmell\tfloat\t0"));
		TestGame g = Edit(2, Prefs(sStars));
		// The 10 frames let the pause menu appear before its button is tapped.
		g.Command(PAUSE + "\nframes 10\n" + sButton);
		g.FramesUntilScene(sScene);
		// Going back to the menu shows level selection, not the title page; a skip instead passes
		// through the door cut into level 4's scene.
		if (sScene == "scene_mainmenu")
		{
			g.Frames(30);
			Assert.True(g.Draws("tex_levels_backButton_unpressed"));
		}
		else
			g.FramesUntilScene("world_0_bottone_porta");
	}

	[Fact]
	public void ProgressIsKeptWhenThePlayerQuitsFromTheMenu()
	{
		TestGame g = Edit(0);
		g.Command(PAUSE + "\nframes 10\ntap 153 998");
		g.FramesUntilScene("scene_mainmenu");
		// The first Escape leaves level selection, the second opens the quit prompt, and the tap
		// answers yes.
		g.Command("frames 30\nkey Escape\nframes 30\nkey Escape\nframes 30\ntap 311 847");
		Assert.True(g.Quit);
		// A new game on the same prefs file is a fresh program start reading the saved progress.
		g = new TestGame(g.PrefsPath);
		g.FramesUntilScene("scene_mainmenu");
		g.Command("frames 30\ntap 400 1040\nframes 30");
		// Level 0 drawn as a basic button with no new-level art shows that it is kept as played.
		Assert.True(g.Draws("tex_levels_button_basic_unpressed") && !g.Draws("tex_levels_newButton"));
	}

	[Fact]
	public void WinShowsOnLevelSelectionAndIsReadBackOnTheNextStart()
	{
		TestGame g = Won();
		g.Command("frames 400\n" + SCORE_MENU);
		g.FramesUntilScene("scene_mainmenu");
		g.Frames(30);
		Assert.Equal(3, GuiRecorder.Draws.Count(d => d.Texture == "tex_levels_starButton_on"));
		// The quit command ends the run before the game restarts on the same prefs file.
		g.Command("quit");
		g = new TestGame(g.PrefsPath);
		g.FramesUntilScene("scene_mainmenu");
		g.Command("frames 30\ntap 400 1040\nframes 30");
		Assert.Equal(3, GuiRecorder.Draws.Count(d => d.Texture == "tex_levels_starButton_on"));
		// "500" is the total points read back on the new start.
		Assert.Contains(GuiRecorder.Draws, d => d.Text == "500");
	}

	[Theory]
	[InlineData(13, 1f, CM_Level.EndType.END_RAT_WON, "scene_rat_win")]		// the rat takes up the trail nearer the cheese
	[InlineData(14, 0.4f, CM_Level.EndType.END_MOUSE_VS_RAT, "scene_mouse_lose")]	// C..M.R: the mouse waits, the rat wanders into it
	public void RatWinsOrBrawlsWithTheMouseThenTheLevelRetriesKeepingTheTrail(int iLevel, float fPart, CM_Level.EndType eEnd, string sCut)
	{
		TestGame g = Edit(iLevel);
		Draw(g, fPart);
		// The trail's point count, compared after the retry to show the trail survived the reload.
		int iPoints = L.PathManager.PointsCount;
		g.Command(PLAY);
		// STATE_ENDLEVELCUT is reached when the run ends and its cut plays.
		g.Until(() => L.CurrentState == (int)CM_Level.States.STATE_ENDLEVELCUT);
		Assert.Equal(eEnd, L.EndReason);
		Assert.NotNull(GameObject.Find(sCut));
		// L still holds the lost level, so NewLevel waits for the retry's level, which is then
		// looked up again.
		g.Until(NewLevel);
		L = GameObject.Find("Level").GetComponent<CM_Level>();
		g.Frames(5);
		Assert.Equal(CM_AppDataManager.RestartType.RESTART_FROM_LOSE, CM_AppDataManager.Instance().RestartLevel);
		Assert.Equal((int)CM_Level.States.STATE_IDLE, L.CurrentState);
		Assert.Equal(iPoints, L.PathManager.PointsCount);
	}

	// the rules the run rests on

	[Theory]
	[InlineData(5f, 3f, false)]		// a better best is kept: nothing improved, no cup
	[InlineData(20f, 10f, true)]	// this run's smell and time are the new bests: improved, cup
	public void AWinKeepsTheBestSmellAndTime(float fSmell, float fTime, bool bBetter)
	{
		// In the first case consumed smell 5 and time 3 s beat this run; in the second, 20 and 10
		// s lose to it.
		TestGame g = Won(Prefs("world_0_tut_traccia_consumedsmell\tfloat\t" + fSmell, "world_0_tut_traccia_personaltime\tfloat\t" + fTime));
		CM_AppDataManager rData = CM_AppDataManager.Instance();
		float fUsed = L.PathManager.TotalSmellAmount - L.PathManager.ActualSmellAmount;
		Assert.Equal(bBetter ? fUsed : fSmell, Saved(g, "consumedsmell"));
		// The saved time is compared to 3 decimal places.
		Assert.Equal(bBetter ? rData.GetCurrentLevelTime() : fTime, Saved(g, "personaltime"), 3);
		Assert.Equal(bBetter, rData.StarScoreImproved);
		Assert.Equal(bBetter, rData.HasCup(0, 0, false));
	}

	[Theory]
	[InlineData(false, "anim_mouse_walk_normal_unlocked", 2f)]
	[InlineData(true, "anim_mouse_run_normal_unlocked", 4f)]
	public void MouseWalksOnNormalSmellAndRunsOnStrong(bool bStrong, string sMotion, float fSpeed)
	{
		TestGame g = Edit(CORRIDOR);
		Draw(g);
		// The strong case taps the shift button, then draws the same trail again over the first.
		if (bStrong) { g.Command(SHIFT + "\nframes 2"); Draw(g); }
		g.Command(PLAY + "\nframes 10");
		Assert.True(Mouse.transform.Find("rodent").animation.IsPlaying(sMotion));
		Vector3 v = Mouse.transform.position;
		g.Frames(50);
		// 50 frames are one second here, so a speed of 2 must move the mouse between 1.8 and 2
		// units.
		Assert.InRange(Vector3.Distance(v, Mouse.transform.position), fSpeed * 0.9f, fSpeed);	// units in 1 s
	}

	[Fact]
	public void MouseIsConfusedWhereTheTrailDoesNotReachIt()
	{
		TestGame g = Edit(CORRIDOR);
		Draw(g, 0.5f);
		Vector3 vStart = Mouse.transform.position;
		g.Command(PLAY + "\nframes 20");
		Assert.Equal("tex_specialEvent2", GameObject.Find("feedback_obj").renderer.material.mainTexture.name);
		Assert.True(Mouse.transform.Find("rodent").animation.IsPlaying("anim_mouse_search_unlocked"));
		// 500 frames are 10 s, and throughout them the mouse stays where it started while the
		// level keeps playing.
		g.Frames(500);
		Assert.False(Mouse.InTerminalState);
		Assert.Equal(vStart, Mouse.transform.position);
		Assert.Equal((int)CM_Level.States.STATE_PLAY, L.CurrentState);
	}
}
