/*
 * A state machine leads the player through the draw lesson: intro, hint images, drawing, pressing
 * Play, then play. The base FixedUpdate moves NextState into CurrentState and calls
 * InitializeState, which switches the sample trail and hint menu on or off for the state just
 * entered. After that, this FixedUpdate steps the sample trail and runs the current state's check.
 * A check decides the next state from game messages, the hint menu or the trail's validation.
 * OnGUI draws the hint menu and the right, wrong and press-Play animations from flags those checks
 * set. m_mHUDComponentsStatus fixes the HUD for each state, drawing is only allowed in STATE_DRAW,
 * and undo and trace are always off.
 */
using System.Collections;
using UnityEngine;

// Draw lesson (world_0_tut_traccia): hint, sample trail with pointer, the player draws from the cheese to the mouse, press Play
public class CM_LevelTutorial_W1L1 : CM_BaseLevelTutorial
{
	/// <summary>
	/// These values are the row indices into m_mHUDComponentsStatus, so STATE_COUNT (5) must equal
	/// its number of rows. STATE_NONE matches the base class's -1, which means no state.
	/// </summary>
	private enum States
	{
		STATE_NONE = -1,
		STATE_INTRO,
		STATE_DRAW_IMAGE,
		STATE_DRAW,
		STATE_PRESS_PLAY,
		STATE_PLAY,
		STATE_COUNT
	}

	// 6x8 grid, top-left corner at (-6, 8): cheese in cell (0,4), mouse in cell (5,4), trail along row 4 (W1L3 uses the same tiles);
	// the last group is the mouse's cell alone, as in W1L2: the trail is right once it reaches the mouse
	public static readonly Vector3[][] m_sv_SamplePathTiles = new Vector3[][]
	{
		new Vector3[] { new Vector3(0.0f, 4.0f, 0.0f), new Vector3(1.0f, 4.0f, 0.0f) },
		new Vector3[] { new Vector3(2.0f, 4.0f, 0.0f), new Vector3(3.0f, 4.0f, 0.0f) },
		new Vector3[] { new Vector3(4.0f, 4.0f, 0.0f) },
		new Vector3[] { new Vector3(5.0f, 4.0f, 0.0f) }
	};

	/// <summary>
	/// Row 4's centre is at y = 8 - 8 - 1 = -1. The cheese cell's centre is at x = -5 and the mouse
	/// cell's at x = 5, so these points run between the two centres, 1 unit apart and slightly in
	/// front (z -0.05).
	/// </summary>
	public static readonly Vector3[] m_sv_SamplePathPoints = new Vector3[]
	{
		new Vector3(-4.0f, -1.0f, -0.05f), new Vector3(-3.0f, -1.0f, -0.05f), new Vector3(-2.0f, -1.0f, -0.05f), new Vector3(-1.0f, -1.0f, -0.05f),
		new Vector3(0.0f, -1.0f, -0.05f), new Vector3(1.0f, -1.0f, -0.05f), new Vector3(2.0f, -1.0f, -0.05f), new Vector3(3.0f, -1.0f, -0.05f),
		new Vector3(4.0f, -1.0f, -0.05f)
	};

	private CM_SamplePathTutorial		m_rSamplePath					= null;

	private bool						m_bShowRightTexture				= false;
	private CM_GUITexture				m_rRightTexture					= null;
	private bool						m_bShowWrongTexture				= false;
	private CM_GUITexture				m_rWrongTexture					= null;
	private bool						m_bShowPressButton				= false;
	/// <summary>
	/// This holds the game time from which the press-Play animation may start; -1 means it has not
	/// been set.
	/// </summary>
	private float						m_fShowPressButtonDelay			= -1.0f;
	private CM_GUITexture				m_rPressTexture					= null;

	private float						m_fEnterWrongTimeLength			= 0.5f;
	/// <summary>
	/// This holds the fixed time at which a finished stroke is judged; a negative value means no
	/// judgement is pending.
	/// </summary>
	private float						m_fEnterWrongTimeStamp			= -1.0f;

	public override bool CanDraw
	{
		get { return CurrentState == (int)States.STATE_DRAW; }
	}

	public override bool CanUndo
	{
		get { return false; }
	}

	public override bool CanTrace
	{
		get { return false; }
	}

