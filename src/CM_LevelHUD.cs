/*
 * Builds and draws the in-level heads-up display with Unity's immediate-mode GUI: buttons, the
 * smell bar, timer text and background textures, plus a snapshot button, banner and flash on the
 * S-Pen platform family. Awake finds the level node, loads fonts and layout positions and creates
 * the components, and Init must then run before OnGUI so each component is initialized. On each
 * OnGUI pass, GetComponentState works out every component's state from the level state, the pause
 * flag, the screenshot wait and the tutorial director. Each component then updates its value, and
 * a component that turns active sends its message to the level, and to the tutorial director when
 * it has a handler. Fast-forward and smell-shift presses are cached in fields that the public
 * properties read.
 */
using System;
using System.Collections;
using UnityEngine;
using PlatformFamily = CM_Utils.PlatformFamily;

public class CM_LevelHUD : MonoBehaviour 
{
	/// <summary>
	/// These values are cast to int to name each component, which is how GetComponentState and
	/// OnGUI recognise them; NAME_COUNT only sets the list's starting capacity.
	/// </summary>
	public enum NameComponents {
		NAME_PLAY,
		NAME_STOP,
		NAME_TIMER,
		NAME_CAMERA,
		NAME_FASTFORWARD,
		NAME_INGAMEMENU,
		NAME_SMELLBAR,
		NAME_CURRENTLEVELLABEL,
		NAME_SNAPSHOT,
		NAME_SMELLSHIFT,
		NAME_COUNT
	};
	
	private CM_Level					m_rGameLevel;
	private CM_MessageHandler			m_rMessageHandler;
	
	private string						m_strCurrentTime;
	private string						m_strBestTime;
	// GUIStyle
	private GUIStyle					m_currentTimeFont;
	private GUIStyle					m_currentTimeFontShadow;
	private GUIStyle					m_bestTimeFont;
	// Background textures
	private CM_GUITexture				m_rBottomHUDbackgroundTexture;
	private CM_GUITexture				m_rIdleComponentsbackgroundTexture;
	private CM_GUITexture				m_rOptionsBackgroundTexture;
	private CM_GUITexture				m_rTimerBackgroundTexture;
	// UI components
	private CM_GUIButton				m_pauseButton;
	private CM_GUISmellBar				m_smellBar;
	private CM_GUIButton				m_snapshotButton;	
	// Banners
	private CM_GUITexture				m_rBannerTexture;
	private CM_GUITexture				m_rFlashTexture;
	
	/// <summary>
	/// OnGUI updates and draws these components in the order Awake added them; the pause and
	/// snapshot buttons are kept outside this list and handled on their own.
	/// </summary>
	private ArrayList					m_vHUDComponents;
	
	// Values
	private Vector2						m_vIdleComponentsBackgroundPos	= Vector2.zero;
	private Vector2						m_vTimerBackgroundPos 			= Vector2.zero;
	private Vector2						m_vOptionsPos 					= Vector2.zero;
	
	private Rect						m_timerCurrentTimeRect			= new Rect(0.0f, 0.0f, 0.0f, 0.0f);
	private Rect						m_timerCurrentTimeShadowRect	= new Rect(0.0f, 0.0f, 0.0f, 0.0f);
	private Rect						m_timerBestTimeRect				= new Rect(0.0f, 0.0f, 0.0f, 0.0f);
	
	private bool						m_bFastForwardPressed			= false;
	private bool						m_bSmellShiftPressed			= false;
	
	private Rect						m_bottomHUDBGOutputRect			= new Rect(0.0f, 0.0f, 0.0f, 0.0f);
	
	/// <summary>
	/// The level label stays for this many seconds before it starts to fade, and the fade takes
	/// m_currentLevelFadeOutTime; with a first qualifying frame at Time.time 10, the fade runs from
	/// 13 to 14.
	/// </summary>
	private readonly float				m_currentLevelActiveTime		= 3.0f;
	private readonly float				m_currentLevelFadeOutTime		= 1.0f;
	
	// => Interface
	
	public Vector3 ActualSmellMarkerPosition 
	{
		// These smell-bar properties forward to the bar created in Awake, so they need Awake to
		// have run first.
		get { return m_smellBar.ActualSmellMarkerPosition; }
	}
	
	public Vector3 SelectedSmellMarkerPosition 
	{
		get { return m_smellBar.SelectedSmellMarkerPosition; }
	}
	
