using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using static TestGame;

/// Development build keys and overlay (host --development), the Android device stand-in, editor and art hooks.
public class DevToolsTests
{
	const int PERCORSO_MURI = 2, BOTTONE_PORTA = 3, GATTO = 6;

	/// Into the level's edit phase, as the player sees it once the intro is over.
	static TestGame InEdit(int iLevel, bool bDevelopment, string sPrefs = null)
	{
		// Waits a fixed 350 frames, taken to be past the intro.
		TestGame rGame = TestGame.InLevel(iLevel, sPrefs, bDevelopment);
		rGame.Frames(350);
		return rGame;
	}

	static CM_PathManager Path() { return GameObject.Find("Level").GetComponent<CM_Level>().PathManager; }

	/// Runs the body in a fresh working directory (where the trail files are written), then comes back.
	static void InTempDir(Action body)
	{
		// A new Guid per call keeps runs apart, and finally restores the directory even when an
		// assertion throws.
		string sOld = Directory.GetCurrentDirectory(), sDir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dev_" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(sDir);
		Directory.SetCurrentDirectory(sDir);
		try { body(); }
		finally { Directory.SetCurrentDirectory(sOld); }
	}

	[Fact]
	public void F11SavesTheTrailAndF10LoadsItBackInTheNextRun()
	{
		InTempDir(() =>
		{
			TestGame rGame = InEdit(PERCORSO_MURI, true);
			rGame.Drag(At("Cheese"), At("Mouse"));
			int iPoints = Path().PointsCount;
			Assert.True(iPoints > 2);
			rGame.Command("key F11");
			// F11 writes two files: one whose first line is a count header, and one with a Vector3
			// literal line per point.
			Assert.Equal("Points_Count#" + iPoints, File.ReadLines("trail_savedata.bin").First());
			Assert.Equal(iPoints, File.ReadLines("tutorial_trail_savedata.bin").Count(l => l.Contains("new Vector3(")));

			rGame = InEdit(PERCORSO_MURI, true);
			// A fresh run holds only the start point until F10 reads the saved file back.
			Assert.Equal(1, Path().PointsCount);
			rGame.Command("key F10");
			Assert.Equal(iPoints, Path().PointsCount);
		});
	}

	[Fact]
	public void F12WipesTheSaveAndReloadsIt()
	{
		string sPrefs = TestGame.NewPrefsPath();
		// One level played with 10 smell consumed is worth 3 stars. F12 must leave the file empty
		// and the star total at 0.
		File.WriteAllText(sPrefs, "world_0_tut_traccia_played\tint\t1\nworld_0_tut_traccia_consumedsmell\tfloat\t10\n");
		TestGame rGame = new TestGame(sPrefs, true);
		rGame.FramesUntilScene("scene_mainmenu");
		Assert.Equal(3, CM_AppDataManager.Instance().GetTotalEarnedStars());
		rGame.Command("key F12");
		Assert.Equal("", File.ReadAllText(sPrefs));
		Assert.Equal(0, CM_AppDataManager.Instance().GetTotalEarnedStars());
	}

	[Theory]
	[InlineData(true, CM_Door.States.STATE_OPEN, CM_Level.EndType.END_MOUSE_WON)]
	[InlineData(false, CM_Door.States.STATE_CLOSE, CM_Level.EndType.END_NONE)]
	public void F2FakesTheButtonPressThatOpensTheClosedDoorInTheRun(bool bDevelopment, CM_Door.States eDoor, CM_Level.EndType eEnd)
	{
		TestGame rGame = InEdit(BOTTONE_PORTA, bDevelopment);
		Vector3 vCheese = At("Cheese"), vDoor = At("Door"), vMouse = At("Mouse");
		float fCell = vDoor.x - vMouse.x;
		// fCell, the door-to-mouse x offset, sets how far above and below the door the trail bends
		// on its way from cheese to mouse.
		rGame.Drag(vCheese, new Vector3(vDoor.x, vCheese.y - fCell), vDoor, new Vector3(vDoor.x, vMouse.y + fCell), vMouse);
		CM_Level rLevel = GameObject.Find("Level").GetComponent<CM_Level>();
		rGame.Command("tap 101 1196\nframes 50\nkey F2\nframes 10");
		Assert.Equal((int)eDoor, GameObject.Find("Door").GetComponent<CM_Door>().CurrentState);
		rGame.Frames(500);
		Assert.Equal(eEnd, rLevel.EndReason);
	}

