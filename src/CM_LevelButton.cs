/*
 * Draws one entry of the level-selection grid: a CM_GUIButton with star, time, new and lock icons,
 * plus either the level number or the unlock cost. The constructor does all the setup at once. It
 * reads unlock state, stars, the played flag and the cup from CM_AppDataManager, chooses the
 * button texture and font colours by LevelType, and precomputes the label rectangles.
 * LevelButtonOnGUI then only updates the button and draws from those cached values on each GUI
 * pass. Callers read the press through CurrentValue along with the world, entry and level numbers.
 * Progress data is read only once, so a button keeps showing its old state until a new one is
 * built.
 */
using System;
using UnityEngine;

public class CM_LevelButton
{
    private CM_GUIButton m_button;

    private LevelType m_eType = LevelType.TYPE_NONE;
    /// <summary>
    /// int.MinValue marks these as unset; the constructor overwrites all of them.
    /// </summary>
    private int m_iWorldNumber = int.MinValue;
    private int m_iLevelEntryNumber = int.MinValue;
    private int m_iLevelNumber = int.MinValue;
    private int m_starsNumber = int.MinValue;

    /// <summary>
    /// These are cached from CM_AppDataManager in the constructor and never refreshed afterwards.
    /// </summary>
    private bool m_isUnlocked;
    private bool m_bPlayed;
    private bool m_hasCup;
    private int m_iStarsToUnlock;

    #region Textures

    private CM_GUITexture m_rLockTexture;
    private CM_GUITexture m_rStarTextureOn;
    private CM_GUITexture m_rStarTextureOff;
    private CM_GUITexture m_rTimeTexture;
    private CM_GUITexture m_rNewTexture;

    #endregion

    #region Fonts

    private GUIStyle m_unlockedFontStyle;
    private GUIStyle m_unlockedFontShadowStyle;
    private GUIStyle m_lockedFontStyle;
    private GUIStyle m_lockedFontShadowStyle;

    /// <summary>
    /// Offsets of the three star icons, added to m_vButtonPos when drawing.
    /// </summary>
    private Vector2[] m_vStarPos;

    private Vector2 m_vUnlockedFontOffset = Vector2.zero;
    private Vector2 m_vUnlockedFontShadowOffset = Vector2.zero;
    private Vector2 m_vLockedFontOffset = Vector2.zero;
    private Vector2 m_vLockedFontShadowOffset = Vector2.zero;

    private Rect m_unlockedFontRectLabel = new Rect(0, 0, 0, 0);
    private Rect m_unlockedFontShadowRectLabel = new Rect(0, 0, 0, 0);
    private Rect m_lockedFontRectLabel = new Rect(0, 0, 0, 0);
    private Rect m_lockedFontShadowRectLabel = new Rect(0, 0, 0, 0);

    private Vector2 m_vButtonPos = Vector2.zero;
    private Vector2 m_vLockPos = Vector2.zero;
    private Vector2 m_vTimePos = Vector2.zero;
    private Vector2 m_vNewPos = Vector2.zero;
    #endregion

