/*
 * Runs a tutorial level as a state machine. Level messages and the sample path's checks move it
 * from the intro, through a hint image, drawing the trail and retracing it, to pressing Play.
 * FixedUpdate chooses NextState, and InitializeState runs once for each new state and switches the
 * sample path's pointer on or off. OnGUI draws the hint animations from the flags and times set in
 * those two steps. The Can* properties tell the level when drawing, undo and smell-shift are
 * allowed.
 */
using UnityEngine;

// Strong smell lesson (world_0_tut_odore_forte): hint, the player draws the trail, then retraces it with the smell-shift button, press Play
public class CM_LevelTutorial_W1L3 : CM_BaseLevelTutorial
{
	/// <summary>
	/// The rows of m_mHUDComponentsStatus are listed in this order starting at STATE_INTRO, so a
	/// new state needs a matching row in the same place; STATE_NONE and STATE_COUNT have no row.
	/// </summary>
	private enum States
	{
		STATE_NONE = -1,
		STATE_INTRO,
		STATE_TRACE_IMAGE,
		STATE_DRAW,
		STATE_TRACE,
		STATE_PRESS_PLAY,
		STATE_PLAY,
		STATE_COUNT
	}

	// Same layout as W1L1: 6x8 grid, cheese in cell (0,4), mouse in cell (5,4), trail along row 4; the pointer runs from the cheese
	private CM_SamplePathTutorial		m_rSamplePath					= null;

	private bool						m_bShowRightTexture				= false;
	private CM_GUITexture				m_rRightTexture					= null;
	/// <summary>
	/// Stays -1 until the retraced trail is accepted, then holds the time from which the press hint
	/// may move to Play; OnGUI reads it only in STATE_PRESS_PLAY.
	/// </summary>
	private float						m_fShowPressButtonDelay			= -1.0f;
	private CM_GUITexture				m_rPressTexture					= null;

	public override bool CanDraw
	{
		get { return CurrentState == (int)States.STATE_DRAW || CurrentState == (int)States.STATE_TRACE; }
	}

	public override bool CanUndo
	{
		// Undo follows the drawing rule, so the player can still erase in STATE_TRACE; once the
		// trail stops being valid, FixedUpdate sends the tutorial back to STATE_DRAW.
		get { return CanDraw; }
	}

	// The smell-shift button stays disabled until the trail is drawn
	public override bool CanTrace
	{
		get { return CurrentState == (int)States.STATE_TRACE; }
	}

