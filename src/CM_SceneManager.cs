/*
 * Keeps one persistent object that drives scene changes for the whole game: Awake sets up screen,
 * input, shared textures, the dispatcher and saved data, and Start creates the message handler and
 * loads the start scene. Each FixedUpdate shows or hides the loading screen while an asynchronous
 * load runs. It then looks up the current scene and any received message in a transition table and
 * loads the target scene it finds. For the level scene, the name comes from CM_SceneData using the
 * current world and level, and can be a pre-level cut instead. The pause and focus handlers share
 * two flags so that audio is restored exactly once after the app resumes.
 */
using UnityEngine;

public class CM_SceneManager : MonoBehaviour {

    /// <summary>
    /// One row of the transition table: while in CurrentScene, receiving Key loads SceneToGo.
    /// </summary>
    public struct KeyValueDestination
    {
        public MessageID Key;
        public Scenes CurrentScene;
        public Scenes SceneToGo;

        public KeyValueDestination(MessageID i_key, Scenes i_currentscene, Scenes i_scenetogo)
        {
            Key = i_key;
            CurrentScene = i_currentscene;
            SceneToGo = i_scenetogo;
        }
    }

    /// <summary>
    /// Values from SCENE_ZERO upward are used directly as indices into m_aSceneData, so their order
    /// must match that array's rows; SCENE_NULL is -1 and is never used as an index.
    /// </summary>
    public enum Scenes
    {
        SCENE_NULL = -1,
        SCENE_ZERO,
        SCENE_MAINMENU,
        SCENE_SPLASHSCREEN,
        SCENE_LEVEL,
        SCENE_INTRO,
    }

    public enum LoadingType
    {
        LOADTYPE_ASYNC,
        LOADTYPE_SYNC,
    }

    /// <summary>
    /// Links a scene id to the label key of its scene name and to the way it is loaded.
    /// </summary>
    public struct SceneData
    {
        public Scenes m_eSceneId;
        public CM_Utils.StringLabel m_eNameId;
        public LoadingType m_eLoadingType;

        public SceneData(Scenes eSceneId, CM_Utils.StringLabel eNameId, LoadingType eLoadingType)
        {
            m_eSceneId = eSceneId;
            m_eNameId = eNameId;
            m_eLoadingType = eLoadingType;
        }
    }

    ///////////////////////

    CM_SceneManager.SceneData[] m_aSceneData = {
	new CM_SceneManager.SceneData( CM_SceneManager.Scenes.SCENE_ZERO, 			CM_Utils.StringLabel.LABEL_SCENE_ZERO, 			CM_SceneManager.LoadingType.LOADTYPE_SYNC ),
    new CM_SceneManager.SceneData( CM_SceneManager.Scenes.SCENE_MAINMENU, 		CM_Utils.StringLabel.LABEL_SCENE_MAINMENU, 		CM_SceneManager.LoadingType.LOADTYPE_SYNC ),
    new CM_SceneManager.SceneData( CM_SceneManager.Scenes.SCENE_SPLASHSCREEN, 	CM_Utils.StringLabel.LABEL_SCENE_SPLASHSCREEN, 	CM_SceneManager.LoadingType.LOADTYPE_SYNC ),
    new CM_SceneManager.SceneData( CM_SceneManager.Scenes.SCENE_LEVEL, 			CM_Utils.StringLabel.LABEL_SCENE_LEVEL, 		CM_SceneManager.LoadingType.LOADTYPE_ASYNC ),
    new CM_SceneManager.SceneData( CM_SceneManager.Scenes.SCENE_INTRO, 			CM_Utils.StringLabel.LABEL_SCENE_INTRO, 		CM_SceneManager.LoadingType.LOADTYPE_SYNC )
    };

    //////////////////////////

