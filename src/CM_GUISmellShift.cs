/*
 * Turns raw touch input into a tap-or-hold HUD button and draws it. CalculateInputState reduces
 * each frame's touch to pressed, hold, released or not pressed, counting only touches that began
 * inside the trigger rectangle. UpdateValue runs that result through a state machine. A touch
 * released within 0.5 seconds latches the button active until a later release, and a longer touch
 * keeps it active until release. Either ends early when the path manager's touch mode becomes
 * MODE_DRAWING_RIGHT, and a sound plays whenever the active value flips.
 */
using UnityEngine;

public class CM_GUISmellShift : CM_GUIComponent
{
    /// <summary>
    /// LIMBO is the undecided window after a press; HOLD and PRESSED are the long-press and
    /// latched-tap outcomes.
    /// </summary>
    private enum ShiftState
    {
        SHIFTSTATE_NONE = -1,
        SHIFTSTATE_IDLE = 0,
        SHIFTSTATE_LIMBO,
        SHIFTSTATE_HOLD,
        SHIFTSTATE_PRESSED,
    }

    public enum InputState
    {
        INPUT_NONE = -1,
        INPUT_NOTPRESSED = 0,
        INPUT_PRESSED,
        INPUT_HOLD,
        INPUT_RELEASED
    }

    public CM_GUISmellShift(int eButtonName, int eMessageId, CM_Utils.SFXId eSoundFX, CM_PathManager rPathManager) : base(eButtonName, eMessageId, eSoundFX)
    {
        this.m_rPathManager = rPathManager;

        // Each button texture name is the shift base name with a state suffix appended.
        string shiftBasePath = CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_HUD_SMELLSHIFT];

