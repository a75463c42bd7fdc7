/*
 * Draws a touch button and turns pointer input into an active or inactive value on each
 * UpdateValue call. The constructors build unpressed, pressed and disabled textures and fix the
 * draw position and the screen rectangle that reacts to touches. UpdateValue records whether the
 * current touch began inside that rectangle, then moves a pressed, hold or released state on from
 * the previous call. It then sets the value by button type, draws the matching texture and plays
 * the sound when the value is active.
 */
using UnityEngine;

public class CM_GUIButton:CM_GUIComponent
{
    //Members
    public enum Type
    {
        /// <summary>
        /// On-press activates only on the call where a press starts, on-release only on the single
        /// call after a press lifts, and press-and-hold on every pressed or held call.
        /// </summary>
        TYPE_ONPRESS,
        TYPE_ONRELEASE,
        TYPE_ONPRESSANDHOLD,
    };

    public enum InputState
    {
        /// <summary>
        /// Set by Init; no transition in UpdateValue starts from it, so the next call yields
        /// INPUT_NOTPRESSED and a touch already inside registers as pressed one call later.
        /// </summary>
        INPUT_NONE = -1,
        INPUT_NOTPRESSED = 0,
        INPUT_PRESSED = 1,
        INPUT_HOLD = 2,
        INPUT_RELEASED = 3
    };

    InputState m_eOldInputState = InputState.INPUT_NONE;
    Type m_eType;
    Vector2 m_texturePos;
    /// <summary>
    /// m_outputRect is set only by the trigger-size constructor and is read only when
    /// m_bCustomOutput is true.
    /// </summary>
    Rect m_triggerRect, m_outputRect;
    bool m_bCustomOutput;
    CM_GUITexture m_rUnpressedTexture, m_rPressedTexture, m_rDisabledTexture, m_rCurrentTexture;

    /// <summary>
    /// Touch state from the previous call, seeded with the current one so a touch already under way
    /// at construction or Init is not counted as a new touch.
    /// </summary>
    bool m_bOldTouchState;
    /// <summary>
    /// Kept until the next touch begins and required for activation and for the pressed look, so a
    /// touch that starts outside and slides in does nothing.
    /// </summary>
    bool m_bFirstTouchWasInTriggerArea;
    
