/*
 * Runs the end-of-level results sequence as a per-frame state machine. Awake reads the level's end
 * reason and picks one final cut: mouse win, mouse lose, rat win, or the outro on the last visible
 * level of the last world. Only for a win, or when no level object exists, does it also prepare
 * the stars, buttons, timer and score widgets. Start queues the cut state; each Update applies any
 * queued state through its Initialize method, then runs the current state's Update method, which
 * queues the next one, while a loss ends in a repeat-level message instead. A touch sets a skip
 * flag that fast-forwards the remaining states, and OnGUI draws buttons, timer and score once the
 * background state has begun.
 */
using UnityEngine;
using System.Collections;

public class CM_GameScoreGUI : MonoBehaviour {
	
	#region DATA

    // INIZIO DATA MUSICA/CUT FINALIIZZATI

    public GameObject m_rFinalCutOverlayPrefab;
    /// <summary>
    /// Instantiated in Awake only when the current level is the last non-invisible level of the
    /// last world; the result is kept in m_rOutro.
    /// </summary>
    public GameObject m_rOutroPrefab;
    /// <summary>
    /// Created only on a mouse win or when no level object was found, and parented to the final-cut
    /// camera.
    /// </summary>
    private GameObject m_rFinalCutOverlay;

    // FINE DATA MUSICA/CUT FINALIZZATI

	private int m_iStarsCount = 0;
	/// <summary>
	/// Set from the app data in Awake, or forced to true when no level object exists; feeds
	/// m_bScoreImproved.
	/// </summary>
	private bool m_bStarScoreImproved = false;
	private bool m_bHasCup = false;
    /// <summary>
    /// Keeps the time-better sound to a single play, even though UpdateShowTimeState checks its
    /// condition every frame.
    /// </summary>
    private bool m_bHasCupSoundPlayed = false;
	/// <summary>
	/// True when either the star score improved or the level has a cup; when false, the time state
	/// goes straight to idle and the improved banners never play.
	/// </summary>
	private bool m_bScoreImproved = false;
    /// <summary>
    /// Set by any touch in Update and cleared only when the idle state is entered, so one touch
    /// fast-forwards every state still to come.
    /// </summary>
    private bool m_bSkip = false;

	// SPECIFIC DATA
    public Color m_rMouseWinAmbientColor;
    public Color m_rMouseLoseAmbientColor;
    public Color m_rRatWinAmbientColor;
    public Color m_rOutroAmbientColor;
	
	// GENERIC DATA
    private CM_SceneManager m_rSceneManager = null;
    private CM_MessageHandler m_rMessageHandler = null;
    private CM_Level m_rGameLevel = null;
	// GENERIC GUI COMPONENTS DATA
    private ArrayList m_vGameScoreButtons = null;
    private GameObject m_rStarOne = null;
    private GameObject m_rStarTwo = null;
    private GameObject m_rStarThree = null;
    private GameObject m_rImprovedResult_right = null;
    private GameObject m_rImprovedResult_left = null;
    private GameObject m_rBackground = null;
    private GameObject m_rOverlay = null;
    private GameObject m_rOutro = null;
    /// <summary>
    /// Stops the loss path from sending the repeat-level message again on every frame after the cut
    /// ends; the replay button also sets it.
    /// </summary>
    private bool m_bRestarted = false;
    /// <summary>
    /// Stays false until the background state initializes, so OnGUI never reaches the buttons,
    /// textures or interpolators that Awake leaves null on a loss.
    /// </summary>
    private bool m_bShowGUIComponents = false;
    /// <summary>
    /// Overwritten in every Awake branch with one of the animation lengths below; the 3.0 here is
    /// only the initial value.
    /// </summary>
    private float m_fCutTimeLength = 3.0f;
    /// <summary>
    /// Holds a far-future placeholder until InitializeShowCutState sets the real end time, which
    /// happens before UpdateShowCutState first reads it.
    /// </summary>
    private float m_fEndWaitTimestamp = 999999.9f;
    // SPECIFIC GUI COMPONENTS DATA
	private CM_GUITexture m_rTimerBackgroundTexture = null;
	private CM_GUITexture m_rTimerOnTexture = null;
	private CM_GUITexture m_rTimerOffTexture = null;
	private Vector2 m_timerBackgroundPos;
	private Vector2 m_timerIconPos;
	private Rect m_timerCurrentTimeRect;
	private Rect m_timerCurrentTimeShadowRect;
	private Rect m_timerBestTimeRect;
	private string m_strCurrentTime = "00.00";
	private string m_strBestTime = "00.00";
	private GUIStyle m_currentTimeFont = null;
	private GUIStyle m_currentTimeFontShadow = null;
	private GUIStyle m_bestTimeFont = null;
	/// <summary>
	/// Fades the "time on" icon from alpha 0 to 1; it is only started, updated and drawn when
	/// m_bHasCup is true.
	/// </summary>
	private CM_FloatInterpolator m_iconTimeImprovedAlphaInterpolator = null;
	/// <summary>
	/// Counts the displayed time from 0 to the level time; OnGUI reads its CurrentValue and
	/// EndValue to build the timer text.
	/// </summary>
	private CM_FloatInterpolator m_timerValueInterpolator = null;
	private readonly float m_fTimerIconFadeLength = 0.2f;
	private CM_GUITexture m_rScoreBackgroundTexture = null;
	private Vector2 m_vScoreBackgroundPos;
	/// <summary>
	/// Integer copy of the score interpolator's value, written each frame in Update; each new score
	/// animation starts from it, so the counting continues from the value already shown.
	/// </summary>
	private int m_iScoreValue = 0;
	private Rect m_rectCurrentScore;
	private Rect m_rectCurrentScoreShadow;
	private string m_strCurrentScore = "0";
	private GUIStyle m_currentScoreFont = null;
	private GUIStyle m_currentScoreFontShadow = null;
	private CM_FloatInterpolator m_rScoreValueInterpolator = null;
	// GENERIC ENUMERATIONS
    private enum NameComponents
    {
		/// <summary>
		/// These values are the button names passed to CM_GUIButton and compared in OnGUI to tell
		/// the buttons apart.
		/// </summary>
		NAME_REPLAY = 0,
        NAME_NEXTLEVEL,
		NAME_SELECTLEVEL
    }
    private enum States
    {
        /// <summary>
        /// Used as the "no change pending" marker for m_eNextState, so ChangeState runs only on
        /// frames after a transition was requested.
        /// </summary>
        STATE_NONE = -1,
        /// <summary>
        /// States run in declaration order. SHOW_IMPROVED is skipped when the score did not improve
        /// or skip is active, and a loss never leaves SHOW_CUT.
        /// </summary>
        STATE_SHOW_CUT = 0,
        STATE_SHOW_BACKGROUND,
        STATE_SHOW_FIRST_STAR,
        STATE_SHOW_SECOND_STAR,
        STATE_SHOW_THIRD_STAR,
        STATE_SHOW_TIME,
        STATE_SHOW_IMPROVED,
        STATE_IDLE
    }
    private States m_eCurrentState = States.STATE_NONE;
    private States m_eNextState = States.STATE_NONE;
	// SPECIFIC DELAYS DATA
	private readonly float m_fMouseWinAnimLength = 2.0f;
    private readonly float m_fMouseLoseAnimLength = 3.25f;
    private readonly float m_fRatWinAnimLength = 3.0f;
    private readonly float m_fOutroAnimLength = 8.0f;
    /// <summary>
    /// Delay in seconds after the timer, or the cup icon fade, finishes before the improved banners
    /// start.
    /// </summary>
    private readonly float m_fTimeBeforeImprovedState = 0.5f;
    /// <summary>
    /// Duration of every score and timer count-up when not skipping; with skip, the end time equals
    /// the start time.
    /// </summary>
    private readonly float m_fCountingTime = 0.3f;
	/// <summary>
	/// Gap between the end of the timer count-up and the start of the cup icon fade.
	/// </summary>
	private readonly float m_fTimeBeforeGoldTimer = 0.5f;
	// SPECIFIC MUSIC DATA
    private AudioSource m_rMusicWin = null;
    private AudioSource m_rMusicLose = null;
    private AudioSource m_rMusicResults = null;
	
