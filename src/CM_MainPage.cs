/*
 * Draws the main menu page inside a horizontally offset GUI group and turns button presses into
 * actions. The constructor builds the buttons and decorative textures and caches their scaled
 * positions once. PageOnGUI runs on every GUI pass: it draws the decorations, sets each button's
 * state from the audio manager, updates the button, and acts on any that report an active value.
 * Play and credits go out as messages to the manager handler passed in at construction, the audio
 * buttons toggle audio directly, and Escape sends the quit request. No press or Escape is acted on
 * while the main menu handler is transitioning.
 */
using UnityEngine;

public class CM_MainPage : CM_Page 
{	
	public enum MenuButtonsName
	{
		NAME_PLAY = 0, 
		NAME_ENABLEAUDIO, 
		NAME_DISABLEAUDIO, 
		NAME_CREDITS,
		NAME_GAMECENTER
	};
	
	
	/// <summary>
	/// Decorative textures drawn behind the buttons; each is loaded from the texture name table in
	/// the constructor.
	/// </summary>
	CM_GUITexture	m_rCatTexture;
	CM_GUITexture	m_rStripTexture;
	CM_GUITexture	m_rCircleTexture;
	CM_GUITexture	m_rCheesyMouseTexture;
	CM_GUITexture	m_rMouseTexture;
	
	/// <summary>
	/// Scaled layout positions looked up once in the constructor, so each draw reuses them instead
	/// of querying the layout table again.
	/// </summary>
	private Vector2	m_vCatPos;
	private Vector2	m_vStripPos;
	private Vector2	m_vCirclePos;
	private Vector2	m_vCheesyMousePos;
	private Vector2	m_vMousePos;
	/// <summary>
	/// Full screen width by the strip texture's scaled height, placed at the strip position; built
	/// once from the screen width at construction.
	/// </summary>
	private Rect	m_stripRect;
	
