/*
 * In-game pause overlay built as a MonoBehaviour whose enabled flag acts as the pause switch:
 * enabling it sets Time.timeScale to 0, and disabling it restores 1. OnGUI draws a dimmed
 * fullscreen layer, then either the pause buttons or a help balloon that pages through tutorial
 * images. An active button is first handled locally (audio toggle, skip level, help, or closing
 * the menu), and then its message id is sent. The receiver is the level's message handler, or the
 * scene manager's handler for skip and back-to-menu when that object is found. Escape closes help
 * first and the menu second, one step per key press.
 */
using UnityEngine;
using System.Collections;

public class CM_PauseMenu : MonoBehaviour
{
	public enum NameComponents
	{
		NAME_RESUME = 0,
		NAME_CURRENTLEVELLABEL,
		NAME_MAINMENU,
		NAME_ENABLEAUDIO,
		NAME_DISABLEAUDIO,
		NAME_HELP,
		NAME_SKIPLEVEL,
		NAME_HELP_BACK,
		NAME_HELP_PREV,
		NAME_HELP_NEXT
	};
	
	/// <summary>
	/// Found in Start; its MessageHandler is the default receiver for every message OnGUI sends.
	/// </summary>
	private CM_Level 		m_rGameLevel;
	/// <summary>
	/// Sender for outgoing messages, created in Start and removed from the dispatcher in OnDestroy;
	/// the null check there covers destruction before Start has run.
	/// </summary>
	private CM_MessageHandler m_rMessageHandler;
	
	private CM_GUITexture		m_rDimBackgroundTexture;
	private CM_GUITexture		m_rCatTexture;
	private CM_GUITexture		m_rStripTexture;
	private CM_GUITexture		m_rCircleTexture;
	/// <summary>
	/// True while the help balloon is shown; it switches which textures are drawn and sets every
	/// pause component to STATE_OFF.
	/// </summary>
	private bool				m_bShowHelp;
	private CM_GUITexture		m_rHelpBackgroundTexture;
	/// <summary>
	/// One texture per tutorial page, indexed by m_iCurrentTutorialImage.
	/// </summary>
	private CM_GUITexture[]		m_aHelpImages;
	/// <summary>
	/// Origin at the scaled screen-center layout position, with full screen size; computed in Awake
	/// and used to stretch the dim texture.
	/// </summary>
	private Rect 				m_fullscreenRect = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
	
	private Vector2				m_v2CatPos = Vector2.zero;
	private Vector2				m_v2StripPos = Vector2.zero;
	private Vector2				m_v2CirclePos = Vector2.zero;
	
	/// <summary>
	/// Capacity 7 matches the seven components added in Awake: six buttons and the level label.
	/// </summary>
	private ArrayList			m_vPauseComponents			= new ArrayList(7); 
	/// <summary>
	/// Number of help pages; Awake sizes the image array from it, and the next button is disabled
	/// once the index reaches the last page.
	/// </summary>
	private int					m_iNumberOfTutorialImages	= 5;
	/// <summary>
	/// Awake sets it to 0, and the help buttons move it by one. With five pages, prev is disabled
	/// at 0 and next at 4, so the index stays within 0 to 4. It is not reset when help closes, so
	/// reopening help shows the last page viewed.
	/// </summary>
	private int					m_iCurrentTutorialImage		= -1;
	
	private Vector2				m_v2TutorialBackgroundPos = Vector2.zero;
	private Vector2				m_v2TutorialImagesPos = Vector2.zero;
	/// <summary>
	/// Back, previous and next buttons; they are updated and drawn only while help is shown.
	/// </summary>
	private ArrayList			m_vHelpButtons				= new ArrayList(3);

	public void OnDestroy()
	{
		if (m_rMessageHandler != null)
		{
			m_rMessageHandler.RemoveFromDispatcher();
		}
	}
	