	public CM_LevelTutorial_W1L3(CM_Level rGameLevel) : base(rGameLevel)
	{
		NextState = (int)States.STATE_INTRO;

		// Play is disabled while the hint image shows and while the trail is drawn and retraced,
		// smell-shift is disabled once the trail is accepted, and Stop is disabled while the level
		// runs.
		const CM_GUIComponent.States V = CM_GUIComponent.States.STATE_VISIBLE, D = CM_GUIComponent.States.STATE_DISABLED;
		// PLAY, STOP, TIMER, CAMERA, FASTFORWARD, INGAMEMENU, SMELLBAR, CURRENTLEVELLABEL, SNAPSHOT, SMELLSHIFT
		m_mHUDComponentsStatus = new CM_GUIComponent.States[,]
		{
			{ V, V, V, V, V, V, V, V, V, V },	// STATE_INTRO
			{ D, V, V, V, V, V, V, V, V, V },	// STATE_TRACE_IMAGE
			{ D, V, V, V, V, V, V, V, V, V },	// STATE_DRAW
			{ D, V, V, V, V, V, V, V, V, V },	// STATE_TRACE
			{ V, V, V, V, V, V, V, V, V, D },	// STATE_PRESS_PLAY
			{ V, D, V, V, V, V, V, V, V, V }	// STATE_PLAY
		};

		// Pen feedback on the FAMILY_SPEN platform family, finger feedback everywhere else.
		CM_FeedbackGenerator.FeedbackName eFeedbackType = CM_Utils.m_ePlatformFamily == CM_Utils.PlatformFamily.FAMILY_SPEN ?
			CM_FeedbackGenerator.FeedbackName.FEED_PEN : CM_FeedbackGenerator.FeedbackName.FEED_FINGER;
		m_rSamplePath = new CM_SamplePathTutorial(rGameLevel, CM_LevelTutorial_W1L1.m_sv_SamplePathTiles, CM_LevelTutorial_W1L1.m_sv_SamplePathPoints, false, eFeedbackType, false);

		m_rHintMenu = new CM_HintMenu();
		m_rMessageHandler = new CM_MessageHandler();
		m_rRightTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HINT_RIGHTACTION], 28, 30);
		m_rPressTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HINT_PRESSBUTTON], 33, 20, true);
	}

	public override void FixedUpdate()
	{
		base.FixedUpdate();

		m_rSamplePath.FixedUpdate();

		switch (CurrentState)
		{
		case (int)States.STATE_INTRO:
			// The lesson begins only when the edit phase starts, so nothing changes while the
			// level plays its intro.
			if (m_rMessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_EDIT_PHASE) != null)
			{
				NextState = (int)States.STATE_TRACE_IMAGE;
			}
			break;
		case (int)States.STATE_TRACE_IMAGE:
			// InitializeState enables the hint menu on entering TRACE_IMAGE, so this waits for the
			// player to close it.
			if (!m_rHintMenu.Enable)
			{
				NextState = (int)States.STATE_DRAW;
			}
			break;
		case (int)States.STATE_DRAW:
			// The trail reaches the mouse along the sample tiles
			if (m_rSamplePath.IsPathValid() == CM_SamplePathTutorial.CheckPath.PATH_VALID)
			{
				NextState = (int)States.STATE_TRACE;
			}
			break;
		case (int)States.STATE_TRACE:
			// If the trail is erased or changed so that it is no longer valid, the tutorial
			// returns to STATE_DRAW, whose initialisation switches the pointer off.
			if (m_rSamplePath.IsPathValid() != CM_SamplePathTutorial.CheckPath.PATH_VALID)
			{
				NextState = (int)States.STATE_DRAW;
			}
			else if (m_rSamplePath.IsSmellValid(true) && m_rGameLevel.PathManager.TouchState == CM_PathManager.TouchMode.MODE_NOTOUCH)
			{
				m_bShowRightTexture = true;
				m_fShowPressButtonDelay = Time.time + 1.0f;
				NextState = (int)States.STATE_PRESS_PLAY;
			}
			else if (m_rSamplePath.CurrentState == CM_SamplePathTutorial.States.STATE_VALIDATE)
			{
				m_rSamplePath.NextState = CM_SamplePathTutorial.States.STATE_IDLE;
			}
			break;
		case (int)States.STATE_PRESS_PLAY:
			if (m_rMessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_RUN_PHASE) != null)
			{
				NextState = (int)States.STATE_PLAY;
			}
			break;
		default:
			break;
		}
	}

	public override void Update()
	{
		base.Update();

		m_rSamplePath.Update();
		m_rHintMenu.Update();
	}

	protected override void InitializeState()
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("CM_LevelTutorial_W1L3.ChangeState: " + (States)CurrentState);
		}

		switch (CurrentState)
		{
		case (int)States.STATE_TRACE_IMAGE:
			m_rHintMenu.SetImagesToShow(new int[] { 4 });
			m_rHintMenu.Enable = true;
			break;
		case (int)States.STATE_TRACE:
			// The pointer shows the trail to retrace
			m_rSamplePath.NextState = CM_SamplePathTutorial.States.STATE_IDLE;
			break;
		case (int)States.STATE_DRAW:
		// The pointer is off both while the player draws freely and once the trail has been
		// accepted.
		case (int)States.STATE_PRESS_PLAY:
			m_rSamplePath.NextState = CM_SamplePathTutorial.States.STATE_OFF;
			break;
		case (int)States.STATE_PLAY:
			// The right-action hint stays up from the acceptance of the trail until the run
			// starts.
			m_bShowRightTexture = false;
			break;
		default:
			break;
		}
	}

	public override void OnGUI()
	{
		base.OnGUI();

		m_rHintMenu.OnGUI();

		ShowHintAnimation(m_rRightTexture, m_bShowRightTexture, CM_Utils.SFXId.SFX_HUD_TUTORIAL_RESULT_RIGHT,
			CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HINT_ACTIONRESULT), false);

		// Press hint: on the smell-shift button (mirrored, it sits on the right) until it is held, then on Play
		Vector2 v2PressPos = Vector2.zero;
		bool bShowPress = false;
		bool bFlipX = false;
		Vector2 v2Offset = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HINT_ANIM_PRESS_OFFSET);
		// In STATE_TRACE the hint sits on smell-shift only while the button is not held, so
		// releasing the button shows the hint again.
		if (CurrentState == (int)States.STATE_TRACE && !m_rGameLevel.LevelHUD.SmellShiftPressed)
		{
			bShowPress = bFlipX = true;
			v2Offset.x = -v2Offset.x;
			v2PressPos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HUD_SMELLSHIFT) + v2Offset;
		}
		else if (CurrentState == (int)States.STATE_PRESS_PLAY && Time.time >= m_fShowPressButtonDelay)
		{
			bShowPress = true;
			v2PressPos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HUD_PLAY) + v2Offset;
		}

		// This is called in every state; outside the two cases above, bShowPress is false and the
		// position stays zero.
		ShowHintAnimation(m_rPressTexture, bShowPress, CM_Utils.SFXId.SFX_NONE, v2PressPos, bFlipX);
	}
}
