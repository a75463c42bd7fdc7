/*
 * Confirmation page for leaving the app. No and Escape send MSGID_MAINMENU_MAIN to the manager
 * handler, and Yes calls Application.Quit; each acts only when the main menu handler is not
 * transitioning.
 */
using UnityEngine;

public class CM_QuitPage : CM_Page
{
	public enum MenuButtonsName
	{
		NAME_NONE = -1,
		NAME_NO,
		NAME_YES
	};
	
	
	CM_GUITexture m_QuitExitTexture;
	
	/// <summary>
	/// Uses depth -1, unlike the main page's 0.
	/// </summary>
	public CM_QuitPage(CM_MessageHandler managerMessageHandler) : base(MenuPages.MENUPAGE_QUIT, -1, managerMessageHandler)
	{
		m_QuitExitTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_QUIT_EXIT]);

		m_vPageButtons.Add(new CM_GUIButton((int)MenuButtonsName.NAME_NO, CM_GUIButton.Type.TYPE_ONRELEASE, (int)MessageID.MSGID_MAINMENU_MAIN, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_QUIT_NO, CM_GUILayouts.GUITriggerNames.TRIGGER_QUIT_YESNO, CM_Utils.TextureId.TEXTUREID_QUIT_NO));
		// The Yes button's message id is NAME_NONE cast to int, which is -1; it is never sent,
		// because the Yes branch quits directly.
		m_vPageButtons.Add(new CM_GUIButton((int)MenuButtonsName.NAME_YES, CM_GUIButton.Type.TYPE_ONRELEASE, (int)MenuButtonsName.NAME_NONE, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_QUIT_YES, CM_GUILayouts.GUITriggerNames.TRIGGER_QUIT_YESNO, CM_Utils.TextureId.TEXTUREID_QUIT_YES));
	}
	
	public override void PageOnGUI (float fActualXPos)
	{
		GUI.BeginGroup (new Rect (fActualXPos, 0f, CM_Utils.ScreenWidth , CM_Utils.ScreenHeight));
		
		m_QuitExitTexture.UpdateAndDraw(CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_QUIT_EXIT));
		
		
		foreach (CM_GUIComponent component in m_vPageButtons)
		{
			// Both buttons are set on every pass, so nothing here hides or disables them.
			component.CurrentState = CM_GUIComponent.States.STATE_ON;
			
			component.UpdateValue();
			
			if (component.CurrentValue == CM_GUIComponent.Values.VALUE_ACTIVE && !m_mainMenuhandler.IsTransitioning)
			{
				
				MenuButtonsName buttonName = (MenuButtonsName)component.Name;
				switch(buttonName)
				{
				case	MenuButtonsName.NAME_NO:
					// Sends the No button's stored message id, which the constructor set to
					// MSGID_MAINMENU_MAIN, the same message as the Escape path below.
					m_myMessageHandler.SendMessage(m_managerMessageHandler, new CM_BaseMessage((MessageID)component.MessageId, m_myMessageHandler));
					break;
					
				case	MenuButtonsName.NAME_YES:
					Application.Quit();
					break;
					
				case	MenuButtonsName.NAME_NONE:
				default:
					break;
				}
			}	
		}
		
		if (Input.GetKeyDown(KeyCode.Escape) && !m_mainMenuhandler.IsTransitioning)
		{
			m_myMessageHandler.SendMessage(m_managerMessageHandler, new CM_BaseMessage(MessageID.MSGID_MAINMENU_MAIN, m_myMessageHandler));
		}
		
		GUI.EndGroup ();
	}
}
