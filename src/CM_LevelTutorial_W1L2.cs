/*
 * Runs a step-by-step drawing tutorial for one level as a state machine over States. Each
 * FixedUpdate ticks the sample path and then runs the current state's update, which may set
 * NextState; a later ChangeState call applies that value and runs the matching initializer once.
 * The player sees a hint image and draws a line. If the line falls below a share of the smell
 * budget, an undo hint appears and the player drags the smell bar back. The player then redraws
 * until the sample path validates, and finally presses play. The state logic reaches OnGUI only
 * through the m_bShow* flags and the undo interpolator, and OnGUI turns flag changes into
 * animation starts, stops and sounds.
 */
using System;
using System.Collections;
using UnityEngine;

public class CM_LevelTutorial_W1L2 : CM_BaseLevelTutorial
{
	/// <summary>
	/// The rows of m_mHUDComponentsStatus are written in this same order, one per state from INTRO
	/// to PLAY. NONE (-1) marks that no transition is pending.
	/// </summary>
	private enum States
	{
		STATE_NONE = -1,
		STATE_INTRO,
		STATE_DRAW_LINE_IMAGE,
		STATE_DRAW_LINE,
		STATE_UNDO_LINE_IMAGE,
		STATE_UNDO_LINE,
		STATE_DRAW,
		STATE_PRESS_PLAY,
		STATE_PLAY,
		STATE_COUNT,
	}

	public enum UndoStates
	{
		STATE_NONE = -1,
		STATE_START,
		STATE_START_PAUSE,
		STATE_MOVEMENT,
		STATE_END,
		STATE_COUNT
	}

	/// <summary>
	/// Holds the reference path the player must reproduce. Its own NextState is driven from the
	/// initializers and updates below, and it is ticked from both FixedUpdate and Update.
	/// </summary>
	private CM_SamplePathTutorial		m_rSamplePath					= null;

	/// <summary>
	/// Time after which the undo hint image opens. Once the image has been opened it is parked at
	/// float.MaxValue, so UpdateUndoLineImageState opens it only once and can tell that the menu
	/// has been shown and then closed.
	/// </summary>
	private float						m_fPauseTimestamp				= 0.0f;

	/// <summary>
	/// Groups of whole-number grid cells handed to CM_SamplePathTutorial together with
	/// m_sv_SamplePathPoints. The groups differ in length, so the array is jagged.
	/// </summary>
	private static readonly UnityEngine.Vector3[][] m_sv_SamplePathTiles  = new UnityEngine.Vector3[][]
	{
  		new UnityEngine.Vector3[] // values for right
		{
			new UnityEngine.Vector3 (0.0f, 6.0f, 0.0f), new UnityEngine.Vector3 (0.0f, 7.0f, 0.0f), new UnityEngine.Vector3 (1.0f, 6.0f, 0.0f), new UnityEngine.Vector3 (1.0f, 7.0f, 0.0f), 
			new UnityEngine.Vector3 (2.0f, 6.0f, 0.0f), new UnityEngine.Vector3 (2.0f, 7.0f, 0.0f), new UnityEngine.Vector3 (3.0f, 6.0f, 0.0f), new UnityEngine.Vector3 (3.0f, 7.0f, 0.0f), 
			new UnityEngine.Vector3 (4.0f, 6.0f, 0.0f), new UnityEngine.Vector3 (4.0f, 7.0f, 0.0f), new UnityEngine.Vector3 (5.0f, 6.0f, 0.0f), new UnityEngine.Vector3 (5.0f, 7.0f, 0.0f)
		},
		new UnityEngine.Vector3[] // values for right
		{
			new UnityEngine.Vector3 (0.0f, 4.0f, 0.0f), new UnityEngine.Vector3 (0.0f, 5.0f, 0.0f), new UnityEngine.Vector3 (1.0f, 4.0f, 0.0f), new UnityEngine.Vector3 (1.0f, 5.0f, 0.0f), 
			new UnityEngine.Vector3 (2.0f, 4.0f, 0.0f), new UnityEngine.Vector3 (2.0f, 5.0f, 0.0f), new UnityEngine.Vector3 (3.0f, 4.0f, 0.0f), new UnityEngine.Vector3 (3.0f, 5.0f, 0.0f), 
			new UnityEngine.Vector3 (4.0f, 4.0f, 0.0f), new UnityEngine.Vector3 (4.0f, 5.0f, 0.0f), new UnityEngine.Vector3 (5.0f, 4.0f, 0.0f), new UnityEngine.Vector3 (5.0f, 5.0f, 0.0f)
		},
		new UnityEngine.Vector3[] 
		{
			new UnityEngine.Vector3 (0.0f, 0.0f, 0.0f), new UnityEngine.Vector3 (0.0f, 1.0f, 0.0f), new UnityEngine.Vector3 (0.0f, 2.0f, 0.0f), new UnityEngine.Vector3 (0.0f, 3.0f, 0.0f),
			new UnityEngine.Vector3 (1.0f, 0.0f, 0.0f), new UnityEngine.Vector3 (1.0f, 1.0f, 0.0f), new UnityEngine.Vector3 (1.0f, 2.0f, 0.0f), new UnityEngine.Vector3 (1.0f, 3.0f, 0.0f)
		},
		new UnityEngine.Vector3[] 
		{
			new UnityEngine.Vector3 (2.0f, 0.0f, 0.0f), new UnityEngine.Vector3 (2.0f, 1.0f, 0.0f), new UnityEngine.Vector3 (2.0f, 2.0f, 0.0f), new UnityEngine.Vector3 (2.0f, 3.0f, 0.0f),
			new UnityEngine.Vector3 (3.0f, 0.0f, 0.0f), new UnityEngine.Vector3 (3.0f, 1.0f, 0.0f), new UnityEngine.Vector3 (3.0f, 2.0f, 0.0f), new UnityEngine.Vector3 (3.0f, 3.0f, 0.0f)
		},
		new UnityEngine.Vector3[] 
		{
			new UnityEngine.Vector3 (4.0f, 1.0f, 0.0f), new UnityEngine.Vector3 (4.0f, 2.0f, 0.0f), new UnityEngine.Vector3 (4.0f, 3.0f, 0.0f), new UnityEngine.Vector3 (5.0f, 2.0f, 0.0f),
			new UnityEngine.Vector3 (5.0f, 3.0f, 0.0f)
		},
		new UnityEngine.Vector3[] 
		{
			new UnityEngine.Vector3 (5.0f, 1.0f, 0.0f)
		}
	};
	
