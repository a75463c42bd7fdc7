/*
 * Draws the credits screen as one menu page: a credits texture and a back button, placed from
 * scaled layout positions resolved once in the constructor. PageOnGUI runs on every GUI pass. It
 * draws inside a group shifted by the page's x offset and sends a return-to-main-menu message to
 * the manager's handler when the button fires or Escape is pressed, unless the menu is in a
 * transition.
 */
using UnityEngine;

public class CM_CreditsPage : CM_Page
{
	private Vector2 									m_vCreditsTexturePos;
	private CM_GUITexture								m_textureCredits;
	
	// Nomi che identificano i componenti che non servono solo per selezionare il livello
	public enum MenuButtonsName
	{
		NAME_NONE = -1,
		NAME_MENU = 0,
	}
	
	//
	// ---------------- Metodi pubblici ----------------
	//
	
	public CM_CreditsPage(CM_MessageHandler managerMessageHandler) : base(MenuPages.MENUPAGE_CREDITS, 1, managerMessageHandler)
	{
		// Resolved once at construction; PageOnGUI reuses this position on every pass.
		m_vCreditsTexturePos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_CREDITS_CREDITS);
		
		m_textureCredits = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_CREDITS_NAMELIST]);

		// Bottone Back (solo componente grafico, il trigger è posto più in basso)
		m_vPageButtons.Add(new CM_GUIButton(	  (int)MenuButtonsName.NAME_MENU
												, CM_GUIButton.Type.TYPE_ONRELEASE
												, (int)MessageID.MSGID_MAINMENU_MAIN
						                        , CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED
												, CM_GUILayouts.GUIComponentNames.NAME_MAINMENU_BACK
												, CM_GUILayouts.GUITriggerNames.TRIGGER_CREDITS_BACK
												, CM_Utils.TextureId.TEXTUREID_LEVELS_MENU));
	}
	
	// Funzione OnGUI
	public override void PageOnGUI(float fActualXPos)
	{
		// Shifting the group origin by fActualXPos moves everything drawn inside with the page as
		// it slides. The group must be closed by the EndGroup at the end.
		GUI.BeginGroup(new Rect(fActualXPos, 0.0f, CM_Utils.ScreenWidth, CM_Utils.ScreenHeight));
		
		// Texture informazioni
		m_textureCredits.UpdateAndDraw(m_vCreditsTexturePos, false, false);

		// Update e rendering del menù principale
		foreach(CM_GUIComponent component in m_vPageButtons)
		{
			// The state is reset to on at every pass, before the button's value is read.
			component.CurrentState = CM_GUIComponent.States.STATE_ON;
			component.UpdateValue();
			
			if (component.CurrentValue == CM_GUIComponent.Values.VALUE_ACTIVE) {
				
				// A press during a page transition sends nothing, so one input cannot queue a
				// second page change.
				if ( !m_mainMenuhandler.IsTransitioning ) {
					m_myMessageHandler.SendMessage(m_managerMessageHandler, new CM_BaseMessage((MessageID) component.MessageId, m_myMessageHandler));
				}
				
			}
		}
		
		// Escape sends the same message as the back button, under the same transition guard.
		if ( Input.GetKeyDown(KeyCode.Escape) && !m_mainMenuhandler.IsTransitioning ) {
			m_myMessageHandler.SendMessage(m_managerMessageHandler, new CM_BaseMessage(MessageID.MSGID_MAINMENU_MAIN, m_myMessageHandler));
		}

		GUI.EndGroup();
	}
}
