// Level scenes: built from a small text layout (levels/<level name>.txt, else a default one); also the feature cut scenes.
// Layout: first the grid, one line a row (top row first), one character a cell (cells are 2x2, the grid centred on the origin):
//   .  floor   #  blocked cell (walled all round)   M mouse   C cheese   R rat   K cat   H dog   D door   B button   F fan   G grass
//   O  a 1x1 obstacle (Obstacle_1x1: tagged Obstacle, on the obstacle layer; it stops fans, trails, rodents and a dog's sight)
// then option lines "<what> <column> <row> <words>" (column and row from 0, row 0 at the top; <what> is only a reminder):
//   wall 2 3 left            an inner wall on that side of the cell (left, top, right, bottom)
//   door 2 3 red open        channel red|blue|green (none when left out), start state open|close (default close)
//   fan 1 1 blue on right 3  channel, on|off (default on), direction, reach in cells (default 2)
//   button 4 4 blue          channel
//   dog 4 0 left             facing right|upright|up|upleft|left|downleft|down|downright (default right)
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;

public partial class HostScenes
{
	/// <summary>
	/// Used when levels/&lt;scene&gt;.txt is missing. It is 6 columns by 8 rows, with the mouse at
	/// column 1, row 1 and the cheese at column 4, row 6.
	/// </summary>
	const string c_sDefaultLayout = "......\n.M....\n......\n......\n......\n......\n....C.\n......";
	/// <summary>
	/// A word's index here is cast to CM_Button.Channel in Actor. When no channel word is given,
	/// FindIndex returns -1 and that value is cast instead.
	/// </summary>
	static readonly string[] s_vChannels = { "red", "blue", "green" };
	/// <summary>
	/// In BuildActors, an index here times 45 gives the Z rotation: right is 0°, up is 90°, left is
	/// 180° and downright is 315°.
	/// </summary>
	static readonly string[] s_vDirections = { "right", "upright", "up", "upleft", "left", "downleft", "down", "downright" };

	/// <summary>
	/// m_vGrid holds the grid rows, top first. m_dictOptions maps "column row" to all the words of
	/// that cell's option line. m_setWalls holds the keys "left c r" and "top c r".
	/// </summary>
	List<string> m_vGrid;
	Dictionary<string, string[]> m_dictOptions;
	HashSet<string> m_setWalls;
	Vector3 m_vTopLeft;
	/// <summary>
	/// These prefabs are built the first time a level needs them, then kept on this HostScenes and
	/// reused by every later level.
	/// </summary>
	GameObject m_rSmellPointPrefab, m_rParticlePrefab, m_rFeedbackPrefab, m_rEndLevelPrefab;

	bool BuildLevel(string sScene)
	{
		// The scene must both start with the prefix and be a FeatureCut member name. Only the part
		// after the prefix is passed on, which makes up the cut object's name.
		if (sScene.StartsWith("scene_featurecut_") && Enum.IsDefined(typeof(FeatureCut), sScene))
			return BuildFeatureCut(sScene.Substring("scene_featurecut_".Length));
		// LEVEL_NONE and LEVELS_COUNT are LevelName members but are not levels. Returning false
		// reports that no scene was built.
		if (!Enum.IsDefined(typeof(LevelName), sScene) || sScene == "LEVEL_NONE" || sScene == "LEVELS_COUNT")
			return false;
		string sFile = Path.Combine(m_sLevelsDir, sScene + ".txt");
		ReadLayout(File.Exists(sFile) ? File.ReadAllText(sFile) : c_sDefaultLayout);
		// All four builders read the grid, options, walls and top-left corner that ReadLayout has
		// just filled in, so ReadLayout must come first.
		BuildLevelNode();
		BuildCameras();
		BuildLabyrinth();
		BuildActors();
		return true;
	}

	bool BuildFeatureCut(string sWhat)
	{
		// The cut's animation clip lasts 5 seconds and starts playing at once. The only other
		// object is a main camera at z -10.
		GameObject rCut = new GameObject("obj_featureCut_" + sWhat);
		rCut.AddComponent<Animation>().clip = new AnimationClip("featurecut_" + sWhat, 5f);
		rCut.animation.Play();
		rCut.AddComponent<CM_FeatureCut>();
		GameObject rCamera = new GameObject("Main Camera", typeof(Camera));
		rCamera.tag = "MainCamera";
		rCamera.transform.position = new Vector3(0f, 0f, -10f);
		return true;
	}