	/// <summary>
	/// Polyline of points for the sample path, all at z = -0.05, passed with the tile groups to
	/// CM_SamplePathTutorial.
	/// </summary>
	private static readonly UnityEngine.Vector3[] m_sv_SamplePathPoints = new UnityEngine.Vector3[] 
	{ 
		new UnityEngine.Vector3 (-3.0f, -7.0f, -0.05f), new UnityEngine.Vector3 (-2.005848f, -6.892006f, -0.05f), new UnityEngine.Vector3 (-1.005855f, -6.888437f, -0.05f), new UnityEngine.Vector3 (-0.006230831f, -6.861015f, -0.05f),
		new UnityEngine.Vector3 (0.9877446f, -6.751412f, -0.05f), new UnityEngine.Vector3 (1.939783f, -6.445432f, -0.05f), new UnityEngine.Vector3 (2.746543f, -5.854553f, -0.05f), new UnityEngine.Vector3 (3.329288f, -5.041898f, -0.05f),
		new UnityEngine.Vector3 (3.287595f, -4.042768f, -0.05f), new UnityEngine.Vector3 (2.837532f, -3.149771f, -0.05f), new UnityEngine.Vector3 (2.031999f, -2.55722f, -0.05f), new UnityEngine.Vector3 (1.042168f, -2.414969f, -0.05f),
		new UnityEngine.Vector3 (0.050457f, -2.28648f, -0.05f), new UnityEngine.Vector3 (-0.9453033f, -2.194495f, -0.05f), new UnityEngine.Vector3 (-1.900767f, -1.899385f, -0.05f), new UnityEngine.Vector3 (-2.879071f, -1.692212f, -0.05f),
		new UnityEngine.Vector3 (-3.417359f, -0.8494508f, -0.05f), new UnityEngine.Vector3 (-3.737158f, 0.0980348f, -0.05f), new UnityEngine.Vector3 (-3.793986f, 1.096419f, -0.05f), new UnityEngine.Vector3 (-3.79663f, 2.096415f, -0.05f),
		new UnityEngine.Vector3 (-3.745563f, 3.09511f, -0.05f), new UnityEngine.Vector3 (-3.47581f, 4.05804f, -0.05f), new UnityEngine.Vector3 (-2.886103f, 4.865657f, -0.05f), new UnityEngine.Vector3 (-2.03487f, 5.390444f, -0.05f),
		new UnityEngine.Vector3 (-1.043614f, 5.258489f, -0.05f), new UnityEngine.Vector3 (-0.4721937f, 4.437831f, -0.05f), new UnityEngine.Vector3 (0.1135173f, 3.627311f, -0.05f), new UnityEngine.Vector3 (0.7043235f, 2.820498f, -0.05f),
		new UnityEngine.Vector3 (1.533596f, 2.261652f, -0.05f), new UnityEngine.Vector3 (2.529625f, 2.172628f, -0.05f), new UnityEngine.Vector3 (3.463862f, 2.52928f, -0.05f), new UnityEngine.Vector3 (4.225551f, 3.177224f, -0.05f),
		new UnityEngine.Vector3 (4.70502f, 4.054782f, -0.05f), new UnityEngine.Vector3 (4.86995f, 4.367714f, -0.05f)
	};

