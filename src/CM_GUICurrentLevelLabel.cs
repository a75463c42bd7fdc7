/*
 * Draws the current-level banner: a background texture and a one-based "Level world-level" text
 * built from the zero-based app data indices. Its alpha is 1 until SetInterpolatorValues is
 * called. After that, the alpha follows a quad ease-out interpolator driven by Time.time. Nothing
 * is drawn unless the state is STATE_ON.
 */
using UnityEngine;

public class CM_GUICurrentLevelLabel : CM_GUIComponent {

    private CM_FloatInterpolator m_currLevFadeOutInterpolator;

    private CM_GUITexture m_rCurrentLevelBackgroundTexture;

    /// <summary>
    /// Set once by SetInterpolatorValues and never cleared here.
    /// </summary>
    private bool m_bInterpolatorSet = false;

    private Vector2 m_currentLevelBackgroundPos;
    private Rect m_currentLevelTextRect;
    private GUIStyle m_currentLevelFont;

    public bool IsInterpolatorAlreadySet
    {
        get{ return m_bInterpolatorSet; }
    }

    public CM_GUICurrentLevelLabel(int eButtonName)
        : base(eButtonName)
    {
        m_currentLevelFont = CM_FontManager.Instance().GetFont(CM_FontManager.Fonts.FONT_HUD_CURRENTLEVEL, CM_FontManager.FontColor.FONTCOLOR_WHITE, TextAnchor.MiddleCenter);
        m_currentLevelBackgroundPos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HUD_CURRENTLEVEL_BACKGROUND);
        m_currentLevelTextRect = CM_GUILayouts.GetGUILabelRect(CM_GUILayouts.GUILabelNames.LABEL_HUD_CURRENTLEVEL_TEXT);

        m_rCurrentLevelBackgroundTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HUD_CURRENT_LEVEL]);

        m_currLevFadeOutInterpolator = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_QUAD_EASE_OUT);
    }

    public override void UpdateValue()
    {
        // Advanced even while the banner is not shown, so a fade keeps its timing across hidden
        // periods.
        m_currLevFadeOutInterpolator.Update(Time.time);

        if (CurrentState == States.STATE_ON)
        {
            float alpha = 0;
            
            if (m_bInterpolatorSet)
                alpha = m_currLevFadeOutInterpolator.CurrentValue;
            else
                alpha = 1;
                
            GUI.color = new Color(1,1,1,alpha);
            m_rCurrentLevelBackgroundTexture.UpdateAndDraw(m_currentLevelBackgroundPos, false, true);
            // The text uses twice the background alpha, so it stays more opaque while fading: a
            // background alpha of 0.3 gives text at 0.6.
            GUI.color = new Color(1, 1, 1, alpha * 2);
            GUI.Label(m_currentLevelTextRect, "Level " + (CM_AppDataManager.Instance().CurrentWorld+1) + "-" + (CM_AppDataManager.Instance().CurrentLevel+1), m_currentLevelFont);

            // Reset so later GUI drawing is not tinted.
            GUI.color = Color.white;
        }

    }

    public void SetInterpolatorValues(float fAlphaFrom, float fAlphaTo, float fTimeStart, float fTimeEnd)
    {
        m_currLevFadeOutInterpolator.SetInterpolationValues(fAlphaFrom, fAlphaTo, fTimeStart, fTimeEnd, CM_IntMethod.Options.OPT_NONE);
        m_bInterpolatorSet = true;
    }
    
}