    KeyValueDestination [] m_aKeyValues = { 
    new KeyValueDestination(MessageID.MSGID_NONE,                     CM_SceneManager.Scenes.SCENE_ZERO,            CM_SceneManager.Scenes.SCENE_MAINMENU),

    new KeyValueDestination(MessageID.MSGID_SCENE_LEVEL_SELECTED,     CM_SceneManager.Scenes.SCENE_MAINMENU,        CM_SceneManager.Scenes.SCENE_LEVEL),
    new KeyValueDestination(MessageID.MSGID_SCENE_BACK,               CM_SceneManager.Scenes.SCENE_LEVEL,           CM_SceneManager.Scenes.SCENE_MAINMENU),
    new KeyValueDestination(MessageID.MSGID_SCENE_NEXTLEVEL,          CM_SceneManager.Scenes.SCENE_LEVEL,           CM_SceneManager.Scenes.SCENE_LEVEL),
    new KeyValueDestination(MessageID.MSGID_SCENE_REPEATLEVEL,        CM_SceneManager.Scenes.SCENE_LEVEL,           CM_SceneManager.Scenes.SCENE_LEVEL),
    new KeyValueDestination(MessageID.MSGID_PAUSE_SKIPLEVEL,          CM_SceneManager.Scenes.SCENE_LEVEL,           CM_SceneManager.Scenes.SCENE_LEVEL),
    new KeyValueDestination(MessageID.MSGID_SCENE_BACK,               CM_SceneManager.Scenes.SCENE_LEVEL,           CM_SceneManager.Scenes.SCENE_MAINMENU),

    new KeyValueDestination(MessageID.MSGID_SCENE_COMPLETE,           CM_SceneManager.Scenes.SCENE_SPLASHSCREEN,    CM_SceneManager.Scenes.SCENE_INTRO),
    new KeyValueDestination(MessageID.MSGID_SCENE_COMPLETE,           CM_SceneManager.Scenes.SCENE_INTRO,           CM_SceneManager.Scenes.SCENE_MAINMENU),
    new KeyValueDestination(MessageID.MSGID_SCENE_COMPLETE_PRELEVEL,  CM_SceneManager.Scenes.SCENE_LEVEL,           CM_SceneManager.Scenes.SCENE_LEVEL)
    };
    ////////////////////////////////////////////

    CM_MessageHandler m_rMessageHandler;
    /////////////////////////
    CM_LoadingScreen m_rLoadingScreen;
    /////////////////////////

	Scenes m_eCurrentScene;
    
    /// <summary>
    /// True from OnApplicationPause(true) until OnApplicationPause(false).
    /// </summary>
    bool m_bOnSystemPause;
    /// <summary>
    /// Set when focus is lost while paused. The unpause then skips restoring audio and leaves it to
    /// the next OnApplicationFocus(true).
    /// </summary>
    bool m_b_Received_OnFocus_False_After_OnPause_False;

    /// <summary>
    /// Public so it can be set per scene object; Start loads it first.
    /// </summary>
    public Scenes m_eStartScene = Scenes.SCENE_MAINMENU;

    /// <summary>
    /// Non-null only while an asynchronous load is pending; FixedUpdate polls it.
    /// </summary>
    AsyncOperation m_asyncOperation;

    /// <summary>
    /// Read by GetSceneName to choose between a level's pre-level cut and the level itself.
    /// </summary>
    MessageID m_eLastMessage = MessageID.MSGID_NONE;  // ricorda il messaggio originario della transizione di livello

    ////////////////////////////////////////
    //////////////////////////////

    public CM_MessageHandler MessageHandler
    {
        get { return m_rMessageHandler; }
    }

    public MessageID LastMessage
    {
        get { return m_eLastMessage; }
    }

    ////////////////////////////

