/*
 * Runs one level as a fixed-step state machine: intro, edit (idle), run (play), a wait while an
 * end-of-run special event plays out, and the end-level cut. Awake creates the registry of level
 * objects, gathers sibling components, prepares textures, lightmaps and music, and Start resolves
 * scene nodes, the tutorial director and the rodent list. Each FixedUpdate starts queued special
 * events, applies HUD messages, lets every registered object commit its state (which runs this
 * level's Initialize* for a new state), runs the current state's Update*, then checks rodent pairs
 * for brawls. OnGUI sets the game speed for fast forward, and Update drives a frame countdown for
 * the screenshot feedback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CM_Level : CM_LevelObject
{
    /// <summary>
    /// Level phases; they are stored in the int CurrentState and NextState through casts, so each
    /// switch below converts back with (States).
    /// </summary>
    public enum States
    {
        STATE_NONE = -1,

        STATE_INTRO = 0,
        STATE_PLAY,
        STATE_IDLE,
        STATE_WAITTIMELAPSE,
        STATE_ENDLEVELCUT,
            
        STATE_COUNT
    };

    /// <summary>
    /// Result of a run, chosen in UpdatePlayState from the rodents' final-state messages and
    /// exposed through EndReason.
    /// </summary>
    public enum EndType
    {
        END_NONE = -1,

        END_RAT_WON = 0,
        END_MOUSE_VS_CAT,
        END_MOUSE_VS_RAT,
        END_MOUSE_CONFUSED,
        END_MOUSE_WON
    };

    /// <summary>
    /// Screenshot countdown marks, in rendered frames: the counter starts at 10, the flash shows
    /// between 9 and 6, the capture happens at 3 and the canvas call at 0.
    /// </summary>
    private const int m_iStartFrame = 10;
    private const int m_iEndFlashFrame = 6;
    private const int m_iScreenshotFrame = 3;
    private const int m_iCanvasFrame = 0;


    /// <summary>
    /// True while the countdown is at 2 or above, i.e. from the snapshot request until two frames
    /// before the canvas call; at -1 (idle) it is false.
    /// </summary>
    public bool ShouldWaitScreenshot
    {
        get { return m_iFramesToWaitScreenshots >= (m_iCanvasFrame + 2); }
    }

    public bool ShouldShowFlashFeedback
    {
        // True for counter values 9, 8, 7 and 6; the starting value 10 is excluded by the strict
        // comparison.
        get { return m_iFramesToWaitScreenshots < m_iStartFrame && m_iFramesToWaitScreenshots >= m_iEndFlashFrame; }
    }

    public float FlashFeedbackColor
    {
        // Fades from 0.75 at counter 9 through 0.5 and 0.25 to 0.0 at counter 6, e.g. (9 - 6) /
        // 4.0 = 0.75.
        get { return (float)((m_iFramesToWaitScreenshots - m_iEndFlashFrame) / 4.0); }
    }

    public CM_PathManager PathManager
    {
        get { return m_rPathManager; }
    }

    public CM_PathPainter PathPainter
    {
        get { return m_rPathPainter; }
    }

    public CM_WorldDescriptor WorldDescriptor
    {
        get { return m_rWorldDescriptor; }
    }

    public CM_CameraManager CameraManager
    {
        get { return m_rCameraManager; }
    }

    public CM_LevelHUD LevelHUD
    {
        get { return m_rLevelHUD; }
    }

    public CM_PauseMenu PauseMenu
    {
        get { return m_rGamePauseGUI; }
    }

    public CM_FeedbackGenerator FeedbackGenerator
    {
        get { return m_rFeedbackGenerator; }
    }

    public CM_BaseLevelTutorial TutorialDirector
    {
        get { return m_rLevelTutorial; }
    }

    public bool Pause
    {
        // The pause menu component being enabled is what counts as paused here; Update and
        // DigestMessagesFromHUD enable it.
        get { return m_rGamePauseGUI.enabled; }
    }

    public float PlayTime
    {
        // Both timestamps are Time.fixedTime values; the start is set once in InitializePlayState
        // and the current one each fixed step of UpdatePlayState, so the value holds still outside
        // the play state.
        get { return m_fCurrentPlayTimestamp - m_fStartPlayTimestamp; }
    }

    public EndType EndReason
    {
        get { return m_eEndType; }
    }

    public bool CanTrace
    {
        get
        {
            bool bTraceEnabled = false;
            // Without a scene manager node tracing is always allowed, regardless of the tutorial.
            GameObject rSceneManagerNode = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SCENEMANAGER]);
            // Since && binds tighter than ||, this reads: no scene manager, or (tutorial allows
            // tracing and the level is past the trace tutorial). With the trace tutorial at world
            // 0 index 2, world 0 levels 2 and up qualify (level > 1), as do all later worlds; if
            // no trace tutorial was found the index stays -1 and every world 0 level passes (level
            // > -2).
            if (rSceneManagerNode == null
                || m_rLevelTutorial.CanTrace
                && (CM_AppDataManager.Instance().CurrentWorld > 0
                    || (CM_AppDataManager.Instance().CurrentWorld == 0 && CM_AppDataManager.Instance().CurrentLevel > m_iTraceLevelTutorial - 1)))
            {
                bTraceEnabled = true;
            }

            return bTraceEnabled;
        }
    }

    public bool CanUndo
    {
        get { return m_rLevelTutorial.CanUndo; }
    }

    public bool CanDraw
    {
        // Drawing is blocked while the main camera is handling a gesture, even when the tutorial
        // allows it.
        get { return m_rLevelTutorial.CanDraw && !CameraManager.MainCameraHandler.GestureIsActive; }
    }

    public bool CanDoGestures
    {
        get 
        {
            bool bCanDoGestures = false;
            // Only touch platforms can use gestures, and only when the path manager also allows
            // them.
            if (CM_Utils.m_ePlatformFamily == CM_Utils.PlatformFamily.FAMILY_TOUCH && PathManager.CanDoGestures)
            {
                bCanDoGestures = true;
            }
            return bCanDoGestures; 
        }
    }

    /// <summary>
    /// Pairs a label key with the scene node found for it; the nodes are resolved by name in Start
    /// and toggled together by SetActiveToWorld.
    /// </summary>
    private class BaseNodeInfo
    {
        public CM_Utils.StringLabel m_eNodeId;
        public GameObject m_rNode;

        public BaseNodeInfo(CM_Utils.StringLabel eNodeId, GameObject rNode)
        {
			m_eNodeId = eNodeId;
			m_rNode = rNode;
        }
    }

    /// <summary>
    /// Every node starts as null and stays null if GameObject.Find fails in Start; SetActiveToWorld
    /// skips those entries.
    /// </summary>
    private BaseNodeInfo[] m_vNodesToShutdown = new BaseNodeInfo[]
    {
        new BaseNodeInfo(CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_AI_NODE, null),
        new BaseNodeInfo(CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_CAMERA_NODE, null),
        new BaseNodeInfo(CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_NODE, null),
        new BaseNodeInfo(CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_COSMETICS_NODE, null),
        new BaseNodeInfo(CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_LABYRINTH_NODE, null),
        new BaseNodeInfo(CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_OBJECTS, null),
        new BaseNodeInfo(CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_LIGHTS, null),
        new BaseNodeInfo(CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_CUSTOM_LIGHTS, null),
        new BaseNodeInfo(CM_Utils.StringLabel.LABEL_OBJECT_FEEDBACK_CONTAINER, null),
        new BaseNodeInfo(CM_Utils.StringLabel.LABEL_OBJECT_SMELLPARTICLES_NODE, null)
    };

    /// <summary>
    /// OnGUI resets the speed to 1 and raises it to the fast value (4x) while fast forward is held,
    /// then copies it into Time.timeScale.
    /// </summary>
    private float m_fCurrentGameSpeed = 1.0f;
    private float m_fFastGameSpeed = 4.0f;

    /// <summary>
    /// Durations in real seconds for the two end-of-run special events; they are measured with
    /// realtimeSinceStartup, so the time-lapse's reduced time scale does not stretch them.
    /// </summary>
    private readonly float m_fSpecialEventSimple = 1.5f;
    private readonly float m_fSpecialEventTimeLapse = 0.5f;

    /// <summary>
    /// Appended to the scene's lightmaps in Awake, after any lightmaps already present.
    /// </summary>
    private static readonly CM_Utils.TextureId[] m_svFinalCutLightmaps = { CM_Utils.TextureId.TEXTUREID_LIGHTMAPS_MOUSELOSE,
                                                      CM_Utils.TextureId.TEXTUREID_LIGHTMAPS_MOUSEWIN,
                                                      CM_Utils.TextureId.TEXTUREID_LIGHTMAPS_RATWIN };

    /// <summary>
    /// Applied as the volume each time the start jingle, edit music or run music begins playing.
    /// </summary>
    public float m_MusicVolume = 0.01f;
    public float m_SoundFXVolume = 1.0f;

    public Color m_DayAmbientColor;
    public Color m_NightAmbientColor;
    public Color m_ColdHotAmbientColor;
    public Color m_HotColdAmbientColor;
    public Color m_MazeAmbientColor;

    public GameObject m_EndLevelScenarioPrefab;

    /// <summary>
    /// Registry of every level object, this level included; SaveAllCurrentStates and the filter
    /// methods walk it in registration order.
    /// </summary>
    private ArrayList m_vLevelObjects;

    private CM_PathManager m_rPathManager;
    private CM_PathPainter m_rPathPainter;
    private CM_FeedbackGenerator m_rFeedbackGenerator;
    private CM_PauseMenu m_rGamePauseGUI;
    private CM_WorldDescriptor m_rWorldDescriptor;
    private CM_CameraManager m_rCameraManager;

    private CM_LevelHUD m_rLevelHUD;

    private bool m_bSpecialEventRunning;
    private CM_SceneManager m_rSceneManager;

    private EndType m_eEndType = EndType.END_NONE;

    private float m_fCurrentPlayTimestamp;
    private float m_fStartPlayTimestamp;

    /// <summary>
    /// Objects with PROP_RODENT_TARGET, captured once in Start; objects registered later are not in
    /// it, and FixedUpdate casts each entry to CM_Rodent.
    /// </summary>
    private ArrayList m_vRatsList;

    private AudioSource m_rMusicEdit;
    private AudioSource m_rMusicRun;
    private AudioSource m_rMusicStart;
    private AudioSource m_rFastForwardLoop;

    /// <summary>
    /// Frame countdown for the screenshot sequence; -1 means no sequence is running, and Update
    /// stops decrementing once it reaches -1.
    /// </summary>
    private int m_iFramesToWaitScreenshots = -1;
    /// <summary>
    /// Index in world 0 of the first level with the trace tutorial, or -1 when none exists;
    /// CanTrace compares the current level against it.
    /// </summary>
    private int m_iTraceLevelTutorial = -1;

    private CM_BaseLevelTutorial m_rLevelTutorial;

    /// <summary>
    /// Must run before any other object registers, since it creates m_vLevelObjects and registers
    /// this level as its first entry.
    /// </summary>
    public override void Awake()
    {
        m_eObjectType = CM_LevelObject.Type.TYPE_LEVEL_MANAGER;

        CM_Utils.InitializeScreenStuff();
        CM_AppDataManager.Instance().SetCurrentLevelPlayed();

        if (CM_Utils.m_ePlatformFamily == CM_Utils.PlatformFamily.FAMILY_TOUCH)
        {
            // Load the spen overlay
            CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HUD_RGB_SPEN);
            CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HUD_RGBA_SPEN);
        }

        CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HUD_RGBA);
        CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_UI_1);
        CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HQ_RGB);
        CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HQ_RGBA);

        m_vLevelObjects = new ArrayList();
        // Registering itself means SaveAllCurrentStates also calls this level's SaveCurrentState,
        // where its state transitions are applied.
        RegisterLevelObject(this);
        m_rMessageHandler = new CM_MessageHandler();

        m_rPathManager = this.gameObject.GetComponent<CM_PathManager>();
        m_rPathPainter = this.gameObject.GetComponent<CM_PathPainter>();
        m_rFeedbackGenerator = this.gameObject.GetComponent<CM_FeedbackGenerator>();
        m_rGamePauseGUI = this.gameObject.GetComponent<CM_PauseMenu>();
        m_rWorldDescriptor = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_LABYRINTH_NODE]).GetComponent<CM_WorldDescriptor>();
        m_rCameraManager = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_CAMERA_NODE]).GetComponent<CM_CameraManager>();
        m_rLevelHUD = this.gameObject.GetComponent<CM_LevelHUD>();

        // The jingle and fast-forward loop are picked out of the existing AudioSources by clip
        // name; this scan runs before the music sources are added below, so those are never
        // matched, and any source that matches neither name is ignored.
        AudioSource[] vAudios = GetComponents<AudioSource>();
        for (int i = 0; i < vAudios.Length; ++i)
        {
            if (vAudios[i].clip.name == CM_Utils.m_sdictMusicNames[CM_Utils.MusicId.MUSICID_JINGLE_START])
            {
                m_rMusicStart = vAudios[i];
            }
            else if (vAudios[i].clip.name == CM_Utils.m_sdictSoundNames[CM_Utils.SFXId.SFX_HUD_FASTFORWARD_LOOP])
            {
                m_rFastForwardLoop = vAudios[i];
            }
        }

        // Inizializzazione delle musiche di edit e run
        if (CM_SceneData.m_WorldsData[CM_AppDataManager.Instance().CurrentWorld][CM_AppDataManager.Instance().CurrentLevel].m_LevelType == LevelType.TYPE_MAZE)
        {
            // Maze levels load the maze edit and run tracks into two new AudioSources; other
            // levels load the regular edit and run tracks; OnDestroy unloads both clips.
            m_rMusicEdit = this.gameObject.AddComponent<AudioSource>();
            m_rMusicEdit.clip = (AudioClip)Resources.Load(CM_Utils.m_sdictMusicNames[CM_Utils.MusicId.MUSICID_WORLD0_MAZE_EDIT]);

            m_rMusicRun = this.gameObject.AddComponent<AudioSource>();
            m_rMusicRun.clip = (AudioClip)Resources.Load(CM_Utils.m_sdictMusicNames[CM_Utils.MusicId.MUSICID_WORLD0_MAZE_RUN]);
        }
        else
        {
            m_rMusicEdit = this.gameObject.AddComponent<AudioSource>();
            m_rMusicEdit.clip = (AudioClip)Resources.Load(CM_Utils.m_sdictMusicNames[CM_Utils.MusicId.MUSICID_WORLD0_EDIT]);

            m_rMusicRun = this.gameObject.AddComponent<AudioSource>();
            m_rMusicRun.clip = (AudioClip)Resources.Load(CM_Utils.m_sdictMusicNames[CM_Utils.MusicId.MUSICID_WORLD0_RUN]);
        }

        CM_InputManager.DisableMultiTouch();
        SetLightmaps(m_svFinalCutLightmaps);

        CM_AudioManager.Instance.SoundFXVolume = m_SoundFXVolume;

        // Cerco il livello di tutoiaral della Traccia
        for (int i = 0; i < CM_SceneData.m_WorldsData[0].Length && m_iTraceLevelTutorial < 0; i++)
        {
            if (CM_SceneData.m_WorldsData[0][i].m_eTutorialName == TutorialName.TUTORIAL_TRACE)
            {
                m_iTraceLevelTutorial = i;
            }
        }

        // The tutorial director is built in Start, because GetLevelTutorial depends on
        // m_rSceneManager, which is resolved there.
        m_rLevelTutorial = null;
    }

    public override void Start()
    {
        // Scene nodes are looked up by their label names; any that are not found stay null.
        for (int i = 0; i < m_vNodesToShutdown.Length; i++)
        {
            m_vNodesToShutdown[i].m_rNode = GameObject.Find(CM_Utils.m_sdictLabels[m_vNodesToShutdown[i].m_eNodeId]);
        }

        GameObject rSceneManagerNode = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SCENEMANAGER]);
        if (rSceneManagerNode != null)
        {
            m_rSceneManager = rSceneManagerNode.GetComponent<CM_SceneManager>();
        }
        else if (Debug.isDebugBuild)
        {
            Debug.LogWarning("CM_LevelObject.Start: attenzione CM_SceneManager non trovato!");
        }

        // Needs m_rSceneManager set first: without a scene manager the base tutorial is used.
        m_rLevelTutorial = GetLevelTutorial();

        // Built from the objects registered by this point; the brawl check in FixedUpdate iterates
        // this list.
        m_vRatsList = this.GetLevelObjectsWithProperty(CM_LevelObject.Property.PROP_RODENT_TARGET);

        if (m_rGamePauseGUI != null)
        {
            m_rGamePauseGUI.enabled = false;
        }

        // A restart or a missing scene manager skips the intro and goes straight to the edit
        // (idle) state.
        if (CM_AppDataManager.Instance().RestartLevel != CM_AppDataManager.RestartType.RESTART_NONE || m_rSceneManager == null)
        {
            this.CurrentState = (int)States.STATE_IDLE;
        }
        else
        {
            this.CurrentState = (int)States.STATE_INTRO;
        }

        int iInstanceID;
        iInstanceID = CM_AudioManager.Instance.GetHashCode(); // Fake instruction to avoid warning

        if (m_rSceneManager != null)
        {
            // The ambient color comes from the current level's data; a value that matches none of
            // the branches leaves RenderSettings.ambientLight as it was.
            RuntimeAmbientLights eAmbientLight = CM_SceneData.m_WorldsData[CM_AppDataManager.Instance().CurrentWorld][CM_AppDataManager.Instance().CurrentLevel].m_RuntimeAmbientLight;
            if (eAmbientLight == RuntimeAmbientLights.RUNLIGHTS_DAY)
            {
                RenderSettings.ambientLight = m_DayAmbientColor;
            }
            else if (eAmbientLight == RuntimeAmbientLights.RUNLIGHTS_NIGHT)
            {
                RenderSettings.ambientLight = m_NightAmbientColor;
            }
            else if (eAmbientLight == RuntimeAmbientLights.RUNLIGHTS_COLDHOT)
            {
                RenderSettings.ambientLight = m_ColdHotAmbientColor;
            }
            else if (eAmbientLight == RuntimeAmbientLights.RUNLIGHTS_HOTCOLD)
            {
                RenderSettings.ambientLight = m_HotColdAmbientColor;
            }
            else if (eAmbientLight == RuntimeAmbientLights.RUNLIGHTS_MAZE)
            {
                RenderSettings.ambientLight = m_MazeAmbientColor;
            }
        }
        else
        {
            // Without a scene manager there is no level data to read, so the day color is used.
            RenderSettings.ambientLight = m_DayAmbientColor;
        }
    }

    public override void OnDestroy()
    {
        // Releases the clips loaded with Resources.Load in Awake; the AudioSources themselves
        // belong to the game object.
        Resources.UnloadAsset(m_rMusicEdit.clip);
        Resources.UnloadAsset(m_rMusicRun.clip);
    }

    private void InitializeIntroState()
    {
        // Sent with no specific receiver to announce the intro phase; both gameplay tracks are
        // stopped so only the start jingle plays.
        m_rMessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_GAME_START_INTRO_PHASE, m_rMessageHandler));
        m_rMusicRun.Stop();
        m_rMusicEdit.Stop();

        m_rMusicStart.Play();
        m_rMusicStart.volume = m_MusicVolume;
    }

    private void UpdateIntroState()
    {
        // The intro lasts until a rodent reports MSGID_RODENT_END_INTRO_STATE; the jingle is then
        // stopped and the level moves to idle.
        if (m_rMessageHandler.ReceivedMessageWithID(MessageID.MSGID_RODENT_END_INTRO_STATE) != null)
        {
            this.CurrentState = (int)States.STATE_IDLE;
            m_rMusicStart.Stop();
        }
    }

    private void InitializeIdleState()
    {
        // Announces the edit phase and reinitializes the HUD on every entry to idle, including a
        // stop from the HUD after a run.
        m_rMessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_GAME_START_EDIT_PHASE, m_rMessageHandler));

        m_rLevelHUD.Init();
    }

    /// <summary>
    /// Runs each fixed step in idle, so the run track is stopped here every time idle is entered
    /// from play.
    /// </summary>
    private void UpdateIdleState()
    {
        if (m_rMusicRun != null && m_rMusicRun.isPlaying)
        {
            m_rMusicRun.Stop();
        }

        if (Time.timeScale <= 1.0f)
        {
            // Suono la musica edit solo quando non starto gestendo il fast forward, poiche' entro nello stato Idle quando inizio il fast forward
            if (m_rMusicEdit != null && !m_rMusicEdit.isPlaying)
            {
                m_rMusicEdit.volume = m_MusicVolume;
                m_rMusicEdit.Play();
            }
        }
        else if (m_rMusicEdit != null && m_rMusicEdit.isPlaying)
        {
            // Pausing rather than stopping keeps the edit track's position for when normal speed
            // returns.
            m_rMusicEdit.Pause();
        }
    }

    private void InitializePlayState()
    {
        // Marks the start of the run for PlayTime and for the time saved when the mouse wins.
        m_fStartPlayTimestamp = Time.fixedTime;

        m_rMessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_GAME_START_RUN_PHASE, m_rMessageHandler));
    }

    private void UpdatePlayState()
    {
        // Kept current each fixed step so PlayTime reflects elapsed run time.
        m_fCurrentPlayTimestamp = Time.fixedTime;

        if (m_rMusicEdit != null && m_rMusicEdit.isPlaying)
        {
            m_rMusicEdit.Stop();
        }

        // OnGUI raises the time scale above 1 during fast forward, which pauses the run track here
        // until speed returns to normal.
        if (Time.timeScale <= 1.0f)
        {
            // Suono la musica run solo quando non starto gestendo il fast forward, poiche' entro nello stato Idle quando inizio il fast forward
            if (m_rMusicRun != null && !m_rMusicRun.isPlaying)
            {
                m_rMusicRun.volume = m_MusicVolume;
                m_rMusicRun.Play();
            }
        }
        else if (m_rMusicRun != null && m_rMusicRun.isPlaying)
        {
            m_rMusicRun.Pause();
        }


        ArrayList vMessage = m_rMessageHandler.ReceivedMessagesWithID(MessageID.MSGID_RODENT_FINAL_STATE);

        // Reset every step, so a result only exists in the step where the final-state messages are
        // read.
        m_eEndType = EndType.END_NONE;
        // A rat reaching the cheese sets END_RAT_WON but the scan continues; any mouse message
        // ends the scan whatever its reason. Example: [rat cheese, mouse cat] gives
        // END_MOUSE_VS_CAT, while [mouse cheese, rat cheese] gives END_MOUSE_WON. A mouse message
        // with another reason keeps the earlier value, END_NONE or END_RAT_WON.
        foreach (CM_BaseMessage msg in vMessage)
        {
            bool bEnded = false;
            CM_Rodent rLastRodentTest = ((CM_LevelMessage)msg).m_rLevelObject as CM_Rodent;
            switch (rLastRodentTest.m_eRodentType)
            {
                case CM_Rodent.RodentType.RODTYPE_RAT:
                    if (rLastRodentTest.FinalReason == CM_Rodent.FinalStateReason.REASON_CHEESE)
                    {
                        m_eEndType = EndType.END_RAT_WON;
                    }
                    break;
                case CM_Rodent.RodentType.RODTYPE_MOUSE:
                    if (rLastRodentTest.FinalReason == CM_Rodent.FinalStateReason.REASON_CHEESE)
                    {
                        m_eEndType = EndType.END_MOUSE_WON;
                    }
                    else if (rLastRodentTest.FinalReason == CM_Rodent.FinalStateReason.REASON_CAT)
                    {
                        m_eEndType = EndType.END_MOUSE_VS_CAT;
                    }
                    else if (rLastRodentTest.FinalReason == CM_Rodent.FinalStateReason.REASON_RAT_BRAWL)
                    {
                        m_eEndType = EndType.END_MOUSE_VS_RAT;
                    }
                    bEnded = true;
                    break;
            }
            if (bEnded)
            {
                break;
            }
        }

        if (m_eEndType != EndType.END_NONE)
        {
            if (m_eEndType == EndType.END_MOUSE_WON)
            {
                // The win triggers the short special event, which leaves the time scale unchanged;
                // any other result triggers the slow-motion time-lapse.
                MessageHandler.SendMessage(MessageHandler, new CM_BaseMessage(MessageID.MSGID_SPECIAL_EVENT_SIMPLE, MessageHandler));

                // Smell consumed is the path manager's total minus what remains; it is saved with
                // the run time from m_fStartPlayTimestamp before the save and the leaderboard
                // report.
                float fSmellConsumed = m_rPathManager.TotalSmellAmount - m_rPathManager.ActualSmellAmount;
                CM_AppDataManager.Instance().SetCurrentLevelConsumedSmellAndTime(fSmellConsumed, Time.fixedTime - m_fStartPlayTimestamp);
                CM_AppDataManager.Instance().SaveData();

                CM_SocialDataManager.Instance().ReportLeaderboardScore(CM_AppDataManager.Instance().GetTotalPoints());
            }
            else
            {
                MessageHandler.SendMessage(MessageHandler, new CM_BaseMessage(MessageID.MSGID_SPECIAL_EVENT_TIMELAPSE, MessageHandler));
            }
            // The level waits there until the special event finishes, then moves on to the
            // end-level cut.
            this.CurrentState = (int)States.STATE_WAITTIMELAPSE;
        }
    }

    private void InitializeWaitTimeLapse()
    {
    }

    private void UpdateWaitTimeLapse()
    {
        // m_bSpecialEventRunning is set and cleared by the coroutines started in FixedUpdate;
        // while it is set MSGID_SLOWDOWN is sent every fixed step.
        if (!m_bSpecialEventRunning)
        {
            this.CurrentState = (int)States.STATE_ENDLEVELCUT;
        }
        else
        {
            MessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_SLOWDOWN, MessageHandler));
        }
    }

    private void InitializeEndLevelCutState()
    {
        // The trail is saved by both the path manager and the tutorial before the final-phase
        // message goes out.
        m_rPathManager.SaveTrail();
        m_rLevelTutorial.ForceSaveTrail();
        m_rMessageHandler.SendMessage(null, new CM_BaseMessage(MessageID.MSGID_GAME_FINAL_PHASE, m_rMessageHandler));

        // Spawns the end-level scenario from the prefab and renames it with the final-cut label.
        GameObject newEndLevel = Instantiate(m_EndLevelScenarioPrefab) as GameObject;
        newEndLevel.name = CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FINAL_CUT];
    }

    private void UpdateEndLevelCutState()
    {
    }

    /// <summary>
    /// The else-if chain handles one HUD message per call, in this order: play, stop, menu,
    /// snapshot, camera, fast forward, smell shift. A lower message is skipped in any step where a
    /// higher one was also received.
    /// </summary>
    private void DigestMessagesFromHUD()
    {
        // Save State messages
        if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_HUD_PLAY) != null)
        {
            this.CurrentState = (int)States.STATE_PLAY;
        }
        else if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_HUD_STOP) != null)
        {
            this.CurrentState = (int)States.STATE_IDLE;
        }
        else if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_HUD_INGAMEMENU) != null)
        {
            m_rGamePauseGUI.enabled = true;
        }
        else if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_HUD_SNAPSHOT) != null)
        {
            if (CM_Utils.m_ePlatformFamily == CM_Utils.PlatformFamily.FAMILY_SPEN)
            {
            	// Starts the screenshot countdown that Update decrements each frame; on other
            	// platforms the snapshot message does nothing.
            	m_iFramesToWaitScreenshots = m_iStartFrame;
            	CM_AppDataManager.Instance().ScreeenshotUsed = true;
            }
          
        }
        else if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_HUD_CAMERA) != null)
        {
            // Manda messaggio SwitchCamera
            if (m_rCameraManager != null && this.CurrentState == (int)States.STATE_PLAY)
            {
                MessageHandler.SendMessage(m_rCameraManager.MessageHandler, new CM_BaseMessage(MessageID.MSGID_TO_NEXT_CAMERA, MessageHandler));
            }
        }
        else if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_HUD_FASTFORWARD) != null)
        {
            // Velocizza il tempo di gioco, gestitoda OnGUI
        }
        else if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_HUD_SMELLSHIFT) != null)
        {
        }
    }

    public void SaveAllCurrentStates()
    {
        // Calls SaveCurrentState on every registered object in registration order; this level
        // comes first, so its pending state change is applied before the others are saved.
        foreach (CM_LevelObject rObject in m_vLevelObjects)
        {
            rObject.SaveCurrentState();
        }
    }

    public void RegisterLevelObject(CM_LevelObject rLevelObject)
    {
        m_vLevelObjects.Add(rLevelObject);
    }

    /// <summary>
    /// Returns a new list each call, in registration order, which is empty when nothing matches.
    /// </summary>
    public ArrayList GetLevelObjectsWithType(CM_LevelObject.Type eType)
    {
        ArrayList vFilteredObjects = new ArrayList();
        foreach (CM_LevelObject rObject in m_vLevelObjects)
        {
            if (rObject.ObjectType == eType)
            {
                vFilteredObjects.Add(rObject);
            }
        }

        return vFilteredObjects;
    }

    public ArrayList GetLevelObjectsWithProperty(CM_LevelObject.Property eProperty)
    {
        ArrayList vFilteredObjects = new ArrayList();
        foreach (CM_LevelObject rObject in m_vLevelObjects)
        {
            if (rObject.HasProperty(eProperty))
            {
                vFilteredObjects.Add(rObject);
            }
        }

        return vFilteredObjects;
    }

    public void SetActiveToWorld(bool bActive)
    {
        for (int i = 0; i < m_vNodesToShutdown.Length; i++)
        {
            // Uses Unity's object-to-bool conversion, so nodes not found in Start are skipped.
            if (m_vNodesToShutdown[i].m_rNode)
            {
                m_vNodesToShutdown[i].m_rNode.SetActiveRecursively(bActive);
            }
        }
    }

    private void SetLightmaps(CM_Utils.TextureId[] vLightmapsToAdd)
    {
        // Existing lightmaps keep their indices and the new ones follow: with 2 present and 3
        // added, the array has 5 entries and the new ones sit at 2, 3 and 4.
        LightmapData[] rCurrentLightData = LightmapSettings.lightmaps;
        LightmapData[] rNewData = new LightmapData[rCurrentLightData.Length + vLightmapsToAdd.Length];

        for (int i = 0; i < rCurrentLightData.Length; i++)
        {
            rNewData[i] = rCurrentLightData[i];
        }

        for (int i = 0; i < vLightmapsToAdd.Length; i++)
        {
            LightmapData rNewLightMap = new LightmapData();
            // Only the far lightmap slot is filled for each added texture.
            rNewLightMap.lightmapFar = Resources.Load(CM_Utils.m_sdictTextureNames[vLightmapsToAdd[i]], typeof(Texture2D)) as Texture2D;
            rNewData[rCurrentLightData.Length + i] = rNewLightMap;
        }

        LightmapSettings.lightmaps = rNewData;
    }

    private CM_BaseLevelTutorial GetLevelTutorial()
    {
    	CM_BaseLevelTutorial rBaseTutorial = null;
    	
    	// Without a scene manager both indices are -1, which selects the base tutorial.
    	int iCurrentWorld = null != m_rSceneManager ? CM_AppDataManager.Instance().CurrentWorld : -1;
    	int iCurrentLevel = null != m_rSceneManager ? CM_AppDataManager.Instance().CurrentLevel : -1;
    	
    	if ( iCurrentWorld < 0 || iCurrentLevel < 0 )
        {
        	rBaseTutorial = new CM_BaseLevelTutorial(this);
        }
        else if (CM_SceneData.m_WorldsData[iCurrentWorld][iCurrentLevel].m_eTutorialName == TutorialName.TUTORIAL_DRAW)
        {
            rBaseTutorial = new CM_LevelTutorial_W1L1(this);
        }
        else if (CM_SceneData.m_WorldsData[iCurrentWorld][iCurrentLevel].m_eTutorialName == TutorialName.TUTORIAL_UNDO)
        {
            rBaseTutorial = new CM_LevelTutorial_W1L2(this);
        }
        else if (CM_SceneData.m_WorldsData[iCurrentWorld][iCurrentLevel].m_eTutorialName == TutorialName.TUTORIAL_TRACE)
        {
            rBaseTutorial = new CM_LevelTutorial_W1L3(this);
        }
        else
        {
            rBaseTutorial = new CM_BaseLevelTutorial(this);
        }
        
        return rBaseTutorial;
    }

    public override void Update()
    {
        base.Update();

        // The tutorial director is a plain object, so the level forwards Update and FixedUpdate to
        // it.
        m_rLevelTutorial.Update();

        // Escape opens the pause menu only when it is not already open.
        if (!this.Pause && Input.GetKeyDown(KeyCode.Escape))
        {
            m_rGamePauseGUI.enabled = true;
        }

        if (CM_Utils.m_ePlatformFamily == CM_Utils.PlatformFamily.FAMILY_SPEN)
        {
            // Decremented once per rendered frame, not per fixed step, so the flash, the capture
            // and the canvas call follow the display frame rate. From 10 the counter reaches 3
            // (capture) on the seventh frame and 0 (canvas) on the tenth, then stops at -1.
            if (m_iFramesToWaitScreenshots >= 0)
            {
                --m_iFramesToWaitScreenshots;
            }

            // Screenshot
            if (m_iFramesToWaitScreenshots == m_iScreenshotFrame)
            {
                Application.CaptureScreenshot("screenshot.png");
            }

            // Richiesta salvataggio screenshot
            if (m_iFramesToWaitScreenshots == m_iCanvasFrame)
            {
                CM_AndroidJNIBridge.Instance.goToSCanvas();
            }
        }
    }


    public override void FixedUpdate()
    {
        // A new special event starts only when none is running and fast forward is not held.
        if (!m_bSpecialEventRunning && !m_rLevelHUD.FastForwardPressed)
        {
            if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_SPECIAL_EVENT_SIMPLE) != null)
            {
                StartCoroutine(SpecialEventSimple(m_fSpecialEventSimple));
            }
            else if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_SPECIAL_EVENT_TIMELAPSE) != null)
            {
                StartCoroutine(SpecialEventTimeLapse(m_fSpecialEventTimeLapse));
            }
        }

        // HUD messages are digested and state changes applied in SaveAllCurrentStates before the
        // per-state update below runs.
        DigestMessagesFromHUD();
        SaveAllCurrentStates();

        switch ((States)this.CurrentState)
        {
            case States.STATE_INTRO:
                UpdateIntroState();
                break;
            case States.STATE_IDLE:
                UpdateIdleState();
                break;
            case States.STATE_PLAY:
                UpdatePlayState();
                break;
            case States.STATE_WAITTIMELAPSE:
                UpdateWaitTimeLapse();
                break;
            case States.STATE_ENDLEVELCUT:
                UpdateEndLevelCutState();
                break;
            default:
                break;
        }

        m_rLevelTutorial.FixedUpdate();

        // Each unordered pair is tested once (j starts after i); the earlier rodent in the list
        // gets the master role and the later one the slave role. The messages repeat every fixed
        // step while both stay close and non-terminal, and a rodent can be in several pairs.
        for (int i = 0; i < m_vRatsList.Count; ++i)
        {
            CM_Rodent rFirstRodent = m_vRatsList[i] as CM_Rodent;
            if (!rFirstRodent.InTerminalState)
            {
                for (int j = i + 1; j < m_vRatsList.Count; ++j)
                {
                    CM_Rodent rSecondRodent = m_vRatsList[j] as CM_Rodent;
                    // 1.5 is the distance threshold passed to PointsAreClose.
                    if (!rSecondRodent.InTerminalState && CM_Utils.PointsAreClose(rFirstRodent.transform.position, rSecondRodent.transform.position, 1.5f))
                    {
                        m_rMessageHandler.SendMessage(rFirstRodent.MessageHandler, new CM_LevelMessage(MessageID.MSGID_RODENT_BRAWL_MASTER, m_rMessageHandler, this));
                        m_rMessageHandler.SendMessage(rSecondRodent.MessageHandler, new CM_LevelMessage(MessageID.MSGID_RODENT_BRAWL_SLAVE, m_rMessageHandler, this));
                    }
                }
            }
        }

        base.FixedUpdate();
    }

    private void OnGUI()
    {
        // Runs only on repaint events, so the speed and loop sound are updated once per drawn
        // frame and only in the play state.
        if (Event.current.type == EventType.repaint)
        {
            if (this.CurrentState == (int)States.STATE_PLAY)
            {
                m_fCurrentGameSpeed = 1.0f;

                if (m_rLevelHUD.FastForwardPressed)
                {
                    m_fCurrentGameSpeed = m_fFastGameSpeed;
                }

                // Check Pause
                if (Time.timeScale > 0.0f)
                {
                    Time.timeScale = m_fCurrentGameSpeed;
                }

                // FastFw Sound
                if (m_rLevelHUD.FastForwardPressed)
                {
                    if(m_rFastForwardLoop != null && !m_rFastForwardLoop.isPlaying)
                    {
                        m_rFastForwardLoop.Play();
                    }
                }
                else
                {
                    if(m_rFastForwardLoop != null && m_rFastForwardLoop.isPlaying)
                    {
                        m_rFastForwardLoop.Stop();
                    }
                }
            }
        }
    }

    private IEnumerator SpecialEventSimple(float fTime)
    {
        // Both coroutines stop the fast-forward loop first, since OnGUI no longer manages it once
        // play has ended.
        if (m_rFastForwardLoop)
        {
            m_rFastForwardLoop.Stop();
        }

        m_bSpecialEventRunning = true;
        // Holds m_bSpecialEventRunning for fTime real seconds, checking once per frame, and leaves
        // the time scale unchanged.
        float fPauseEndTime = Time.realtimeSinceStartup + fTime;
        while (Time.realtimeSinceStartup < fPauseEndTime)
        {
            yield return 0;
        }
        m_bSpecialEventRunning = false;
    }

    private IEnumerator SpecialEventTimeLapse(float fTime)
    {
        if (m_rFastForwardLoop)
        {
            m_rFastForwardLoop.Stop();
        }

        m_bSpecialEventRunning = true;

        // Slows the game to 0.05x for fTime real seconds: 0.5 real seconds is about 0.025 seconds
        // of game time. The scale is then reset to 1.0.
        Time.timeScale = 0.05f;
        float fPauseEndTime = Time.realtimeSinceStartup + fTime;
        while (Time.realtimeSinceStartup < fPauseEndTime)
        {
            yield return 0;
        }
        Time.timeScale = 1.0f;

        m_bSpecialEventRunning = false;
    }


    public override void SaveCurrentState()
    {
        // Only the last change requested in a frame takes effect; earlier ones are dropped when
        // the list is cleared, with a warning in debug builds.
        if (m_vChangeStateRequest.Count > 0)
        {
            this.NextState = (int)m_vChangeStateRequest[m_vChangeStateRequest.Count - 1];

            if (Debug.isDebugBuild && m_vChangeStateRequest.Count > 1) // E' accettabile passare da due stati nello stesso frame a cupsidine di una serie di messaggi ravvicinati
            {
                Debug.LogWarning("ATTENZIONE " + gameObject.name + " ha subito piu di un cambio di stato nello stesso frame.");
            }

            m_vChangeStateRequest.Clear();

            // The Initialize* method for the new state runs once here per transition, and the
            // matching Update* runs each fixed step afterward.
            switch ((States)this.NextState)
            {
                case States.STATE_INTRO:
                    InitializeIntroState();
                    break;
                case States.STATE_IDLE:
                    InitializeIdleState();
                    break;
                case States.STATE_PLAY:
                    InitializePlayState();
                    break;
                case States.STATE_WAITTIMELAPSE:
                    InitializeWaitTimeLapse();
                    break;
                case States.STATE_ENDLEVELCUT:
                    InitializeEndLevelCutState();
                    break;
                default:
                    break;
            }
        }
        base.SaveCurrentState();
    }
}