	#endregion DATA

	#region MAIN_METHODS
	
    private CM_GameScoreGUI.States CurrentState
    {
        get
        {
            return m_eCurrentState;
        }
    }
    ////////////////////////////////////////////////////////////////////////
    private CM_GameScoreGUI.States NextState
    {
        get
        {
            return m_eNextState;
        }
        // Writing here only queues the state; Update applies it at the start of the next frame
        // through ChangeState.
        set
        {
            m_eNextState = value;
        }
    }
    ////////////////////////////////////////////////////////////////////////
    public void Awake()
    {
        // Own message handler used to send scene messages to the scene manager; it is detached
        // from the dispatcher in OnDestroy.
        m_rMessageHandler = new CM_MessageHandler();

        // The platform-specific texture is loaded first, and only for that platform family; the
        // four shared textures are loaded on every platform.
        if (CM_Utils.m_ePlatformFamily == CM_Utils.PlatformFamily.FAMILY_SPEN)
        {
            CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HUD_RGB_SPEN);
        }

        CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HUD_RGBA);
		CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_UI_1);
        CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HQ_RGB);
        CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HQ_RGBA);

        // Both lookups tolerate a missing object: the reference stays null and a warning is logged
        // only in debug builds, and the code below branches on those nulls.
        GameObject rSceneManagerObject = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SCENEMANAGER]);
        if (rSceneManagerObject != null)
        {
            m_rSceneManager = rSceneManagerObject.GetComponent<CM_SceneManager>();
        }
        else if (Debug.isDebugBuild)
        {
            Debug.LogWarning("CM_GameScoreGUI.Start: attenzione CM_SceneManager non trovato!");
        }

        GameObject rGameLevelObject = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_NODE]);
        if (rGameLevelObject != null)
        {
            m_rGameLevel = rGameLevelObject.GetComponent<CM_Level>();
        }
        else if (Debug.isDebugBuild)
        {
            Debug.LogWarning("CM_GameScoreGUI.Awake: attenzione CM_Level non trovato!");
        }
		
		// The gameplay level is taken out of the world while the results are shown.
		if (m_rGameLevel != null)
		{
        	m_rGameLevel.SetActiveToWorld(false);
		}

        // The scan keeps the last source found for each of the three clip names, so a duplicate
        // clip name overwrites the earlier match.
        AudioSource[] vRetrievedAudioSources = GetComponents<AudioSource>();
        for (int i = 0; i < vRetrievedAudioSources.Length; ++i)
        {
            if (vRetrievedAudioSources[i].clip.name == CM_Utils.m_sdictMusicNames[CM_Utils.MusicId.MUSICID_JINGLE_WIN])
            {
                m_rMusicWin = vRetrievedAudioSources[i];
            }
            else if (vRetrievedAudioSources[i].clip.name == CM_Utils.m_sdictMusicNames[CM_Utils.MusicId.MUSICID_JINGLE_LOSE])
            {
                m_rMusicLose = vRetrievedAudioSources[i];
            }
            else if (vRetrievedAudioSources[i].clip.name == CM_Utils.m_sdictMusicNames[CM_Utils.MusicId.MUSICID_RESULTS])
            {
                m_rMusicResults = vRetrievedAudioSources[i];
            }
        }

        // All three cuts are looked up by name and then disabled below. Only the one matching the
        // end reason is re-enabled, so these objects must exist in the scene.
        GameObject rMouseWinFinalCut = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINAL_CUT_MOUSEWIN]);
        GameObject rMouseLoseFinalCut = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINAL_CUT_MOUSELOSE]);
        GameObject rRatWinFinalCut = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINAL_CUT_RATWIN]);

        m_rOutro = null;
        // The outro is considered only when the current world is the last row of m_WorldsData.
        if (CM_AppDataManager.Instance().CurrentWorld == CM_SceneData.m_WorldsData.GetLength(0) - 1)
        {
            int iLastLevelNumber = 0;
            iLastLevelNumber = CM_SceneData.m_WorldsData[CM_AppDataManager.Instance().CurrentWorld].Length - 1;
            // Walks backwards past levels of type TYPE_INVISIBLE to find the last visible level.
            // For example, with four entries where the last is invisible, the loop stops at index
            // 2; if every entry is invisible the index ends at -1.
            for (; iLastLevelNumber >= 0; iLastLevelNumber--)
            {
                if (CM_SceneData.m_WorldsData[CM_AppDataManager.Instance().CurrentWorld][iLastLevelNumber].m_LevelType != LevelType.TYPE_INVISIBLE)
                {
                    break;
                }
            }

            if (CM_AppDataManager.Instance().CurrentLevel == iLastLevelNumber)
            {
                m_rOutro = Instantiate(m_rOutroPrefab) as GameObject;
                // The outro shares the mouse-win cut's parent and sits at its local origin, so it
                // takes that cut's place in the scene.
                m_rOutro.transform.parent = rMouseWinFinalCut.transform.parent;
                m_rOutro.transform.localPosition = Vector3.zero;
            }
        }

        // Every cut and the outro are disabled first; the branch below then activates exactly the
        // one to show.
        rMouseWinFinalCut.SetActiveRecursively(false);
        rMouseLoseFinalCut.SetActiveRecursively(false);
        rRatWinFinalCut.SetActiveRecursively(false);

        if (m_rOutro != null)
        {
            m_rOutro.SetActiveRecursively(false);
        }

        // Each branch sets the same three things: the active cut, the ambient light colour and
        // m_fCutTimeLength, which InitializeShowCutState then uses.
        if (m_rGameLevel != null)
        {
            if (m_rGameLevel.EndReason == CM_Level.EndType.END_MOUSE_WON)
            {
                m_rFinalCutOverlay = Instantiate(m_rFinalCutOverlayPrefab) as GameObject;
                

                // For the outro, the mouse-win cut stays disabled, and no win sound or win jingle
                // is started here; only the overlay, ambient colour and the 8-second length are
                // set.
                if (m_rOutro != null)
                {
                    m_rOutro.SetActiveRecursively(true);
                    m_rFinalCutOverlay.transform.parent = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINALCUT_MAINCAMERA]).transform;
                    RenderSettings.ambientLight = m_rOutroAmbientColor;
                    m_fCutTimeLength = m_fOutroAnimLength;
                }
                else
                {
                    rMouseWinFinalCut.SetActiveRecursively(true);
                    m_rFinalCutOverlay.transform.parent = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINALCUT_MAINCAMERA]).transform;
                    CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_LEVEL_END_WIN, transform.position);
                    m_rMusicWin.Play();
                    RenderSettings.ambientLight = m_rMouseWinAmbientColor;
                    m_fCutTimeLength = m_fMouseWinAnimLength;
                }
            }
            else if (m_rGameLevel.EndReason == CM_Level.EndType.END_RAT_WON)
            {
                // A rat win and the fallback mouse loss below differ only in the cut, ambient
                // colour and length. Neither creates the overlay, so both take the restart path in
                // UpdateShowCutState.
                rRatWinFinalCut.SetActiveRecursively(true);
                CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_LEVEL_END_GAME_OVER, transform.position);
                m_rMusicLose.Play();
                RenderSettings.ambientLight = m_rRatWinAmbientColor;
                m_fCutTimeLength = m_fRatWinAnimLength;
            }
            else
            {
                // Any end reason other than the two checked above lands here and is treated as a
                // mouse loss.
                rMouseLoseFinalCut.SetActiveRecursively(true);
                CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_LEVEL_END_GAME_OVER, transform.position);
                m_rMusicLose.Play();
                RenderSettings.ambientLight = m_rMouseLoseAmbientColor;
                m_fCutTimeLength = m_fMouseLoseAnimLength;
            }
        }
        else
        {
            // With no level object, the mouse-win cut is shown with the same sound, music and
            // overlay as a real win.
            rMouseWinFinalCut.SetActiveRecursively(true);
            CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_LEVEL_END_WIN, transform.position);
            m_rFinalCutOverlay = Instantiate(m_rFinalCutOverlayPrefab) as GameObject;
            m_rFinalCutOverlay.transform.parent = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINALCUT_MAINCAMERA]).transform;
            m_rMusicWin.Play();
            RenderSettings.ambientLight = m_rMouseWinAmbientColor;
            m_fCutTimeLength = m_fMouseWinAnimLength;
        }

        // Star, banner, background and overlay objects, plus all GUI widgets, exist only on this
        // path. The loss path never reaches the states or OnGUI code that uses them.
        if (m_rGameLevel == null || m_rGameLevel.EndReason == CM_Level.EndType.END_MOUSE_WON)
        {
            m_rStarOne = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINALCUT_STAR] + "_" + 1);
            m_rStarOne.SetActiveRecursively(false);

            m_rStarTwo = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINALCUT_STAR] + "_" + 2);
            m_rStarTwo.SetActiveRecursively(false);

            m_rStarThree = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINALCUT_STAR] + "_" + 3);
            m_rStarThree.SetActiveRecursively(false);

            m_rImprovedResult_right = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINALCUT_IMPROVEDRESULT_RIGHT]);
            m_rImprovedResult_right.SetActiveRecursively(false);

            m_rImprovedResult_left = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINALCUT_IMPROVEDRESULT_LEFT]);
            m_rImprovedResult_left.SetActiveRecursively(false);

            m_rBackground = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINALCUT_BKG]);
            m_rBackground.SetActiveRecursively(false);

            m_rOverlay = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINALCUT_OVERLAY]);
			
			// Generic GUI components management
			m_vGameScoreButtons = new ArrayList(3);
			// Button order sets the OnGUI processing order: main menu, then replay, then next
			// level. Each button's message id is sent to the scene manager when it is pressed.
			m_vGameScoreButtons.Add(new CM_GUIButton((int)NameComponents.NAME_SELECTLEVEL, CM_GUIButton.Type.TYPE_ONRELEASE, (int)MessageID.MSGID_SCENE_BACK, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_SCORE_MAINMENU, CM_GUILayouts.GUITriggerNames.TRIGGER_PAUSE_MAINMENU, CM_Utils.TextureId.TEXTUREID_PAUSE_BUTTON_MAINMENU));
			m_vGameScoreButtons.Add(new CM_GUIButton((int)NameComponents.NAME_REPLAY, CM_GUIButton.Type.TYPE_ONRELEASE, (int)MessageID.MSGID_SCENE_REPEATLEVEL, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_SCORE_RESET, CM_GUILayouts.GUITriggerNames.TRIGGER_PAUSE_MAINMENU, CM_Utils.TextureId.TEXTUREID_RESULTS_RESET));
			m_vGameScoreButtons.Add(new CM_GUIButton((int)NameComponents.NAME_NEXTLEVEL, CM_GUIButton.Type.TYPE_ONRELEASE, (int)MessageID.MSGID_SCENE_NEXTLEVEL, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_SCORE_NEXT, CM_GUILayouts.GUITriggerNames.TRIGGER_PAUSE_MAINMENU, CM_Utils.TextureId.TEXTUREID_PAUSE_BUTTON_SKIPLEVEL));
			
			// Timer GUI components management
			m_currentTimeFont = CM_FontManager.Instance().GetFont(CM_FontManager.Fonts.FONT_LEVELSCORE_CURRENTTIME, CM_FontManager.FontColor.FONTCOLOR_WHITE, TextAnchor.MiddleCenter);
			m_currentTimeFontShadow = CM_FontManager.Instance().GetFont(CM_FontManager.Fonts.FONT_LEVELSCORE_CURRENTTIME, CM_FontManager.FontColor.FONTCOLOR_DARKBLUE, TextAnchor.MiddleCenter);
			m_bestTimeFont = CM_FontManager.Instance().GetFont(CM_FontManager.Fonts.FONT_LEVELSCORE_BESTTIME, CM_FontManager.FontColor.FONTCOLOR_DARKBLUE, TextAnchor.MiddleCenter);
			m_rTimerBackgroundTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_RESULTS_TIME_BACKGROUND]);
			m_rTimerOnTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_RESULTS_TIME_ON]);
			m_rTimerOffTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_RESULTS_TIME_OFF]);
			m_timerBackgroundPos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_SCORE_TIMER_BACKGROUND);
			m_timerIconPos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_SCORE_TIMER_ICON);
			m_timerCurrentTimeRect = CM_GUILayouts.GetGUILabelRect(CM_GUILayouts.GUILabelNames.LABEL_SCORE_TIMER_CURRENTTIME);
			m_timerCurrentTimeShadowRect = CM_GUILayouts.GetGUILabelRect(CM_GUILayouts.GUILabelNames.LABEL_SCORE_TIMER_CURRENTTIME_SHADOW);
			m_timerBestTimeRect = CM_GUILayouts.GetGUILabelRect(CM_GUILayouts.GUILabelNames.LABEL_SCORE_TIMER_BESTTIME);
			m_strCurrentTime = "00.00";
			// Formats the stored best time with two integer and two decimal digits; for example
			// 7.5 becomes "07.50".
			m_strBestTime = string.Format("{0:00.00}", CM_AppDataManager.Instance().GetCurrentLevelBeatenTime());
			// The icon fade is linear, while the timer and score count-ups ease out quadratically,
			// so they slow down near their end value.
			m_iconTimeImprovedAlphaInterpolator = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_LINEAR);
			m_timerValueInterpolator = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_QUAD_EASE_OUT);
			
			// Score GUI components management
			m_rScoreBackgroundTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_RESULTS_SCORE_BACKGROUND]);
			m_vScoreBackgroundPos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_SCORE_SCORE_BACKGROUND);
			m_rectCurrentScore = CM_GUILayouts.GetGUILabelRect(CM_GUILayouts.GUILabelNames.LABEL_SCORE_CURRENTSCORE);
			m_rectCurrentScoreShadow = CM_GUILayouts.GetGUILabelRect(CM_GUILayouts.GUILabelNames.LABEL_SCORE_CURRENTSCORE_SHADOW);
			m_currentScoreFont = CM_FontManager.Instance().GetFont(CM_FontManager.Fonts.FONT_MAINMENU_STARCOUNT, CM_FontManager.FontColor.FONTCOLOR_WHITE, TextAnchor.MiddleRight);
			m_currentScoreFontShadow = CM_FontManager.Instance().GetFont(CM_FontManager.Fonts.FONT_MAINMENU_STARCOUNT, CM_FontManager.FontColor.FONTCOLOR_DARKBLUE, TextAnchor.MiddleRight);
			m_strCurrentScore = "0";
			m_rScoreValueInterpolator = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_QUAD_EASE_OUT);

		    // With no level object, the screen shows three stars, an improvement and a cup, so
		    // every part of the sequence plays.
		    if (m_rGameLevel == null)
		    {
		        m_iStarsCount = 3;
		        m_bStarScoreImproved = true;
		        m_bHasCup = true;
		        m_bScoreImproved = true;
		    }
		    else
		    {
		        m_iStarsCount = CM_AppDataManager.Instance().GetLevelEarnedStars(CM_AppDataManager.Instance().CurrentWorld, CM_AppDataManager.Instance().CurrentLevel, false);
                m_bStarScoreImproved = CM_AppDataManager.Instance().StarScoreImproved;
                m_bHasCup = CM_AppDataManager.Instance().HasCup(CM_AppDataManager.Instance().CurrentWorld, CM_AppDataManager.Instance().CurrentLevel, false);
                // The improved banners play when either the stars improved or the level has a cup.
                m_bScoreImproved = m_bStarScoreImproved || m_bHasCup;
		    }
        }
    }

    public void OnDestroy()
    {
        // The handler is created in Awake, so this check only guards against Awake not having run.
        if (m_rMessageHandler != null)
        {
            m_rMessageHandler.RemoveFromDispatcher();
        }
    }
    
    public void Start()
    {
        // Only queues the first state; InitializeShowCutState runs on the first Update through
        // ChangeState.
        m_eCurrentState = States.STATE_NONE;
		m_eNextState = States.STATE_SHOW_CUT;
	}
	
	#region STATE_METHODS
    ////////////////////////////////////////////////////////////////////////
    private void InitializeShowCutState()
    {
		// With the outro, the wait ends 1.8 s before the animation length: 8.0 - 1.8 = 6.2 s after
		// entering the state.
		if (m_rOutro == null)
		{
	        m_fEndWaitTimestamp = Time.time + m_fCutTimeLength;
		}
		else
		{
			m_fEndWaitTimestamp = Time.time + m_fCutTimeLength - 1.8f;
		}
    }
    ////////////////////////////////////////////////////////////////////////
    private void UpdateShowCutState()
    {
        // A touch ends the wait early. A win moves on to the background; any other outcome asks
        // the scene manager to repeat the level, which happens once and only when a scene manager
        // was found.
        if (Time.time >= m_fEndWaitTimestamp || m_bSkip)
        {
            if (m_rGameLevel == null || m_rGameLevel.EndReason == CM_Level.EndType.END_MOUSE_WON)
            {
                NextState = States.STATE_SHOW_BACKGROUND;
            }
            else if (! m_bRestarted && m_rSceneManager != null)
            {
                // Set before sending, so the request cannot repeat on later frames while this
                // state keeps running.
                m_bRestarted = true;
                CM_AppDataManager.Instance().RestartLevel = CM_AppDataManager.RestartType.RESTART_FROM_LOSE;
                m_rMessageHandler.SendMessage(m_rSceneManager.MessageHandler, new CM_BaseMessage(MessageID.MSGID_SCENE_REPEATLEVEL, m_rMessageHandler));
            }
        }
    }
    ////////////////////////////////////////////////////////////////////////
    private void InitializeShowBackgroundState()
    {
        // Stars and banners are activated here, but their animations are chosen and started only
        // by the later states.
        m_rStarOne.SetActiveRecursively(true);
        m_rStarTwo.SetActiveRecursively(true);
        m_rStarThree.SetActiveRecursively(true);
        m_rImprovedResult_right.SetActiveRecursively(true);
        m_rImprovedResult_left.SetActiveRecursively(true);
        m_rBackground.SetActiveRecursively(true);

        m_bShowGUIComponents = true;
        // The buttons are initialized at the moment they start being drawn, since
        // m_bShowGUIComponents is set just above.
        foreach (CM_GUIComponent rComp in m_vGameScoreButtons)
        {
            rComp.Init();
        }
		
        // Jumps the cut animation to its last frame, so the cut's final pose stays under the
        // results even when the cut was skipped early.
        if (m_rOutro == null)
        {
            GameObject rMouseWin = GameObject.Find("mouse@anim_mouse_win");
            rMouseWin.animation[rMouseWin.animation.clip.name].time = rMouseWin.animation[rMouseWin.animation.clip.name].length;
            rMouseWin.animation[rMouseWin.animation.clip.name].wrapMode = WrapMode.Once;
        }
        else
        {
            GameObject rOutro = GameObject.Find("Outro");
            rOutro.animation[rOutro.animation.clip.name].time = rOutro.animation.clip.length;
        }

        // The overlay animation drives this state: UpdateShowBackgroundState moves on once it
        // stops playing.
        m_rOverlay.animation.Play();
    }
    ////////////////////////////////////////////////////////////////////////
    private void UpdateShowBackgroundState()
    {
        // Moving the time to the clip length makes the animation finish, so the isPlaying check
        // below can pass on the next frame.
        if (m_bSkip)
        {
            m_rOverlay.animation[m_rOverlay.animation.clip.name].time = m_rOverlay.animation.clip.length;
        }

        if (!m_rOverlay.animation.isPlaying)
        {
            NextState = States.STATE_SHOW_FIRST_STAR;
        }
    }
    ////////////////////////////////////////////////////////////////////////
    private void InitializeShowFirstStarState()
    {
        // The results music starts with the first star and is not stopped by any later state.
        m_rMusicResults.Play();
        string szStarAnimName = null;
        if (m_iStarsCount >= 1)
        {
            szStarAnimName = CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_ANIM_STAR_ENTER];
        }
        else
        {
            szStarAnimName = CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_ANIM_STAR_NONE];
        }
        // Each star loads either the "enter" or the "none" clip by name, depending on whether the
        // star count reaches this star's index.
        m_rStarOne.animation.clip = (AnimationClip)Resources.Load(szStarAnimName);
        m_rStarOne.animation.Play();
        // Without skip, each star plays its award sound if earned, or the go-off sound if not.
        // With skip, only the star whose index equals the count plays. For example, with 2 stars:
        // star 1 is silent, star 2 plays its award, star 3 is silent.
        if ((!m_bSkip && m_iStarsCount >= 1) || (m_bSkip && m_iStarsCount == 1))
        {
            CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_STAR_1_AWARD, Vector3.zero);
        }
        else if (!m_bSkip && m_iStarsCount < 1)
        {
            CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_HUD_SMELLBAR_STAR_GO_OFF, Vector3.zero);
        }
        // Only earned stars move the score. Each one counts from the current m_iScoreValue up to
        // that star's fixed points; an unearned star leaves the previous animation's value in
        // place.
        if (m_iStarsCount >= 1)
        {
            float fStartTime = Time.time;
            // With skip, start and end times are equal, so the interpolator reaches the end value
            // at once.
            float fEndTime = m_bSkip ? fStartTime : fStartTime + m_fCountingTime;
            float fEndValue = CM_AppDataManager.m_fOneStarPoints;
            m_rScoreValueInterpolator.SetInterpolationValues((float)m_iScoreValue, fEndValue, fStartTime, fEndTime, CM_IntMethod.Options.OPT_NONE);
        }
    }
    ////////////////////////////////////////////////////////////////////////
    private void UpdateShowFirstStarState()
    {
        // Skipping snaps this star's clip to its end, so the next star state is queued once the
        // animation stops playing.
        if (m_bSkip)
        {
            m_rStarOne.animation[m_rStarOne.animation.clip.name].time = m_rStarOne.animation.clip.length;
        }

        if (!m_rStarOne.animation.isPlaying)
        {
            NextState = States.STATE_SHOW_SECOND_STAR;
        }
    }
    ////////////////////////////////////////////////////////////////////////
    private void InitializeShowSecondStarState()
    {
        string szStarAnimName = null;
        if (m_iStarsCount >= 2)
        {
            szStarAnimName = CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_ANIM_STAR_ENTER];
        }
        else
        {
            szStarAnimName = CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_ANIM_STAR_NONE];
        }
        m_rStarTwo.animation.clip = (AnimationClip)Resources.Load(szStarAnimName);
        m_rStarTwo.animation.Play();
        // Same sound rule as the first star, for index 2.
        if ((!m_bSkip && m_iStarsCount >= 2) || (m_bSkip && m_iStarsCount == 2))
        {
            CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_STAR_2_AWARD, Vector3.zero);
        }
        else if (!m_bSkip && m_iStarsCount < 2)
        {
            CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_HUD_SMELLBAR_STAR_GO_OFF, Vector3.zero);
        }
        // Continues the score from wherever the first star's count-up has reached to the two-star
        // points.
        if (m_iStarsCount >= 2)
        {
            float fStartTime = Time.time;
            float fEndTime = m_bSkip ? fStartTime : fStartTime + m_fCountingTime;
            float fEndValue = CM_AppDataManager.m_fTwoStarPoints;
            m_rScoreValueInterpolator.SetInterpolationValues((float)m_iScoreValue, fEndValue, fStartTime, fEndTime, CM_IntMethod.Options.OPT_NONE);
        }
    }
    ////////////////////////////////////////////////////////////////////////
    private void UpdateShowSecondStarState()
    {
        if (m_bSkip)
        {
            m_rStarTwo.animation[m_rStarTwo.animation.clip.name].time = m_rStarTwo.animation.clip.length;
        }

        if (!m_rStarTwo.animation.isPlaying)
        {
            NextState = States.STATE_SHOW_THIRD_STAR;
        }
    }
    ////////////////////////////////////////////////////////////////////////
    private void InitializeShowThirdStarState()
    {
        string szStarAnimName = null;
        if (m_iStarsCount >= 3)
        {
            szStarAnimName = CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_ANIM_STAR_ENTER];
        }
        else
        {
            szStarAnimName = CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_ANIM_STAR_NONE];
        }
        m_rStarThree.animation.clip = (AnimationClip)Resources.Load(szStarAnimName);
        m_rStarThree.animation.Play();
        if ((!m_bSkip && m_iStarsCount >= 3) || (m_bSkip && m_iStarsCount == 3))
        {
            CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_STAR_3_AWARD, Vector3.zero);
        }
        else if (!m_bSkip && m_iStarsCount < 3)
        {
            CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_HUD_SMELLBAR_STAR_GO_OFF, Vector3.zero);
        }
        if (m_iStarsCount >= 3)
        {
            float fStartTime = Time.time;
            float fEndTime = m_bSkip ? fStartTime : fStartTime + m_fCountingTime;
            // The three-star points target; the time state then replaces it with the level's
            // actual points.
            float fEndValue = CM_AppDataManager.m_fThreeStarPoints;
            m_rScoreValueInterpolator.SetInterpolationValues((float)m_iScoreValue, fEndValue, fStartTime, fEndTime, CM_IntMethod.Options.OPT_NONE);
        }
    }
    ////////////////////////////////////////////////////////////////////////
    private void UpdateShowThirdStarState()
    {
        if (m_bSkip)
        {
            m_rStarThree.animation[m_rStarThree.animation.clip.name].time = m_rStarThree.animation.clip.length;
        }

        if (!m_rStarThree.animation.isPlaying)
        {
            NextState = States.STATE_SHOW_TIME;
        }
    }
    ////////////////////////////////////////////////////////////////////////
    private void InitializeShowTimeState()
	{
		// Times chain from now. For example, entering at t=10 without skip: the timer counts up
		// from 10.0 to 10.3, and with a cup the icon fades in from 10.8 to 11.0.
		float fStartTime = Time.time;
		float fEndTime = m_bSkip ? fStartTime : fStartTime + m_fCountingTime;
		// Without a level object, fixed placeholder values are used for both the time and the
		// score.
		float fEndValue = m_rGameLevel != null ? CM_AppDataManager.Instance().GetCurrentLevelTime() : 55.55f;
		m_timerValueInterpolator.SetInterpolationValues(0.0f, fEndValue, fStartTime, fEndTime, CM_IntMethod.Options.OPT_NONE);

		// With skip, the fade starts and ends at the current time, so the icon appears at full
		// alpha at once.
		if (m_bHasCup)
		{
			fStartTime = m_bSkip ? Time.time : fEndTime + m_fTimeBeforeGoldTimer;
			fEndTime = m_bSkip ? fStartTime : fStartTime + m_fTimerIconFadeLength;
			m_iconTimeImprovedAlphaInterpolator.SetInterpolationValues(0.0f, 1.0f, fStartTime, fEndTime, CM_IntMethod.Options.OPT_NONE);
		}
		
		// The score count-up restarts from now, so it runs alongside the timer rather than after
		// it.
		fStartTime = Time.time;
		fEndTime = m_bSkip ? fStartTime : fStartTime + m_fCountingTime;
		// The final score target is the level's stored points, counted up from whatever value the
		// star states reached.
		float fFinalValue = m_rGameLevel != null ? CM_AppDataManager.Instance().GetLevelPoints(CM_AppDataManager.Instance().CurrentWorld, CM_AppDataManager.Instance().CurrentLevel) : 9999;
		m_rScoreValueInterpolator.SetInterpolationValues((float)m_iScoreValue, fFinalValue, fStartTime, fEndTime, CM_IntMethod.Options.OPT_NONE);
    }
    ////////////////////////////////////////////////////////////////////////
    private void UpdateShowTimeState()
    {
		// The cup sound plays once the fade start time has passed (10.8 in the example above),
		// guarded so it plays only once.
		if (m_bHasCup && !m_bHasCupSoundPlayed && Time.time > m_iconTimeImprovedAlphaInterpolator.StartX)
		{
			CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_TIME_BETTER, Vector3.zero);
			m_bHasCupSoundPlayed = true;
		}

        // Skipping, or having nothing improved, ends the sequence next frame without playing the
        // banners.
        if (m_bSkip || !m_bScoreImproved)
        {
            NextState = States.STATE_IDLE;
        }
        else if ((m_bHasCup && Time.time > (m_iconTimeImprovedAlphaInterpolator.EndX + m_fTimeBeforeImprovedState))
                    || (!m_bHasCup && Time.time > (m_timerValueInterpolator.EndX + m_fTimeBeforeImprovedState)))
        {
            // Following the example, the banners start after 11.0 + 0.5 = 11.5 with a cup, or
            // after 10.3 + 0.5 = 10.8 without one.
            NextState = States.STATE_SHOW_IMPROVED;
        }
    }
    ////////////////////////////////////////////////////////////////////////
    private void InitializeShowImprovedState()
    {
        // Both banners play together, and UpdateShowImprovedState waits until both have stopped.
        m_rImprovedResult_right.animation.Play();
        m_rImprovedResult_left.animation.Play();
        CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_EXCLUSIVE_SCORE, Vector3.zero);
    }
    ////////////////////////////////////////////////////////////////////////
    private void UpdateShowImprovedState()
    {
        // Skipping snaps both banners to their end so the idle state is queued.
        if (m_bSkip)
        {
            m_rImprovedResult_right.animation[m_rImprovedResult_right.animation.clip.name].time = m_rImprovedResult_right.animation.clip.length;
            m_rImprovedResult_left.animation[m_rImprovedResult_left.animation.clip.name].time = m_rImprovedResult_left.animation.clip.length;
        }
		
        // Both banners must have stopped before the idle state is queued.
        if (!m_rImprovedResult_right.animation.isPlaying && !m_rImprovedResult_left.animation.isPlaying)
        {
            NextState = States.STATE_IDLE;
        }
    }
    ////////////////////////////////////////////////////////////////////////
    private void InitializeIdleState()
    {
        // Clearing skip here stops the next touch from affecting anything; in idle the
        // interpolators have already reached their end values, so OnGUI shows the same numbers.
        m_bSkip = false;
    }
    ////////////////////////////////////////////////////////////////////////
    private void UpdateIdleState()
    {

    }
	#endregion STATE_METHODS
	////////////////////////////////////////////////////////////////////////
    private void ChangeState()
    {
        // Clearing the pending state before running the initializer keeps a state queued during
        // initialization from being lost; it is applied on the following frame.
        m_eCurrentState = m_eNextState;
        m_eNextState = States.STATE_NONE;

        switch (m_eCurrentState)
        {
            case States.STATE_SHOW_CUT:
                InitializeShowCutState();
                break;
            case States.STATE_SHOW_BACKGROUND:
                InitializeShowBackgroundState();
                break;
            case States.STATE_SHOW_FIRST_STAR:
                InitializeShowFirstStarState();
                break;
            case States.STATE_SHOW_SECOND_STAR:
                InitializeShowSecondStarState();
                break;
            case States.STATE_SHOW_THIRD_STAR:
                InitializeShowThirdStarState();
                break;
            case States.STATE_SHOW_TIME:
                InitializeShowTimeState();
                break;
            case States.STATE_SHOW_IMPROVED:
                InitializeShowImprovedState();
                break;
            case States.STATE_IDLE:
                InitializeIdleState();
                break;
            default:
                break;
        }//Endswitch
    }
    ////////////////////////////////////////////////////////////////////////
	private void Update()
	{
        // Forces normal time on every frame, since every delay here is measured with Time.time.
        Time.timeScale = 1.0f;

        // Any touch latches skip; releasing the touch does not clear it.
        if (CM_InputManager.IsTouching)
        {
            m_bSkip = true;
        }

        // Pending transitions are applied before the state update, so a new state's Initialize and
        // first Update run on the same frame.
        if (m_eNextState != States.STATE_NONE)
        {
            ChangeState();
        }

        // STATE_NONE only occurs before the first transition and falls through to the default
        // case.
        switch (m_eCurrentState)
        {
            case States.STATE_SHOW_CUT:
                UpdateShowCutState();
                break;
            case States.STATE_SHOW_BACKGROUND:
                UpdateShowBackgroundState();
                break;
            case States.STATE_SHOW_FIRST_STAR:
                UpdateShowFirstStarState();
                break;
            case States.STATE_SHOW_SECOND_STAR:
                UpdateShowSecondStarState();
                break;
            case States.STATE_SHOW_THIRD_STAR:
                UpdateShowThirdStarState();
                break;
            case States.STATE_SHOW_TIME:
                UpdateShowTimeState();
                break;
            case States.STATE_SHOW_IMPROVED:
                UpdateShowImprovedState();
                break;
            case States.STATE_IDLE:
                UpdateIdleState();
                break;
            default:
                break;
        }//Endswitch

        // The interpolators exist only on the win or no-level path, so on a loss these null checks
        // skip them.
        if (m_rScoreValueInterpolator != null)
        {
            m_rScoreValueInterpolator.Update(Time.time);
            m_iScoreValue = (int)m_rScoreValueInterpolator.CurrentValue;
        }
		// Only the timer is advanced here; the cup fade interpolator is advanced in OnGUI.
		if (m_timerValueInterpolator != null)
		{
			m_timerValueInterpolator.Update(Time.time);
		}
	}
    ////////////////////////////////////////////////////////////////////////
    public void OnGUI()
    {
        // Sets the draw order of this script's GUI relative to other OnGUI scripts.
        GUI.depth = 20;

        // Buttons, timer and score are handled only after the background state has begun.
        if (m_bShowGUIComponents)
        {
            foreach (CM_GUIComponent rComp in m_vGameScoreButtons)
            {
                // The next-level button is enabled only when the next level is unlocked; every
                // other button is always on.
                if ((rComp.Name == (int)NameComponents.NAME_NEXTLEVEL && CM_AppDataManager.Instance().IsNextLevelUnlocked()) || rComp.Name != (int)NameComponents.NAME_NEXTLEVEL)
                {
                    rComp.CurrentState = CM_GUIComponent.States.STATE_ON;
                }
                else
                {
                    rComp.CurrentState = CM_GUIComponent.States.STATE_DISABLED;
                }
                rComp.UpdateValue();
                // Presses are acted on only when a scene manager was found in Awake.
                if (m_rSceneManager != null && rComp.CurrentValue == CM_GUIComponent.Values.VALUE_ACTIVE)
                {
                    // Pressing next level also disables this component, which stops both Update
                    // and OnGUI on it.
                    if (rComp.Name == (int)NameComponents.NAME_NEXTLEVEL)
                    {
                        CM_AppDataManager.Instance().SkipToNextLevel();
                        enabled = false;
                    }

                    // The button's stored message id is cast back to MessageID and sent to the
                    // scene manager.
                    m_rMessageHandler.SendMessage(m_rSceneManager.MessageHandler, new CM_BaseMessage((MessageID)rComp.MessageId, m_rMessageHandler));

                    // The restart type is written after the message is sent: replay marks a replay
                    // restart, and every other button clears it.
                    if (rComp.Name == (int)NameComponents.NAME_REPLAY)
                    {
                        CM_AppDataManager.Instance().RestartLevel = CM_AppDataManager.RestartType.RESTART_FROM_REPLAY;
                        m_bRestarted = true;
                    }
                    else
                    {
                        CM_AppDataManager.Instance().RestartLevel = CM_AppDataManager.RestartType.RESTART_NONE;
                    }
                }
            }

			// Timer GUI components drawings
			m_rTimerBackgroundTexture.UpdateAndDraw(m_timerBackgroundPos, false, false);
			// The "time off" icon is always drawn; with a cup, the "time on" icon is drawn over it
			// with the fading alpha.
			m_rTimerOffTexture.UpdateAndDraw(m_timerIconPos, false, false);
			// With skip, the end value is shown directly instead of the interpolated one.
			float fCurrentTime = m_bSkip ? m_timerValueInterpolator.EndValue : m_timerValueInterpolator.CurrentValue;
			// Times up to 99.99 are shown with the "00.00" format, for example 42.1 as "42.10". A
			// larger end value shows a dash placeholder for the whole count-up.
			m_strCurrentTime = (m_timerValueInterpolator.EndValue <= 99.99f) ? string.Format("{0:00.00}", fCurrentTime) : "- - . - -";
			GUI.Label(m_timerCurrentTimeShadowRect, m_strCurrentTime, m_currentTimeFontShadow);
			GUI.Label(m_timerCurrentTimeRect, m_strCurrentTime, m_currentTimeFont);
			GUI.Label(m_timerBestTimeRect, m_strBestTime, m_bestTimeFont);
			// The fade interpolator is advanced here rather than in Update, so it only moves while
			// the widgets are drawn.
			if (m_bHasCup)
			{
				m_iconTimeImprovedAlphaInterpolator.Update(Time.time);
				float fCupAlpha = m_bSkip ? 1.0f : m_iconTimeImprovedAlphaInterpolator.CurrentValue;
				GUI.color = new Color(1.0f, 1.0f, 1.0f, fCupAlpha);
				m_rTimerOnTexture.UpdateAndDraw(m_timerIconPos, false, false);
				// Restores the GUI tint so the score widgets below are drawn at full opacity.
				GUI.color = Color.white;
			}

			// Score GUI components drawings
			m_rScoreBackgroundTexture.UpdateAndDraw(m_vScoreBackgroundPos, false, false);
			// As with the timer, skip shows the end value directly.
			float fCurrentScore = m_bSkip ? m_rScoreValueInterpolator.EndValue : m_rScoreValueInterpolator.CurrentValue;
			// Invariant currency format with no decimals adds a leading currency sign and comma
			// group separators. The sign is then cut off and commas become dots, so 12345 becomes
			// "12.345".
			m_strCurrentScore = fCurrentScore.ToString("C0", System.Globalization.CultureInfo.InvariantCulture);
			m_strCurrentScore = m_strCurrentScore.Substring(1);
			m_strCurrentScore = m_strCurrentScore.Replace(",", ".");
			GUI.Label(m_rectCurrentScoreShadow, m_strCurrentScore, m_currentScoreFontShadow);
			GUI.Label(m_rectCurrentScore, m_strCurrentScore, m_currentScoreFont);
			
        }
    }

	#endregion MAIN_METHODS
}