	/// <summary>
	/// Each m_bShow* flag is a request set by the state logic. OnGUI compares it with the texture's
	/// IsPlaying to start or stop the animation, so setting a flag alone draws nothing.
	/// </summary>
	private bool						m_bShowRightTexture				= false;
	private CM_GUITexture				m_rRightTexture					= null;

	private bool						m_bShowWrongTexture				= false;
	private CM_GUITexture				m_rWrongTexture					= null;

	private bool						m_bShowPressButton				= false;
	/// <summary>
	/// Earliest Time.time at which the press-play hint may start. UpdateDrawState sets it one
	/// second after the path validates.
	/// </summary>
	private float						m_fShowPressButtonDelay			= -1.0f;
	private CM_GUITexture				m_rPressTexture					= null;

	/// <summary>
	/// Pause in seconds between the line dropping below the undo ratio and the undo hint image
	/// opening.
	/// </summary>
	private readonly float				m_fCutTimeLength                = 0.7f;

	/// <summary>
	/// Wait in seconds after the sample path enters VALIDATE before the drawn path is judged in
	/// UpdateDrawState.
	/// </summary>
	private float						m_fEnterWrongTimeLength			= 0.5f;
	/// <summary>
	/// Time at which a pending judgement is due; a negative value means none is pending.
	/// UpdateDrawState resets it to -1 when drawing starts or when the wrong animation has
	/// finished.
	/// </summary>
	private float						m_fEnterWrongTimeStamp	        = -1.0f;

	/// <summary>
	/// Share of TotalSmellAmount below which the drawn line triggers the undo lesson. With a total
	/// of 100, an actual amount of 84 qualifies and 85 does not.
	/// </summary>
	private float						m_fUndoRatio                    = 0.85f;

	private CM_GUITexture				m_rUndoLineTexture				= null;
	private CM_Vector3Interpolator		m_rUndoPositionInterpolator		= null;
	/// <summary>
	/// True while the sliding undo hint should animate and draw. It is cleared once the selected
	/// smell has been pulled far enough past the actual amount.
	/// </summary>
	private bool						m_bUndoHintVisible				= false;

	public override bool CanShowDeletedPoints
	{
		get { return false; }
	}

	/// <summary>
	/// Drawing is allowed only in DRAW_LINE and DRAW. States outside the switch, such as NONE, keep
	/// the initial true.
	/// </summary>
	public override bool CanDraw
	{
		get 
		{ 
			bool bCanDraw = true;

			switch (CurrentState)
			{
			case (int)States.STATE_INTRO:
			case (int)States.STATE_DRAW_LINE_IMAGE:
			case (int)States.STATE_UNDO_LINE_IMAGE:
			case (int)States.STATE_UNDO_LINE:
			case (int)States.STATE_PRESS_PLAY:
			case (int)States.STATE_PLAY:
				bCanDraw = false;
				break;
			case (int)States.STATE_DRAW_LINE:
			case (int)States.STATE_DRAW:
				bCanDraw = true;
				break;
			}

			return bCanDraw; 
		}
	}

	public override bool CanTrace
	{
		get { return false; }
	}

	/// <summary>
	/// Undo is allowed in DRAW_LINE, UNDO_LINE and DRAW. UNDO_LINE is the one state where undo is
	/// allowed while CanDraw is false.
	/// </summary>
	public override bool CanUndo
	{
		get 
		{ 
			bool bCanUndo = true;
			
			switch (CurrentState)
			{
			case (int)States.STATE_INTRO:
			case (int)States.STATE_DRAW_LINE_IMAGE:
			case (int)States.STATE_UNDO_LINE_IMAGE:
			case (int)States.STATE_PRESS_PLAY:
			case (int)States.STATE_PLAY:
				bCanUndo = false;
				break;
			case (int)States.STATE_DRAW_LINE:
			case (int)States.STATE_UNDO_LINE:
			case (int)States.STATE_DRAW:
				bCanUndo = true;
				break;
			}
			
			return bCanUndo; 
		}
	}

	public override bool ScreeenshotUsed
	{
		get { return true; }
	}