	public CM_LevelTutorial_W1L1(CM_Level rGameLevel) : base(rGameLevel)
	{
		// The first ChangeState, in the base FixedUpdate, enters STATE_INTRO and runs its
		// InitializeState.
		NextState = (int)States.STATE_INTRO;

		// Each row is a state in enum order and each column is a HUD component in the order listed
		// below. GetGUIComponentState reads this table. For example, Play is disabled in both
		// drawing states.
		const CM_GUIComponent.States V = CM_GUIComponent.States.STATE_VISIBLE, D = CM_GUIComponent.States.STATE_DISABLED;
		// PLAY, STOP, TIMER, CAMERA, FASTFORWARD, INGAMEMENU, SMELLBAR, CURRENTLEVELLABEL, SNAPSHOT, SMELLSHIFT
		m_mHUDComponentsStatus = new CM_GUIComponent.States[,]
		{
			{ V, V, V, V, V, V, V, V, V, V },	// STATE_INTRO
			{ D, V, V, V, V, V, V, V, V, D },	// STATE_DRAW_IMAGE
			{ D, V, V, V, V, V, V, V, V, D },	// STATE_DRAW
			{ V, V, V, V, V, V, V, V, V, D },	// STATE_PRESS_PLAY
			{ V, D, V, V, V, V, V, V, V, V }	// STATE_PLAY
		};

		// The sample trail's pointer shows a pen on the SPEN platform family and a finger
		// everywhere else.
		CM_FeedbackGenerator.FeedbackName eFeedbackType = CM_Utils.m_ePlatformFamily == CM_Utils.PlatformFamily.FAMILY_SPEN ?
			CM_FeedbackGenerator.FeedbackName.FEED_PEN : CM_FeedbackGenerator.FeedbackName.FEED_FINGER;
		m_rSamplePath = new CM_SamplePathTutorial(rGameLevel, m_sv_SamplePathTiles, m_sv_SamplePathPoints, true, eFeedbackType, true);

		m_rHintMenu = new CM_HintMenu();
		m_rMessageHandler = new CM_MessageHandler();
		// The right and wrong animations play once, 28 and 27 frames at 30 fps, which is about 0.9
		// s each. The press hint loops 33 frames at 20 fps, a cycle of 1.65 s.
		m_rRightTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HINT_RIGHTACTION], 28, 30);
		m_rWrongTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HINT_WRONGACTION], 27, 30);
		m_rPressTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HINT_PRESSBUTTON], 33, 20, true);
	}

	private void HideFeedbacks()
	{
		m_bShowRightTexture = false;
		m_bShowWrongTexture = false;
		m_bShowPressButton = false;
	}

	private void UpdateIntroState()
	{
		// The lesson stays in the intro until the level sends the message that starts the edit
		// phase.
		if (m_rMessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_EDIT_PHASE) != null)
		{
			NextState = (int)States.STATE_DRAW_IMAGE;
		}
	}

	private void UpdateDrawImageState()
	{
		// Drawing begins once the player has closed the hint menu.
		if (!m_rHintMenu.Enable)
		{
			NextState = (int)States.STATE_DRAW;
		}
	}

	// Validation as in W1L2: right → press Play; wrong (off the sample tiles or not enough smell) → cross, then the trail is reset
	private void UpdateDrawState()
	{
		// On a valid trail the right animation shows at once, and the press-Play hint follows 1
		// second later.
		if (m_rSamplePath.IsPathValid() == CM_SamplePathTutorial.CheckPath.PATH_VALID)
		{
			HideFeedbacks();
			m_bShowRightTexture = true;
			m_bShowPressButton = true;
			m_fShowPressButtonDelay = Time.time + 1.0f;
			NextState = (int)States.STATE_PRESS_PLAY;
		}
		else if (m_rSamplePath.CurrentState == CM_SamplePathTutorial.States.STATE_DRAWING)
		{
			// While the player is still drawing, any pending or shown judgement is cleared.
			HideFeedbacks();
			m_fEnterWrongTimeStamp = -1.0f;
		}
		else if (m_rSamplePath.CurrentState == CM_SamplePathTutorial.States.STATE_VALIDATE && m_fEnterWrongTimeStamp < 0.0f)
		{
			// A finished stroke is judged only after 0.5 s of fixed time. Meanwhile the sample
			// trail is put back to idle.
			HideFeedbacks();
			m_fEnterWrongTimeStamp = Time.fixedTime + m_fEnterWrongTimeLength;
			m_rSamplePath.NextState = CM_SamplePathTutorial.States.STATE_IDLE;
		}
		else if (m_fEnterWrongTimeStamp > 0.0f && Time.fixedTime >= m_fEnterWrongTimeStamp)
		{
			// Once the wrong animation reaches its last frame (about 0.87 s after it starts), the
			// drawn trail is erased and the player may draw again.
			if (m_bShowWrongTexture && m_rWrongTexture.LastFrame)
			{
				m_rGameLevel.PathManager.Reset();
				HideFeedbacks();
				m_fEnterWrongTimeStamp = -1.0f;
				m_rSamplePath.NextState = CM_SamplePathTutorial.States.STATE_IDLE;
			}
			else if (!m_bShowWrongTexture)
			{
				ArrayList aMouseList = m_rGameLevel.GetLevelObjectsWithType(CM_LevelObject.Type.TYPE_MOUSE);
				// The required smell is measured from the trail's connection point to the first
				// mouse, so the level must contain a mouse.
				float fRequired = m_rGameLevel.PathManager.GetRequiredSmell(m_rGameLevel.PathManager.ConnectionPoint.Point, ((CM_Rodent)aMouseList[0]).transform.position);

				// If neither test fails, nothing changes here and the same check runs again on the
				// next fixed tick.
				if (m_rGameLevel.PathManager.SelectedSmellAmount < fRequired ||
					m_rSamplePath.IsPathValid() == CM_SamplePathTutorial.CheckPath.PATH_NOT_VALID)
				{
					m_bShowWrongTexture = true;
					m_rSamplePath.NextState = CM_SamplePathTutorial.States.STATE_VALIDATE;
				}
			}
		}
	}

	private void UpdatePressPlayState()
	{
		// The lesson moves to STATE_PLAY when the level sends the message that starts the run
		// phase.
		if (m_rMessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_RUN_PHASE) != null)
		{
			NextState = (int)States.STATE_PLAY;
		}
	}

	public override void FixedUpdate()
	{
		// The state change must come first, so that a state entered on this tick is initialized
		// before its check runs.
		base.FixedUpdate();

		// The sample trail is stepped before the state checks read its state.
		m_rSamplePath.FixedUpdate();

		switch (CurrentState)
		{
		case (int)States.STATE_INTRO:
			UpdateIntroState();
			break;
		case (int)States.STATE_DRAW_IMAGE:
			UpdateDrawImageState();
			break;
		case (int)States.STATE_DRAW:
			UpdateDrawState();
			break;
		case (int)States.STATE_PRESS_PLAY:
			UpdatePressPlayState();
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
			Debug.Log("CM_LevelTutorial_W1L1.ChangeState: " + (States)CurrentState);
		}

		switch (CurrentState)
		{
		case (int)States.STATE_INTRO:
			HideFeedbacks();
			m_rSamplePath.NextState = CM_SamplePathTutorial.States.STATE_OFF;
			break;
		case (int)States.STATE_DRAW_IMAGE:
			// The hint menu shows images 0 and 1. UpdateDrawImageState waits for the player to
			// close it.
			m_rHintMenu.SetImagesToShow(new int[] { 0, 1 });
			m_rHintMenu.Enable = true;
			break;
		case (int)States.STATE_DRAW:
			m_fEnterWrongTimeStamp = -1.0f;
			// Entering drawing clears any pending judgement and makes the sample trail ready to
			// accept a stroke.
			m_rSamplePath.NextState = CM_SamplePathTutorial.States.STATE_IDLE;
			break;
		case (int)States.STATE_PRESS_PLAY:
			// Once the trail is accepted, the sample trail is turned off.
			m_rSamplePath.NextState = CM_SamplePathTutorial.States.STATE_OFF;
			break;
		case (int)States.STATE_PLAY:
			// Play hides every feedback, which in OnGUI also stops the looping press-Play
			// animation.
			HideFeedbacks();
			break;
		default:
			break;
		}
	}

	public override void OnGUI()
	{
		base.OnGUI();

		m_rHintMenu.OnGUI();

		Vector2 v2ResultPos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HINT_ACTIONRESULT);

		// ShowHintAnimation starts an animation, with its sound, when its flag turns true and
		// stops it when the flag turns false, so the flags set in the state checks control these
		// animations.
		ShowHintAnimation(m_rRightTexture, m_bShowRightTexture, CM_Utils.SFXId.SFX_HUD_TUTORIAL_RESULT_RIGHT, v2ResultPos, false);
		ShowHintAnimation(m_rWrongTexture, m_bShowWrongTexture, CM_Utils.SFXId.SFX_HUD_TUTORIAL_RESULT_WRONG, v2ResultPos, false);
		// The press hint is silent, appears only after its 1 s delay, and is placed at the Play
		// button's position plus a set offset.
		ShowHintAnimation(m_rPressTexture, m_bShowPressButton && Time.time >= m_fShowPressButtonDelay, CM_Utils.SFXId.SFX_NONE,
			CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HUD_PLAY)
			+ CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HINT_ANIM_PRESS_OFFSET), false);
	}
}