	void ReadLayout(string sText)
	{
		m_vGrid = new List<string>();
		m_dictOptions = new Dictionary<string, string[]>();
		m_setWalls = new HashSet<string>();
		// A line with exactly one word is a grid row, so a row must not contain spaces. Lines of
		// two words are ignored. With three or more words, a wall line goes to AddWall and any
		// other line replaces the earlier options for the same column and row. int.Parse throws if
		// the column or row is not a number.
		foreach (string sLine in sText.Split('\n'))
		{
			string[] vWords = sLine.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (vWords.Length == 1)
				m_vGrid.Add(vWords[0]);
			else if (vWords.Length > 2 && vWords[0] == "wall")
				AddWall(int.Parse(vWords[1]), int.Parse(vWords[2]), vWords.Length > 3 ? vWords[3] : "left");
			else if (vWords.Length > 2)
				m_dictOptions[vWords[1] + " " + vWords[2]] = vWords;
		}
		// Both the width and the centring use only the first row's length. Shorter rows read as
		// floor through Cell. At least one grid line is needed, or m_vGrid[0] throws.
		int iColumns = m_vGrid[0].Length, iRows = m_vGrid.Count;
		// Cells are 2 units wide, so the grid spans x from -columns to +columns and y from rows to
		// -rows. For the default 6x8 layout this gives a top-left corner of (-6, 8).
		m_vTopLeft = new Vector3(-iColumns, iRows, 0f);
		for (int r = 0; r < iRows; r++)
			for (int c = 0; c < iColumns; c++)
			{
				// Walls go on every outer edge and on all four sides of a '#' cell. The set drops
				// the duplicates that neighbouring cells add for a shared edge.
				bool bBlocked = Cell(c, r) == '#';
				if (c == 0 || bBlocked) AddWall(c, r, "left");
				if (c == iColumns - 1 || bBlocked) AddWall(c, r, "right");
				if (r == 0 || bBlocked) AddWall(c, r, "top");
				if (r == iRows - 1 || bBlocked) AddWall(c, r, "bottom");
			}
	}

	/// <summary>
	/// A column past the end of a short row reads as floor ('.').
	/// </summary>
	char Cell(int c, int r) { return c < m_vGrid[r].Length ? m_vGrid[r][c] : '.'; }

	// walls are kept as the left or top edge of a cell (a right or bottom edge is the next cell's left or top)
	void AddWall(int c, int r, string sSide)
	{
		// Right and bottom are turned into the neighbour's left or top: right of (2,3) becomes
		// "left 3 3" and bottom of (2,3) becomes "top 2 4". Any other side word is stored as
		// written.
		m_setWalls.Add(sSide == "right" ? "left " + (c + 1) + " " + r : sSide == "bottom" ? "top " + c + " " + (r + 1) : sSide + " " + c + " " + r);
	}

	/// <summary>
	/// For example, with the top-left at (-6, 8), cell (1,1) has its corner at (-4, 6) and its
	/// centre (from Centre) at (-3, 5).
	/// </summary>
	Vector3 Corner(int c, int r) { return m_vTopLeft + new Vector3(2f * c, -2f * r, 0f); }

	Vector3 Centre(int c, int r) { return Corner(c, r) + new Vector3(1f, -1f, 0f); }

