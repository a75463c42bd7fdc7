/*
 * Builds and draws the main-menu page that shows one world at a time, with its selection button,
 * back/previous/next buttons, a strip, and star and cup counters. The constructor creates one
 * CM_WorldButton per world reported by CM_AppDataManager, then caches the textures, scaled
 * positions, label rects and fonts. Init resets m_iWorldToShow to the app data's current world.
 * PageOnGUI is then called on each GUI pass and does the actual work. It draws everything relative
 * to a horizontal offset, moves m_iWorldToShow with previous/next, and sends messages from
 * m_myMessageHandler to m_managerMessageHandler for selection, back and Escape. m_iWorldToShow is
 * the one piece of shared state: it indexes m_vWorldButtons and picks which world's counters are
 * shown.
 */
using UnityEngine;
using System.Collections;

/**
 * This class manages the world selection page inside the main menu of the game.
 *  */
public class CM_WorldSelectionPage : CM_Page
{
    #region Public methods

    /// CM_WorldSelectionPage constructor, it takes in input the main menu message handler
    public CM_WorldSelectionPage(CM_MessageHandler managerMessageHandler) : base(CM_Page.MenuPages.MENUPAGE_WORLDSELECTION, 1, managerMessageHandler)
    {
        // Read once and stored in a readonly field, so the button list and the previous/next
        // bounds stay fixed for the page's lifetime even if the app data's count changes later.
        m_iNumOfWorlds = CM_AppDataManager.Instance().WorldsCount;

        // The loop index is the world number, and the button shows it plus one. For example,
        // WorldsCount 3 gives buttons 0, 1, 2 labelled "1", "2", "3". All buttons share the same
        // scaled position because only the button at m_iWorldToShow is ever drawn.
        for (int k = 0; k < m_iNumOfWorlds; k++)
        {
            m_vWorldButtons.Add(new CM_WorldButton(k, CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_WORLDSELECTION_WORLDBUTTON)));
        }

        // The back button stores MSGID_MAINMENU_MAIN as an int message id, and the NAME_MENU case
        // casts it back to MessageID when sending. The previous and next buttons carry NAME_NONE
        // instead, because they only change m_iWorldToShow locally.
        m_vPageButtons.Add(new CM_GUIButton((int)MenuButtonsName.NAME_MENU, CM_GUIButton.Type.TYPE_ONRELEASE, (int)MessageID.MSGID_MAINMENU_MAIN,
            CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_MAINMENU_BACK, CM_GUILayouts.GUITriggerNames.TRIGGER_LEVELSELECTION_BACK,
            CM_Utils.TextureId.TEXTUREID_LEVELS_MENU));

        m_vPageButtons.Add(new CM_GUIButton((int)MenuButtonsName.NAME_PREVPAGE, CM_GUIButton.Type.TYPE_ONRELEASE, (int)MenuButtonsName.NAME_NONE, 
            CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_WORLDSELECTION_PREVPAGE,
            CM_GUILayouts.GUITriggerNames.TRIGGER_LEVELSELECTION_PREVPAGE,
            CM_Utils.TextureId.TEXTUREID_LEVELS_PREVPAGE));

        m_vPageButtons.Add(new CM_GUIButton((int)MenuButtonsName.NAME_NEXTPAGE, CM_GUIButton.Type.TYPE_ONRELEASE, (int)MenuButtonsName.NAME_NONE, 
            CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, CM_GUILayouts.GUIComponentNames.NAME_WORLDSELECTION_NEXTPAGE,
            CM_GUILayouts.GUITriggerNames.TRIGGER_LEVELSELECTION_NEXTPAGE,
            CM_Utils.TextureId.TEXTUREID_LEVELS_NEXTPAGE));