        this.m_rShiftUnpressedTexture = new CM_GUITexture(shiftBasePath + CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_BUTTON_UNPRESSED]);
            

        this.m_rShiftPressedTexture = new CM_GUITexture(shiftBasePath + CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_BUTTON_PRESSED]);
       
        this.m_rShiftDisabledTexture = new CM_GUITexture(shiftBasePath + CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_BUTTON_DISABLED]);
            
        this.m_vComponentPosition = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_HUD_SMELLSHIFT);
        this.m_triggerRect = CM_GUILayouts.GetGUITriggerRect(CM_GUILayouts.GUITriggerNames.TRIGGER_HUD_SMELLSHIFT, this.m_vComponentPosition);

        Init();
    }

    /// <summary>
    /// Records the current touch as the old state, so a touch already in progress is not taken as a
    /// new touch-down; setting old and current value equal means a reset plays no sound.
    /// </summary>
    public override void Init()
    {
        this.m_eCurrentShiftState = ShiftState.SHIFTSTATE_IDLE;
        this.m_eOldInputState = InputState.INPUT_NONE;
        this.m_bOldTouchState = CM_InputManager.IsTouching;
        this.m_fFirstTouchTimeStamp = System.Single.MinValue;
        this.m_eOldValue = CM_GUIComponent.Values.VALUE_INACTIVE;
        this.m_CurrentValue = CM_GUIComponent.Values.VALUE_INACTIVE;
    }

    public override void UpdateValue()
    {
        // Transitions go into this local and are applied only at the end of the method, so the
        // switch always works from the state the frame started in.
        ShiftState eCurrentShiftState = this.m_eCurrentShiftState;

        if(this.m_eCurrentState == CM_GUIComponent.States.STATE_ON)
        {
            this.m_eCurrentInputState = this.CalculateInputState(this.CurrentState, ref this.m_eOldInputState, this.m_bOldTouchState, this.m_triggerRect);

            switch (this.m_eCurrentShiftState)
            {
                case ShiftState.SHIFTSTATE_IDLE:
                    if (this.m_eCurrentInputState == InputState.INPUT_PRESSED)
                    {
                        this.m_CurrentValue = Values.VALUE_ACTIVE;
                        // The timestamp opens the 0.5-second window that decides between tap and
                        // hold.
                        this.m_fFirstTouchTimeStamp = Time.time;
                        eCurrentShiftState = ShiftState.SHIFTSTATE_LIMBO;
                    }
                    break;
                case ShiftState.SHIFTSTATE_LIMBO:
                    if (this.m_eCurrentInputState == InputState.INPUT_HOLD)
                    {
                        // Holding past the window makes it a hold; a hold seen inside the window
                        // leaves the state undecided.
                        if (Time.time > this.m_fFirstTouchTimeStamp + this.m_fMaxTimeBeforePressedTime)
                        {
                            eCurrentShiftState = ShiftState.SHIFTSTATE_HOLD;
                        }
                    }
                    else if (this.m_eCurrentInputState == InputState.INPUT_RELEASED)
                    {
                        // Releasing inside the window latches the button active as a tap.
                        if (Time.time < this.m_fFirstTouchTimeStamp + this.m_fMaxTimeBeforePressedTime)
                        {
                            this.m_bOldTouchState = false; // System unpresses the button without releasing and repressing it.
                            eCurrentShiftState = ShiftState.SHIFTSTATE_PRESSED;
                        }
                    }
                    break;
                case ShiftState.SHIFTSTATE_HOLD:
                    if (this.m_eCurrentInputState == InputState.INPUT_RELEASED || this.m_rPathManager.TouchState == CM_PathManager.TouchMode.MODE_DRAWING_RIGHT)
                    {
                        this.m_CurrentValue = Values.VALUE_INACTIVE;
                        eCurrentShiftState = ShiftState.SHIFTSTATE_IDLE;
                    }
                    break;
                case ShiftState.SHIFTSTATE_PRESSED:
                    // A latched tap ends on the release of a later touch, because the release that
                    // created it has already been consumed.
                    if (this.m_eCurrentInputState == InputState.INPUT_RELEASED || this.m_rPathManager.TouchState == CM_PathManager.TouchMode.MODE_DRAWING_RIGHT)
                    {
                        this.m_CurrentValue = Values.VALUE_INACTIVE;
                        eCurrentShiftState = ShiftState.SHIFTSTATE_IDLE;
                    }
                    break;
            } // End switch(m_eCurrentShiftState)
        }
        else if(this.m_eCurrentState == CM_GUIComponent.States.STATE_OFF)
        {
            // Init runs every frame while off, so turning the button on again always starts it
            // idle.
            this.Init();
        }

        if (this.m_eCurrentState == CM_GUIComponent.States.STATE_ON)
        {
            // In STATE_OFF the texture is left unchanged and nothing is drawn.
            if (this.CurrentValue == CM_GUIComponent.Values.VALUE_ACTIVE)
            {
                this.m_rShiftCurrentTexture = this.m_rShiftPressedTexture;
            }
            else
            {
                this.m_rShiftCurrentTexture = this.m_rShiftUnpressedTexture;
            }
        }
        else if(this.m_eCurrentState == CM_GUIComponent.States.STATE_DISABLED)
        {
            this.m_rShiftCurrentTexture = this.m_rShiftDisabledTexture;
        }

        if(this.m_eCurrentState == CM_GUIComponent.States.STATE_ON || this.m_eCurrentState == CM_GUIComponent.States.STATE_DISABLED)
        {
            this.m_rShiftCurrentTexture.UpdateAndDraw(this.m_vComponentPosition,
                                                        false,//bFlipX
                                                        true);//bFlipY
        }

        // Any change of value counts, so the sound fires on both activation and deactivation.
        if(this.m_eSoundFX != CM_Utils.SFXId.SFX_NONE && this.m_CurrentValue != this.m_eOldValue)
        {
            CM_AudioManager.Instance.PlaySoundAtPoint(this.m_eSoundFX,Vector3.zero); 
        }
        // Saved for the touch-down test in the next frame's CalculateInputState.
        this.m_bOldTouchState = CM_InputManager.IsTouching;
        this.m_eOldValue = this.m_CurrentValue;

        if (eCurrentShiftState != this.m_eCurrentShiftState)
        {
            this.m_eCurrentShiftState = eCurrentShiftState;
        }
    }

    /// <summary>
    /// On the touch-down frame it tests whether the pointer lies inside the trigger rectangle and
    /// caches the answer, with the pointer y taken as ScreenHeight minus y. Later frames return the
    /// cached value, so a touch that begins outside never counts, even after sliding in.
    /// </summary>
    private bool FirstTouchWasInTriggerArea(bool bOldTouchState, Rect triggerRect)
    {
        // FIRST, check if "just started touching"
        if (!bOldTouchState && CM_InputManager.IsTouching)
        {
            if (triggerRect.Contains(new Vector2(CM_InputManager.PointerPosition.x, CM_Utils.ScreenHeight - CM_InputManager.PointerPosition.y)))
            {
                m_bFirstTouchWasInTriggerArea = true;
            }
            else
            {
                m_bFirstTouchWasInTriggerArea = false;
            }
        }

        return m_bFirstTouchWasInTriggerArea;
    }

    /// <summary>
    /// Inside the rectangle, PRESSED follows NOTPRESSED or RELEASED, and HOLD follows PRESSED or
    /// HOLD. Leaving the rectangle or lifting the finger after PRESSED or HOLD gives one RELEASED
    /// frame, then NOTPRESSED. The result is also written back to eOldInputState for the next call.
    /// </summary>
    private InputState CalculateInputState(CM_GUIComponent.States eCurrentState, ref InputState eOldInputState, bool bOldTouchState, Rect triggerRect)
    {
        InputState eCurrentInputState = InputState.INPUT_NOTPRESSED;

        if (eCurrentState != CM_GUIComponent.States.STATE_DISABLED && eCurrentState != CM_GUIComponent.States.STATE_OFF)
        {
            if (CM_InputManager.IsTouching && FirstTouchWasInTriggerArea(bOldTouchState, this.m_triggerRect))
            {
                // FIRST, check if "still pressing"
                if (triggerRect.Contains(new Vector2(CM_InputManager.PointerPosition.x, CM_Utils.ScreenHeight - CM_InputManager.PointerPosition.y)))
                {
                    // After Init the old state is INPUT_NONE, which matches neither test, so the
                    // first frame inside gives NOTPRESSED and PRESSED follows a frame later.
                    if (eOldInputState == InputState.INPUT_NOTPRESSED || eOldInputState == InputState.INPUT_RELEASED)
                    {
                        eCurrentInputState = InputState.INPUT_PRESSED;
                    }
                    else if (eOldInputState == InputState.INPUT_PRESSED || eOldInputState == InputState.INPUT_HOLD)
                    {
                        eCurrentInputState = InputState.INPUT_HOLD;
                    }
                }
                else if (eOldInputState == InputState.INPUT_PRESSED || eOldInputState == InputState.INPUT_HOLD)
                {
                    eCurrentInputState = InputState.INPUT_RELEASED;
                }
            }
            else
            {
                if (eOldInputState == InputState.INPUT_NOTPRESSED || eOldInputState == InputState.INPUT_RELEASED)
                {
                    eCurrentInputState = InputState.INPUT_NOTPRESSED;
                }
                else if (eOldInputState == InputState.INPUT_PRESSED || eOldInputState == InputState.INPUT_HOLD)
                {
                    eCurrentInputState = InputState.INPUT_RELEASED;
                }
            }

            eOldInputState = eCurrentInputState;
        }
        else
        {
            // Disabled or off forces both values to NOTPRESSED, so a later enable starts from an
            // unpressed button.
            eCurrentInputState = InputState.INPUT_NOTPRESSED;
            eOldInputState = InputState.INPUT_NOTPRESSED;
        }

        return eCurrentInputState;
    }

    // Private Members
    private readonly float m_fMaxTimeBeforePressedTime = 0.5f;

    //Private fields
    private Vector2 m_vComponentPosition = Vector2.zero;
    private Rect m_triggerRect = new Rect(0.0f,0.0f,0.0f,0.0f);

    private ShiftState m_eCurrentShiftState = ShiftState.SHIFTSTATE_NONE;
    private InputState m_eCurrentInputState = InputState.INPUT_NONE;
    private InputState m_eOldInputState = InputState.INPUT_NONE;
    
    private CM_GUITexture m_rShiftCurrentTexture;
    private CM_GUITexture m_rShiftUnpressedTexture, m_rShiftPressedTexture, m_rShiftDisabledTexture;
    private bool m_bOldTouchState;
    private bool m_bFirstTouchWasInTriggerArea;	// the first touch's answer holds while the touch lasts
    /// <summary>
    /// Holds the time of the last press; it stays at MinValue until the first press.
    /// </summary>
    private float m_fFirstTouchTimeStamp = System.Single.MinValue;
    private CM_GUIComponent.Values m_eOldValue = CM_GUIComponent.Values.VALUE_NONE;

    private CM_PathManager m_rPathManager;

  
}