    //Methods
    private CM_GUIButton(int eButtonName, Type eType, int eMessageID, CM_Utils.SFXId eSoundFX, CM_Utils.TextureId eTextureId)
        : base(eButtonName, eMessageID, eSoundFX)
    {
        this.m_eType = eType;

        // Each texture name is this prefix followed by the shared unpressed, pressed or disabled
        // entry.
        string texturePrefix = CM_Utils.m_sdictTextureNames[eTextureId];
        this.m_rUnpressedTexture = new CM_GUITexture(texturePrefix + CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_BUTTON_UNPRESSED]);
        this.m_rPressedTexture = new CM_GUITexture(texturePrefix + CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_BUTTON_PRESSED]);
        this.m_rDisabledTexture = new CM_GUITexture(texturePrefix + CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_BUTTON_DISABLED]);

        // UpdateValue assigns it in both states that draw, before drawing.
        this.m_rCurrentTexture = null;
        this.m_texturePos = Vector2.zero;
        this.m_triggerRect = new Rect(0, 0, 0, 0);
        this.m_bCustomOutput = false;

        m_bOldTouchState = CM_InputManager.IsTouching;
        m_bFirstTouchWasInTriggerArea = false;

        m_eOldInputState = InputState.INPUT_NOTPRESSED;
    }

    public CM_GUIButton (int eButtonName, Type eType, int eMessageID, CM_Utils.SFXId eSoundFX, CM_GUILayouts.GUIComponentNames ePositionName, CM_GUILayouts.GUITriggerNames eTriggerName, CM_Utils.TextureId eTextureId)
        : this(eButtonName, eType, eMessageID, eSoundFX, eTextureId)
    {
        this.m_texturePos = CM_GUILayouts.GetScaledComponentPosition(ePositionName);
        this.m_triggerRect = CM_GUILayouts.GetGUITriggerRect(eTriggerName, this.m_texturePos);
        this.m_bCustomOutput = false;

        m_bOldTouchState = CM_InputManager.IsTouching;
        m_bFirstTouchWasInTriggerArea = false;

        m_eOldInputState = InputState.INPUT_NOTPRESSED;
    }

    public CM_GUIButton (int eButtonName, Type eType, int eMessageID, CM_Utils.SFXId eSoundFX, Vector2 vPosition, Vector2 vTriggerSize, CM_Utils.TextureId eTextureId)
        : this(eButtonName, eType, eMessageID, eSoundFX, eTextureId)
    {
        this.m_texturePos = vPosition;
        this.m_triggerRect = new Rect(0,0, vTriggerSize.x, vTriggerSize.y);
        // The trigger is centred on vPosition plus half the screen: a 1280x720 screen, vPosition
        // (100,50) and size (200,100) give centre (740,410), spanning x 640 to 840 and y 360 to
        // 460.
        this.m_triggerRect.center = this.m_texturePos + CM_Utils.ScreenSize * 0.5f;
        
        this.m_outputRect = new Rect(this.m_texturePos.x, this.m_texturePos.y, vTriggerSize.x, vTriggerSize.y);
        this.m_bCustomOutput = true;

        m_bOldTouchState = CM_InputManager.IsTouching;
        m_bFirstTouchWasInTriggerArea = false;

        m_eOldInputState = InputState.INPUT_NOTPRESSED;
    }

    public CM_GUIButton(int eButtonName, Type eType, int eMessageID, CM_Utils.SFXId eSoundFX, Vector2 vPosition, CM_GUILayouts.GUITriggerNames eTriggerName, CM_Utils.TextureId eTextureId)
        : this(eButtonName, eType, eMessageID, eSoundFX, eTextureId)
    {
        this.m_texturePos = vPosition;
        this.m_triggerRect = CM_GUILayouts.GetGUITriggerRect(eTriggerName, this.m_texturePos);
        this.m_bCustomOutput = false;

        m_bOldTouchState = CM_InputManager.IsTouching;
        m_bFirstTouchWasInTriggerArea = false;

        m_eOldInputState = InputState.INPUT_NOTPRESSED;
    }

    public Vector2 ButtonSize
    {
        get
        {
            return this.m_rUnpressedTexture.ScaledTextureSize;
        }
    }

    public override void Init()
    {
        m_bOldTouchState = CM_InputManager.IsTouching;
        m_bFirstTouchWasInTriggerArea = false;
        m_eOldInputState = InputState.INPUT_NONE;
    }

    public override void UpdateValue()
    {
        //Register the first touch status if it is changed
        if (!m_bOldTouchState && CM_InputManager.IsTouching)
        {
            // The pointer y is flipped against the screen height before each trigger test.
            if (m_triggerRect.Contains(new Vector2(CM_InputManager.PointerPosition.x, CM_Utils.ScreenHeight - CM_InputManager.PointerPosition.y)))
                m_bFirstTouchWasInTriggerArea = true;
            else
                m_bFirstTouchWasInTriggerArea = false;
        }

        m_bOldTouchState = CM_InputManager.IsTouching;

        //Register how the button is being pressed
        InputState eInputState = InputState.INPUT_NOTPRESSED;

        // Disabled and off buttons bypass the transitions and are forced to INPUT_NOTPRESSED,
        // ending any press without a released step.
        if (m_eCurrentState != States.STATE_DISABLED && m_eCurrentState != States.STATE_OFF)
        {
            // A touch outside the trigger gives INPUT_NOTPRESSED, so sliding off a held button
            // drops it without INPUT_RELEASED and an on-release button does not fire.
            if (CM_InputManager.IsTouching)
                if (m_triggerRect.Contains(new Vector2(CM_InputManager.PointerPosition.x, CM_Utils.ScreenHeight - CM_InputManager.PointerPosition.y)))
                {
                    if (m_eOldInputState == InputState.INPUT_NOTPRESSED || m_eOldInputState == InputState.INPUT_RELEASED)
                        eInputState = InputState.INPUT_PRESSED;
                    else if (m_eOldInputState == InputState.INPUT_PRESSED || m_eOldInputState == InputState.INPUT_HOLD)
                        eInputState = InputState.INPUT_HOLD;
                }
                else
                    eInputState = InputState.INPUT_NOTPRESSED;
            else
                if (m_eOldInputState == InputState.INPUT_NOTPRESSED || m_eOldInputState == InputState.INPUT_RELEASED)
                    eInputState = InputState.INPUT_NOTPRESSED;
                else if (m_eOldInputState == InputState.INPUT_PRESSED || m_eOldInputState == InputState.INPUT_HOLD)
                    eInputState = InputState.INPUT_RELEASED;

            m_eOldInputState = eInputState;
        }
        else
        {
            eInputState = m_eOldInputState = InputState.INPUT_NOTPRESSED;
        }

        //Update the state value
        if (
                (m_bFirstTouchWasInTriggerArea) &&
                (
                    (m_eType == Type.TYPE_ONRELEASE && eInputState == InputState.INPUT_RELEASED) ||
                    (m_eType == Type.TYPE_ONPRESS && eInputState == InputState.INPUT_PRESSED) ||
                    (m_eType == Type.TYPE_ONPRESSANDHOLD && (eInputState == InputState.INPUT_PRESSED || eInputState == InputState.INPUT_HOLD))
                )
            )
            m_CurrentValue = CM_GUIComponent.Values.VALUE_ACTIVE;
        else
            m_CurrentValue = CM_GUIComponent.Values.VALUE_INACTIVE;

        //Update the corresponding texture
        if (m_eCurrentState == States.STATE_ON)
        {
            // On-release buttons show the pressed texture while held, though they only activate
            // when the press lifts.
            if (m_bFirstTouchWasInTriggerArea && (eInputState == InputState.INPUT_PRESSED || eInputState == InputState.INPUT_HOLD))
                m_rCurrentTexture = m_rPressedTexture;
            else
                m_rCurrentTexture = m_rUnpressedTexture;
        }
        else if (m_eCurrentState == States.STATE_DISABLED)
            m_rCurrentTexture = m_rDisabledTexture;

        if (m_eCurrentState == States.STATE_ON || m_eCurrentState == States.STATE_DISABLED)
        {
            // Custom output stretches the whole texture, UV rect 0,0,1,1, over m_outputRect
            // instead of drawing at m_texturePos.
            if (m_bCustomOutput)
                m_rCurrentTexture.UpdateAndDrawWithCustomCoords(m_outputRect, new Rect(0, 0, 1, 1), false, true);
            else
                m_rCurrentTexture.UpdateAndDraw(m_texturePos, false, true);
        }

        // The sound is tied to the value, so press-and-hold buttons play it on every active call
        // and the other types once per activation.
        if (m_CurrentValue == Values.VALUE_ACTIVE && m_eSoundFX != CM_Utils.SFXId.SFX_NONE)
            CM_AudioManager.Instance.PlaySoundAtPoint(m_eSoundFX, Vector3.zero);
    }
}