	void BuildLevelNode()
	{
		GameObject rLevel = new GameObject("Level");
		CM_Level rGameLevel = rLevel.AddComponent<CM_Level>();
		rGameLevel.m_DayAmbientColor = rGameLevel.m_NightAmbientColor = rGameLevel.m_ColdHotAmbientColor =
			rGameLevel.m_HotColdAmbientColor = rGameLevel.m_MazeAmbientColor = Color.grey;
		// The ??= pattern builds each prefab once and then reuses it for the rest of the run.
		rGameLevel.m_EndLevelScenarioPrefab = m_rEndLevelPrefab ?? (m_rEndLevelPrefab = EndLevelPrefab());
		CM_PathManager rPathManager = rLevel.AddComponent<CM_PathManager>();
		// Sampling, connection and erasing distances are all 1 unit, which is half a cell.
		rPathManager.m_fSamplingDistance = rPathManager.m_fConnectionDistance = rPathManager.m_fErasingSize = 1f;
		rPathManager.m_fEmphatizeSize = 0.5f;
		rPathManager.m_rSmellPointPrefab = m_rSmellPointPrefab ?? (m_rSmellPointPrefab = Template(Obj("smell_point", null, typeof(Renderer))));
		CM_PathPainter rPainter = rLevel.AddComponent<CM_PathPainter>();
		rPainter.m_fTimeBetweenParticles = 0.3f;
		rPainter.m_fAverageSpeed = 2f;
		rPainter.m_fMaxShiftScale = 0.2f;
		rPainter.m_fRotationSpeed = 90f;
		rPainter.m_cWeakSmellColorStart = new Color(1f, 0.9f, 0.5f);
		rPainter.m_cWeakSmellColorEnd = new Color(1f, 0.6f, 0.2f);
		rPainter.m_cStrongSmellColorStart = new Color(0.6f, 1f, 0.4f);
		rPainter.m_cStrongSmellColorEnd = new Color(0.2f, 0.8f, 0.2f);
		rPainter.m_rParticlePrefab = m_rParticlePrefab ?? (m_rParticlePrefab = ParticlePrefab());
		rLevel.AddComponent<CM_FeedbackGenerator>().m_goPrefabs = m_rFeedbackPrefab ?? (m_rFeedbackPrefab = FeedbackPrefab());
		rLevel.AddComponent<CM_PauseMenu>();
		rLevel.AddComponent<CM_LevelHUD>();
		Sound(rLevel, "jingle_start", 3f);
		Sound(rLevel, "sfx_hud_fastforward_loop", 1f);
		Sound(rLevel, "sfx_drawing_wrong_touch", 0.5f);
	}

	/// <summary>
	/// Four cameras sit under one CM_CameraManager. Only EditCamera is orthographic, at z -20; the
	/// others are perspective, at z -25.
	/// </summary>
	void BuildCameras()
	{
		GameObject rCameras = new GameObject("Camera");
		rCameras.AddComponent<CM_CameraManager>();
		foreach (string sName in new[] { "EditCamera", "PanCamera", "TVCamera", "IntroCamera" })
		{
			Camera rCamera = Obj(sName, rCameras).AddComponent<Camera>();
			rCamera.orthographic = sName == "EditCamera";
			rCamera.transform.position = new Vector3(0f, 0f, rCamera.orthographic ? -20f : -25f);
		}
	}

	void BuildLabyrinth()
	{
		// Each cell becomes a tile whose coordinate is (column, row). A shared edge gets a
		// collider on both cells: key "left 3 3" is the right wall of tile (2,3) and the left wall
		// of tile (3,3).
		int iColumns = m_vGrid[0].Length, iRows = m_vGrid.Count;
		GameObject rLabyrinth = new GameObject("Labyrinth");
		rLabyrinth.transform.position = m_vTopLeft;
		CM_WorldDescriptor rWorld = rLabyrinth.AddComponent<CM_WorldDescriptor>();
		rWorld.m_iRowsCount = iRows;
		rWorld.m_iColumnsCount = iColumns;
		// The cell border is 0.6 units, inside a 2-unit cell.
		rWorld.m_fCellBorder = 0.6f;
		for (int r = 0; r < iRows; r++)
			for (int c = 0; c < iColumns; c++)
			{
				GameObject rTile = Obj("tile_" + c + "_" + r, rLabyrinth);
				rTile.transform.position = Centre(c, r);
				rTile.AddComponent<CM_WorldTile>().m_vTileCoord = new Vector2(c, r);
				if (m_setWalls.Contains("left " + c + " " + r)) Wall(rTile, "left-wall", Corner(c, r), true);
				if (m_setWalls.Contains("top " + c + " " + r)) Wall(rTile, "top-wall", Corner(c, r), false);
				if (m_setWalls.Contains("left " + (c + 1) + " " + r)) Wall(rTile, "right-wall", Corner(c + 1, r), true);
				if (m_setWalls.Contains("top " + c + " " + (r + 1))) Wall(rTile, "bottom-wall", Corner(c, r + 1), false);
			}
	}