    public void Awake()
    {
        CM_Utils.InitializeScreenStuff();

        // Keeps this object across Application.LoadLevel, so the handler, the loading screen and
        // the transition state survive every scene change.
        DontDestroyOnLoad(gameObject);

        CM_InputManager.DisableMultiTouch();

        // The SPEN platform family also loads two extra HUD textures; OnDestroy unloads the same
        // set.
        if (CM_Utils.m_ePlatformFamily == CM_Utils.PlatformFamily.FAMILY_SPEN)
        {
            CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HUD_RGB_SPEN);
            CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HUD_RGBA_SPEN);
        }

        CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HUD_RGBA);
        CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_UI_1);
        CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HQ_RGB);
        CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HQ_RGBA);

        CM_MessageDispatcher.Instance();

        CM_AppDataManager.Instance().LoadData();
		CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_NONE, Vector3.zero);
        // Keeps the screen awake while this object lives; OnDestroy puts back the system setting.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public void OnEnable()
    {
    }

    public void OnApplicationPause(bool bPause)
    {
        if (bPause)
        {
            CM_AudioManager.Instance.DisableAudioStatus();
            m_bOnSystemPause = true;
        }
        else
        {
            // If focus was lost during the pause, OnApplicationFocus(true) will restore audio
            // later, so this call is skipped to avoid restoring it twice.
            if (!m_b_Received_OnFocus_False_After_OnPause_False)
            {
                CM_AudioManager.Instance.RestoreAudioStatus();
            }

            m_b_Received_OnFocus_False_After_OnPause_False = false;
            m_bOnSystemPause = false;
        }
    }

    /// <summary>
    /// Losing focus outside a pause changes nothing; regaining focus always restores audio.
    /// </summary>
    public void OnApplicationFocus(bool bFocus)
    {
        if (!bFocus)
        {
            if (m_bOnSystemPause)
            {
                m_b_Received_OnFocus_False_After_OnPause_False = true;
            }
        }
        else
        {
            CM_AudioManager.Instance.RestoreAudioStatus();
        }
    }

    /// <summary>
    /// Undoes Awake and Start: saves data, detaches the handler from the dispatcher, resets the
    /// sleep timeout and unloads the textures Awake loaded.
    /// </summary>
    public void OnDestroy()
    {
        CM_AppDataManager.Instance().SaveData();

        m_rMessageHandler.RemoveFromDispatcher();
        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        if (CM_Utils.m_ePlatformFamily == CM_Utils.PlatformFamily.FAMILY_SPEN)
        {
            CM_TextureManager.Instance.UnloadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HUD_RGB_SPEN);
            CM_TextureManager.Instance.UnloadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HUD_RGBA_SPEN);
        }

        CM_TextureManager.Instance.UnloadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HUD_RGBA);
        CM_TextureManager.Instance.UnloadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_UI_1);
        CM_TextureManager.Instance.UnloadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HQ_RGB);
        CM_TextureManager.Instance.UnloadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HQ_RGBA);
    }

    public void Start()
	{
        m_eLastMessage = MessageID.MSGID_NONE;

        // Created before LoadScene because FixedUpdate reads this handler on every tick.
        m_rMessageHandler = new CM_MessageHandler();
        // The loading screen must be a component on this same GameObject.
        m_rLoadingScreen = gameObject.GetComponent<CM_LoadingScreen>();
        m_eCurrentScene = Scenes.SCENE_ZERO;

        LoadScene(m_eStartScene);

        CM_SocialDataManager.Instance();
	}

	/// <summary>
	/// Only in debug builds, F12 wipes PlayerPrefs and reloads app data, so the in-memory data
	/// matches the empty store.
	/// </summary>
	public void Update()
	{
		if( Debug.isDebugBuild ) 
		{
            if (Input.GetKeyDown(KeyCode.F12))
			{
                // cancella i playerprefs
                PlayerPrefs.DeleteAll();
                PlayerPrefs.Save();

                CM_AppDataManager.Instance().LoadData();
			}

		}
	}

    public void FixedUpdate()
    {
        // caso in cui stiamo caricando una nuova scena asincrona
        if( m_asyncOperation!=null )
        {
            // se ha finito di caricare la nuova scena disattiva la schermata di loading ed esci dal caricamento
            if( m_asyncOperation.progress >= 1.0f )
            {
                m_rLoadingScreen.enabled = false;
                m_rLoadingScreen.LoadingOperation = m_asyncOperation = null;
            }
            else if( !m_rLoadingScreen.enabled )
            {
                // altrimenti fai partire la schermata di loading
                m_rLoadingScreen.LoadingOperation = m_asyncOperation;
                // The loading screen is switched on only once per load: on the first tick where
                // the load is unfinished and the screen is still off. It gets the operation so it
                // can show its progress.
                m_rLoadingScreen.enabled = true;
            }
        }

        // Rows are checked in table order and the first match wins. For example, in SCENE_LEVEL a
        // received MSGID_SCENE_NEXTLEVEL records that ID and reloads SCENE_LEVEL, which then picks
        // the name for the current world and level.
        if( m_rMessageHandler.HasMessages )
        {
            for( int i=0; i<m_aKeyValues.Length; i++ )
            {
                if( m_aKeyValues[i].CurrentScene == m_eCurrentScene && 
                    m_rMessageHandler.ReceivedMessageWithID( m_aKeyValues[i].Key )!=null )
                {
                    m_eLastMessage = m_aKeyValues[i].Key;
                    LoadScene( m_aKeyValues[i].SceneToGo );
                    break;
                }
            }
        }
    }
    ////////////////////////////////
    private string GetSceneName( Scenes eScene )
    {
        string sSceneName = string.Empty;

        // The id must be valid and must match its own row in m_aSceneData; otherwise the result is
        // an empty string, and debug builds log an error and pause the editor.
        if( eScene != Scenes.SCENE_NULL && m_aSceneData[(int)eScene].m_eSceneId == eScene )
        {
            if( eScene == Scenes.SCENE_LEVEL )
            {
                LevelStaticData currentLevelData = CM_SceneData.m_WorldsData[CM_AppDataManager.Instance().CurrentWorld][CM_AppDataManager.Instance().CurrentLevel];

                // The scene name is the enum member name, so scene files must be named after those
                // members. For example, the level world_0_bottone_porta has scene_featurecut_door
                // as its cut. Selecting it from the menu first loads that cut. When the cut sends
                // MSGID_SCENE_COMPLETE_PRELEVEL, the LEVEL-to-LEVEL row records that message and
                // this branch loads world_0_bottone_porta.
                if (currentLevelData.m_ePreLevelCut!=FeatureCut.FEATURECUT_NONE && m_eLastMessage != MessageID.MSGID_SCENE_COMPLETE_PRELEVEL)
                {
                    sSceneName = currentLevelData.m_ePreLevelCut.ToString();
                }
                else
                {
                    sSceneName = currentLevelData.m_eLevelName.ToString();
                }
            }
            else
            {
                // Scenes other than the level take their name from the label dictionary through
                // m_eNameId.
                sSceneName = CM_Utils.m_sdictLabels[m_aSceneData[(int)eScene].m_eNameId];
            }
        }
        else if( Debug.isDebugBuild )
        {
            Debug.LogError("CM_SceneManager.GetSceneName: attenzione! non riesco a trovare il nome della scena!");
            Debug.Break();
        }

        return sSceneName;
    }

    private void LoadScene( Scenes eNextScene )
    {
        // SCENE_NULL is ignored, so the current scene and time scale stay unchanged.
        if( eNextScene!=Scenes.SCENE_NULL )
        {
            if( m_aSceneData[(int)eNextScene].m_eLoadingType == LoadingType.LOADTYPE_SYNC )
            {
                Application.LoadLevel( GetSceneName( eNextScene ));
                // Clears any earlier operation, so FixedUpdate does not track it.
                m_asyncOperation = null;
            }
            else if( m_aSceneData[(int)eNextScene].m_eLoadingType == LoadingType.LOADTYPE_ASYNC )
            {
                m_asyncOperation = Application.LoadLevelAsync( GetSceneName( eNextScene ) );
            }

            // Resets time to normal speed so that any time scaling from the previous scene does
            // not carry into the next one.
            Time.timeScale = 1.0f;
            // Updated at once, even for an asynchronous load, so from the next tick transitions
            // are matched against the target scene.
            m_eCurrentScene = eNextScene;
        }
    }
}