	[Fact]
	public void F1AndF3PrintAndHoldingF5DrawsTheCatsAreas()
	{
		TestGame rGame = InEdit(GATTO, true);
		string sErr = Stderr(() => rGame.Command("key F1\nkey F3"));
		Assert.Contains("ACTIVE SMELLPOINTS", sErr);
		Assert.Contains("Particles in pool: ", sErr);
		rGame.Command("keydown F5");
		// Holding F5 draws 8 debug lines for the cat's areas, and releasing it clears them.
		Assert.Equal(8, Player.DebugLines.Count);
		rGame.Command("keyup F5");
		Assert.Empty(Player.DebugLines);
	}

	[Fact]
	public void FpsOverlayShowsAndHoldingHShowsTheKeyHelp()
	{
		TestGame rGame = new TestGame(null, true);
		rGame.Frames(60);
		Assert.Contains(GuiRecorder.Draws, d => d.Text == "FPS: 50.00");
		Assert.Contains(GuiRecorder.Draws, d => d.Text == "H - tenere premuto per visualizzare l'help");
		rGame.Command("keydown H");
		Assert.Contains(GuiRecorder.Draws, d => d.Text == "F11 - salva la traccia su file");
	}

	[Fact]
	public void ReleaseBuildIgnoresTheDevKeys()
	{
		InTempDir(() =>
		{
			string sPrefs = TestGame.NewPrefsPath();
			File.WriteAllText(sPrefs, "world_0_tut_traccia_played\tint\t1\n");
			// A two-point trail is already saved on disk, so a load by F10 or an overwrite by F11
			// would show.
			File.WriteAllText("trail_savedata.bin", "Points_Count#2\na#3\na#-5\na#-2\na#1\na#0\na#0\na#-2\na#1\n");
			TestGame rGame = InEdit(PERCORSO_MURI, false, sPrefs);
			string sErr = Stderr(() => rGame.Command("key F10\nkey F12\nkey F1\nkeydown H"));
			Assert.Equal(1, Path().PointsCount);
			Assert.Contains("_played", File.ReadAllText(sPrefs));
			Assert.DoesNotContain("ACTIVE SMELLPOINTS", sErr);
			Assert.DoesNotContain(GuiRecorder.Draws, d => d.Text != null && (d.Text.StartsWith("FPS") || d.Text.StartsWith("F1")));
			rGame.Drag(At("Cheese"), At("Mouse"));
			rGame.Command("key F11");
			Assert.StartsWith("Points_Count#2", File.ReadAllText("trail_savedata.bin"));
		});
	}

	[Fact]
	public void AndroidBridgeWithNoScreenSizeFallsBackTo800By1280()
	{
		// The stub bridge answers default values for screen metrics, and the game must still pick
		// the large touch version.
		new TestGame().Frames(1);
		Assert.Equal(CM_Utils.PlatformSpecific.VERSION_TOUCH_LARGE, CM_Utils.CurrentPlatformVersion);
	}

	[Fact]
	public void SoundEventHookWaitsForTheArtsAnimationEvents()
	{
		TestGame rGame = InEdit(PERCORSO_MURI, false);
		CM_AudioPlayerStub rSounds = GameObject.Find("Mouse").AddComponent<CM_AudioPlayerStub>();
		rGame.Frames(10);
		Assert.False(rSounds.enabled);
		rSounds.PlaySound(CM_Utils.SFXId.SFX_LEVEL_BEGIN);
		// No assertion follows: the test passes as long as these calls on the disabled hook don't
		// throw.
		rSounds.PlaySoundFromRandomGroup(CM_AudioManager.AudioGroups.GROUP_MOUSE_SQUIT);
	}
}
