/*
 * Shows a help overlay that pauses the game and steps through a chosen sequence of hint balloon
 * images, moving on one image for each new touch. SetImagesToShow picks which of the six preloaded
 * balloon textures appear, and in what order. Setting Enable to true freezes game time through
 * Time.timeScale. Update watches for touch presses and advances the sequence; after the last image
 * it turns the overlay off, which restores time scale 1. While enabled, OnGUI draws a dimmed
 * full-screen backdrop, a strip, the balloon background and the current image.
 */
using UnityEngine;

public class CM_HintMenu
{
    private bool m_bEnable = false;
    #region Textures

    private CM_GUITexture m_rDimBackgroundTexture;
    private CM_GUITexture m_rStripTexture;
    private CM_GUITexture m_rHelpBackgroundTexture;
    private CM_GUITexture[] m_rBalloonImageTexture;

    /// <summary>
    /// Position within m_vImagesIndex, not a texture index; it reaches m_vImagesIndex.Length when
    /// the sequence finishes.
    /// </summary>
    private int m_iCurrentImage = 0;

    /// <summary>
    /// Each entry selects one of the six m_rBalloonImageTexture slots, so values must lie in 0 to
    /// 5.
    /// </summary>
    private int[] m_vImagesIndex = null;
    #endregion

    #region Positions
    private Vector2 m_v2StripPos = Vector2.zero;
    private Vector2 m_v2TutorialBackgroundPos = Vector2.zero;
    private Vector2 m_v2TutorialImagesPos = Vector2.zero;
    Rect m_fullscreenRect = new Rect(0, 0, 0, 0);
    #endregion

    // Checkings
    bool m_bOldTouching = false;
    
    public CM_HintMenu()
    {
        m_rDimBackgroundTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_PAUSE_DIMSCREEN]);
        m_rStripTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_UI_STRIP]);
        m_rHelpBackgroundTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_PAUSE_HELP_BALLOON_BACKGROUND]);

        m_v2StripPos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_PAUSE_STRIP);
        m_v2TutorialBackgroundPos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_PAUSE_HELP_BALLOON_BACKGROUND);
        m_v2TutorialImagesPos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_PAUSE_HELP_BALLOON_IMAGE);
        m_fullscreenRect = new Rect(CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_SCREENCENTER).x, CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_SCREENCENTER).y, CM_Utils.ScreenWidth, CM_Utils.ScreenHeight);
        string extensionFilename = "";
        // Platforms other than mouse-and-keyboard load touch variants of the balloon images: the
        // touch suffix is appended after the digit in each file name.
        if (CM_Utils.m_ePlatformFamily != CM_Utils.PlatformFamily.FAMILY_MOUSE_KEYBOARD)
        {
            extensionFilename = CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_SUFFIX_TOUCH];
        }

        m_rBalloonImageTexture = new CM_GUITexture[6];
        m_rBalloonImageTexture[0] = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_PAUSE_HELP_BALLOON_IMAGE] + "1" + extensionFilename);
        m_rBalloonImageTexture[1] = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_PAUSE_HELP_BALLOON_IMAGE] + "2" + extensionFilename);
        m_rBalloonImageTexture[2] = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_PAUSE_HELP_BALLOON_IMAGE] + "3" + extensionFilename);
        m_rBalloonImageTexture[3] = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_PAUSE_HELP_BALLOON_IMAGE] + "4" + extensionFilename);
        m_rBalloonImageTexture[4] = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_PAUSE_HELP_BALLOON_IMAGE] + "5" + extensionFilename);
        m_rBalloonImageTexture[5] = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_PAUSE_HELP_BALLOON_IMAGE] + "6" + extensionFilename);

        m_bEnable = false;
    }

    #region Properties
    public bool Enable
    {
        get { return m_bEnable; }
        set
        {
            // Time.timeScale 0 halts time-scaled gameplay while the hints are open. Any disable,
            // including the automatic one in Update, sets it back to 1.
            m_bEnable = value;
            if (m_bEnable)
                Time.timeScale = 0.0f;
            else
                Time.timeScale = 1.0f;
        }
    }
    #endregion

    public void Update()
    {
        if (Enable)
        {
            if (m_vImagesIndex != null)
            {
                // Only a press edge advances (not touching last frame, touching now), so holding a
                // finger moves one step rather than racing through every image. With indices {2,
                // 4}, the first press moves to the second entry. The second press makes
                // m_iCurrentImage 2, equal to Length, which closes the overlay.
                if ((!m_bOldTouching) && (CM_InputManager.IsTouching))
                {
                    m_bOldTouching = true;
                    m_iCurrentImage++;
                    if (m_iCurrentImage >= m_vImagesIndex.Length)
                    {
                        Enable = false;
                    }
                }
            }
            
            // Records this frame's touch state for the edge test on the next enabled frame.
            m_bOldTouching = CM_InputManager.IsTouching;
        }
    }

    public void OnGUI()
    {
        if (Enable)
        {
            GUI.depth = 30;

            GUI.color = new Color(1, 1, 1, 0.8f);
            m_rDimBackgroundTexture.UpdateAndDrawWithCustomCoords(m_fullscreenRect, new Rect(0, 0, 1, 1), false, true);
            GUI.color = Color.white;

            m_rStripTexture.UpdateAndDrawWithCustomCoords(new Rect(m_v2StripPos.x, m_v2StripPos.y, CM_Utils.ScreenWidth, m_rStripTexture.ScaledTextureSize.y), new Rect(0, 0, 1, 1), false, true);
            m_rHelpBackgroundTexture.UpdateAndDraw(m_v2TutorialBackgroundPos, false, true);
            // SetImagesToShow must have been called before enabling. The double lookup maps the
            // step position to a texture slot.
            m_rBalloonImageTexture[m_vImagesIndex[m_iCurrentImage]].UpdateAndDraw(m_v2TutorialImagesPos, false, true);
        }
    }

    public void SetImagesToShow(int[] vImages)
    {
        m_vImagesIndex = vImages;
        // Each new list restarts the sequence at its first entry.
        m_iCurrentImage = 0;
    }
}
