/*
 * Draws and drives a HUD bar that shows a path manager's actual and selected smell amounts, three
 * star markers at level thresholds, and an overlay that fades out after drawing ends. The
 * constructor reads the level thresholds and lays out the bar, stars and touch area once.
 * UpdateValue must then run every frame, both as input handler and as drawer. It compares the path
 * manager's touch mode and selected amount with values saved from the previous frame to start the
 * overlay fade and to play star or empty sounds. A drag on the bar writes a new selected amount
 * back into the path manager.
 */
using UnityEngine;

public class CM_GUISmellBar : CM_GUIComponent
{
    //Member Methods
    public CM_GUISmellBar(int eButtonName, CM_GUILayouts.GUIComponentNames ePositionName,CM_PathManager rPathManager) : base(eButtonName)
    {
        m_eCurrentBarState = BarState.BAR_IDLE;
        this.m_rPathManager = rPathManager;
        // Each star threshold is that star's quantity divided by the level's smell quantity, so it
        // can be compared directly with the normalized amounts in UpdateValue.
        this.m_fFirstStarSmellAmount = CM_AppDataManager.Instance().GetCurrentLevelStarQuantity(1) / CM_AppDataManager.Instance().GetCurrentLevelSmellQuantity();
        this.m_fSecondStarSmellAmount = CM_AppDataManager.Instance().GetCurrentLevelStarQuantity(2) / CM_AppDataManager.Instance().GetCurrentLevelSmellQuantity();
        this.m_fThirdStarSmellAmount = CM_AppDataManager.Instance().GetCurrentLevelStarQuantity(3) / CM_AppDataManager.Instance().GetCurrentLevelSmellQuantity();
        // Both previous-frame fields start at the current actual amount instead of their
        // -float.MaxValue defaults, so the first update compares against a real value.
        this.m_fOldNormalizedSelectedSmellAmount = this.m_fDrawNormalizedSmellAmount = this.m_rPathManager.NormalizedActualSmellAmount;
        this.m_rCurrentBarForegroundTexture = null;
        this.m_rBarBackgroundTexture = new CM_GUITexture(CM_TextureManager.Instance.GetTextureName(CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_BACKGROUND));
        this.m_rBarForegroundWeakTexture = new CM_GUITexture(CM_TextureManager.Instance.GetTextureName(CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_FOREGROUND_WEAK));
        this.m_rBarForegroundStrongTexture = new CM_GUITexture(CM_TextureManager.Instance.GetTextureName(CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_FOREGROUND_STRONG));
        this.m_rBarDrawTexture = new CM_GUITexture(CM_TextureManager.Instance.GetTextureName(CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_RELEASE));
        this.m_rStarEnabledTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_STAR_ENABLED]);
        this.m_rStarDisabledTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_STAR_DISABLED]);
        this.m_vComponentPosition = CM_GUILayouts.GetScaledComponentPosition(ePositionName);
        this.m_backgroundBarPos = new Vector2(this.m_vComponentPosition.x, this.m_vComponentPosition.y);
        this.m_rectBarForeground.width = this.m_rBarForegroundWeakTexture.ScaledTextureSize.x;
        this.m_rectBarForeground.height = this.m_rBarForegroundWeakTexture.ScaledTextureSize.y;
        // The foreground rectangle is in screen coordinates: adding half the screen size to the
        // component position plus the foreground offset moves the center-relative layout position
        // onto the screen.
        this.m_rectBarForeground.center = this.m_vComponentPosition + CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HUD_SMELLBAR_FOREGROUND_OFFSET) + CM_Utils.ScreenSize*0.5f;
        // Each star's x is the bar's left edge plus its threshold share of the width, moved back
        // to center-relative coordinates by subtracting half the screen width; a left edge of 300,
        // width 400, threshold 0.5 and screen width 1000 give 300 + 200 - 500 = 0, the screen
        // center.
        float fFirstStarRealXPos = (this.m_rectBarForeground.x + this.m_rectBarForeground.width * this.m_fFirstStarSmellAmount - CM_Utils.ScreenWidth * 0.5f);
        float fSecondStarRealXPos = (this.m_rectBarForeground.x + this.m_rectBarForeground.width * this.m_fSecondStarSmellAmount - CM_Utils.ScreenWidth * 0.5f);
        float fThirdStarRealXPos = (this.m_rectBarForeground.x + this.m_rectBarForeground.width * this.m_fThirdStarSmellAmount - CM_Utils.ScreenWidth * 0.5f);
        float fStarRealYPos = this.m_vComponentPosition.y + CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HUD_SMELLBARSTARYOFFSET).y;

        this.m_v2FirstStarPos = new Vector2(fFirstStarRealXPos, fStarRealYPos);
        this.m_v2SecondStarPos = new Vector2(fSecondStarRealXPos, fStarRealYPos);
        this.m_v2ThirdStarPos = new Vector2(fThirdStarRealXPos, fStarRealYPos);

        // The touch area is 10% taller than the bar, and also 10% wider on touch platforms; it
        // stays centered on the bar, so the extra margin is split evenly on each side.
        float fHeightSlop = 1.1f;
        float fWidthSlop = (CM_Utils.m_ePlatformFamily == CM_Utils.PlatformFamily.FAMILY_TOUCH)? 1.1f:1.0f;

        this.m_rectTouchArea.width = this.m_rectBarForeground.width * fWidthSlop;
        this.m_rectTouchArea.height = this.m_rectBarForeground.height * fHeightSlop;
        this.m_rectTouchArea.center = this.m_rectBarForeground.center;

        this.m_rDrawAlphaInterpolator = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_QUAD_EASE_OUT);
    }


    /// <summary>
    /// The x is the left edge plus the normalized actual amount times the width, so 0.25 on a bar
    /// at x 300 and 400 wide gives x 400; y is the bar's top edge.
    /// </summary>
    public Vector3 ActualSmellMarkerPosition
    {
        get
        {
            Vector3 v3ActualSmellPos = Vector3.zero;
            v3ActualSmellPos.x = this.m_rectBarForeground.x + this.m_rectBarForeground.width * this.m_rPathManager.NormalizedActualSmellAmount;
            v3ActualSmellPos.y = this.m_rectBarForeground.y;
            return v3ActualSmellPos;
        }
    }

    /// <summary>
    /// Same mapping as ActualSmellMarkerPosition, but it uses the path manager's normalized
    /// selected amount.
    /// </summary>
    public Vector3 SelectedSmellMarkerPosition
    {
        get
        {
            Vector3 v3SelectedSmellPos = Vector3.zero;
            v3SelectedSmellPos.x = this.m_rectBarForeground.x + this.m_rectBarForeground.width * this.m_rPathManager.NormalizedSelectedSmellAmount;
            v3SelectedSmellPos.y = this.m_rectBarForeground.y;
            return v3SelectedSmellPos;
        }
    }

    public Vector3 TotalSmellMarkerPosition
    {
        get
        {
            Vector3 v3TotalSmellPos = Vector3.zero;
            v3TotalSmellPos.x = this.m_rectBarForeground.xMax;
            v3TotalSmellPos.y = this.m_rectBarForeground.y;
            return v3TotalSmellPos;       
        }
    }

    public bool IsSliding
    {
        get{return this.m_eCurrentBarState == BarState.BAR_DRAGGING;}
    }

    /// <summary>
    /// Logic and drawing run only while the component is on, but the interpolator update and
    /// previous-frame bookkeeping at the end run in every state, so transitions keep being tracked
    /// while the bar is hidden.
    /// </summary>
    public override void UpdateValue()
    {
        CM_PathManager.TouchMode eCurrentTouchMode = this.m_rPathManager.TouchState;

        if(this.CurrentState == CM_GUIComponent.States.STATE_ON)
        {
            //Check if Bold or weak
            if(this.m_rPathManager.BoldLine)
            {
                this.m_rCurrentBarForegroundTexture = this.m_rBarForegroundStrongTexture;
            }
            else
            {
                this.m_rCurrentBarForegroundTexture = this.m_rBarForegroundWeakTexture;
            }
            
            
            //Logic for drawing texture animation
            if(this.m_eOldTouchMode != CM_PathManager.TouchMode.MODE_DRAWING_RIGHT
                && this.m_eOldTouchMode != CM_PathManager.TouchMode.MODE_TRACING_RIGHT
                && (eCurrentTouchMode == CM_PathManager.TouchMode.MODE_DRAWING_RIGHT
                || eCurrentTouchMode == CM_PathManager.TouchMode.MODE_TRACING_RIGHT))//Start drawing
            {
                // Drawing or tracing has just begun: neither mode was set last frame and one is
                // set now. The overlay freezes at last frame's selected amount, and its alpha is
                // pinned at 1 by interpolating from 1 to 1 over zero time.
                this.m_fDrawNormalizedSmellAmount = this.m_fOldNormalizedSelectedSmellAmount;
                this.m_rDrawAlphaInterpolator.SetInterpolationValues(1.0f,1.0f,Time.time,Time.time,CM_IntMethod.Options.OPT_NONE);//Start fully visible
                
            }
            else if((this.m_eOldTouchMode == CM_PathManager.TouchMode.MODE_DRAWING_RIGHT
                || this.m_eOldTouchMode == CM_PathManager.TouchMode.MODE_TRACING_RIGHT)
                && (eCurrentTouchMode != CM_PathManager.TouchMode.MODE_DRAWING_RIGHT
                && eCurrentTouchMode != CM_PathManager.TouchMode.MODE_TRACING_RIGHT))//Finished drawing
            {
                // Drawing or tracing has just ended, so the overlay alpha falls from 1 to 0 over
                // m_fDrawBarVisibleTime.
                float fCurrentTime = Time.time;
                float fTargetTime = fCurrentTime + this.m_fDrawBarVisibleTime;
                this.m_rDrawAlphaInterpolator.SetInterpolationValues(1.0f,0.0f,fCurrentTime,fTargetTime,CM_IntMethod.Options.OPT_NONE);//Fade out
                
            }
            
            
            
            // Star state is compared between last frame's and this frame's selected amount; with
            // thresholds 0.3, 0.6 and 0.9, a drop from 0.65 to 0.5 loses the second star and plays
            // the go-off sound.
            bool bHadFirstStarSmellAmount = this.m_fOldNormalizedSelectedSmellAmount >= this.m_fFirstStarSmellAmount;
            bool bHadSecondStarSmellAmount = this.m_fOldNormalizedSelectedSmellAmount >= this.m_fSecondStarSmellAmount;
            bool bHadThirdStarSmellAmount = this.m_fOldNormalizedSelectedSmellAmount >= this.m_fThirdStarSmellAmount;

            bool bHasFirstStarSmellAmount = this.m_rPathManager.NormalizedSelectedSmellAmount >= this.m_fFirstStarSmellAmount;
            bool bHasSecondStarSmellAmount = this.m_rPathManager.NormalizedSelectedSmellAmount >= this.m_fSecondStarSmellAmount;
            bool bHasThirdStarSmellAmount = this.m_rPathManager.NormalizedSelectedSmellAmount >= this.m_fThirdStarSmellAmount;

            CM_GUITexture rFirstStarTexture = bHasFirstStarSmellAmount?this.m_rStarEnabledTexture:this.m_rStarDisabledTexture;
            CM_GUITexture rSecondStarTexture = bHasSecondStarSmellAmount?this.m_rStarEnabledTexture:this.m_rStarDisabledTexture;
            CM_GUITexture rThirdStarTexture = bHasThirdStarSmellAmount?this.m_rStarEnabledTexture:this.m_rStarDisabledTexture;



            CM_Utils.SFXId eSFX = CM_Utils.SFXId.SFX_NONE;
            // Only one sound plays per frame even if several stars change together, and its
            // direction depends only on whether the selected amount fell.
            if (bHasFirstStarSmellAmount != bHadFirstStarSmellAmount || bHasSecondStarSmellAmount != bHadSecondStarSmellAmount || bHasThirdStarSmellAmount != bHadThirdStarSmellAmount)//Value for stars has changed
            {
                eSFX = (this.m_rPathManager.NormalizedSelectedSmellAmount < this.m_fOldNormalizedSelectedSmellAmount) ? CM_Utils.SFXId.SFX_HUD_SMELLBAR_STAR_GO_OFF : CM_Utils.SFXId.SFX_HUD_SMELLBAR_STAR_GO_ON;
                CM_AudioManager.Instance.PlaySoundAtPoint(eSFX, Vector3.zero);
            }

            // The selected amount must be exactly 0 now and positive before, so the sound plays
            // once per emptying, not on every frame spent at 0.
            if (this.m_rPathManager.NormalizedSelectedSmellAmount == 0.0f && this.m_fOldNormalizedSelectedSmellAmount > 0.0f)//Bar has just been emptied
            {
                CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_HUD_EMPTY, Vector3.zero);
            }


            switch (this.m_eCurrentBarState)
            {
                case BarState.BAR_IDLE:
                    // A drag starts only on the frame the touch begins, while undo is possible and
                    // the pointer is inside the enlarged touch area; a touch that slides onto the
                    // bar does not start one.
                    if (!this.m_bOldTouchingState && this.m_rPathManager.CanUndo && CM_InputManager.IsTouching && this.m_rectTouchArea.Contains(CM_InputManager.PointerPosition_v2))
                    {
                            this.m_eCurrentBarState = BarState.BAR_DRAGGING;
                            this.m_CurrentValue = CM_GUIComponent.Values.VALUE_ACTIVE;
                    }            
                break;
                case BarState.BAR_DRAGGING:
                    if (CM_InputManager.IsTouching)
                    {
                        // The selectable span runs from the actual-amount marker to the right
                        // edge, and the touch x is clamped into it.
                        float fBarForegroundLeft = (m_rectBarForeground.x + m_rectBarForeground.width* this.m_rPathManager.NormalizedActualSmellAmount);
                        float fBarForegroundRight = m_rectBarForeground.xMax;
                        float fTouchPosX = CM_InputManager.PointerPosition.x;

                        //Clamp the touch to the selectable part of the bar
                        if (fTouchPosX < fBarForegroundLeft)
                        {
                            fTouchPosX = fBarForegroundLeft;
                        }
                        else if (fTouchPosX > fBarForegroundRight)
                        {
                            fTouchPosX = fBarForegroundRight;
                        }

                        // The value is the distance from the right edge divided by the span's
                        // length, giving 0 at the right edge and 1 at the actual marker; a span
                        // from 400 to 700 with a touch at 550 gives 150 / 300 = 0.5.
                        this.m_rPathManager.SelectedSmellAmount = Mathf.Abs((fTouchPosX - fBarForegroundRight) / (fBarForegroundRight - fBarForegroundLeft));
                        this.m_CurrentValue = CM_GUIComponent.Values.VALUE_ACTIVE;

                    }
                    else
                    {
                        this.m_eCurrentBarState = BarState.BAR_IDLE;
                        this.m_CurrentValue = CM_GUIComponent.Values.VALUE_INACTIVE;
                    }
                break;
                default:
                break;
            }

            // Saved for the touch-began test in the idle case on the next frame.
            this.m_bOldTouchingState = CM_InputManager.IsTouching;

            this.m_rBarBackgroundTexture.UpdateAndDraw(this.m_backgroundBarPos, false, true);
            
            
            //Draw if animation has not finished
            if (this.m_rDrawAlphaInterpolator.CurrentValue > 0.0f)
            {
                // The tint applies only to the overlay, and resetting to white keeps later draws
                // from inheriting the fade. The overlay fills the frozen fraction
                // m_fDrawNormalizedSmellAmount, passed as the width of the second rectangle.
                GUI.color = new Color(1,1,1,this.m_rDrawAlphaInterpolator.CurrentValue);
                this.m_rBarDrawTexture.UpdateAndDrawSmellbar(new Rect(m_rectBarForeground.x,m_rectBarForeground.y,m_rectBarForeground.width,m_rectBarForeground.height),new Rect(0,0,m_fDrawNormalizedSmellAmount,1),false,true);
                GUI.color = Color.white;
            }
            

            //Draw selected smell amount first
            if(this.m_rPathManager.NormalizedSelectedSmellAmount > this.m_rPathManager.NormalizedActualSmellAmount)
            {
                // The selected amount is drawn at 80% alpha, and only when it exceeds the actual
                // amount. The actual amount is then drawn at full alpha over the left part, so
                // only the selected excess looks faded.
                GUI.color = new Color(1,1,1,0.8f);
                this.m_rCurrentBarForegroundTexture.UpdateAndDrawSmellbar(new Rect(m_rectBarForeground.x,m_rectBarForeground.y,m_rectBarForeground.width,m_rectBarForeground.height),new Rect(0,0,m_rPathManager.NormalizedSelectedSmellAmount,1),false,true);
                GUI.color = Color.white;

                
            }
	
            //Draw Actual Smell Amount
            if(this.m_rPathManager.NormalizedActualSmellAmount > 0.0f)
            {
                this.m_rCurrentBarForegroundTexture.UpdateAndDrawSmellbar(new Rect(m_rectBarForeground.x,m_rectBarForeground.y,m_rectBarForeground.width,m_rectBarForeground.height),new Rect(0,0,m_rPathManager.NormalizedActualSmellAmount,1),false,true);

                
            }

            // Stars are drawn last so they sit above the bar, each showing the enabled texture
            // once the selected amount reaches its threshold.
            rFirstStarTexture.UpdateAndDraw(this.m_v2FirstStarPos, false, true);
            rSecondStarTexture.UpdateAndDraw(this.m_v2SecondStarPos, false, true);
            rThirdStarTexture.UpdateAndDraw(this.m_v2ThirdStarPos, false, true);
        }

        // Runs even while the bar is not on, so a fade that has started keeps advancing.
        this.m_rDrawAlphaInterpolator.Update(Time.time);
        this.m_eOldTouchMode = eCurrentTouchMode;
        // Kept for the next frame's star and empty-sound comparisons and as the amount the overlay
        // freezes at.
        this.m_fOldNormalizedSelectedSmellAmount = this.m_rPathManager.NormalizedSelectedSmellAmount;
    }
       
    //Member Fields
    private enum BarState
    {
        BAR_NONE = -1,
        BAR_IDLE,
        BAR_DRAGGING,
    }

    private CM_PathManager m_rPathManager;
    private float m_fFirstStarSmellAmount, m_fSecondStarSmellAmount, m_fThirdStarSmellAmount;
    private BarState m_eCurrentBarState = BarState.BAR_NONE;
    private bool m_bOldTouchingState;
    private float m_fOldNormalizedSelectedSmellAmount = -float.MaxValue;
    private float m_fDrawNormalizedSmellAmount = -float.MaxValue;
    private Rect m_rectTouchArea = new Rect(0.0f,0.0f,0.0f,0.0f);

    private Vector2 m_vComponentPosition = Vector2.zero;
    private Vector2 m_backgroundBarPos = Vector2.zero;
    private Rect m_rectBarForeground = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
    private Vector2 m_v2FirstStarPos = new Vector2(0.0f, 0.0f);
    private Vector2 m_v2SecondStarPos = new Vector2(0.0f, 0.0f);
    private Vector2 m_v2ThirdStarPos = new Vector2(0.0f, 0.0f);

    private CM_GUITexture m_rCurrentBarForegroundTexture;
    private CM_GUITexture m_rBarBackgroundTexture, m_rBarDrawTexture, m_rBarForegroundWeakTexture, m_rBarForegroundStrongTexture;
    private CM_GUITexture m_rStarEnabledTexture, m_rStarDisabledTexture;

    private CM_FloatInterpolator m_rDrawAlphaInterpolator;
    /// <summary>
    /// Fade-out duration of the overlay, in seconds.
    /// </summary>
    private readonly float m_fDrawBarVisibleTime = 0.4f;
    /// <summary>
    /// Touch mode from the previous frame, used to detect when drawing or tracing starts and ends.
    /// </summary>
    private CM_PathManager.TouchMode m_eOldTouchMode;

}
