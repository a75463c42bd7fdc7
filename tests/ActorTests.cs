using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// The level actors from the host's start: cat, dog, button and door, fan, grass, rat (layouts in host/levels).
public class ActorTests
{
	/// <summary>
	/// CM_Rodent.States is not public, so these values are parsed once by name. A renamed member
	/// makes the class's static initialiser throw, and every test in the class then fails.
	/// </summary>
	static readonly int FOLLOW = State("STATE_FOLLOW"), WANDER = State("STATE_WANDER"), SEARCH = State("STATE_SEARCH"), BRAWL = State("STATE_BRAWL");

	static int State(string sName) { return (int)Enum.Parse(typeof(CM_Rodent).GetNestedType("States", System.Reflection.BindingFlags.NonPublic), sName); }
	const int GATTO = 6, BOTTONE_PORTA = 3, RATTO_WANDERING = 12, RATTO_GATTO = 15, ODORE_FORTE = 19, CANE = 21, ASPIRAPOLVERE = 24, CANE_OSTACOLO = 34;

	/// <summary>
	/// Found by name on every read, so it follows the new Level object after a retry reloads the
	/// scene.
	/// </summary>
	static CM_Level Level { get { return GameObject.Find("Level").GetComponent<CM_Level>(); } }

	/// <summary>
	/// Returns the actor of type T within 0.1 world units of tile_c_r's position. First throws if
	/// there is none, which fails the test. For example, At&lt;CM_Fan&gt;(0, 3) is the fan on
	/// column 0, row 3.
	/// </summary>
	static T At<T>(int c, int r) where T : CM_LevelObject
	{
		Vector3 v = GameObject.Find("tile_" + c + "_" + r).transform.position;
		return Player.SceneObjects.Select(o => o.GetComponent<T>()).First(t => t != null && (t.transform.position - v).magnitude < 0.1f);
	}

	static T One<T>() where T : CM_LevelObject { return Player.SceneObjects.Select(o => o.GetComponent<T>()).First(t => t != null); }

	static CM_Rodent Rodent(string sName) { return GameObject.Find(sName).GetComponent<CM_Rodent>(); }

	static Vector3 Cell(Component rObject) { return Level.WorldDescriptor.GetCellFromWorldPosition(rObject.transform.position); }

	/// <summary>
	/// Chebyshev distance in cells, ignoring z, so diagonal neighbours are 1 apart. For example,
	/// cells (2,5) and (5,7) give max(3, 2) = 3.
	/// </summary>
	static float Cells(Component a, Component b) { Vector3 d = Cell(a) - Cell(b); return Mathf.Max(Mathf.Abs(d.x), Mathf.Abs(d.y)); }

	static bool Shown(Component rObject, string sChild) { return CM_Utils.FindInChildren(rObject.gameObject, sChild).active; }

	/// Level iLevel (0-based) in its edit phase, a trail drawn by touch through the cells (column, row pairs) from the cheese.
	static TestGame Drawn(int iLevel, params int[] vCells)
	{
		TestGame rGame = TestGame.InLevel(iLevel);
		rGame.Until(() => Level.CurrentState == (int)CM_Level.States.STATE_IDLE);
		rGame.Frames(100);
		Drag(rGame, vCells);
		return rGame;
	}

	static void Drag(TestGame rGame, int[] vCells)
	{
		// Reads the flat list two values at a time, so {0, 7, 3, 7} becomes tile_0_7 then
		// tile_3_7. An odd last value is dropped by the integer halving.
		rGame.Drag(Enumerable.Range(0, vCells.Length / 2).Select(i => TestGame.At("tile_" + vCells[2 * i] + "_" + vCells[2 * i + 1])).ToArray());
	}

	static void Play(TestGame rGame) { rGame.Command("tap 101 1196"); }

	static bool PointsInRow(int iRow)
	{
		for (CM_SmellPoint p = Level.PathManager.StartPoint; p != null; p = p.Next)
			if (Level.WorldDescriptor.GetCellFromWorldPosition(p.Point).y == iRow) return true;
		return false;
	}

