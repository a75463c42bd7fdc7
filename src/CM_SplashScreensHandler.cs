using UnityEngine;

/**
 * This class manages the loading of textures that will be 
 * used in the whole game.
 *  */
public class CM_SplashScreensHandler : MonoBehaviour
{
    /** 
     * This method allocates all the game textures into memory. It's the 
     * first method called of the CM_SplashScreenHandler.
     *  */
    public void Awake()
    {
        if (CM_Utils.m_ePlatformFamily == CM_Utils.PlatformFamily.FAMILY_SPEN)
        {
            CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HUD_RGB_SPEN);
        }
        CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HUD_RGBA);
        CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_UI_1);
        CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HQ_RGB);
        CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HQ_RGBA);

        // Field initializers run before Awake, so the splash count and time are already set here.
        // One splash of 2 s ends the scene 2 s after start.
        float start = Time.time;

        // Set up splashes & transition values and init the splash screens
        m_endScene = Time.time + (float)m_numberOfSplash * m_splashTime;
        float splash1_end = start + m_splashTime;

        // The single splash runs from start to start + 2 s with a 1 s fade.
        m_splash1 = new CM_SplashScreen(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_SPLASH_BLACKBACKGROUND], start, splash1_end, m_fadeTime);

        // Instantiate message handler
        m_myMessageHandler = new CM_MessageHandler();
    }

	// Use this for initialization
	public void Start ()
	{
		// The scene manager is found by its exact GameObject name taken from m_sdictLabels.
		GameObject sceneManager = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SCENEMANAGER]);
		if (sceneManager != null)
		{
			m_rSceneManager = sceneManager.GetComponent<CM_SceneManager>();
		}
		else if(Debug.isDebugBuild)
		{
			Debug.LogWarning("CM_SplashScreensHandler.Start: attenzione CM_SceneManager non trovato!");
		}
	}

    /**
     * Called when the gameObject is enabled
     *  */
	public void OnEnable()
	{

	}

    /**
     * Is called when the gameObject is destroyed. Removes the message
     * handler object from the message dispatcher.
     *  */
    public void OnDestroy()
    {
        // Remove message handler from message dispatcher
        m_myMessageHandler.RemoveFromDispatcher();
    }

	// Called every fixed step - notifies the scene manager when the splash screens are over
	public void FixedUpdate()
	{
		if (Time.time >= m_endScene)
		{
			if (m_rSceneManager != null)
			{
                m_myMessageHandler.SendMessage(m_rSceneManager.MessageHandler, new CM_BaseMessage(MessageID.MSGID_SCENE_COMPLETE, m_myMessageHandler));
				// The handler disables itself after sending, so MSGID_SCENE_COMPLETE goes out
				// once; the transition table maps it from SCENE_SPLASHSCREEN to SCENE_INTRO.
				// Without a scene manager nothing is sent and the check repeats every step.
				enabled = false;
			}
		}
	}

    /**
     * Draws the splash screens
     *  */
	public void OnGUI()
	{
        // Set the splash screens depth
        GUI.depth = 10;
		m_splash1.SplashScreenOnGUI();
	}
	
	// Private properties
    CM_SplashScreen m_splash1;
    CM_SplashScreen m_splash2;
	private CM_SceneManager m_rSceneManager;
	private float m_endScene;
	private float m_splashTime = 2.0f;
	private float m_fadeTime = 1.0f;
	private int m_numberOfSplash = 1;

    // Messaging
    protected CM_MessageHandler m_myMessageHandler;
}