	/// <summary>
	/// Queues INTRO rather than entering it, so InitializeIntroState runs on the first ChangeState
	/// call. The HUD table below has one row per state and one column per component in the header
	/// order. For example, the first column is visible only in INTRO, PRESS_PLAY and PLAY, and the
	/// last only in INTRO and PLAY.
	/// </summary>
	public CM_LevelTutorial_W1L2(CM_Level rGameLevel) : base(rGameLevel)
	{
		NextState = (int)States.STATE_INTRO;

		//  FEEDBACK      SCROLLBAR   MENUBAR    MENU      HUD      TELEPORT
		//                           HALO  TEXT    TIMER   PLAY
		m_mHUDComponentsStatus = new CM_GUIComponent.States[,] 
		{
			{ 
				CM_GUIComponent.States.STATE_VISIBLE, // STATE_INTRO
				CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE , CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE , CM_GUIComponent.States.STATE_VISIBLE , 
				CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE , CM_GUIComponent.States.STATE_VISIBLE , CM_GUIComponent.States.STATE_VISIBLE 
			},
			{ 
				CM_GUIComponent.States.STATE_DISABLED, // STATE_DRAW_LINE_IMAGE,
				CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE , CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE , 
				CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE , CM_GUIComponent.States.STATE_VISIBLE , CM_GUIComponent.States.STATE_DISABLED 
			},
			{ 
				CM_GUIComponent.States.STATE_DISABLED, // STATE_DRAW_LINE,
				CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE , CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE , 
				CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE , CM_GUIComponent.States.STATE_VISIBLE , CM_GUIComponent.States.STATE_DISABLED 
			},	
			{ 
                CM_GUIComponent.States.STATE_DISABLED, // STATE_UNDO_LINE_IMAGE,
				CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE , CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE , 
				CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE , CM_GUIComponent.States.STATE_VISIBLE , CM_GUIComponent.States.STATE_DISABLED 
			},	
			{ 
                CM_GUIComponent.States.STATE_DISABLED, // STATE_UNDO_LINE,
                CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE,
                CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_DISABLED 
			},	
			{ 
				CM_GUIComponent.States.STATE_DISABLED, // STATE_DRAW,
				CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE,
				CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_DISABLED 
			},	
			{ 
                CM_GUIComponent.States.STATE_VISIBLE, // STATE_PRESS_PLAY,
				CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE , CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE , 
				CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE , CM_GUIComponent.States.STATE_VISIBLE , CM_GUIComponent.States.STATE_DISABLED 
			},	
			{ 
				CM_GUIComponent.States.STATE_VISIBLE, // STATE_PLAY
				CM_GUIComponent.States.STATE_DISABLED, CM_GUIComponent.States.STATE_VISIBLE , CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE , 
                CM_GUIComponent.States.STATE_VISIBLE, CM_GUIComponent.States.STATE_VISIBLE , CM_GUIComponent.States.STATE_VISIBLE , CM_GUIComponent.States.STATE_VISIBLE 			
			},	
		};

		// Pen feedback for the SPEN platform family and finger feedback for every other family.
		// The initial value is overwritten in both branches.
		CM_FeedbackGenerator.FeedbackName eFeedbackType = CM_FeedbackGenerator.FeedbackName.FEED_PEN;
		switch (CM_Utils.m_ePlatformFamily)
		{
		case CM_Utils.PlatformFamily.FAMILY_SPEN:
			eFeedbackType = CM_FeedbackGenerator.FeedbackName.FEED_PEN;
			break;
		default:
			eFeedbackType = CM_FeedbackGenerator.FeedbackName.FEED_FINGER;
			break;
		}

		// The chosen feedback type is passed in at construction, which is why it is decided first.
		m_rSamplePath = new CM_SamplePathTutorial(	rGameLevel, m_sv_SamplePathTiles, m_sv_SamplePathPoints, true, eFeedbackType, true );

		// The undo hint reuses the press-button texture name with the suffix "_13". It is
		// positioned by an IT_UNDO_SLIDE_HINT interpolator rather than by a layout entry.
		m_rUndoLineTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HINT_PRESSBUTTON] + "_13");
		m_rUndoPositionInterpolator = new CM_Vector3Interpolator(CM_IntMethod.InterpolatorType.IT_UNDO_SLIDE_HINT);

		// Create common components
		m_rHintMenu = new CM_HintMenu();
		m_rMessageHandler = new CM_MessageHandler ();
		// All three feedback textures start with their flags off, and only OnGUI starts them once
		// a flag turns true.
		m_bShowRightTexture = false;
		m_rRightTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HINT_RIGHTACTION], 28, 30);
		m_bShowWrongTexture = false;
		m_rWrongTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HINT_WRONGACTION], 27, 30);
		m_bShowPressButton = false;
		m_rPressTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HINT_PRESSBUTTON], 33, 20, true);
	}

	// States Functions
	private void InitializeIntroState()
	{
		m_bShowRightTexture = false;
		m_bShowWrongTexture = false;
		m_bShowPressButton = false;

		// The sample path is switched off until the edit phase begins.
		if (m_rSamplePath != null)
		{
			m_rSamplePath.NextState = CM_SamplePathTutorial.States.STATE_OFF;
		}
	}
	
	private void UpdateIntroState()
	{
		// INTRO ends only on the edit-phase message.
		if (m_rMessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_EDIT_PHASE) != null)
		{
			NextState = (int)States.STATE_DRAW_LINE_IMAGE;
		}
	}

	private void InitializeDrawLineImageState()
	{
		m_bShowRightTexture = false;
		m_bShowWrongTexture = false;
		m_bShowPressButton = false;

		// Opens the hint menu on image 2. UpdateDrawLineImageState then waits until the menu's
		// Enable turns false.
		m_rHintMenu.SetImagesToShow(new int[] { 2 });
		m_rHintMenu.Enable = true;
	}

	private void UpdateDrawLineImageState()
	{
		if (!m_rHintMenu.Enable)
		{
			NextState = (int)States.STATE_DRAW_LINE;
		}
	}

	private void InitializeDrawLineState()
	{
		m_bShowRightTexture = false;
		m_bShowWrongTexture = false;
		m_bShowPressButton = false;

		// Puts the sample path in IDLE for the free-drawing step.
		if (m_rSamplePath != null)
		{
			m_rSamplePath.NextState = CM_SamplePathTutorial.States.STATE_IDLE;
		}
	}
	
	/// <summary>
	/// Watches the first free drawing. Once ActualSmellAmount is below m_fUndoRatio of
	/// TotalSmellAmount and no touch is active, the undo lesson is queued. Otherwise, whenever the
	/// sample path reaches VALIDATE it is sent straight back to IDLE with no right or wrong
	/// feedback, because judging happens only in DRAW.
	/// </summary>
	private void UpdateDrawLineState()
	{
		float fActual = m_rGameLevel.PathManager.ActualSmellAmount;
		float fTotal = m_rGameLevel.PathManager.TotalSmellAmount;
		
		// Below the undo ratio and no mouse drawing
		if ((fActual < fTotal * m_fUndoRatio) && m_rGameLevel.PathManager.TouchState == CM_PathManager.TouchMode.MODE_NOTOUCH)
		{
			NextState = (int)States.STATE_UNDO_LINE_IMAGE;
			
			// Example: a drop detected at time 12.0 makes the hint image due at 12.7.
			m_fPauseTimestamp = Time.time + m_fCutTimeLength;
		}
		else
		// Check if sample path is drawed
		if (m_rSamplePath.CurrentState == CM_SamplePathTutorial.States.STATE_DRAWING)
		{
			m_bShowRightTexture = false;
			m_bShowWrongTexture = false;
			m_bShowPressButton = false;
		}
		else
		if (m_rSamplePath.CurrentState == CM_SamplePathTutorial.States.STATE_VALIDATE && m_fEnterWrongTimeStamp < 0.0f)
		{
			m_bShowRightTexture = false;
			m_bShowWrongTexture = false;
			m_bShowPressButton = false;
			m_rSamplePath.NextState = CM_SamplePathTutorial.States.STATE_IDLE;
		}
	}

	private void InitializeUndoLineImageState()
	{
		m_bShowRightTexture = false;
		m_bShowWrongTexture = false;
		m_bShowPressButton = false;
	}

	private void UpdateUndoLineImageState()
	{
		// Opens image 3 once, then parks the timestamp at float.MaxValue so this branch cannot
		// fire again.
		if (Time.fixedTime >= m_fPauseTimestamp)
		{
			m_rHintMenu.SetImagesToShow(new int[] { 3 });
			m_rHintMenu.Enable = true;
			m_fPauseTimestamp = float.MaxValue;
		}

		// Leaves only after the image has been opened and the menu closed again. Checking Enable
		// alone would pass at once, because the menu stays closed during the pause.
		if (m_fPauseTimestamp == float.MaxValue && !m_rHintMenu.Enable)
		{
			NextState = (int)States.STATE_UNDO_LINE;
		}
	}

	private void InitializeUndoLineState()
	{
		m_bShowRightTexture = false;
		m_bShowWrongTexture = false;
		m_bShowPressButton = false;
		
		// The hint starts visible. Both ends come from the HUD smell markers, shifted by half the
		// screen size into centre-relative coordinates and moved right by a fifth of the texture
		// width. The slide loops every five seconds.
		m_bUndoHintVisible = true;

		Vector3 v3StartPosition = Vector3.zero;
		v3StartPosition.x = m_rGameLevel.LevelHUD.SelectedSmellMarkerPosition.x - CM_Utils.ScreenWidth * 0.5f + (m_rUndoLineTexture.ScaledTextureSize.x * 0.2f);
		v3StartPosition.y = m_rGameLevel.LevelHUD.SelectedSmellMarkerPosition.y - CM_Utils.ScreenHeight * 0.5f;

		Vector3 v3EndPosition = Vector3.zero;
		v3EndPosition.x = m_rGameLevel.LevelHUD.TotalSmellMarkerPosition.x - CM_Utils.ScreenWidth * 0.5f + (m_rUndoLineTexture.ScaledTextureSize.x * 0.2f);
		v3EndPosition.y = m_rGameLevel.LevelHUD.TotalSmellMarkerPosition.y - CM_Utils.ScreenHeight * 0.5f;

		m_rUndoPositionInterpolator.SetInterpolationValues(v3StartPosition, v3EndPosition, Time.fixedTime, Time.fixedTime + 5.0f, CM_IntMethod.Options.OPT_LOOP);
	}

	/// <summary>
	/// Hides the hint once the selected amount has moved past the actual amount by at least 30% of
	/// the remaining distance to 1 in normalised units. For example, with actual 0.6, selected must
	/// reach 0.6 + 0.4 × 0.3 = 0.72. The state moves to DRAW only after the bar stops sliding.
	/// </summary>
	private void UpdateUndoLineState()
	{
		float fSelected				= m_rGameLevel.PathManager.NormalizedSelectedSmellAmount;
		float fActual				= m_rGameLevel.PathManager.NormalizedActualSmellAmount;

		if (m_bUndoHintVisible && fSelected >= fActual && fSelected - fActual >= ((1.0f - fActual) * 0.3f))
		{
			m_bUndoHintVisible = false;
		}

		if (!m_bUndoHintVisible && !m_rGameLevel.LevelHUD.SmellBarIsSliding)
		{
			NextState = (int)States.STATE_DRAW;
		}

		// While the bar slides the markers move, so both ends are recomputed and the loop restarts
		// each tick. The hint is not drawn during this time (see OnGUI).
		if (m_rGameLevel.LevelHUD.SmellBarIsSliding)
		{
			Vector3 v3StartPosition = Vector3.zero;
			v3StartPosition.x = m_rGameLevel.LevelHUD.SelectedSmellMarkerPosition.x - CM_Utils.ScreenWidth * 0.5f + (m_rUndoLineTexture.ScaledTextureSize.x * 0.2f);
			v3StartPosition.y = m_rGameLevel.LevelHUD.SelectedSmellMarkerPosition.y - CM_Utils.ScreenHeight * 0.5f;
			
			Vector3 v3EndPosition = Vector3.zero;
			v3EndPosition.x = m_rGameLevel.LevelHUD.TotalSmellMarkerPosition.x - CM_Utils.ScreenWidth * 0.5f + (m_rUndoLineTexture.ScaledTextureSize.x * 0.2f);
			v3EndPosition.y = m_rGameLevel.LevelHUD.TotalSmellMarkerPosition.y - CM_Utils.ScreenHeight * 0.5f;

			m_rUndoPositionInterpolator.SetInterpolationValues(v3StartPosition, v3EndPosition, Time.fixedTime, Time.fixedTime + 5.0f, CM_IntMethod.Options.OPT_LOOP);
		}

		// The interpolator advances only while the hint is shown and the bar is still, matching
		// the draw condition in OnGUI.
		if (m_bUndoHintVisible && !m_rGameLevel.LevelHUD.SmellBarIsSliding)
		{
			m_rUndoPositionInterpolator.Update(Time.fixedTime);
		}
	}

	private void InitializeDrawState()
	{
		m_bShowRightTexture = false;
		m_bShowWrongTexture = false;
		m_bShowPressButton = false;
		
		// Switches the sample path to VALIDATE on entry, so the first UpdateDrawState tick either
		// accepts the path or starts the judgement wait.
		m_rSamplePath.NextState = CM_SamplePathTutorial.States.STATE_VALIDATE;
	}

	/// <summary>
	/// Judges the redrawn path in branch order. A valid path is accepted at once, and active
	/// drawing clears the feedback and any pending judgement. Entering VALIDATE starts the wait and
	/// idles the sample path. When the wait ends, the path is checked against the smell needed to
	/// reach the first mouse.
	/// </summary>
	private void UpdateDrawState()
	{
		if (m_rSamplePath != null)
		{
			if (m_rSamplePath.IsPathValid() == CM_SamplePathTutorial.CheckPath.PATH_VALID)
			{
				m_bShowRightTexture = true;
				m_bShowWrongTexture = false;
				m_fShowPressButtonDelay = Time.time + 1.0f;
				m_bShowPressButton = true;
				NextState = (int)States.STATE_PRESS_PLAY;
			}
			else
			if (m_rSamplePath.CurrentState == CM_SamplePathTutorial.States.STATE_DRAWING)
			{
				m_bShowRightTexture = false;
				m_bShowWrongTexture = false;
				m_bShowPressButton = false;
				m_fEnterWrongTimeStamp = -1.0f;
			}
			else
			if (m_rSamplePath.CurrentState == CM_SamplePathTutorial.States.STATE_VALIDATE && m_fEnterWrongTimeStamp < 0.0f)
			{
				m_bShowRightTexture = false;
				m_bShowWrongTexture = false;
				m_bShowPressButton = false;
				m_fEnterWrongTimeStamp = Time.fixedTime + m_fEnterWrongTimeLength;
				m_rSamplePath.NextState = CM_SamplePathTutorial.States.STATE_IDLE;
			}
			else
			if (m_fEnterWrongTimeStamp > 0.0f && Time.fixedTime >= m_fEnterWrongTimeStamp)
			{
				// Needs at least one mouse object in the level, because the first entry is read
				// without a check. An empty list would throw ArgumentOutOfRangeException.
				ArrayList aMouseList = m_rGameLevel.GetLevelObjectsWithType(CM_LevelObject.Type.TYPE_MOUSE);
				float fRequired = m_rGameLevel.PathManager.GetRequiredSmell(m_rGameLevel.PathManager.ConnectionPoint.Point, ((CM_Rodent)aMouseList[0]).transform.position);
				
				// The wrong animation plays before the reset. Only after it reaches its last frame
				// is the path manager reset and the timestamp set back to -1, which ends this
				// branch.
				if (m_bShowWrongTexture && m_rWrongTexture.LastFrame)
				{
					m_rGameLevel.PathManager.Reset();
					m_bShowRightTexture = false;
					m_bShowWrongTexture = false;
					m_bShowPressButton = false;
					m_fEnterWrongTimeStamp = -1.0f;
					m_rSamplePath.NextState = CM_SamplePathTutorial.States.STATE_IDLE;
				}
				else
				if (!m_bShowWrongTexture)
				{
					// The path is wrong if the selected smell cannot cover the distance from the
					// connection point to the mouse, or if the sample path reports PATH_NOT_VALID.
					// For example, 2.5 selected against 3.0 required fails even when the shape
					// matches.
					if (m_rGameLevel.PathManager.SelectedSmellAmount < fRequired ||
					    m_rSamplePath.IsPathValid() == CM_SamplePathTutorial.CheckPath.PATH_NOT_VALID)
					{
						m_bShowRightTexture = false;
						m_bShowWrongTexture = true;
						m_bShowPressButton = false;
						m_rSamplePath.NextState = CM_SamplePathTutorial.States.STATE_VALIDATE;
					}
					else
					{
						// Neither test failed, so the feedback stays off. The timestamp stays
						// positive, so this judgement repeats every tick until drawing starts
						// again.
						m_bShowRightTexture = false;
						m_bShowWrongTexture = false;
						m_bShowPressButton = false;
					}
				}
			}
		}
		
		// Checked after the path logic, so an edit-phase message overrides any NextState set above
		// in the same tick and returns to DRAW_LINE.
		if (m_rMessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_EDIT_PHASE) != null)
		{
			NextState = (int)States.STATE_DRAW_LINE;
		}
	}

	private void InitializePressPlayState()
	{
		if (m_rSamplePath != null)
		{
			// The sample path is switched off once the drawn path has been accepted.
			m_rSamplePath.NextState = CM_SamplePathTutorial.States.STATE_OFF;
		}
	}
	
	private void UpdatePressPlayState()
	{
		// PLAY is entered only when the run phase starts.
		if (m_rMessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_RUN_PHASE) != null)
		{
			NextState = (int)States.STATE_PLAY;
		}
	}

	private void InitializePlayState()
	{
		m_bShowRightTexture = false;
		m_bShowWrongTexture = false;
		m_bShowPressButton = false;
	}

	/// <summary>
	/// PLAY is final: nothing here sets NextState.
	/// </summary>
	private void UpdatePlayState()
	{
	}

	public override bool CanShowPlayBlink()
	{
		return false;
	}

	/// <summary>
	/// The sample path is ticked before the state update, so the update reads the sample path's
	/// state after this tick.
	/// </summary>
	public override void FixedUpdate()
	{
		base.FixedUpdate();

		if (m_rSamplePath != null)
		{
			m_rSamplePath.FixedUpdate();
		}

		switch (CurrentState)
		{
		case (int)States.STATE_INTRO:
			UpdateIntroState();
			break;
		case (int)States.STATE_DRAW_LINE_IMAGE:
			UpdateDrawLineImageState();
			break;
		case (int)States.STATE_DRAW_LINE: 
			UpdateDrawLineState();
			break;
		case (int)States.STATE_UNDO_LINE_IMAGE:
			UpdateUndoLineImageState();
			break;
		case (int)States.STATE_UNDO_LINE:
			UpdateUndoLineState();
			break;
		case (int)States.STATE_DRAW:
			UpdateDrawState();
			break;
		case (int)States.STATE_PRESS_PLAY:
			UpdatePressPlayState();
			break;
		case (int)States.STATE_PLAY:
			UpdatePlayState();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Per-frame ticks for the sample path and hint menu; the state logic runs only in FixedUpdate.
	/// </summary>
	public override void Update()
	{
		base.Update();

		if (m_rSamplePath != null)
		{
			m_rSamplePath.Update();
		}
		
		if (m_rHintMenu != null)
		{
			m_rHintMenu.Update();
		}
	}

	/// <summary>
	/// Applies a pending NextState. The switch reads CurrentState after base.ChangeState, so the
	/// initializer of the newly entered state runs. NextState is then reset to NONE, so each
	/// transition initialises once and a call with nothing pending does nothing.
	/// </summary>
	public override void ChangeState()
	{
		if (NextState != (int)States.STATE_NONE)
		{
			base.ChangeState();

			switch (CurrentState)
			{
			case (int)States.STATE_INTRO:
				InitializeIntroState();
				break;
			case (int)States.STATE_DRAW_LINE_IMAGE:
				InitializeDrawLineImageState();
				break;
			case (int)States.STATE_DRAW_LINE: 
				InitializeDrawLineState();
				break;
			case (int)States.STATE_UNDO_LINE_IMAGE:
				InitializeUndoLineImageState();
				break;
			case (int)States.STATE_UNDO_LINE:
				InitializeUndoLineState();
				break;
			case (int)States.STATE_DRAW:
				InitializeDrawState();
				break;
			case (int)States.STATE_PRESS_PLAY:
				InitializePressPlayState();
				break;
			case (int)States.STATE_PLAY:
				InitializePlayState();
				break;
			default:
				break;
			}
			
			NextState = (int)States.STATE_NONE;
		}
	}

	public override void OnGUI()
	{
		base.OnGUI();

		if (m_rHintMenu != null)
		{
			m_rHintMenu.OnGUI();
		}

		// The undo hint is drawn only while the bar is not sliding, the hint is visible and the
		// interpolator has not finished.
		if (!m_rGameLevel.LevelHUD.SmellBarIsSliding && m_bUndoHintVisible && !m_rUndoPositionInterpolator.Finished)
		{
			m_rUndoLineTexture.UpdateAndDraw(new Vector2 (m_rUndoPositionInterpolator.CurrentValue.x, m_rUndoPositionInterpolator.CurrentValue.y), false, true);
		}
		
		// Edge-triggered: Play and its sound start only when the flag is true and the animation is
		// not yet running, so the sound plays once each time the flag turns true. Clearing the
		// flag stops the animation.
		if (m_bShowRightTexture && !m_rRightTexture.IsPlaying)
		{
			m_rRightTexture.Play();
			CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_HUD_TUTORIAL_RESULT_RIGHT, Vector3.zero);
		}
		else if (!m_bShowRightTexture && m_rRightTexture.IsPlaying)
		{
			m_rRightTexture.Stop();
		}
		
		if (m_rRightTexture.IsPlaying)
		{
			m_rRightTexture.UpdateAndDraw(CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HINT_ACTIONRESULT), false, false);
		}
		
		// Same start/stop pattern as the right texture, with the wrong-result sound.
		// UpdateDrawState waits for this animation's LastFrame before resetting.
		if (m_bShowWrongTexture && !m_rWrongTexture.IsPlaying)
		{
			m_rWrongTexture.Play();
			CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_HUD_TUTORIAL_RESULT_WRONG, Vector3.zero);
		}
		else if (!m_bShowWrongTexture && m_rWrongTexture.IsPlaying)
		{
			m_rWrongTexture.Stop();
		}
		
		if (m_rWrongTexture.IsPlaying)
		{
			m_rWrongTexture.UpdateAndDraw(CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HINT_ACTIONRESULT), false, false);
		}

		// The press hint also waits for m_fShowPressButtonDelay, so it appears one second after
		// the path is accepted.
		if (m_bShowPressButton && !m_rPressTexture.IsPlaying && Time.time >= m_fShowPressButtonDelay)
		{
			m_rPressTexture.Play();
		}
		else
		if (!m_bShowPressButton && m_rPressTexture.IsPlaying)
		{
			m_rPressTexture.Stop();
		}
		
		if (m_rPressTexture.IsPlaying)
		{
			// Placed at the play button position plus a separate offset taken from the same layout
			// table.
			m_rPressTexture.UpdateAndDraw(CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HUD_PLAY) 
			                              + CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HINT_ANIM_PRESS_OFFSET), false, false);
		}
	}
}