        m_rStripTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_UI_STRIP]);
        m_rTotalStarCountTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_UI_TOTALSTARCOUNT]);
        m_rCountersBackgroundTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_WORLDS_COUNTERSBACKGROUND]);
        m_rStarIconTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_WORLDS_STARCOUNTERICON]);
        m_rTimeIconTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_WORLDS_TIMECOUNTERICON]);

        m_vStripPos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_WORLDSELECTION_STRIP); 
        m_vTotalStarsPos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_MAINMENU_TOTALSTARCOUNT);
        m_vWorldStarsBackgroundPos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_WORLDSELECTION_WORLDSTARBACKGROUND);
        m_vWorldTimeBackgroundPos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_WORLDSELECTION_WORLDTIMEBACKGROUND);
        m_vWorldStarsIconPos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_WORLDSELECTION_STARICON);
        m_vWorldTimeIconPos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_WORLDSELECTION_TIMEICON);

        // The strip rectangle starts at the strip position, spans the full screen width and takes
        // the texture's scaled height, so the strip stretches horizontally on any resolution.
        m_stripRect = new Rect(m_vStripPos.x, m_vStripPos.y, CM_Utils.ScreenWidth, m_rStripTexture.ScaledTextureSize.y);

        // Each font is fetched twice, white and dark blue; the dark-blue style is drawn first,
        // under the white label, as its shadow.
        m_starCountFont = CM_FontManager.Instance().GetFont(CM_FontManager.Fonts.FONT_MAINMENU_STARCOUNT, CM_FontManager.FontColor.FONTCOLOR_WHITE, TextAnchor.MiddleCenter);
        m_starCountFontShadow = CM_FontManager.Instance().GetFont(CM_FontManager.Fonts.FONT_MAINMENU_STARCOUNT, CM_FontManager.FontColor.FONTCOLOR_DARKBLUE, TextAnchor.MiddleCenter);
        m_worldInfosFont = CM_FontManager.Instance().GetFont(CM_FontManager.Fonts.FONT_WORLDSPAGE_WORLDINFOS, CM_FontManager.FontColor.FONTCOLOR_WHITE, TextAnchor.MiddleCenter);
        m_worldInfosFontShadow = CM_FontManager.Instance().GetFont(CM_FontManager.Fonts.FONT_WORLDSPAGE_WORLDINFOS, CM_FontManager.FontColor.FONTCOLOR_DARKBLUE, TextAnchor.MiddleCenter);

        m_totalStarCountFontRect = CM_GUILayouts.GetGUILabelRect(CM_GUILayouts.GUILabelNames.LABEL_WORLDSPAGE_TOTALSTARCOUNT);
        m_totalStarCountFontShadowRect = CM_GUILayouts.GetGUILabelRect(CM_GUILayouts.GUILabelNames.LABEL_WORLDSPAGE_TOTALSTARCOUNT_SHADOW);

        m_worldStarCountFontRect = CM_GUILayouts.GetGUILabelRect(CM_GUILayouts.GUILabelNames.LABEL_WORLDSPAGE_WORLDSTARCOUNT);
        m_worldStarCountFontShadowRect = CM_GUILayouts.GetGUILabelRect(CM_GUILayouts.GUILabelNames.LABEL_WORLDSPAGE_WORLDSTARCOUNT_SHADOW);

        m_worldTimerCountFontRect = CM_GUILayouts.GetGUILabelRect(CM_GUILayouts.GUILabelNames.LABEL_WORLDSPAGE_WORLDTIMERCOUNT);
        m_worldTimerCountFontShadowRect = CM_GUILayouts.GetGUILabelRect(CM_GUILayouts.GUILabelNames.LABEL_WORLDSPAGE_WORLDTIMERCOUNT_SHADOW);
    }

    public override void Init()
    {
        base.Init();

        // Taking the stored current world means the page opens on the world most recently set in
        // the app data, which selecting a world on this page also updates.
        m_iWorldToShow = CM_AppDataManager.Instance().CurrentWorld;
    }

    #region Public member functions

    /// Method that draws this page in the OnGUI() method
    ///
    /// @param  fActualXPos the actual position which should be
    ///         used during the transition between the pages.
    ///
    public override void PageOnGUI(float fActualXPos)
    {
        // Every draw below is relative to this group, so shifting fActualXPos slides the whole
        // page sideways during page transitions without touching the individual positions.
        GUI.BeginGroup(new Rect(fActualXPos, 0, CM_Utils.ScreenWidth, CM_Utils.ScreenHeight));

        // Draw the world strip
        m_rStripTexture.UpdateAndDrawWithCustomCoords(m_stripRect, new Rect(0.0f, 0.0f, 1.0f, 1.0f), false);
        // The strip is drawn a second time at its own position and size, on top of the stretched
        // copy above.
        m_rStripTexture.UpdateAndDraw(m_vStripPos, false);

        // Update and draw the button of the world to show
        CM_WorldButton currentWorldButton = (CM_WorldButton)m_vWorldButtons[m_iWorldToShow];
        // m_iWorldToShow must lie in 0 to m_iNumOfWorlds - 1, or the ArrayList index throws
        // ArgumentOutOfRangeException; with zero worlds no index is valid.
        currentWorldButton.LevelButtonOnGUI();

        if (currentWorldButton.CurrentValue == CM_GUIComponent.Values.VALUE_ACTIVE)
        {
            // The scene manager lookup only gates the selection: if it exists, the chosen world is
            // stored and the manager is notified, otherwise only a debug-build warning is logged.
            GameObject objSceneManager = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SCENEMANAGER]);
            if (objSceneManager != null)
            {
                // Level 0 selects the first level of the chosen world before the manager is told
                // about the selection.
                CM_AppDataManager.Instance().SetCurrentWorldAndLevel(currentWorldButton.WorldNumber, 0);
                // SendMessage only enqueues through the dispatcher, so the manager receives this
                // on the dispatcher's next FixedUpdate, not during this GUI pass.
                m_myMessageHandler.SendMessage(m_managerMessageHandler, new CM_BaseMessage(
                    MessageID.MSGID_MAINMENU_WORLD_SELECTED, m_myMessageHandler));
            }
            else if(Debug.isDebugBuild)
            {
                Debug.LogWarning("CM_WorldSelectionPage.Start: attenzione CM_SceneManager non trovato!");
            }
        }

        // Update and draw the other buttons
        foreach (CM_GUIComponent button in m_vPageButtons)
        {
            // Disable PREV/NEXT page buttons on the first/last world
            if ((button.Name == (int)MenuButtonsName.NAME_PREVPAGE && m_iWorldToShow == 0) ||
                (button.Name == (int)MenuButtonsName.NAME_NEXTPAGE && m_iWorldToShow == m_iNumOfWorlds - 1))
            {
                // If there is no previous or next world disable the buttons
                button.CurrentState = CM_GUIComponent.States.STATE_DISABLED;
            }
            else
            {
                // Otherwise the buttons must be ON
                button.CurrentState = CM_GUIComponent.States.STATE_ON;
            }

            // At the end update the button
            button.UpdateValue();

            // The state is set before UpdateValue on every pass, so a disabled button takes effect
            // in the same pass. With 3 worlds, previous is disabled at index 0 and next at index
            // 2; with a single world both are disabled.
            if (button.CurrentValue == CM_GUIComponent.Values.VALUE_ACTIVE)
            {
                switch (button.Name)
                {
                    case (int)MenuButtonsName.NAME_MENU:
                        {
                            // While the main menu handler reports a transition, a back press sends
                            // nothing and is simply lost, not delayed.
                            if (!m_mainMenuhandler.IsTransitioning)
                            {
                                m_myMessageHandler.SendMessage(m_managerMessageHandler, new CM_BaseMessage((MessageID)button.MessageId, m_myMessageHandler));
                            }
                            break;
                        }

                    case (int)MenuButtonsName.NAME_PREVPAGE:
                        {
                            // This bound check repeats the disabling rule above and keeps
                            // m_iWorldToShow a valid index even if the button still reports
                            // active.
                            if(m_iWorldToShow > 0)
                            {
                                m_iWorldToShow--;
                            }
                            break;
                        }
                    
                    case (int)MenuButtonsName.NAME_NEXTPAGE:
                        {
                            // Stops at m_iNumOfWorlds - 1, the last index in m_vWorldButtons.
                            if(m_iWorldToShow < m_iNumOfWorlds - 1)
                            {
                                m_iWorldToShow++;
                            }
                            break;
                        }

                    // NAME_NONE and any unknown name do nothing.
                    case (int)MenuButtonsName.NAME_NONE:
                    default:
                        {
                            break;
                        }
                }
            }
        }

        // Escape behaves like the back button, sending MSGID_MAINMENU_MAIN under the same
        // transition check.
        if (Input.GetKeyDown(KeyCode.Escape) && (!m_mainMenuhandler.IsTransitioning))
        {
            m_myMessageHandler.SendMessage(m_managerMessageHandler, new CM_BaseMessage(MessageID.MSGID_MAINMENU_MAIN, m_myMessageHandler));
        }

        m_rTotalStarCountTexture.UpdateAndDraw(m_vTotalStarsPos, false);
        m_rCountersBackgroundTexture.UpdateAndDraw(m_vWorldStarsBackgroundPos, false);
        m_rCountersBackgroundTexture.UpdateAndDraw(m_vWorldTimeBackgroundPos, false);
        m_rStarIconTexture.UpdateAndDraw(m_vWorldStarsIconPos, false);
        m_rTimeIconTexture.UpdateAndDraw(m_vWorldTimeIconPos, false);

        // The totals are read from the app data on every pass, so they reflect progress without
        // any caching here; each shadow label is drawn before its main label.
        int iStarCount = CM_AppDataManager.Instance().GetTotalEarnedStars();
        GUI.Label(m_totalStarCountFontShadowRect, iStarCount.ToString(), m_starCountFontShadow);
        GUI.Label(m_totalStarCountFontRect, iStarCount.ToString(), m_starCountFont);

        int iWorldAvailableStars = CM_AppDataManager.Instance().GetWorldAvailableStars(m_iWorldToShow);
        int iWorldEarnedStars = CM_AppDataManager.Instance().GetEarnedStarsPerWorld(m_iWorldToShow);
        // The text is earned over available, for example 5 earned of 9 available stars gives
        // "5/9".
        GUI.Label(m_worldStarCountFontShadowRect, iWorldEarnedStars.ToString() + "/" + iWorldAvailableStars.ToString(), m_worldInfosFontShadow);
        GUI.Label(m_worldStarCountFontRect, iWorldEarnedStars.ToString() + "/" + iWorldAvailableStars.ToString(), m_worldInfosFont);

        int iWorldAvailableCups = CM_AppDataManager.Instance().GetWorldAvailableCups(m_iWorldToShow);
        // Cups use the same earned/available format in the timer counter slot next to the time
        // icon.
        int iWorldEarnedCups = CM_AppDataManager.Instance().GetEarnedCupsPerWorld(m_iWorldToShow);
        GUI.Label(m_worldTimerCountFontShadowRect, iWorldEarnedCups.ToString() + "/" + iWorldAvailableCups.ToString(), m_worldInfosFontShadow);
        GUI.Label(m_worldTimerCountFontRect, iWorldEarnedCups.ToString() + "/" + iWorldAvailableCups.ToString(), m_worldInfosFont);

        // Closes the group opened at the start of PageOnGUI; every BeginGroup needs this matching
        // call before the method returns.
        GUI.EndGroup();
    }
    #endregion
    #endregion

    #region Private properties

    // Properties
    private int m_iWorldToShow = 0;
    private readonly int m_iNumOfWorlds;
    /// <summary>
    /// The list holds CM_WorldButton objects, and the position of each one is its world number.
    /// </summary>
    private System.Collections.ArrayList m_vWorldButtons = new System.Collections.ArrayList();
    // Textures
    private CM_GUITexture m_rStripTexture;
    private CM_GUITexture m_rTotalStarCountTexture;
    private CM_GUITexture m_rCountersBackgroundTexture;
    private CM_GUITexture m_rStarIconTexture;
    private CM_GUITexture m_rTimeIconTexture;
    // Positions
    private Vector2 m_vStripPos = Vector2.zero;
    private Vector2 m_vTotalStarsPos = Vector2.zero;
    private Vector2 m_vWorldStarsBackgroundPos = Vector2.zero;
    private Vector2 m_vWorldTimeBackgroundPos = Vector2.zero;
    private Vector2 m_vWorldStarsIconPos = Vector2.zero;
    private Vector2 m_vWorldTimeIconPos = Vector2.zero;
    // Rect for framement rendering
    private Rect m_stripRect;
    // Fonts
    private GUIStyle m_starCountFont;
    private GUIStyle m_starCountFontShadow;
    private GUIStyle m_worldInfosFont;
    private GUIStyle m_worldInfosFontShadow;
    // Font rect
    private Rect m_totalStarCountFontRect = new Rect(0, 0, 0, 0);
    private Rect m_totalStarCountFontShadowRect = new Rect(0, 0, 0, 0);
    private Rect m_worldStarCountFontRect = new Rect(0, 0, 0, 0);
    private Rect m_worldStarCountFontShadowRect = new Rect(0, 0, 0, 0);
    private Rect m_worldTimerCountFontRect = new Rect(0, 0, 0, 0);
    private Rect m_worldTimerCountFontShadowRect = new Rect(0, 0, 0, 0);
    
    #endregion

    /// <summary>
    /// These values are used as the page buttons' Name ids and are compared in PageOnGUI. NAME_NONE
    /// (-1) doubles as the message id of the previous and next buttons.
    /// </summary>
    public enum MenuButtonsName
    {
        NAME_NONE = -1,
        NAME_MENU = 0,
        NAME_PREVPAGE = 1,
        NAME_NEXTPAGE = 2
    }
}
