/*
 * Abstract base for GUI elements: holds the numeric name, message id, sound and the state set from
 * outside, and exposes the value that subclasses compute in UpdateValue. Init is an optional reset
 * hook that does nothing here.
 */
using UnityEngine;

public abstract class CM_GUIComponent
{

    public enum States
    {
        STATE_NONE = -1,
        STATE_ON,
        STATE_DISABLED,
        STATE_OFF,
        STATE_VISIBLE = STATE_NONE	// no tutorial override: the HUD sets the state as usual
    };

    public enum Values
    {
        VALUE_NONE = -1,
        VALUE_INACTIVE,
        VALUE_ACTIVE,

        /// <summary>
        /// Count of the real values, two, after the none marker.
        /// </summary>
        VALUE_COUNT
    };

    protected States m_eCurrentState = States.STATE_NONE;
    protected Values m_CurrentValue = Values.VALUE_NONE;

    protected int m_eButtonName;
    protected int m_eMessageId;
    protected CM_Utils.SFXId m_eSoundFX;


    /// <summary>
    /// Starts the value at inactive; the state stays STATE_NONE until it is set from outside.
    /// </summary>
    public CM_GUIComponent(int eButtonName, int eMessageId, CM_Utils.SFXId eSoundFX)
    {
        m_eButtonName = eButtonName;
        m_eMessageId = eMessageId;
        m_eSoundFX = eSoundFX;
        m_CurrentValue = Values.VALUE_INACTIVE;
    }

    public CM_GUIComponent(int eButtonName, CM_GUIButton button1, CM_GUIButton button2)
    {
        m_eButtonName = eButtonName;
        m_CurrentValue = Values.VALUE_INACTIVE;
    }


    /// <summary>
    /// Sets only the name, so the value stays VALUE_NONE until a subclass assigns it.
    /// </summary>
    public CM_GUIComponent(int eButtonName)
    {
        m_eButtonName = eButtonName;
    }


    public virtual States CurrentState
    {
        get
        {
            return m_eCurrentState;
        }
        set
        {
            m_eCurrentState = value;
        }
    }

    public virtual Values CurrentValue
    {
        get
        {
            return m_CurrentValue;
        }
    }

    public virtual int Name
    {
        get
        {
            return m_eButtonName;
        }
    }

    public virtual int MessageId
    {
        get
        {
            return m_eMessageId;
        }
    }

    public virtual void Init()
    {
    }

    public abstract void UpdateValue();
}