	// a 2-long wall from the corner vFrom, down (vertical) or right
	static void Wall(GameObject rTile, string sName, Vector3 vFrom, bool bVertical)
	{
		GameObject rWall = Obj(sName, rTile);
		rWall.tag = "enabledwall";
		// Layer 8 is the same layer given to door and obstacle boxes in Actor.
		rWall.layer = 8;
		// This centres the wall on its 2-long edge. For example, a vertical wall from corner (-6,
		// 8) is placed at (-6, 7) with a 0.2 x 2 x 2 box.
		rWall.transform.position = vFrom + (bVertical ? new Vector3(0f, -1f, 0f) : new Vector3(1f, 0f, 0f));
		rWall.AddComponent<BoxCollider>().size = bVertical ? new Vector3(0.2f, 2f, 2f) : new Vector3(2f, 0.2f, 2f);
	}

	void BuildActors()
	{
		GameObject rObjects = new GameObject("LevelObjects");
		for (int r = 0; r < m_vGrid.Count; r++)
			for (int c = 0; c < m_vGrid[r].Length; c++)
			{
				string[] vOptions;
				// A cell with no option line gets an empty word list, so every default applies.
				if (!m_dictOptions.TryGetValue(c + " " + r, out vOptions))
					vOptions = new string[0];
				GameObject rActor = Actor(Cell(c, r), rObjects, vOptions);
				// Floor, '#' and any unknown character make no actor.
				if (rActor == null)
					continue;
				rActor.transform.position = Centre(c, r);
				// This takes the first word from s_vDirections that appears anywhere in the cell's
				// words. For "dog 4 0 left" the index is 4, giving 180°. With no direction, -1 is
				// clamped to 0°. A fan's direction word turns it the same way.
				int iFacing = Array.FindIndex(s_vDirections, s => Array.IndexOf(vOptions, s) >= 0);
				rActor.transform.rotation = Quaternion.Euler(0f, 0f, Math.Max(iFacing, 0) * 45f);
			}
	}

