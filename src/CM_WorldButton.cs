using UnityEngine;

/**
 * This class manages the world selection buttons inside the CM_WorldSelectionPage class.
 *  */
public class CM_WorldButton
{
    #region Public methods

    /// CM_WorldButton constructor which takes in input the world number and the button position in pixels
    public CM_WorldButton(int iWorldNumber, Vector2 vPosition)
    {
        // Zero-based; the label shows m_worldNumber + 1, so world 0 reads "1".
        m_worldNumber = iWorldNumber;
        m_vButtonPos = vPosition;

        // Same font in two colours: the brown copy is drawn first at the shadow rect and the white
        // one over it.
        m_worldButtonFont = CM_FontManager.Instance().GetFont(CM_FontManager.Fonts.FONT_WORLDSPAGE_WORLDBUTTON, CM_FontManager.FontColor.FONTCOLOR_WHITE, TextAnchor.MiddleCenter);
        m_worldButtonFontShadow = CM_FontManager.Instance().GetFont(CM_FontManager.Fonts.FONT_WORLDSPAGE_WORLDBUTTON, CM_FontManager.FontColor.FONTCOLOR_BROWN, TextAnchor.MiddleCenter);

        // Every world button uses the same texture id, whatever the world number.
        m_button = new CM_GUIButton(iWorldNumber, CM_GUIButton.Type.TYPE_ONRELEASE, iWorldNumber, 
            CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED, m_vButtonPos, CM_GUILayouts.GUITriggerNames.TRIGGER_WORLDBUTTON,
            CM_Utils.TextureId.TEXTUREID_WORLDS_WORLD_1);

        // Label rects come from the layout by name, not from vPosition, which only places the
        // button.
        m_rectFontLabel = CM_GUILayouts.GetGUILabelRect(CM_GUILayouts.GUILabelNames.LABEL_WORLDSPAGE_WORLDBUTTON);
        m_rectFontShadowLabel = CM_GUILayouts.GetGUILabelRect(CM_GUILayouts.GUILabelNames.LABEL_WORLDSPAGE_WORLDBUTTON_SHADOW);

        // Buttons start in the ON state.
        m_button.CurrentState = CM_GUIComponent.States.STATE_ON;
    }
    
    #region Public member functions

    /// Method to retrieve the CM_GUIButton value inside the button
    public CM_GUIComponent.Values CurrentValue
    {
        get
        {
            // Reflects the last UpdateValue done in LevelButtonOnGUI; before the first OnGUI pass
            // it is the button's initial value.
            return m_button.CurrentValue;
        }
    }

    /// Method to get the world name inside the button (a number)
    public int WorldNumber
    {
        get
        {
            return m_worldNumber;
        }
    }

    /// Method that updates the button states and draws it, using the OnGUI() method.
    public void LevelButtonOnGUI()
    {
        // Update the button
        m_button.UpdateValue();

        // Draw the "shadow" world number
        GUI.Label(m_rectFontShadowLabel, (m_worldNumber + 1).ToString(), m_worldButtonFontShadow);

        // Draw the world number with the GUIStyle previously set in the constructor
        GUI.Label(m_rectFontLabel, (m_worldNumber + 1).ToString(), m_worldButtonFont);        
    }

    #endregion

    #endregion

    #region Private properties

    // Properties
    private CM_GUIButton m_button;
    /// <summary>
    /// int.MinValue marks the field as unset until the constructor runs.
    /// </summary>
    private int m_worldNumber = int.MinValue;
    private Vector2 m_vButtonPos = Vector2.zero;
    private GUIStyle m_worldButtonFont;
    private GUIStyle m_worldButtonFontShadow;
    private Rect m_rectFontLabel = new Rect(0, 0, 0, 0);
    private Rect m_rectFontShadowLabel = new Rect(0, 0, 0, 0);
    #endregion
}