	//-------Public------//
	public CM_MainPage(CM_MessageHandler managerMessageHandler) : base(MenuPages.MENUPAGE_MAIN, 0, managerMessageHandler)
	{
		
		m_vPageButtons.Add(new CM_GUIButton((int)MenuButtonsName.NAME_PLAY, CM_GUIButton.Type.TYPE_ONRELEASE, (int)MessageID.MSGID_MAINMENU_PLAY, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_MAINMENU_PLAY, CM_GUILayouts.GUITriggerNames.TRIGGER_MAINMENU_PLAY, CM_Utils.TextureId.TEXTUREID_MAIN_PLAY));
		// Enable and disable audio share one component position, trigger and message id; PageOnGUI
		// sets their states so that, when there is a ringer, one is on and the other off.
		m_vPageButtons.Add(new CM_GUIButton((int)MenuButtonsName.NAME_ENABLEAUDIO, CM_GUIButton.Type.TYPE_ONRELEASE, (int)MessageID.MSGID_MAINMENU_AUDIO, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_MAINMENU_AUDIO, CM_GUILayouts.GUITriggerNames.TRIGGER_MAINMENU_AUDIO, CM_Utils.TextureId.TEXTUREID_MAIN_ENABLEAUDIO));
		m_vPageButtons.Add(new CM_GUIButton((int)MenuButtonsName.NAME_DISABLEAUDIO, CM_GUIButton.Type.TYPE_ONRELEASE, (int)MessageID.MSGID_MAINMENU_AUDIO, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_MAINMENU_AUDIO, CM_GUILayouts.GUITriggerNames.TRIGGER_MAINMENU_AUDIO, CM_Utils.TextureId.TEXTUREID_MAIN_DISABLEAUDIO));
		m_vPageButtons.Add(new CM_GUIButton((int)MenuButtonsName.NAME_CREDITS, CM_GUIButton.Type.TYPE_ONRELEASE, (int)MessageID.MSGID_MAINMENU_CREDITS, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_MAINMENU_CREDITS, CM_GUILayouts.GUITriggerNames.TRIGGER_MAINMENU_CREDITS, CM_Utils.TextureId.TEXTUREID_MAIN_CREDITS));
		
		m_rCatTexture		= new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_UI_CAT]);
		m_rStripTexture		= new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_UI_STRIP]);
		m_rCircleTexture	= new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_UI_CIRCLE]);
		m_rCheesyMouseTexture	= new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_MAIN_CHEESY_MOUSE]);
		m_rMouseTexture		= new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_MAIN_MOUSE]);
		
		m_vCatPos        = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_MAINMENU_CAT);	
		m_vStripPos      = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_MAINMENU_STRIP);	
		m_vCirclePos     = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_MAINMENU_CIRCLE);	
		m_vCheesyMousePos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_MAINMENU_FROMCHEESE);	
		m_vMousePos		 = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_MAINMENU_MOUSE);	
		
		m_stripRect		 = new Rect(m_vStripPos.x, m_vStripPos.y, CM_Utils.ScreenWidth, m_rStripTexture.ScaledTextureSize.y);
	}
	
	public override void Init()
	{
		base.Init();
		
		// Each time Init runs on this page, the current world and level in the app data are reset
		// to 0, 0.
		CM_AppDataManager.Instance().SetCurrentWorldAndLevel(0, 0);
	}
	
	public override void PageOnGUI (float fActualXPos)
	{
		GUI.BeginGroup (new Rect (fActualXPos, 0f, CM_Utils.ScreenWidth , CM_Utils.ScreenHeight));
		
		m_rCatTexture.UpdateAndDraw(m_vCatPos);
		// custom rect, 0.0f -> 1.0f on x axis makes texture stretch horizontally depending on device width
		m_rStripTexture.UpdateAndDrawWithCustomCoords(m_stripRect, new Rect(0.0f,0.0f,1.0f,1.0f));
		m_rCircleTexture.UpdateAndDraw(m_vCirclePos);
		
		m_rCheesyMouseTexture.UpdateAndDraw(m_vCheesyMousePos);
		m_rMouseTexture.UpdateAndDraw(m_vMousePos);
		
		// The state is assigned before UpdateValue on every pass, so the update runs with this
		// frame's audio settings.
		foreach (CM_GUIComponent component in m_vPageButtons)
		{
			MenuButtonsName buttonName = (MenuButtonsName)component.Name;
			switch(buttonName)
			{
			case	MenuButtonsName.NAME_PLAY:
			case	MenuButtonsName.NAME_CREDITS:
			case	MenuButtonsName.NAME_GAMECENTER:
				component.CurrentState = CM_GUIComponent.States.STATE_ON;		
				break;
			
			case	MenuButtonsName.NAME_ENABLEAUDIO:
				// With NoRinger set, enable is off and disable is disabled whatever AudioEnabled
				// holds; otherwise AudioEnabled true gives enable on and disable off, and false
				// gives the reverse.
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
				break;
			
			case	MenuButtonsName.NAME_DISABLEAUDIO:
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
				break;
			}
			
			component.UpdateValue();
			
			// An active value that arrives while the main menu handler is transitioning is
			// dropped.
			if (component.CurrentValue == CM_GUIComponent.Values.VALUE_ACTIVE && !m_mainMenuhandler.IsTransitioning)
			{
				switch(buttonName)
				{
				case	MenuButtonsName.NAME_PLAY:
					m_myMessageHandler.SendMessage(m_managerMessageHandler, new CM_BaseMessage(MessageID.MSGID_MAINMENU_PLAY, m_myMessageHandler));
					break;
					
				case	MenuButtonsName.NAME_ENABLEAUDIO:
				case	MenuButtonsName.NAME_DISABLEAUDIO:
					// Both audio buttons toggle the same setting; on the next pass their states
					// swap to match.
					CM_AudioManager.Instance.ToggleAudio();
					break;
					
				case	MenuButtonsName.NAME_CREDITS:
					m_myMessageHandler.SendMessage(m_managerMessageHandler, new CM_BaseMessage(MessageID.MSGID_MAINMENU_CREDITS, m_myMessageHandler));
					break;
					
				case	MenuButtonsName.NAME_GAMECENTER:
					Social.ShowLeaderboardUI();
					break;
				}
			}	
		}
		
		// Escape is checked once per GUI pass, outside the button loop, and sends the quit request
		// to the manager handler.
		if (Input.GetKeyDown(KeyCode.Escape) && !m_mainMenuhandler.IsTransitioning)
		{
			m_myMessageHandler.SendMessage(m_managerMessageHandler, new CM_BaseMessage(MessageID.MSGID_MAINMENU_QUIT, m_myMessageHandler));
		}
		
		// Must pair with the BeginGroup above; every draw between the two calls is relative to the
		// offset group.
		GUI.EndGroup ();
	}
}
