/*
 * Tests that enter tutorial levels 0, 1 and 18 through TestGame.InLevel, wait for the opening hint
 * that pauses the game, and close each hint with HINT taps. Trails are drawn through cell centres
 * by Draw, which turns "c,r" pairs into GUI points via Cell and TestGame.Drag, and the tests check
 * the right or wrong animation, the trail's point count and the HUD buttons. Level looks up the
 * Level object on every read, so it follows reloads. The feature-cut tests pass the cut's scene to
 * InLevel and check that a tap or the cut's end leads into the level.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// The three tutorial levels and the pre-level feature cuts, from the host's start.
public class TutorialTests
{
	const string PLAY = "tap 101 1196", SMELLSHIFT = "tap 699 1196", HINT = "tap 400 600";

	/// <summary>
	/// Found again on every read, so it never holds an object from an earlier scene.
	/// </summary>
	static CM_Level Level { get { return GameObject.Find("Level").GetComponent<CM_Level>(); } }

	/// <summary>
	/// Matches by prefix because animation frames are drawn as numbered textures, such as
	/// anim_simplePress_13.
	/// </summary>
	static bool DrawsAnim(string sPrefix) { return GuiRecorder.Draws.Any(d => d.Texture != null && d.Texture.StartsWith(sPrefix)); }

	// GUI pixels of the centre of cell (column, row) of the 6x8 tutorial layouts (top-left corner at (-6, 8), 2x2 cells)
	static Vector3 Cell(int c, int r) { return TestGame.At(new Vector3(-5f + 2f * c, 7f - 2f * r, 0f)); }

	// a finger along the centres of the cells "c,r c,r ..."
	static void Draw(TestGame g, string sCells)
	{
		// "0,4 5,4" becomes Cell(0,4) and Cell(5,4), the world points (-5, -1) and (5, -1),
		// dragged in that order.
		g.Drag(sCells.Split(' ').Select(s => Cell(int.Parse(s.Split(',')[0]), int.Parse(s.Split(',')[1]))).ToArray());
	}

	// into the level; its lesson opens with a hint image that pauses the game
	static TestGame AtHint(int iLevel, int iImage)
	{
		TestGame g = TestGame.InLevel(iLevel);
		// A timeScale of 0 means a hint is up; this waits at most 1000 frames for it.
		g.Until(() => Time.timeScale == 0f, 1000);
		Assert.True(g.Draws("tex_pause_tutorial_balloon_image" + iImage + "_touch"));
		return g;
	}

	static void FramesUntilWon(TestGame g) { g.Until(() => Level.EndReason == CM_Level.EndType.END_MOUSE_WON, 2000); }

	[Fact]
	public void DrawLessonHintsJudgesTheTrailAndPlayWins()
	{
		TestGame g = AtHint(0, 1);
		float fTime = Time.time;
		g.Command("frames 50\n" + HINT + "\nframes 5");
		// Game time does not move while the hint pauses the game.
		Assert.Equal(fTime, Time.time);
		Assert.True(g.Draws("tex_pause_tutorial_balloon_image2_touch"));
		g.Command(HINT + "\nframes 100");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(g.Draws("tex_pause_dim"));
		Assert.True(g.Draws("hud_play_disabled") && g.Draws("hud_smellShift_disabled"));
		g.Command(PLAY + "\nframes 5");
		// With no trail drawn, Play is ignored and the level stays idle.
		Assert.Equal((int)CM_Level.States.STATE_IDLE, Level.CurrentState);

		// off the sample tiles: shown wrong, then the trail is reset
		Draw(g, "0,4 1,4 1,3 3,3 3,4 5,4");
		g.Frames(40);
		Assert.True(DrawsAnim("anim_actionWrong"));
		g.Frames(60);
		// After a reset the trail is back to a single point.
		Assert.Equal(1, Level.PathManager.PointsCount);

		Draw(g, "0,4 5,4");
		Assert.True(DrawsAnim("anim_actionRight") && g.Draws("hud_play_unpressed"));
		g.Command(PLAY + "\nframes 5");
		Assert.True(g.Draws("hud_stop_disabled"));
		FramesUntilWon(g);
	}

	[Fact]
	public void DrawLessonLeavesAnUnfinishedTrailToGoOnFromItsEnd()
	{
		TestGame g = AtHint(0, 1);
		g.Command(HINT + "\nframes 5\n" + HINT + "\nframes 100");
		Draw(g, "0,4 2,4");
		g.Frames(150);
		// An unfinished trail gets neither a right nor a wrong mark, even 150 frames later.
		Assert.False(DrawsAnim("anim_actionWrong") || DrawsAnim("anim_actionRight"));
		Assert.True(Level.PathManager.PointsCount > 1);
		// The second drag starts on the cell where the first one ended.
		Draw(g, "2,4 5,4");
		Assert.True(DrawsAnim("anim_actionRight"));
	}

	[Fact]
	public void UndoLessonTeachesTheSmellBarThenJudgesTheTrailAndPlays()
	{
		TestGame g = AtHint(1, 3);
		g.Command(HINT + "\nframes 100");
		Draw(g, "1,7 4,7 4,5 2,5");
		g.Frames(60);
		// This partial trail brings up the fourth hint, which pauses the game again.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(g.Draws("tex_pause_tutorial_balloon_image4_touch"));
		g.Command(HINT + "\nframes 20");
		Assert.True(g.Draws("anim_simplePress_13"));

		// the smell bar dragged back towards its full end un-confirms the trail
		Vector3 a = Level.LevelHUD.ActualSmellMarkerPosition, t = Level.LevelHUD.TotalSmellMarkerPosition;
		// The press lands 1 pixel right of and 20 pixels below the marker of the smell left, then
		// moves in ten steps to the full-smell marker's x.
		g.Press(a.x + 1f, a.y + 20f);
		for (int k = 1; k <= 10; k++) g.Move(a.x + 1f + (t.x - a.x - 1f) * k / 10f, a.y + 20f);
		g.Release();
		g.Frames(20);
		Assert.Equal(1, Level.PathManager.PointsCount);
		Assert.False(g.Draws("anim_simplePress_13"));

		// back from the columns 2-3 into the columns 0-1: out of order, shown wrong and reset
		Draw(g, "1,7 4,7 4,5 1,5 1,1 2,1 2,0 1,0");
		g.Frames(40);
		Assert.True(DrawsAnim("anim_actionWrong"));
		g.Frames(60);
		Assert.Equal(1, Level.PathManager.PointsCount);

		Draw(g, "1,7 4,7 4,5 1,5 1,1 3,1 3,2 5,2 5,1");
		Assert.True(DrawsAnim("anim_actionRight") && g.Draws("hud_play_unpressed"));
		g.Command(PLAY + "\nframes 5");
		Assert.Equal((int)CM_Level.States.STATE_PLAY, Level.CurrentState);
		Assert.True(g.Draws("hud_stop_disabled"));
	}

	[Fact]
	public void StrongSmellLessonRetracesTheTrailBoldAndTheMouseRuns()
	{
		TestGame g = AtHint(18, 5);
		g.Command(HINT + "\nframes 100");
		Assert.True(g.Draws("hud_smellShift_disabled") && g.Draws("hud_play_disabled"));
		Draw(g, "0,4 5,4");
		Assert.True(g.Draws("hud_smellShift_unpressed") && g.Draws("hud_play_disabled"));
		g.Command(SMELLSHIFT + "\nframes 5");
		Draw(g, "0,4 5,4");
		// Each point after the start must carry the high smell grade after the retrace.
		for (CM_SmellPoint p = Level.PathManager.StartPoint.Next; p != null; p = p.Next)
			Assert.Equal(CM_SmellPoint.SmellGradeHigh, p.SmellGrade);
		Assert.True(DrawsAnim("anim_actionRight") && g.Draws("hud_play_unpressed"));
		g.Command(PLAY);
		FramesUntilWon(g);
	}

	[Theory]
	[InlineData(3, "door", true)]
	[InlineData(6, "cat", false)]
	public void FeatureCutPlaysBeforeItsLevelUntilItsEndOrATap(int iLevel, string sCut, bool bTap)
	{
		// Passing the cut's scene makes InLevel return once the cut, not the level, is built.
		TestGame g = TestGame.InLevel(iLevel, sScene: "scene_featurecut_" + sCut);
		g.Frames(10);
		Assert.True(GameObject.Find("obj_featureCut_" + sCut).animation.isPlaying);
		string sLevel = CM_SceneData.m_WorldsData[0][iLevel].m_eLevelName.ToString();
		// Level 3's cut is ended with a tap; level 6's is left for 200 frames and is still
		// playing.
		g.Command(bTap ? HINT + "\nframes 10" : "frames 200");
		Assert.Equal(bTap ? sLevel : "scene_featurecut_" + sCut, Player.CurrentScene);
		g.FramesUntilScene(sLevel);
		Assert.NotNull(GameObject.Find("Level"));
	}
}