	[Fact]
	public void CatWakesAtThreeCellsPouncesInSlowMotionCatchesTheMouseAndTheLevelRetries()
	{
		// The trail runs from tile (0,7) to (3,7), down to (3,0) and back to (0,0). Its point
		// count is kept to compare with the trail after the retry.
		TestGame rGame = Drawn(GATTO, 0, 7, 3, 7, 3, 0, 0, 0);
		CM_Cat rCat = One<CM_Cat>();
		CM_Rodent rMouse = Rodent("Mouse");
		int iPoints = Level.PathManager.PointsCount;
		Assert.Equal((int)CM_Cat.States.STATE_IDLE, rCat.CurrentState);
		Play(rGame);
		// The cat rests first, and the state it leaves rest for must be alert, at exactly three
		// cells from the mouse.
		rGame.Until(() => rCat.CurrentState == (int)CM_Cat.States.STATE_REST);
		rGame.Until(() => rCat.CurrentState != (int)CM_Cat.States.STATE_REST);
		Assert.Equal((int)CM_Cat.States.STATE_ALERT, rCat.CurrentState);
		Assert.Equal(3f, Cells(rCat, rMouse));
		rGame.Until(() => Cells(rCat, rMouse) <= 1f);
		// Game time when the mouse comes within a cell; the pounce must follow 1 to 1.1 seconds
		// later.
		float fInRange = Time.time;
		rGame.Until(() => rCat.CurrentState == (int)CM_Cat.States.STATE_ATTACK);
		Assert.InRange(Time.time - fInRange, 1f, 1.1f);
		Vector3 vMouse = rMouse.transform.position;
		rGame.Frames(10);
		Assert.InRange((rMouse.transform.position - vMouse).magnitude, 0.001f, 0.05f);	// slow motion: a tenth of its walk
		rGame.Until(() => Level.EndReason == CM_Level.EndType.END_MOUSE_VS_CAT);
		rGame.Until(() => GameObject.Find("FinalCut") != null);
		int iLoads = Player.SceneLoads;
		rGame.Until(() => Player.SceneLoads > iLoads && GameObject.Find("Level") != null && Level.CurrentState == (int)CM_Level.States.STATE_IDLE, 3000);
		Assert.Equal(iPoints, Level.PathManager.PointsCount);
	}

	[Fact]
	public void CatPrefersTheRatToTheMouseBrawlsWithItAndVanishes()
	{
		TestGame rGame = Drawn(RATTO_GATTO, 2, 7, 2, 0, 1, 0);
		CM_Cat rCat = One<CM_Cat>();
		CM_Rodent rRat = Rodent("Rat");
		Play(rGame);
		rGame.Until(() => rCat.CurrentState == (int)CM_Cat.States.STATE_ATTACK);
		// The cat attacks the rat even though the mouse is within three cells too.
		Assert.Same(rRat, rCat.TargetEnemy);
		Assert.True(Cells(rCat, Rodent("Mouse")) <= 3f);
		rGame.Until(() => rRat.CurrentState == BRAWL);
		rGame.Until(() => rCat.CurrentState == (int)CM_Cat.States.STATE_END);
		Assert.False(Shown(rCat, "cat") || rCat.collider.enabled);
		rGame.Until(() => rRat.CurrentState == WANDER);
		rGame.Until(() => Level.EndReason == CM_Level.EndType.END_MOUSE_WON);
	}

	[Theory]
	[InlineData(CANE, true)]
	[InlineData(CANE_OSTACOLO, false)]	// host/levels/world_0_gatto_cane_lontani: an obstacle between hides the cat
	public void DogBarksAtTheCatInItsLineWhichCowersPinnedAndLetsTheMousePass(int iLevel, bool bSeen)
	{
		TestGame rGame = Drawn(iLevel, 5, 7, 5, 0, 0, 0);
		CM_Cat rCat = One<CM_Cat>();
		Vector3 vCat = rCat.transform.position;
		Play(rGame);
		rGame.Frames(20);
		Assert.Equal(bSeen, One<CM_Dog>().CurrentState == (int)CM_Dog.States.STATE_BARK);
		Assert.Equal(bSeen, rCat.CurrentState == (int)CM_Cat.States.STATE_BARKINGDOG);
		rGame.Until(() => Level.EndReason == (bSeen ? CM_Level.EndType.END_MOUSE_WON : CM_Level.EndType.END_MOUSE_VS_CAT));	// past the cat, a cell away
		// A barked-at cat stays pinned where it stood; an unseen one moves and catches the mouse.
		Assert.Equal(bSeen, vCat == rCat.transform.position);
	}

	[Fact]
	public void MouseOnTheButtonOpensItsChannelsDoorAndPassesIt()
	{
		TestGame rGame = Drawn(BOTTONE_PORTA, 3, 6, 2, 6, 2, 3, 4, 3, 4, 1, 1, 1);
		CM_Door rDoor = One<CM_Door>();
		Play(rGame);
		rGame.Frames(5);
		Assert.True(rDoor.CurrentState == (int)CM_Door.States.STATE_CLOSE && rDoor.collider.enabled);
		rGame.Until(() => rDoor.CurrentState == (int)CM_Door.States.STATE_OPEN);
		Assert.False(rDoor.collider.enabled);
		Assert.Equal(Cell(One<CM_Button>()), Cell(Rodent("Mouse")));
		// the layout's second door has no channel: it keeps its start state and lights no LED
		Assert.DoesNotContain("Exception", TestGame.Stderr(() => rGame.Until(() => Level.EndReason == CM_Level.EndType.END_MOUSE_WON)));
	}

	[Fact]
	public void AClosedDoorStopsTheMouse()
	{
		// Runs straight down column 2 without the previous test's detour through column 4, and the
		// door stays closed.
		TestGame rGame = Drawn(BOTTONE_PORTA, 3, 6, 2, 6, 2, 1, 1, 1);
		Play(rGame);
		rGame.Until(() => Rodent("Mouse").CurrentState == SEARCH);
		rGame.Frames(100);
		Assert.Equal(3f, Cell(Rodent("Mouse")).y);
		Assert.True(One<CM_Door>().collider.enabled);
		Assert.Equal(CM_Level.EndType.END_NONE, Level.EndReason);
	}