	static GameObject Actor(char cKind, GameObject rParent, string[] vOptions)
	{
		// The channel is the first of red, blue or green found among the cell's words, and it is
		// used only by doors, buttons and fans.
		CM_Button.Channel eChannel = (CM_Button.Channel)Array.FindIndex(s_vChannels, s => Array.IndexOf(vOptions, s) >= 0);
		GameObject rActor;
		switch (cKind)
		{
		case 'M':
			return Rodent("Mouse", CM_Rodent.RodentType.RODTYPE_MOUSE, rParent, "exp_joint3", "exp_joint16");
		case 'R':
			return Rodent("Rat", CM_Rodent.RodentType.RODTYPE_RAT, rParent, "exp_joint1", "exp_joint11");
		case 'C':
			return Obj("Cheese", rParent, typeof(Renderer));
		case 'G':
			return Obj("Grass", rParent, typeof(Renderer), typeof(CM_Grass));
		case 'O':
			// The obstacle takes its name and tag from CM_Utils labels. It gets a 1.8 box on layer
			// 8.
			rActor = Box(Obj(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_OBSTACLE_1X1], rParent, typeof(Renderer)), 8, 1.8f);
			rActor.tag = CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_OBSTACLE];
			return rActor;
		case 'H':
			rActor = Obj("Dog", rParent, typeof(CM_Dog));
			Body(rActor, "dog");
			return rActor;
		case 'K':
			rActor = Obj("Cat", rParent, typeof(CM_Cat));
			// The cat's box is on layer 9, the same layer Rodent uses for mouse and rat boxes.
			Box(rActor, 9, 1.6f).tag = "cat";
			Body(rActor, "cat", "exp_joint8");
			Obj("cat_jump_emitter", rActor, typeof(ParticleSystem));
			Obj("cat_stomp_emitter", rActor, typeof(ParticleSystem));
			return rActor;
		case 'D':
			rActor = Obj("Door", rParent);
			CM_Door rDoor = rActor.AddComponent<CM_Door>();
			rDoor.m_eChannel = eChannel;
			// The door starts open only if the word "open" appears; otherwise it starts closed.
			rDoor.m_eInitState = Array.IndexOf(vOptions, "open") >= 0 ? CM_Door.States.STATE_OPEN : CM_Door.States.STATE_CLOSE;
			Box(rActor, 8, 1.8f).tag = "door";
			Body(rActor, "DoorObject");
			Leds(rActor, "door_led", "neon");
			return rActor;
		case 'B':
			rActor = Obj("Button", rParent);
			rActor.AddComponent<CM_Button>().m_eChannel = eChannel;
			// Each button state gets its own child with a material named "button". HostGame.Leds
			// reports whichever of these children is active.
			foreach (string sName in new[] { "button_pressed", "button_unpressed" })
				Obj(sName, rActor).AddComponent<Renderer>().sharedMaterials = new[] { new Material { name = "button" } };
			return rActor;
		case 'F':
			rActor = Obj("Fan", rParent);
			CM_Fan rFan = rActor.AddComponent<CM_Fan>();
			rFan.m_eChannel = eChannel;
			// The fan starts off only if the word "off" appears; otherwise it starts on.
			rFan.m_eInitState = Array.IndexOf(vOptions, "off") >= 0 ? CM_Fan.States.STATE_OFF : CM_Fan.States.STATE_ON;
			rFan.m_iFanLengthAction = 2;
			// The search starts at index 3, which skips the what, column and row words, and the
			// last integer found wins. "fan 1 1 blue on right 3" gives a reach of 3; with no
			// number the reach stays 2.
			for (int i = 3, iReach; i < vOptions.Length; i++)
				if (int.TryParse(vOptions[i], out iReach))
					rFan.m_iFanLengthAction = iReach;
			// Unlike the other actors, the fan's box stays on layer 0.
			Box(rActor, 0, 1.8f);
			Sound(rActor, "sfx_fan_on", 2f);
			Body(rActor, "FanObject");
			Leds(rActor, "fan_led", "base");
			Obj("antenna", rActor, typeof(Renderer));
			Obj("particles_dust", rActor, typeof(ParticleSystem));
			Obj("particles_wind", rActor, typeof(ParticleSystem));
			return rActor;
		}
		return null;
	}

	static GameObject Rodent(string sName, CM_Rodent.RodentType eType, GameObject rParent, string sPelvis, string sNeck)
	{
		// A mouse and a rat differ only in name, RodentType and the two joint names passed in.
		GameObject rRodent = Obj(sName, rParent);
		rRodent.AddComponent<CM_Rodent>().m_eRodentType = eType;
		Box(rRodent, 9, 1f);
		Body(rRodent, "rodent", sPelvis, sNeck);
		Obj("brawl_emitter_1", rRodent, typeof(ParticleSystem));
		return rRodent;
	}

	// the animated, rendered model child, with its named joints
	static void Body(GameObject rActor, string sName, params string[] vJoints)
	{
		// HostGame.Motion looks for this Animation child to report the motion an actor plays. The
		// joints are children of the body, not of the actor.
		GameObject rBody = Obj(sName, rActor, typeof(Animation), typeof(Renderer));
		foreach (string sJoint in vJoints)
			Obj(sJoint, rBody);
	}

	// the three channels' LEDs (<led>1_on ... <led>3_off) and lights (<light>1..3)
	static void Leds(GameObject rActor, string sLed, string sLight)
	{
		// For a door this makes door_led1_on, door_led1_off and neon1, then the same for 2 and 3.
		// HostGame.Leds lists the active children whose names contain "_led".
		for (int i = 1; i <= 3; i++)
		{
			Obj(sLed + i + "_on", rActor, typeof(Renderer));
			Obj(sLed + i + "_off", rActor, typeof(Renderer));
			Obj(sLight + i, rActor, typeof(Renderer));
		}
	}

	static GameObject Box(GameObject rObject, int iLayer, float fSize)
	{
		rObject.layer = iLayer;
		// The box is square in X and Y at the given size and 2 deep.
		rObject.AddComponent<BoxCollider>().size = new Vector3(fSize, fSize, 2f);
		return rObject;
	}

	static void Sound(GameObject rObject, string sClip, float fLength)
	{
		rObject.AddComponent<AudioSource>().clip = new AudioClip(sClip, fLength);
	}

	static GameObject Obj(string sName, GameObject rParent, params Type[] vComponents)
	{
		// With a parent, the object is moved to the parent's origin. Without one, it keeps the
		// position the new GameObject was created with.
		GameObject rObject = new GameObject(sName, vComponents);
		if (rParent != null)
		{
			rObject.transform.parent = rParent.transform;
			rObject.transform.localPosition = Vector3.zero;
		}
		return rObject;
	}

	static GameObject Animated(string sName, GameObject rParent, string sClip, float fLength)
	{
		GameObject rObject = Obj(sName, rParent, typeof(Renderer));
		rObject.AddComponent<Animation>().clip = new AnimationClip(sClip, fLength);
		return rObject;
	}

	static GameObject Template(GameObject rObject)
	{
		// This returns the same object so that a freshly made template can be assigned inline.
		Player.MakeTemplate(rObject);
		return rObject;
	}

	static GameObject ParticlePrefab()
	{
		GameObject rParticle = Obj("smell_particle", null);
		// These sprite names are among the world objects HostGame.PrintScreen reports.
		Obj("sprite_weak", rParticle, typeof(Renderer));
		Obj("sprite_strong", rParticle, typeof(Renderer));
		return Template(rParticle);
	}

	static GameObject FeedbackPrefab()
	{
		GameObject rFeedback = Obj("feedback", null, typeof(CM_FeedbackObject));
		// The chain is feedback, then feedback_anim with an Animation, then feedback_obj with a
		// Renderer. PrintScreen reads feedback_obj's texture.
		Obj("feedback_obj", Obj("feedback_anim", rFeedback, typeof(Animation)), typeof(Renderer));
		return Template(rFeedback);
	}

	// the final cut with the score screen; the overlay and the outro are found by name inside their own prefabs
	static GameObject EndLevelPrefab()
	{
		GameObject rCut = Obj("FinalCut", null);
		CM_GameScoreGUI rScore = rCut.AddComponent<CM_GameScoreGUI>();
		rScore.m_rMouseWinAmbientColor = rScore.m_rMouseLoseAmbientColor = rScore.m_rRatWinAmbientColor = rScore.m_rOutroAmbientColor = Color.grey;
		Sound(rCut, "jingle_posi", 3f);
		Sound(rCut, "jingle_nega", 3f);
		Sound(rCut, "music_results", 30f);
		// Only the mouse-win scene gets an animated model child; the lose and rat-win scenes are
		// left empty.
		Animated("mouse@anim_mouse_win", Obj("scene_mouse_win", rCut), "anim_mouse_win", 3f);
		Obj("scene_mouse_lose", rCut);
		Obj("scene_rat_win", rCut);
		GameObject rCamera = Obj("Main Camera", rCut, typeof(Camera));
		rCamera.tag = "MainCamera";
		rCamera.transform.localPosition = new Vector3(0f, 0f, -10f);
		// All three score stars start with the same clip, levelscore_star_none.
		for (int i = 1; i <= 3; i++)
			Animated("Star_" + i, rCut, "levelscore_star_none", 1f);
		Animated("ImprovedResult_r", rCut, "levelscore_improvedResult_r_enterExit", 1f);
		Animated("ImprovedResult_s", rCut, "levelscore_improvedResult_enterExit", 1f);
		Obj("Background", rCut, typeof(Renderer));
		// The overlay and the outro are separate templates. They are not children of the cut and
		// are reached only through the score component's fields.
		GameObject rOverlay = Obj("FinalCutOverlayPrefab", null);
		Animated("FinalCutOverlay", rOverlay, "finalcut_overlay", 1f);
		rScore.m_rFinalCutOverlayPrefab = Template(rOverlay);
		GameObject rOutro = Obj("OutroPrefab", null);
		Animated("Outro", rOutro, "outro", 10f);
		rScore.m_rOutroPrefab = Template(rOutro);
		return Template(rCut);
	}
}
