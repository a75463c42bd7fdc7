/*
 * Drives a level's edit phase through TestGame with taps, presses, moves, drags and keys at GUI
 * pixel positions. It then checks the level state, the trail (CM_PathManager's linked smell points
 * and smell totals), the cameras, prefs and the recorded GUI draws. Most tests enter level 2
 * through Edit. World positions go through At to become touch points, while the HUD constants are
 * already pixels. Some tests write a prefs file first to mark tutorials played or to pick a
 * camera.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using static TestGame;

/// A level's edit phase from the host's start: loading, intro, drawing, strong smell, smell bar, HUD, pause menu, cameras.
public class LevelEditTests
{
	// HUD buttons, GUI pixels as `screen` prints them (placeholder art 64×64)
	const string PLAY = "101 1196", STOP = "138 1197", CAMERA = "339 1197", PAUSE = "41 37", SHIFT = "699 1196";
	const string AUDIO = "318 998", HELP = "482 998", HELP_NEXT = "738 630", HELP_PREV = "59 630";
	/// <summary>
	/// BAR is a GUI pixel on the smell bar; CHEESE is a world position that still needs At.
	/// </summary>
	static readonly Vector3 BAR = new Vector3(370f, 1196f, 0f), CHEESE = new Vector3(3f, -5f, 0f);

	static CM_Level Level { get { return GameObject.Find("Level").GetComponent<CM_Level>(); } }
	static CM_PathManager Path { get { return Level.PathManager; } }

	/// Level iLevel after its intro, in the edit phase; index 2 (world_0_percorso_muri) has a wall right of the cheese.
	static TestGame Edit(int iLevel = 2, string sPrefs = null)
	{
		TestGame rGame = TestGame.InLevel(iLevel, sPrefs);
		rGame.Until(() => Level.CurrentState == (int)CM_Level.States.STATE_IDLE, 500);
		rGame.Frames(100);
		return rGame;
	}

	static Vector3 World(string sName) { return GameObject.Find(sName).transform.position; }

	static void DrawToMouse(TestGame rGame) { rGame.Drag(At("Cheese"), At("Mouse")); }
	// from the cheese round the room (58 cells of smell, a wall avoided)
	static void DrawLong(TestGame rGame) { rGame.Drag(new[] { CHEESE, new Vector3(3, 7), new Vector3(-5, 7), new Vector3(-5, -7), new Vector3(5, -7), new Vector3(5, 7) }.Select(At).ToArray()); }

	/// <summary>
	/// Direct children of the named node whose own active flag is set, such as pooled particles or
	/// feedback icons in use.
	/// </summary>
	static IEnumerable<Transform> Active(string sNode) { return GameObject.Find(sNode).transform.Cast<Transform>().Where(t => t.gameObject.active); }
	static bool InView(Vector3 v) { return v.x > 0f && v.x < 1f && v.y > 0f && v.y < 1f; }
	static Transform Plane(Transform rIcon) { return rIcon.Find("feedback_anim/feedback_obj"); }

	[Fact]
	public void LoadingScreenShowsTheProgressThenTheLevelsEditPhase()
	{
		string sPrefs = TestGame.NewPrefsPath();
		// Both tutorials are marked played with smell spent, so the taps below can reach this
		// level.
		File.WriteAllText(sPrefs, "world_0_tut_traccia_played\tint\t1\nworld_0_tut_traccia_consumedsmell\tfloat\t10\nworld_0_tut_muri_played\tint\t1\nworld_0_tut_muri_consumedsmell\tfloat\t10\n");
		TestGame rGame = new TestGame(sPrefs);
		rGame.FramesUntilScene("scene_mainmenu");
		rGame.Command("frames 30\ntap 400 1040\nframes 30\ntap 600 280\nframes 2");
		List<float> vProgress = new List<float>();
		// Until the scene switches, each frame must draw the dim overlay and exactly one progress
		// bar, whose width is logged.
		while (Player.CurrentScene != "world_0_percorso_muri")
		{
			Assert.True(rGame.Draws("tex_pause_dim"));
			vProgress.Add(GuiRecorder.Draws.Single(d => d.Texture == "tex_loading_progress_full").Rect.width);
			rGame.Frame();
		}
		// Needs at least three samples that never shrink and end wider than they began.
		Assert.True(vProgress.Count > 2 && vProgress.SequenceEqual(vProgress.OrderBy(f => f)) && vProgress[0] < vProgress.Last());
		rGame.Frames(400);
		Assert.Equal((int)CM_Level.States.STATE_IDLE, Level.CurrentState);
		Assert.True(rGame.Draws("hud_play_unpressed") && !rGame.Draws("tex_loading_progress_full"));
	}

	[Fact]
	public void IntroThenEditThenPlayAndStopRestoresTheTrail()
	{
		TestGame rGame = TestGame.InLevel(2);
		// Two frames in, the level is in its intro under IntroCamera; Edit then starts over in a
		// new game.
		rGame.Frames(2);
		Assert.Equal((int)CM_Level.States.STATE_INTRO, Level.CurrentState);
		Assert.Equal("IntroCamera", Level.CameraManager.MainCamera.name);
		rGame = Edit();
		DrawToMouse(rGame);
		int iPoints = Path.PointsCount;
		rGame.Command("tap " + PLAY + "\nframes 50");
		Assert.Equal((int)CM_Level.States.STATE_PLAY, Level.CurrentState);
		rGame.Command("tap " + STOP + "\nframes 10");
		Assert.Equal((int)CM_Level.States.STATE_IDLE, Level.CurrentState);
		Assert.Equal(iPoints, Path.PointsCount);
		Assert.True(rGame.Draws("hud_play_unpressed"));
	}

	[Fact]
	public void DrawingFromTheCheeseCostsSmellAndParticlesFlowAlongIt()
	{
		TestGame rGame = Edit();
		Assert.Empty(Active("SmellParticle"));
		DrawToMouse(rGame);
		Assert.True(Path.PointsCount > 10 && Path.IsPathValid);
		float fLength = 0f;
		CM_SmellPoint rLast = Path.StartPoint;
		// Sums the segment lengths along Next; GetDistanceFromOrigin of the last point must agree
		// to 3 decimals.
		for (; rLast.Next != null; rLast = rLast.Next) fLength += Vector3.Distance(rLast.Point, rLast.Next.Point);
		Assert.Equal(fLength, CM_Utils.GetDistanceFromOrigin(rLast), 3);
		// Each point after the start costs one unit; for example, a total of 60 with 12 points
		// leaves 49.
		Assert.Equal(Path.TotalSmellAmount - (Path.PointsCount - 1), Path.ActualSmellAmount);
		// The weak bar's foreground must be drawn narrower than 90% of its 64-pixel placeholder.
		Assert.True(GuiRecorder.Draws.Single(d => d.Texture == "hud_smellbar_foreground_weak_touch").Rect.width < 64f * 0.9f);
		rGame.Frames(50);
		Assert.True(Active("SmellParticle").Count() > 5);
	}

	[Fact]
	public void SmellShiftMakesRetracedPointsStrongFromTheTraceTutorialOn()
	{
		TestGame rGame = Edit();
		// Level 2 can't trace and draws the shift button disabled; level 20 can trace.
		Assert.False(Level.CanTrace);
		Assert.True(rGame.Draws("hud_smellShift_disabled"));
		rGame = Edit(20);
		DrawToMouse(rGame);
		float fSmell = Path.ActualSmellAmount;
		rGame.Command("tap " + SHIFT + "\nframes 2");
		Assert.True(rGame.Draws("hud_smellShift_pressed") && rGame.Draws("hud_smellbar_foreground_strong_touch"));
		DrawToMouse(rGame);
		// With shift on, retracing makes the point before the end strong and spends more than 5
		// smell.
		Assert.Equal(CM_SmellPoint.SmellGradeHigh, Path.ConnectionPoint.Prev.SmellGrade);
		Assert.True(Path.ActualSmellAmount < fSmell - 5f);

		// held over half a second by one finger while another retraces: strong, and unpressed once let go
		rGame = Edit(20);
		DrawToMouse(rGame);
		rGame.Command("press " + SHIFT + "\nframes 30");
		rGame.Drag(1, At("Cheese"), At("Mouse"));
		Assert.Equal(CM_SmellPoint.SmellGradeHigh, Path.ConnectionPoint.Prev.SmellGrade);
		rGame.Command("release\nframes 2");
		Assert.True(rGame.Draws("hud_smellShift_unpressed"));
		// held, then slid off the button: unpressed while the finger is still down
		rGame.Command("press " + SHIFT + "\nframes 30\nmove 600 1000\nmove 400 700\nframes 2");
		Assert.True(rGame.Draws("hud_smellShift_unpressed"));
	}

	[Fact]
	public void DraggingTheSmellBarBackUnconfirmsTheTailAndStarsFollow()
	{
		TestGame rGame = Edit();
		DrawLong(rGame);
		int iPoints = Path.PointsCount;
		Assert.Equal(1, GuiRecorder.Draws.Count(d => d.Texture == "hud_smellbar_star_disabled"));
		// Sliding the bar 30 pixels drops at least 10 points but keeps at least 2, and the one
		// disabled star stops being drawn.
		rGame.Drag(BAR, BAR + new Vector3(30f, 0f, 0f));
		Assert.InRange(Path.PointsCount, 2, iPoints - 10);
		Assert.False(rGame.Draws("hud_smellbar_star_disabled"));
	}

	[Fact]
	public void HudTimerCameraSwitchFastForwardPauseAndLevelLabel()
	{
		TestGame rGame = Edit();
		Assert.Contains(GuiRecorder.Draws, d => d.Text == "Level 1-3");
		DrawToMouse(rGame);
		rGame.Command("tap " + PLAY + "\nframes 50");
		Assert.Contains(GuiRecorder.Draws, d => d.Text == string.Format("{0:00.00}", Level.PlayTime));
		Assert.Contains(GuiRecorder.Draws, d => d.Text == "08.00");
		Assert.Equal("TVCamera", Level.CameraManager.MainCamera.name);
		// The camera button switches the run to EditCamera and stores choice 2 in prefs.
		rGame.Command("tap " + CAMERA + "\nframes 2");
		Assert.Equal("EditCamera", Level.CameraManager.MainCamera.name);
		Assert.Equal(2, PlayerPrefs.GetInt("chosenCamera"));
		// Holding this pixel runs the game at 4x, and releasing it returns to 1x.
		rGame.Command("press 459 1197\nframes 3");
		Assert.Equal(4f, Time.timeScale);
		rGame.Command("release\nframes 2");
		Assert.Equal(1f, Time.timeScale);
		rGame.Command("tap " + PAUSE);
		Assert.True(Level.Pause);
	}

	[Fact]
	public void PauseMenuStopsTimePagesTheHelpTogglesAudioAndResumes()
	{
		TestGame rGame = Edit();
		rGame.Command("key Escape");
		Assert.True(Level.Pause);
		rGame.Command("key Escape");
		Assert.False(Level.Pause);
		rGame.Command("key Escape");	// the menu, enabled in the level's Update, waits for the next frame to read the key
		Assert.Equal(0f, Time.timeScale);
		rGame.Command("key Escape\nframes 2\ntap " + PAUSE);
		Assert.Equal(0f, Time.timeScale);
		rGame.Command("tap " + AUDIO);
		Assert.Equal(0f, AudioListener.volume);
		rGame.Command("tap " + HELP);
		// Four taps on next go from help page 1 to page 5, the last, where next is drawn disabled.
		for (int i = 2; i <= 5; i++) rGame.Command("tap " + HELP_NEXT);
		Assert.True(rGame.Draws("tex_pause_tutorial_balloon_image5_touch") && rGame.Draws("tex_tutorial_nextButton_disabled"));
		rGame.Command("tap " + HELP_PREV);
		Assert.True(rGame.Draws("tex_pause_tutorial_balloon_image4_touch"));
		// Escape leaves the help for the pause menu's main page; the pause button then resumes
		// time.
		rGame.Command("key Escape");
		Assert.True(rGame.Draws("tex_ui_cat"));
		rGame.Command("tap " + PAUSE + "\nframes 2");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Level.Pause);
	}

	[Fact]
	public void EditCameraSpreadZoomsInDragPansPinchZoomsOutAndDrawingWaits()
	{
		TestGame rGame = Edit();
		Camera rEdit = Level.CameraManager.MainCamera;
		float fSize = rEdit.orthographicSize;
		// Finger 1 spreads from 400 toward 600 while finger 0 holds at 300. Drawing is blocked
		// mid-gesture, and the view ends over 30% zoomed in.
		rGame.Command("press 300 500\npress 400 500 1\nmove 500 500 1");
		Assert.False(Level.CanDraw);
		rGame.Command("move 600 500 1\nframes 30\nrelease 1\nrelease\nframes 30");
		Assert.True(rEdit.orthographicSize < fSize * 0.7f && Level.CanDraw);
		Assert.Equal(1, PlayerPrefs.GetInt("zoomUsed"));
		float fY = rEdit.transform.position.y;
		// A one-finger drag from y 500 to 700 pans the camera's y by more than a unit and adds no
		// point.
		rGame.Command("press 300 500\nmove 300 600\nmove 300 700\nrelease\nframes 10");
		Assert.True(rEdit.transform.position.y > fY + 1f);
		Assert.Equal(1, Path.PointsCount);
		// Pinching from 300 apart down to 100 zooms back out, to no more than 5% past the starting
		// size.
		rGame.Command("press 300 500\npress 600 500 1\nmove 500 500 1\nmove 400 500 1\nframes 30\nrelease 1\nrelease\nframes 30");
		Assert.InRange(rEdit.orthographicSize, fSize, fSize * 1.05f);
	}

	[Fact]
	public void TvCameraKeepsTheWalkingMouseInView()
	{
		TestGame rGame = Edit();
		DrawToMouse(rGame);
		rGame.Command("tap " + PLAY + "\nframes 20");
		Vector3 vStart = World("Mouse"), vForward = Camera.main.transform.forward.normalized;
		// Checks the mouse every 20 frames for 200 frames. It must walk over 3 units while the
		// camera turns by more than about 1.1 degrees, the angle whose cosine is 0.9998.
		for (int i = 0; i < 10; i++, rGame.Frames(20))
			Assert.True(InView(Camera.main.WorldToViewportPoint(World("Mouse"))));
		Assert.Equal("TVCamera", Camera.main.name);
		Assert.True((World("Mouse") - vStart).magnitude > 3f && Vector3.Dot(vForward, Camera.main.transform.forward.normalized) < 0.9998f);
	}

	[Fact]
	public void TopDownCameraPinsIconsAtTheEdgeForOffScreenDogAndCat()
	{
		string sPrefs = TestGame.NewPrefsPath();
		// chosenCamera 2, the choice the camera button stores, starts the run on that camera. The
		// spread after play zooms in so the dog and cat, both below y 0, drop out of view.
		File.WriteAllText(sPrefs, "chosenCamera\tint\t2\n");
		TestGame rGame = Edit(21, sPrefs);	// world_0_cane: the dog barks at the cat in its line
		DrawToMouse(rGame);
		rGame.Command("tap " + PLAY + "\nframes 5\npress 600 800\npress 700 800 1\nmove 790 800 1\nrelease 1\nrelease\nframes 60");
		Assert.True(At("Dog").y < 0f && At("Cat").y < 0f);
		Vector3[] vEdge = Active("FeedBacks").Select(t => Camera.main.WorldToViewportPoint(t.position)).Where(InView).ToArray();
		// Exactly two icons stay in view, one of them pinned at viewport x 0.1.
		Assert.Contains(vEdge, v => Mathf.Abs(v.x - 0.1f) < 0.01f);
		Assert.Equal(2, vEdge.Length);
	}

	[Fact]
	public void FeedbackIconsSitAboveTheirOwnerFacingTheCamera()
	{
		TestGame rGame = Edit();
		// The trail stops halfway to the mouse, so a single feedback icon shows once the run
		// starts.
		rGame.Drag(At("Cheese"), (At("Cheese") + At("Mouse")) * 0.5f);
		rGame.Command("tap " + PLAY + "\nframes 30");
		Transform rIcon = Active("FeedBacks").Single(), rPlane = Plane(rIcon);
		Vector3 vMouse = World("Mouse");
		Assert.Equal(vMouse, rIcon.position);
		Assert.True(rPlane.position.y > vMouse.y && rPlane.position.z < vMouse.z);
		Assert.True(Vector3.Dot(rPlane.up.normalized, (Camera.main.transform.position - rPlane.position).normalized) > 0.9998f);
	}

	// ---- the trail's rules ----

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ATrailGrowsOnlyFromItsEndAndAWrongTouchSounds(bool bFromTheEnd)
	{
		TestGame rGame = Edit();
		// (-3, -5) is off the trail, whose only point is the start at the cheese.
		Vector3 vFrom = bFromTheEnd ? At("Cheese") : At(new Vector3(-3f, -5f, 0f));
		rGame.Press(vFrom.x, vFrom.y);
		Assert.Equal(!bFromTheEnd, Level.GetComponents<AudioSource>().Single(a => a.clip.name == "sfx_drawing_wrong_touch").isPlaying);
		// The moves are screen pixels; they add points only when the press began on the trail's
		// end.
		rGame.Command("move 300 400\nmove 250 300\nrelease\nframes 5");
		Assert.Equal(bFromTheEnd, Path.PointsCount > 5);
	}

	[Fact]
	public void DrawingStopsWhenTheSmellRunsOut()
	{
		TestGame rGame = Edit();
		DrawLong(rGame);
		rGame.Drag(At(new Vector3(5f, 7f, 0f)), At(new Vector3(-5f, 7f, 0f)), At(new Vector3(-5f, -7f, 0f)));
		Assert.Equal(0f, Path.ActualSmellAmount);
		// Every point after the start costs one, so, for example, a total of 60 stops at 61 points
		// with 0 left.
		Assert.Equal((int)Path.TotalSmellAmount + 1, Path.PointsCount);
	}

	[Fact]
	public void ASegmentThroughAWallIsUnreachableAndShowsTheWarningOnTheWall()
	{
		TestGame rGame = Edit();
		rGame.Drag(At(CHEESE), At(new Vector3(5.5f, -5f, 0f)));
		Assert.False(Path.IsPathValid);
		Transform rWarning = Active("FeedBacks").Single();
		Assert.InRange(rWarning.position.x, 3.8f, 4f);	// the wall's face at x 3.9
		Assert.True(Plane(rWarning).renderer.enabled);
	}

	[Fact]
	public void UndoneTailIsDroppedAndRefundedWhenDrawingGoesOn()
	{
		TestGame rGame = Edit();
		DrawLong(rGame);
		// Sliding the bar 20 pixels leaves an unconfirmed tail past ConnectionPoint.
		rGame.Drag(BAR, BAR + new Vector3(20f, 0f, 0f));
		CM_SmellPoint rEnd = Path.ConnectionPoint;
		Assert.True(Path.ActualSmellAmount < Path.SelectedSmellAmount);
		// Drawing on from the connection point drops that tail and charges only the points kept,
		// one each.
		rGame.Drag(At(rEnd.Point), At(rEnd.Point + new Vector3(0f, -1.5f, 0f)));
		Assert.Null(Path.ConnectionPoint.Next);
		Assert.Equal(Path.TotalSmellAmount - (Path.PointsCount - 1), Path.ActualSmellAmount);
	}
}