    #region Constructor
    public CM_LevelButton(LevelType eType, int iWorldNumber, int iLevelEntryNumber, int iLevelNumber, Vector2 vPosition)
    {
        m_eType = eType;
        m_iWorldNumber = iWorldNumber;
        m_iLevelEntryNumber = iLevelEntryNumber;
        m_iLevelNumber = iLevelNumber;
        m_vButtonPos = vPosition;
        m_rLockTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_LEVELS_SINGLELEVEL_LOCKICON]);
        m_rStarTextureOn = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_LEVELS_SINGLELEVEL_STARICON_ON]);
        m_rStarTextureOff = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_LEVELS_SINGLELEVEL_STARICON_OFF]);
        m_rTimeTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_LEVELS_SINGLELEVEL_TIMEICON]);
        m_rNewTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_LEVELS_SINGLELEVEL_NEWICON]);

        m_vLockPos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_LEVELSELECTION_BUTTON_LOCKICON);
        m_vStarPos = new Vector2[] {
            CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_LEVELSELECTION_BUTTON_STAR1ICON),
            CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_LEVELSELECTION_BUTTON_STAR2ICON),
            CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_LEVELSELECTION_BUTTON_STAR3ICON)
        };
        m_vTimePos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_LEVELSELECTION_BUTTON_TIMEICON);
        m_vNewPos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_LEVELSELECTION_BUTTON_NEWICON);
        // Unlocking is judged against the total returned by GetTotalEarnedStars at construction
        // time.
        m_isUnlocked = CM_AppDataManager.Instance().IsLevelUnlocked(m_iWorldNumber, m_iLevelEntryNumber, CM_AppDataManager.Instance().GetTotalEarnedStars());
        m_iStarsToUnlock = CM_AppDataManager.Instance().GetStarsCountToUnlockLevel(m_iWorldNumber, m_iLevelEntryNumber);
        m_bPlayed = CM_AppDataManager.Instance().IsLevelPlayed(m_iWorldNumber, m_iLevelEntryNumber);
        m_starsNumber = CM_AppDataManager.Instance().GetLevelEarnedStars(m_iWorldNumber, m_iLevelEntryNumber, true);
        m_hasCup = CM_AppDataManager.Instance().HasCup(m_iWorldNumber, m_iLevelEntryNumber, true);

        CM_Utils.TextureId eTextureId = CM_Utils.TextureId.TEXTUREID_LEVELS_SINGLELEVEL_BASIC;
        CM_FontManager.FontColor eUnlockedShadowColor = CM_FontManager.FontColor.FONTCOLOR_BLACK;
        CM_FontManager.FontColor eLockedFontColor = CM_FontManager.FontColor.FONTCOLOR_BLACK;

        // TYPE_NONE, TYPE_INVISIBLE and any other value keep the basic texture and the black
        // colours set above.
        switch (m_eType)
        {
            case LevelType.TYPE_BASIC:
                eTextureId = CM_Utils.TextureId.TEXTUREID_LEVELS_SINGLELEVEL_BASIC;
                eUnlockedShadowColor = CM_FontManager.FontColor.FONTCOLOR_BROWN;
                eLockedFontColor = CM_FontManager.FontColor.FONTCOLOR_DARKBLUE;
                break;
            case LevelType.TYPE_MAZE:
                eTextureId = CM_Utils.TextureId.TEXTUREID_LEVELS_SINGLELEVEL_MAZE;
                eUnlockedShadowColor = CM_FontManager.FontColor.FONTCOLOR_MAZELEVELSHADOW;
                eLockedFontColor = CM_FontManager.FontColor.FONTCOLOR_MAZELEVELLOCKED;
                break;
            case LevelType.TYPE_SPECIAL:
                eTextureId = CM_Utils.TextureId.TEXTUREID_LEVELS_SINGLELEVEL_SPECIAL;
                eUnlockedShadowColor = CM_FontManager.FontColor.FONTCOLOR_SPECIALLEVELSHADOW;
                eLockedFontColor = CM_FontManager.FontColor.FONTCOLOR_SPECIALLEVELLOCKED;
                break;
        }
        // The button uses the type-specific texture chosen above and reacts on release.
        m_button = new CM_GUIButton(iLevelEntryNumber, CM_GUIButton.Type.TYPE_ONRELEASE, iLevelEntryNumber, CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, m_vButtonPos, CM_GUILayouts.GUITriggerNames.TRIGGER_LEVELSELECTION_LEVELBUTTON, eTextureId);
        // Unlocked numbers are white over a type-coloured shadow. Locked costs use the type colour
        // over a white shadow.
        m_unlockedFontStyle = CM_FontManager.Instance().GetFont(CM_FontManager.Fonts.FONT_LEVELSPAGE_UNLOCKEDBUTTON, CM_FontManager.FontColor.FONTCOLOR_WHITE, TextAnchor.MiddleCenter);
        m_unlockedFontShadowStyle = CM_FontManager.Instance().GetFont(CM_FontManager.Fonts.FONT_LEVELSPAGE_UNLOCKEDBUTTON, eUnlockedShadowColor, TextAnchor.MiddleCenter);
        m_lockedFontStyle = CM_FontManager.Instance().GetFont(CM_FontManager.Fonts.FONT_LEVELSPAGE_LOCKEDBUTTON, eLockedFontColor, TextAnchor.MiddleCenter);
        m_lockedFontShadowStyle = CM_FontManager.Instance().GetFont(CM_FontManager.Fonts.FONT_LEVELSPAGE_LOCKEDBUTTON, CM_FontManager.FontColor.FONTCOLOR_WHITE, TextAnchor.MiddleCenter);

        m_vUnlockedFontOffset = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_LEVELSELECTION_FONTOFFSET_UNLOCKED);
        m_vUnlockedFontShadowOffset = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_LEVELSELECTION_FONTSHADOWOFFSET_UNLOCKED);
        m_vLockedFontOffset = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_LEVELSELECTION_FONTOFFSET_LOCKED);
        m_vLockedFontShadowOffset = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_LEVELSELECTION_FONTSHADOWOFFSET_LOCKED);

        // Button positions are relative to the screen centre. Each label rect therefore adds half
        // the screen size, subtracts half the button size to reach the top-left corner, then adds
        // its layout offset. Example: a 1024x768 screen, a button at (-100, 50) sized 80x80, and
        // an offset of (0, -5). That gives x = -100 - 40 + 512 = 372 and y = 50 - 40 + 384 - 5 =
        // 389, for an 80x80 rect.
        m_unlockedFontRectLabel = new Rect(m_vButtonPos.x - m_button.ButtonSize.x * 0.5f + CM_Utils.ScreenWidth * 0.5f + m_vUnlockedFontOffset.x,
                                                                m_vButtonPos.y - m_button.ButtonSize.y * 0.5f + CM_Utils.ScreenHeight * 0.5f + m_vUnlockedFontOffset.y,
                                                                m_button.ButtonSize.x, m_button.ButtonSize.y);
        m_unlockedFontShadowRectLabel = new Rect(m_vButtonPos.x - m_button.ButtonSize.x * 0.5f + CM_Utils.ScreenWidth * 0.5f + m_vUnlockedFontShadowOffset.x,
                                                                    m_vButtonPos.y - m_button.ButtonSize.y * 0.5f + CM_Utils.ScreenHeight * 0.5f + m_vUnlockedFontShadowOffset.y,
                                                                    m_button.ButtonSize.x, m_button.ButtonSize.y);
        m_lockedFontRectLabel = new Rect(m_vButtonPos.x - m_button.ButtonSize.x * 0.5f + CM_Utils.ScreenWidth * 0.5f + m_vLockedFontOffset.x,
                                                            m_vButtonPos.y - m_button.ButtonSize.y * 0.5f + CM_Utils.ScreenHeight * 0.5f + m_vLockedFontOffset.y,
                                                            m_button.ButtonSize.x, m_button.ButtonSize.y);
        m_lockedFontShadowRectLabel = new Rect(m_vButtonPos.x - m_button.ButtonSize.x * 0.5f + CM_Utils.ScreenWidth * 0.5f + m_vLockedFontShadowOffset.x,
                                                                    m_vButtonPos.y - m_button.ButtonSize.y * 0.5f + CM_Utils.ScreenHeight * 0.5f + m_vLockedFontShadowOffset.y,
                                                                    m_button.ButtonSize.x, m_button.ButtonSize.y);
        // The button's state follows the unlock flag read above and is set only here.
        m_button.CurrentState = m_isUnlocked ? CM_GUIComponent.States.STATE_ON : CM_GUIComponent.States.STATE_DISABLED;
    }
    #endregion
    
    #region Properties
    /// <summary>
    /// Passes through the wrapped button's value, which UpdateValue in LevelButtonOnGUI refreshes.
    /// </summary>
    public CM_GUIComponent.Values CurrentValue
    {
        get { return m_button.CurrentValue; }
    }

    public int WorldNumber
    {
        get { return m_iWorldNumber; }
    }

    public int LevelEntryNumber
    {
        get { return m_iLevelEntryNumber; }
    }

    public int LevelNumber
    {
        get { return m_iLevelNumber; }
    }
    #endregion

    public void LevelButtonOnGUI()
    {
        // Invisible levels draw nothing and skip UpdateValue, so their button value is never
        // refreshed.
        if (m_eType != LevelType.TYPE_INVISIBLE)
        {
            m_button.UpdateValue();
            if (m_isUnlocked)
            {
                // Earned stars are drawn lit and the rest, up to m_iStarsPerLevel, unlit. With 3
                // stars per level and 2 earned, slots 0 and 1 are lit and slot 2 is dark. Both
                // loops index m_vStarPos, which holds three positions, so these counts must stay
                // within three.
                for (int i = 0; i < m_starsNumber; ++i)
                    m_rStarTextureOn.UpdateAndDraw(m_vButtonPos + m_vStarPos[i], false, true);

                for (int i = m_starsNumber; i < CM_AppDataManager.m_iStarsPerLevel; ++i)
                    m_rStarTextureOff.UpdateAndDraw(m_vButtonPos + m_vStarPos[i], false, true);

                // The time icon appears only when HasCup reported a cup for this level.
                if (m_hasCup)
                {
                    m_rTimeTexture.UpdateAndDraw(m_vButtonPos + m_vTimePos, false, true);
                }

                if (!m_bPlayed)
                {
                    m_rNewTexture.UpdateAndDraw(m_vButtonPos + m_vNewPos, false, true);
                }
                // The shadow label is drawn first so the main label sits on top of it.
                // m_iLevelNumber is shown one-based, so level 0 reads "1".
                GUI.Label(m_unlockedFontShadowRectLabel, (m_iLevelNumber + 1).ToString(), m_unlockedFontShadowStyle);
                GUI.Label(m_unlockedFontRectLabel, (m_iLevelNumber + 1).ToString(), m_unlockedFontStyle);
            }
            else
            {
                // Locked buttons show the lock icon and the count from GetStarsCountToUnlockLevel
                // in place of the level number.
                m_rLockTexture.UpdateAndDraw(m_vButtonPos + m_vLockPos, false, true);
                GUI.Label(m_lockedFontShadowRectLabel, m_iStarsToUnlock.ToString(), m_lockedFontShadowStyle);
                GUI.Label(m_lockedFontRectLabel, m_iStarsToUnlock.ToString(), m_lockedFontStyle);
            }
        }
    }
}