	public void Awake()
	{
		m_rDimBackgroundTexture		= new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_PAUSE_DIMSCREEN]);
		m_rCatTexture				= new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_UI_CAT]);
		m_rStripTexture				= new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_UI_STRIP]);
		m_rCircleTexture			= new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_UI_CIRCLE]);
		m_rHelpBackgroundTexture    = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_PAUSE_HELP_BALLOON_BACKGROUND]);

		// On platforms other than mouse and keyboard, help images load with an extra suffix;
		// mouse-and-keyboard platforms use the base names.
		string touchSuffix = "";
		if (CM_Utils.m_ePlatformFamily != CM_Utils.PlatformFamily.FAMILY_MOUSE_KEYBOARD)
		{
			touchSuffix = CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_SUFFIX_TOUCH];	
		}
		
		m_aHelpImages               = new CM_GUITexture[m_iNumberOfTutorialImages];
		for (int i = 0; i < m_iNumberOfTutorialImages; i++)
		{
			// File names are the base help image name followed by 1 through 5 and then the suffix,
			// so index 0 loads page 1.
			string fileName = CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_PAUSE_HELP_BALLOON_IMAGE] + (i + 1) + touchSuffix;
			m_aHelpImages[i]  		= new CM_GUITexture(fileName);
		}

		
		
		m_v2CatPos					= CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_PAUSE_CAT);
		m_v2StripPos				= CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_PAUSE_STRIP);
		m_v2CirclePos				= CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_PAUSE_CIRCLE);
		
		m_v2TutorialBackgroundPos	= CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_PAUSE_HELP_BALLOON_BACKGROUND);
		m_v2TutorialImagesPos		= CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_PAUSE_HELP_BALLOON_IMAGE);
		
		m_fullscreenRect = new Rect(CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_SCREENCENTER).x, CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_SCREENCENTER).y, CM_Utils.ScreenWidth, CM_Utils.ScreenHeight);
		
		// The resume button reuses the HUD pause button's position and trigger.
		m_vPauseComponents.Add(new CM_GUIButton((int)NameComponents.NAME_RESUME, CM_GUIButton.Type.TYPE_ONRELEASE, (int)MessageID.MSGID_PAUSE_RESUME, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_HUD_PAUSE, CM_GUILayouts.GUITriggerNames.TRIGGER_HUD_INGAMEMENU, CM_Utils.TextureId.TEXTUREID_PAUSE_BUTTON_RESUME));
		m_vPauseComponents.Add(new CM_GUICurrentLevelLabel((int)NameComponents.NAME_CURRENTLEVELLABEL));
		m_vPauseComponents.Add(new CM_GUIButton((int)NameComponents.NAME_MAINMENU, CM_GUIButton.Type.TYPE_ONRELEASE, (int)MessageID.MSGID_SCENE_BACK, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_PAUSE_BUTTON_MAINMENU, CM_GUILayouts.GUITriggerNames.TRIGGER_PAUSE_MAINMENU, CM_Utils.TextureId.TEXTUREID_PAUSE_BUTTON_MAINMENU));
		m_vPauseComponents.Add(new CM_GUIButton((int)NameComponents.NAME_ENABLEAUDIO, CM_GUIButton.Type.TYPE_ONRELEASE, (int)MessageID.MSGID_MAINMENU_AUDIO, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_PAUSE_BUTTON_AUDIO, CM_GUILayouts.GUITriggerNames.TRIGGER_MAINMENU_AUDIO, CM_Utils.TextureId.TEXTUREID_MAIN_ENABLEAUDIO));
		m_vPauseComponents.Add(new CM_GUIButton((int)NameComponents.NAME_DISABLEAUDIO, CM_GUIButton.Type.TYPE_ONRELEASE, (int)MessageID.MSGID_MAINMENU_AUDIO, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_PAUSE_BUTTON_AUDIO, CM_GUILayouts.GUITriggerNames.TRIGGER_MAINMENU_AUDIO, CM_Utils.TextureId.TEXTUREID_MAIN_DISABLEAUDIO));
		m_vPauseComponents.Add(new CM_GUIButton((int)NameComponents.NAME_HELP, CM_GUIButton.Type.TYPE_ONRELEASE, (int)MessageID.MSGID_PAUSE_HELP, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_PAUSE_BUTTON_HELP, CM_GUILayouts.GUITriggerNames.TRIGGER_PAUSE_HELP, CM_Utils.TextureId.TEXTUREID_PAUSE_BUTTON_HELP));
		m_vPauseComponents.Add(new CM_GUIButton((int)NameComponents.NAME_SKIPLEVEL, CM_GUIButton.Type.TYPE_ONRELEASE, (int)MessageID.MSGID_PAUSE_SKIPLEVEL, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_PAUSE_BUTTON_SKIPLEVEL, CM_GUILayouts.GUITriggerNames.TRIGGER_PAUSE_SKIPLEVEL, CM_Utils.TextureId.TEXTUREID_PAUSE_BUTTON_SKIPLEVEL));
		
		// The help back button reuses the resume button's position, trigger and texture, so it
		// occupies the same spot while the pause buttons are off.
		m_vHelpButtons.Add(new CM_GUIButton((int)NameComponents.NAME_HELP_BACK, CM_GUIButton.Type.TYPE_ONRELEASE, (int)MessageID.MSGID_PAUSE_HELP_BACK, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_HUD_PAUSE, CM_GUILayouts.GUITriggerNames.TRIGGER_HUD_INGAMEMENU, CM_Utils.TextureId.TEXTUREID_PAUSE_BUTTON_RESUME));
		m_vHelpButtons.Add(new CM_GUIButton((int)NameComponents.NAME_HELP_PREV, CM_GUIButton.Type.TYPE_ONRELEASE, (int)MessageID.MSGID_PAUSE_HELP_PREV, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_PAUSE_HELP_PREVBUTTON, CM_GUILayouts.GUITriggerNames.TRIGGER_PAUSE_HELP_PREV, CM_Utils.TextureId.TEXTUREID_PAUSE_HELP_PREV));
		m_vHelpButtons.Add(new CM_GUIButton((int)NameComponents.NAME_HELP_NEXT, CM_GUIButton.Type.TYPE_ONRELEASE, (int)MessageID.MSGID_PAUSE_HELP_NEXT, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_PAUSE_HELP_NEXTBUTTON, CM_GUILayouts.GUITriggerNames.TRIGGER_PAUSE_HELP_NEXT, CM_Utils.TextureId.TEXTUREID_PAUSE_HELP_NEXT));

		m_bShowHelp = false;
		m_iCurrentTutorialImage = 0;
		
		// Disabled right after setup, so the menu stays hidden until something sets enabled to
		// true.
		enabled = false;
	}
	
	public void OnEnable()
	{
		// A time scale of 0 stops time-scaled updates. Every path in this class that closes the
		// menu sets enabled to false and so passes through OnDisable, which restores 1.
		Time.timeScale = 0.0f;
		// Each opening starts on the pause buttons, not on help.
		m_bShowHelp = false;
	}
	
	public void OnDisable()
	{
		Time.timeScale = 1.0f;
	}

	public void Start()
	{
		// GameObject.Find returns null when the labelled level object is absent, and then this
		// GetComponent call throws.
		m_rGameLevel  = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_NODE]).GetComponent<CM_Level>();
		m_rMessageHandler = new CM_MessageHandler();
	}
	
	public void Update()
	{
		// Escape first leaves help; only a press made while help is closed disables the menu,
		// which restores time through OnDisable.
		if (m_bShowHelp)
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				m_bShowHelp = false;
			}
		}
		else 
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				enabled = false;
			}		
		}
	}
	
	public void OnGUI()
	{
		// Depth 30 orders this OnGUI against other scripts' OnGUI calls. The dim layer is drawn at
		// 80% opacity, and the color is then reset to white so later draws are opaque.
		GUI.depth = 30;
		GUI.color = new Color(1f,1f,1f,0.8f);
		
		m_rDimBackgroundTexture.UpdateAndDrawWithCustomCoords(m_fullscreenRect, new Rect(0.0f,0.0f,1.0f,1.0f));
		GUI.color = Color.white;
		
		CM_MessageHandler messageHandler;
		GameObject 		  sceneManagerObject;
		
		// The strip, cat and circle are drawn under the buttons only outside help; in help the
		// strip is drawn after the buttons instead, under the balloon.
		if (!m_bShowHelp)
		{
			m_rStripTexture.UpdateAndDrawWithCustomCoords(new Rect(m_v2StripPos.x, m_v2StripPos.y, CM_Utils.ScreenWidth, m_rStripTexture.ScaledTextureSize.y), new Rect(0.0f,0.0f,1.0f,1.0f));
			m_rCatTexture.UpdateAndDraw(m_v2CatPos);
			m_rCircleTexture.UpdateAndDraw(m_v2CirclePos);
		}
		
		// Every pause component is visited on each pass, even in help mode, where each one is set
		// to STATE_OFF rather than skipped.
		foreach (CM_GUIComponent component in m_vPauseComponents)
		{
			switch((NameComponents)component.Name)
			{
			case NameComponents.NAME_RESUME:
			case NameComponents.NAME_CURRENTLEVELLABEL:
			case NameComponents.NAME_MAINMENU:
			case NameComponents.NAME_HELP:
				if (!m_bShowHelp)
				{
					component.CurrentState = CM_GUIComponent.States.STATE_ON;
				}
				else
				{
					component.CurrentState = CM_GUIComponent.States.STATE_OFF;
				}
				break;
			
			case NameComponents.NAME_ENABLEAUDIO:
				if (!m_bShowHelp)
				{
					// Same rules as the main page: with no ringer, enable is off and disable is
					// disabled; otherwise AudioEnabled decides which of the two is on.
					if (CM_AudioManager.Instance.NoRinger)
					{
						component.CurrentState = CM_GUIComponent.States.STATE_OFF;		
					}
					else if (CM_AudioManager.Instance.AudioEnabled)
					{
						component.CurrentState = CM_GUIComponent.States.STATE_ON;		
					}
					else
					{
						component.CurrentState = CM_GUIComponent.States.STATE_OFF;	
					}
				}
				else
				{
					component.CurrentState = CM_GUIComponent.States.STATE_OFF;
				}
				break;
			
			case NameComponents.NAME_DISABLEAUDIO:
				if (!m_bShowHelp)
				{
					if (CM_AudioManager.Instance.NoRinger)
					{
						component.CurrentState = CM_GUIComponent.States.STATE_DISABLED;
					}
					else if (!CM_AudioManager.Instance.AudioEnabled)
					{
						component.CurrentState = CM_GUIComponent.States.STATE_ON;		
					}
					else
					{
						component.CurrentState = CM_GUIComponent.States.STATE_OFF;	
					}
				}
				else
				{
					component.CurrentState = CM_GUIComponent.States.STATE_OFF;
				}
				break;
			
			case NameComponents.NAME_SKIPLEVEL:
				if (!m_bShowHelp)
				{
					// Skip level is on only when the app data reports the next level unlocked, and
					// disabled otherwise.
					if (CM_AppDataManager.Instance().IsNextLevelUnlocked())
					{
						component.CurrentState = CM_GUIComponent.States.STATE_ON;
					}
					else
					{
						component.CurrentState = CM_GUIComponent.States.STATE_DISABLED;	
					}
				}
				else
				{
					component.CurrentState = CM_GUIComponent.States.STATE_OFF;
				}
				break;
			}
			
			component.UpdateValue();
			
			if (component.CurrentValue == CM_GUIComponent.Values.VALUE_ACTIVE)
			{
				// Both lookups run only for an active component. The level handler is the default
				// receiver, and it is replaced by the scene manager's handler for skip and back
				// when that object exists.
				messageHandler = m_rGameLevel.MessageHandler;
				sceneManagerObject = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SCENEMANAGER]);
				
				switch((MessageID)component.MessageId)
				{
				
				case	MessageID.MSGID_MAINMENU_AUDIO:
					CM_AudioManager.Instance.ToggleAudio();
					break;
					
				case	MessageID.MSGID_PAUSE_SKIPLEVEL:
					// SkipToNextLevel runs before the message is sent, and the menu closes in the
					// same pass.
					CM_AppDataManager.Instance().SkipToNextLevel();
					
					if (sceneManagerObject != null)
					{
						messageHandler = sceneManagerObject.GetComponent<CM_SceneManager>().MessageHandler;
					}
					
					enabled = false;
					break;
					
				case	MessageID.MSGID_SCENE_BACK:
					if (sceneManagerObject != null)
					{
						messageHandler = sceneManagerObject.GetComponent<CM_SceneManager>().MessageHandler;
					}
					
					enabled = false;
					break;
					
				case	MessageID.MSGID_PAUSE_HELP:
					m_bShowHelp = true;
					break;
					
				case	MessageID.MSGID_PAUSE_RESUME:
					enabled = false;
					break;
				}
				
				// The message is sent after the switch for every active component, including audio
				// and help, using the component's own message id.
				m_rMessageHandler.SendMessage(messageHandler, new CM_BaseMessage((MessageID)component.MessageId, m_rMessageHandler));
			}	
		}
		
		// Help is drawn after the pause buttons, so a press on Help shows the balloon in the same
		// pass.
		if (m_bShowHelp)
		{
			m_rStripTexture.UpdateAndDrawWithCustomCoords(new Rect(m_v2StripPos.x, m_v2StripPos.y, CM_Utils.ScreenWidth, m_rStripTexture.ScaledTextureSize.y), new Rect(0.0f,0.0f,1.0f,1.0f));
			m_rHelpBackgroundTexture.UpdateAndDraw(m_v2TutorialBackgroundPos);
			// Indexing relies on m_iCurrentTutorialImage staying within 0 to 4, which the prev and
			// next states below keep.
			m_aHelpImages[m_iCurrentTutorialImage].UpdateAndDraw(m_v2TutorialImagesPos);
			
			foreach (CM_GUIComponent component in m_vHelpButtons)
			{
				// Prev is disabled on the first page and next on the last page; back is always on.
				switch((NameComponents)component.Name)
				{
				case NameComponents.NAME_HELP_PREV:
					if (m_iCurrentTutorialImage == 0)
					{
						component.CurrentState = CM_GUIComponent.States.STATE_DISABLED;
					}
					else
					{
						component.CurrentState = CM_GUIComponent.States.STATE_ON;	
					}
					break;
				
				case NameComponents.NAME_HELP_NEXT:
					if ((m_iCurrentTutorialImage + 1)== m_iNumberOfTutorialImages)
					{
						component.CurrentState = CM_GUIComponent.States.STATE_DISABLED;
					}
					else
					{
						component.CurrentState = CM_GUIComponent.States.STATE_ON;	
					}
					break;
				
				case NameComponents.NAME_HELP_BACK:
					component.CurrentState = CM_GUIComponent.States.STATE_ON;
					break;
				}
				
				component.UpdateValue();
				
				if (component.CurrentValue == CM_GUIComponent.Values.VALUE_ACTIVE)
				{
					// Help button presses only change local state; unlike the pause buttons, they
					// send no message.
					switch((MessageID)component.MessageId)
					{
					case	MessageID.MSGID_PAUSE_HELP_BACK:
						m_bShowHelp = false;
						break;
						
					case	MessageID.MSGID_PAUSE_HELP_PREV:
						m_iCurrentTutorialImage--;
						break;
						
					case	MessageID.MSGID_PAUSE_HELP_NEXT:
						m_iCurrentTutorialImage++;
						break;		
					}
				}	
			}
		}	
	}
}