	public Vector3 TotalSmellMarkerPosition 
	{
		get { return m_smellBar.TotalSmellMarkerPosition; }
	}
	
	public bool SmellBarIsSliding 
	{
		get { return m_smellBar.IsSliding; }
	}

	/// <summary>
	/// Holds the value from the last OnGUI pass; the press-and-hold button reports active only
	/// while it is held.
	/// </summary>
	public bool FastForwardPressed 
	{
		get { return m_bFastForwardPressed; }
	}

	public bool SmellShiftPressed 
	{
		// On S-Pen the smell-shift component is never created, so this returns false there
		// whatever the field holds.
		get { return (CM_Utils.m_ePlatformFamily != PlatformFamily.FAMILY_SPEN) ? m_bSmellShiftPressed : false; }
	}

	// => MonoBehaviour
	
	public void OnEnable()
	{		
	}
	
	public void OnDestroy()
	{
		// Unregisters the handler that Awake created.
		m_rMessageHandler.RemoveFromDispatcher();
	}
	
	public void Awake()
	{
		// Needs a scene object with the level-node label that carries a CM_Level; otherwise
		// GetComponent is called on a null result and throws.
		m_rGameLevel	= GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_NODE]).GetComponent<CM_Level>();
		
		m_rMessageHandler = new CM_MessageHandler();
		
		m_currentTimeFont 		= CM_FontManager.Instance().GetFont(CM_FontManager.Fonts.FONT_HUD_CURRENTTIME, CM_FontManager.FontColor.FONTCOLOR_WHITE, TextAnchor.MiddleCenter);
		m_currentTimeFontShadow	= CM_FontManager.Instance().GetFont(CM_FontManager.Fonts.FONT_HUD_CURRENTTIME, CM_FontManager.FontColor.FONTCOLOR_DARKBLUE, TextAnchor.MiddleCenter);
		m_bestTimeFont 			= CM_FontManager.Instance().GetFont(CM_FontManager.Fonts.FONT_HUD_BESTTIME, CM_FontManager.FontColor.FONTCOLOR_DARKBLUE, TextAnchor.MiddleCenter);
		
		m_vHUDComponents = new ArrayList((int)NameComponents.NAME_COUNT);
		
		// The pause button is kept out of m_vHUDComponents so OnGUI can update it before the
		// end-level check, which keeps it working during STATE_ENDLEVELCUT.
		m_pauseButton		= new CM_GUIButton(	(int)NameComponents.NAME_INGAMEMENU,	// Enum
												CM_GUIButton.Type.TYPE_ONRELEASE,		// Button type
												(int)MessageID.MSGID_HUD_INGAMEMENU,		// Message ID
												CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,		// SFX ID
												CM_GUILayouts.GUIComponentNames.NAME_HUD_PAUSE,
												CM_GUILayouts.GUITriggerNames.TRIGGER_HUD_INGAMEMENU,
												CM_Utils.TextureId.TEXTUREID_HUD_MENU);				// Triggers
	
		// The snapshot button, banner and flash exist only on S-Pen, and every later use of them
		// sits behind the same platform check.
		if (CM_Utils.m_ePlatformFamily == PlatformFamily.FAMILY_SPEN) {
			m_snapshotButton = new CM_GUIButton(	(int)NameComponents.NAME_SNAPSHOT,	// Enum
													CM_GUIButton.Type.TYPE_ONRELEASE,	// Button type
													(int)MessageID.MSGID_HUD_SNAPSHOT,	// Message ID
													CM_Utils.SFXId.SFX_HUD_SCREENSHOT,		// SFX ID
													CM_GUILayouts.GUIComponentNames.NAME_HUD_SNAPSHOT,
													CM_GUILayouts.GUITriggerNames.TRIGGER_HUD_INGAMEMENU,
													CM_Utils.TextureId.TEXTUREID_HUD_SNAPSHOT);			// Triggers

			m_rBannerTexture 	= new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HUD_BANNER]);
			m_rFlashTexture 	= new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HUD_FLASH]);
		}

		// Create Text a => From right
		m_vHUDComponents.Add(new CM_GUICurrentLevelLabel((int)NameComponents.NAME_CURRENTLEVELLABEL)); // Current level label	
		
		// Create Background Texture => From bottom
		Vector2 vImagePosition		= CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HUD_BOTTOMAREA);
		// The bottom strip always spans the full screen width; its height scales the reference
		// height by actual over reference screen height, e.g. 100 reference px at a reference
		// height of 800 on a 1600 px screen gives 200.
		m_bottomHUDBGOutputRect		= new Rect(vImagePosition.x, vImagePosition.y, CM_Utils.ScreenWidth, CM_GUILayouts.m_vBottomHUDRefSize.y * CM_Utils.ScreenHeight / CM_GUILayouts.m_vScreenSizeRef.y);
		m_rBottomHUDbackgroundTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HUD_BACKGROUND]);
		
		// Create Idle components background texture => From bottom
		m_rIdleComponentsbackgroundTexture	= new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HUD_IDLECOMPONENTS_BACKGROUND]);
		m_vIdleComponentsBackgroundPos		= CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HUD_IDLECOMPONENTS_BACKGROUND);
		
		// Create Play Button => From bottom
		m_vHUDComponents.Add(new CM_GUIButton(	(int) NameComponents.NAME_PLAY,				// Enum
												CM_GUIButton.Type.TYPE_ONRELEASE,			// Button type
												(int) MessageID.MSGID_HUD_PLAY,				// Message ID 
											  	CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,
												CM_GUILayouts.GUIComponentNames.NAME_HUD_PLAY,
												CM_GUILayouts.GUITriggerNames.TRIGGER_HUD_PLAY,
												CM_Utils.TextureId.TEXTUREID_HUD_PLAY));	// Triggers
		// Create SMELL BAR
		m_smellBar = new CM_GUISmellBar((int) NameComponents.NAME_SMELLBAR, CM_GUILayouts.GUIComponentNames.NAME_HUD_SMELLBAR_BACKGROUND, m_rGameLevel.PathManager);
		// The bar is also kept in a field so the marker and sliding properties can reach it, and
		// it is in the list so it updates with the rest.
		m_vHUDComponents.Add(m_smellBar);
		
		// Create timer components => From bottom
		m_rTimerBackgroundTexture 			= new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HUD_TIMER_BACKGROUND]);
		m_vTimerBackgroundPos				= CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HUD_TIMER_BACKGROUND);
		
		m_timerCurrentTimeRect				= CM_GUILayouts.GetGUILabelRect(CM_GUILayouts.GUILabelNames.LABEL_HUD_TIMER_CURRENTTIME);
		m_timerCurrentTimeShadowRect		= CM_GUILayouts.GetGUILabelRect(CM_GUILayouts.GUILabelNames.LABEL_HUD_TIMER_CURRENTTIME_SHADOW);
		m_timerBestTimeRect					= CM_GUILayouts.GetGUILabelRect(CM_GUILayouts.GUILabelNames.LABEL_HUD_TIMER_BESTTIME);
		
		// => Current time and best time
		m_strCurrentTime					= string.Format("{0:00.00}", m_rGameLevel.PlayTime);
		m_strBestTime						= string.Format("{0:00.00}", CM_AppDataManager.Instance().GetCurrentLevelTimeToBeat());
			
		// Create Stop Button => From bottom
		m_vHUDComponents.Add(new CM_GUIButton(	(int) NameComponents.NAME_STOP,
                                          		CM_GUIButton.Type.TYPE_ONRELEASE,
												(int) MessageID.MSGID_HUD_STOP,
												CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,
												CM_GUILayouts.GUIComponentNames.NAME_HUD_STOP,
												CM_GUILayouts.GUITriggerNames.TRIGGER_HUD_STOP,
												CM_Utils.TextureId.TEXTUREID_HUD_STOP));
	
		// Create Options Buttons => From bottom
		m_vOptionsPos						= CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HUD_OPTIONSBACKGROUND);
		
		m_rOptionsBackgroundTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HUD_OPTIONS_BACKGROUND]);
		
		// Camera rotate
		m_vHUDComponents.Add(new CM_GUIButton(	(int) NameComponents.NAME_CAMERA,
                                          		CM_GUIButton.Type.TYPE_ONRELEASE,
                                             	(int) MessageID.MSGID_HUD_CAMERA,
												CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,
												CM_GUILayouts.GUIComponentNames.NAME_HUD_CAMERA,
												CM_GUILayouts.GUITriggerNames.TRIGGER_HUD_CAMERA,
												CM_Utils.TextureId.TEXTUREID_HUD_CAMERA));
		
		// Press-and-hold with no sound makes this button active for as long as it is held, and
		// OnGUI copies that into m_bFastForwardPressed each pass.
		m_vHUDComponents.Add(new CM_GUIButton( (int) NameComponents.NAME_FASTFORWARD, CM_GUIButton.Type.TYPE_ONPRESSANDHOLD,
											 (int)MessageID.MSGID_HUD_FASTFORWARD, CM_Utils.SFXId.SFX_NONE, CM_GUILayouts.GUIComponentNames.NAME_HUD_FASTFORWARD,
											 CM_GUILayouts.GUITriggerNames.TRIGGER_HUD_FASTFORWARD, CM_Utils.TextureId.TEXTUREID_HUD_FASTFORWARD));
		
		if (CM_Utils.m_ePlatformFamily != PlatformFamily.FAMILY_SPEN) {
			m_vHUDComponents.Add(new CM_GUISmellShift((int)NameComponents.NAME_SMELLSHIFT,
			                                          (int)MessageID.MSGID_HUD_SMELLSHIFT,
			                                          CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,
			                                          m_rGameLevel.PathManager));
		}
	}	
	
	/// <summary>
	/// Call after Awake and before OnGUI; it initializes the pause button and every listed
	/// component, but not the S-Pen snapshot button.
	/// </summary>
	public void Init()
	{
		m_pauseButton.Init();

		foreach(CM_GUIComponent _rComponent in m_vHUDComponents) 
		{
			_rComponent.Init();
		}
	}
	
	public void OnGUI()
	{	
		GUI.depth = 40; // Always below other components
		
		// This is handled before the level-state check, so the pause button still updates and
		// sends its message during the end-level cut.
		CM_GUIComponent.States state = GetComponentState(NameComponents.NAME_INGAMEMENU);
		m_pauseButton.CurrentState		= state;
		
		m_pauseButton.UpdateValue();

		if (m_pauseButton.CurrentValue == CM_GUIComponent.Values.VALUE_ACTIVE) 
		{
			// Unlike listed components, this message goes only to the level and isn't gated on
			// Pause here; GetComponentState already turns the button off while paused.
			m_rMessageHandler.SendMessage(m_rGameLevel.MessageHandler, new CM_BaseMessage( (MessageID) m_pauseButton.MessageId, m_rMessageHandler));
		}

		// Only available in the S-Pen version
		if (CM_Utils.m_ePlatformFamily == PlatformFamily.FAMILY_SPEN) {
			m_snapshotButton.CurrentState	= GetComponentState(NameComponents.NAME_SNAPSHOT);
			m_snapshotButton.UpdateValue();
			
			if (m_snapshotButton.CurrentValue == CM_GUIComponent.Values.VALUE_ACTIVE) 
			{
				m_rMessageHandler.SendMessage(m_rGameLevel.MessageHandler, new CM_BaseMessage( (MessageID) m_snapshotButton.MessageId, m_rMessageHandler));
			}
		}
		
		// During the end-level cut nothing from the list is drawn or updated, so the fast-forward
		// and smell-shift flags keep whatever they held on the last pass.
		if (m_rGameLevel.CurrentState != (int)CM_Level.States.STATE_ENDLEVELCUT) 
		{
			// Bottom HUD background
			m_rBottomHUDbackgroundTexture.UpdateAndDrawWithCustomCoords(m_bottomHUDBGOutputRect, new Rect(0.0f, 0.0f, 1.0f, 1.0f), false, true);
			
			if (m_rGameLevel.CurrentState == (int)CM_Level.States.STATE_IDLE) 
			{
				m_rIdleComponentsbackgroundTexture.UpdateAndDraw(m_vIdleComponentsBackgroundPos, false, true);
			}
			
			if (m_rGameLevel.CurrentState == (int)CM_Level.States.STATE_PLAY ||
				m_rGameLevel.CurrentState == (int)CM_Level.States.STATE_WAITTIMELAPSE) { // Right corner components 
				
				m_rTimerBackgroundTexture.UpdateAndDraw(m_vTimerBackgroundPos, false, false);
				
				// Times up to 99.99 are formatted, e.g. 12.34; beyond that the dashed string is
				// shown instead.
				m_strCurrentTime = (m_rGameLevel.PlayTime <= 99.99f) ? string.Format("{0:00.00}", m_rGameLevel.PlayTime) : "- - . - -";
			
				// => Time text
				// Shadow
				GUI.Label(m_timerCurrentTimeShadowRect, m_strCurrentTime, m_currentTimeFontShadow);
				// Current Time
				GUI.Label(m_timerCurrentTimeRect, m_strCurrentTime, m_currentTimeFont);
				// Best time			
				GUI.Label(m_timerBestTimeRect, m_strBestTime, m_bestTimeFont);
				
				m_rOptionsBackgroundTexture.UpdateAndDraw(m_vOptionsPos, false, true);
			}			
			
			foreach(CM_GUIComponent _rComponent in m_vHUDComponents) 
			{				
				state	= GetComponentState((NameComponents) _rComponent.Name);
				
				_rComponent.CurrentState = state;
				
				// The label's fade is set only once: on the first pass with a level state other
				// than NONE, not paused and no interpolator set yet, it goes from 0.8 to 0 between
				// 3 and 4 seconds later.
				if (_rComponent.Name == (int) NameComponents.NAME_CURRENTLEVELLABEL && m_rGameLevel.CurrentState != (int)CM_Level.States.STATE_NONE && !m_rGameLevel.Pause && !((CM_GUICurrentLevelLabel) _rComponent).IsInterpolatorAlreadySet) 
				{
					((CM_GUICurrentLevelLabel) _rComponent).SetInterpolatorValues(0.8f, 0.0f, Time.time + m_currentLevelActiveTime, Time.time + m_currentLevelActiveTime + m_currentLevelFadeOutTime);
				}
				
				// The value is updated after the state is assigned, so it reflects this pass's
				// state.
				_rComponent.UpdateValue();
				
				// Check fast forward
				if (_rComponent.Name == (int)NameComponents.NAME_FASTFORWARD) {
					m_bFastForwardPressed = (_rComponent.CurrentValue == CM_GUIComponent.Values.VALUE_ACTIVE);
				}

				// Ditto about the smell shift
				if (_rComponent.Name == (int)NameComponents.NAME_SMELLSHIFT) {
					m_bSmellShiftPressed = (_rComponent.CurrentValue == CM_GUIComponent.Values.VALUE_ACTIVE);
				}
				
				// Messages go out only while the level is unpaused, and only from components that
				// have a message id.
				if (!m_rGameLevel.Pause && _rComponent.CurrentValue == CM_GUIComponent.Values.VALUE_ACTIVE && _rComponent.MessageId != (int)MessageID.MSGID_NONE) 
				{
					m_rMessageHandler.SendMessage(m_rGameLevel.MessageHandler, new CM_BaseMessage( (MessageID) _rComponent.MessageId, m_rMessageHandler));

					// The tutorial director gets its own copy of the message, but only when it has
					// a handler.
					if (m_rGameLevel.TutorialDirector.MessageHandler != null) 
					{
						m_rMessageHandler.SendMessage(m_rGameLevel.TutorialDirector.MessageHandler, new CM_BaseMessage( (MessageID) _rComponent.MessageId, m_rMessageHandler));
					}
				}
			}			

			// Banner feedback for the S-Pen version when saving a snapshot
			if (CM_Utils.m_ePlatformFamily == PlatformFamily.FAMILY_SPEN) {
				if (m_rGameLevel.ShouldWaitScreenshot)
				{
					m_rBannerTexture.UpdateAndDrawWithCustomCoords(m_bottomHUDBGOutputRect, new Rect(0.0f, 0.0f, 1.0f, 1.0f), false, true);
				}

				// Draw Flash Feedback
				Rect flashFeedbackOutputRect = new Rect(-0.25f*CM_Utils.ScreenWidth, -0.25f*CM_Utils.ScreenHeight, 1.75f*CM_Utils.ScreenWidth, 1.75f*CM_Utils.ScreenHeight);
				if (m_rGameLevel.ShouldShowFlashFeedback) {
					// The flash is tinted with the level's grey level, and GUI.color is reset to
					// white afterwards so later GUI isn't tinted.
					GUI.color = new Color(m_rGameLevel.FlashFeedbackColor, m_rGameLevel.FlashFeedbackColor, m_rGameLevel.FlashFeedbackColor);
					m_rFlashTexture.UpdateAndDrawWithCustomCoords(flashFeedbackOutputRect, new Rect(0.0f, 0.0f, 1.0f, 1.0f), false, true);
					GUI.color = Color.white;
				}
			}
		}
		
		// The tutorial director draws on every pass, including during the end-level cut.
		m_rGameLevel.TutorialDirector.OnGUI();
	}
	
	// => Private methods
	private CM_GUIComponent.States GetComponentState(NameComponents eComponentName)
	{
		// The order of priority is: a screenshot wait forces OFF, then any tutorial state other
		// than NONE wins, then the switch decides from the level state; names with no case, such
		// as NAME_TIMER, stay STATE_NONE.
		CM_GUIComponent.States eState			= CM_GUIComponent.States.STATE_NONE;
		CM_GUIComponent.States tutorialState	= m_rGameLevel.TutorialDirector.GetGUIComponentState(eComponentName);

		if (m_rGameLevel.ShouldWaitScreenshot) {
			eState = CM_GUIComponent.States.STATE_OFF;
		}
		else if (tutorialState != CM_GUIComponent.States.STATE_NONE) { // Tutorial has priority
			eState = tutorialState;
		}
		else {	
			switch(eComponentName)
			{				
			case NameComponents.NAME_INGAMEMENU:
			case NameComponents.NAME_SNAPSHOT:
				// Menu and snapshot are ON whenever the level has a state other than NONE and
				// isn't paused.
				if ( m_rGameLevel.CurrentState != (int)CM_Level.States.STATE_NONE && !m_rGameLevel.Pause )
				{
					eState = CM_GUIComponent.States.STATE_ON;
				} 
				else 
				{
					eState = CM_GUIComponent.States.STATE_OFF;
				}
				break;
				
			case NameComponents.NAME_CURRENTLEVELLABEL:
				if ( m_rGameLevel.CurrentState != (int)CM_Level.States.STATE_NONE && !m_rGameLevel.Pause )
				{
					eState = CM_GUIComponent.States.STATE_ON;
				} 
				else 
				{
					eState = CM_GUIComponent.States.STATE_OFF;
				}
				break;
				
			case NameComponents.NAME_PLAY:
				if ( m_rGameLevel.CurrentState == (int)CM_Level.States.STATE_IDLE )
				{
					eState = CM_GUIComponent.States.STATE_ON;
				} 
				else 
				{
					eState = CM_GUIComponent.States.STATE_OFF;
				}
				break;

			case NameComponents.NAME_SMELLSHIFT:
				// In idle, smell shift is ON when the level can trace and DISABLED when it can't,
				// so it shows without accepting input; in any other state it is OFF.
				if (m_rGameLevel.CurrentState == (int)CM_Level.States.STATE_IDLE) {
					if (m_rGameLevel.CanTrace) {
						eState = CM_GUIComponent.States.STATE_ON;
					}
					else {
						eState = CM_GUIComponent.States.STATE_DISABLED;
					}
				}
				else {
					eState = CM_GUIComponent.States.STATE_OFF;
				}
				break;
				
			case NameComponents.NAME_SMELLBAR:
				if ( m_rGameLevel.CurrentState == (int)CM_Level.States.STATE_IDLE )
				{
					eState = CM_GUIComponent.States.STATE_ON;
				} 
				else 
				{
					eState = CM_GUIComponent.States.STATE_OFF;
				}				
				break;

			case NameComponents.NAME_STOP:
				// Stop, camera and fast-forward are available only while the level is playing or
				// waiting on the time lapse.
				if ( m_rGameLevel.CurrentState == (int)CM_Level.States.STATE_PLAY || m_rGameLevel.CurrentState == (int)CM_Level.States.STATE_WAITTIMELAPSE )
				{
					eState = CM_GUIComponent.States.STATE_ON;
				} else {
					eState = CM_GUIComponent.States.STATE_OFF;
				}				
				break;
				
			case NameComponents.NAME_CAMERA:
			case NameComponents.NAME_FASTFORWARD:
				if ( m_rGameLevel.CurrentState == (int)CM_Level.States.STATE_PLAY || m_rGameLevel.CurrentState == (int)CM_Level.States.STATE_WAITTIMELAPSE)
				{
					eState = CM_GUIComponent.States.STATE_ON;
				} else {
					eState = CM_GUIComponent.States.STATE_OFF;
				}				
				break;

			default:
				break;
			}
		}
		
		return eState;
		
	}
}