	[Fact]
	public void DrawingOverAButtonBlinksOnlyItsChannelsLeds()
	{
		TestGame rGame = Drawn(ASPIRAPOLVERE, 2, 7, 2, 1, 3, 1);	// ends on the blue button
		bool bBlue = false, bOthers = false;
		// LEDs blink, so each flag records whether its LED was on in any of the 50 frames, not
		// just in one.
		for (int i = 0; i < 50; i++, rGame.Frame())
		{
			bBlue |= Shown(At<CM_Fan>(0, 3), "fan_led3_on");
			bOthers |= Shown(At<CM_Fan>(0, 5), "fan_led2_on") || Shown(At<CM_Fan>(0, 6), "fan_led1_on") || Shown(One<CM_Door>(), "door_led1_on");
		}
		Assert.True(bBlue);
		Assert.False(bOthers);
	}

	[Fact]
	public void FanTurnedOnByItsButtonBlowsAwayTheTrailInItsReach()
	{
		// Same trail as the blink test plus a last leg to (3,0), so points pass through row 3, the
		// fan at (0,3)'s row.
		TestGame rGame = Drawn(ASPIRAPOLVERE, 2, 7, 2, 1, 3, 1, 3, 0);
		CM_Fan rFan = At<CM_Fan>(0, 3);
		Assert.True(PointsInRow(3));
		Play(rGame);
		rGame.Frames(5);
		Assert.Equal((int)CM_Fan.States.STATE_OFF, rFan.CurrentState);
		rGame.Until(() => rFan.CurrentState == (int)CM_Fan.States.STATE_ON);
		rGame.Frames(5);
		// Once the fan runs, no trail point is left in row 3, and the broken trail leaves the
		// mouse searching.
		Assert.False(PointsInRow(3));
		Assert.Equal(SEARCH, Rodent("Mouse").CurrentState);
		Assert.Equal((int)CM_Fan.States.STATE_ON, At<CM_Fan>(0, 5).CurrentState);	// other channels go on as they were
		Assert.Equal((int)CM_Door.States.STATE_CLOSE, One<CM_Door>().CurrentState);
	}

	[Fact]
	public void FanReachStopsAtAWallADoorOrAnObstacle()
	{
		TestGame rGame = Drawn(ASPIRAPOLVERE, 2, 7, 2, 0, 3, 0);
		Play(rGame);
		rGame.Frames(10);
		foreach (int[] vFan in new[] { new[] { 4, 0 }, new[] { 5, 1 }, new[] { 6, 0 } })	// row, cells reached beyond its own
		{
			// ApplyModificator marks the tiles the fan reaches with a negative property in this
			// list.
			System.Collections.ArrayList vTiles = Level.WorldDescriptor.CopyWorldTiles;
			At<CM_Fan>(0, vFan[0]).ApplyModificator(vTiles);
			int[] vHit = Enumerable.Range(0, vTiles.Count).Where(i => ((CM_WorldTile.ExportData)vTiles[i]).m_expTileProperty < 0f).ToArray();
			// Expected indices are columns 0 to the reach in the fan's row; {5, 1} means columns 0
			// and 1 of row 5. The order must match too, since vHit is in index order.
			Assert.Equal(Enumerable.Range(0, vFan[1] + 1).Select(c => Level.WorldDescriptor.CellToVectorIndex(new Vector3(c, vFan[0], 0f))), vHit);
		}
		rGame.Until(() => Level.EndReason == CM_Level.EndType.END_MOUSE_WON);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void GrassErasesANormalTrailOnItsCellsButNotAStrongOne(bool bStrong)
	{
		// Cells (4,7), (1,7), (1,1). The strong case taps the smell-shift button and redraws the
		// same cells over the trail.
		int[] vCells = { 4, 7, 1, 7, 1, 1 };
		TestGame rGame = Drawn(ODORE_FORTE, vCells);
		if (bStrong)
		{
			rGame.Command("tap 699 1196\nframes 2");
			Drag(rGame, vCells);
		}
		Play(rGame);
		rGame.Frames(20);
		// Only a strong trail keeps its row 3 points on the grass, and only then does the mouse
		// still follow it.
		Assert.Equal(bStrong, PointsInRow(3));
		Assert.Equal(bStrong ? FOLLOW : SEARCH, Rodent("Mouse").CurrentState);
	}

	[Fact]
	public void RatWandersMeetsTheTrailAndFollowsItToTheCheese()
	{
		TestGame rGame = Drawn(RATTO_WANDERING, 4, 7, 5, 7, 5, 0, 0, 0);
		CM_Rodent rRat = Rodent("Rat");
		Vector3 vStart = rRat.transform.position;
		Play(rGame);
		rGame.Frames(20);
		Assert.Equal(WANDER, rRat.CurrentState);
		Assert.NotEqual(vStart, rRat.transform.position);
		rGame.Until(() => rRat.CurrentState == FOLLOW);
		rGame.Until(() => Level.EndReason == CM_Level.EndType.END_RAT_WON);
	}
}
