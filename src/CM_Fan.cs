/*
 * Drives a fan tile modifier through idle, on and off states and, while on, lowers the tile
 * property of the cells its wind reaches. Awake shows only the base and LED pair of the configured
 * button channel, and caches the fan model, loop sound, blink interpolator and particle systems.
 * FixedUpdate runs the current state's Update method, which reacts to phase and button messages by
 * assigning CurrentState. SaveCurrentState reduces the pending change requests to one NextState
 * and runs the matching Initialize method. Entering on or off switches the collider, plays the
 * transition clip unless idle setup just posed the fan, and notifies the path manager.
 * GetActualLength is shared by ApplyModificator and DrawParticles, and raycasts cell by cell to
 * find how far the wind travels before something blocks it.
 */
using System.Collections;
using UnityEngine;

public class CM_Fan : CM_TileModifier
{
	/// <summary>
	/// State values are stored as ints in CurrentState and NextState. STATE_NONE is -1, so an init
	/// state left at NONE matches no case in FixedUpdate or SaveCurrentState.
	/// </summary>
	public enum States
	{
		STATE_NONE = -1,
		STATE_IDLE,
		STATE_ON,
		STATE_OFF
	};

	private GameObject		m_rFanObject;
	private GameObject		m_rLedOnObject;
	private GameObject      m_rLedOffObject;
    private ParticleSystem  m_rDustParticles;
    private ParticleSystem  m_rWindParticles;
    /// <summary>
    /// Set by InitializeIdleState and cleared by the next on or off entry, so that entry skips the
    /// GO_ON or GO_OFF transition clip and queues only the steady ON or OFF clip.
    /// </summary>
    private bool			m_bFromInit = false;
    /// <summary>
    /// Looping fan sound found in Awake by clip name. It stays null when no AudioSource carries
    /// that clip; Update checks for that case.
    /// </summary>
    private AudioSource     m_rOnLoop;
    private CM_FloatInterpolator m_rBlinkInterpolator;
    /// <summary>
    /// Most cells ahead of the fan that the wind can reach; GetActualLength walks at most this
    /// many.
    /// </summary>
    public int              m_iFanLengthAction = 2;

    /// <summary>
    /// Selects which LED pair and base model are shown and which button messages toggle the fan.
    /// CHANNEL_NONE leaves both LED references null.
    /// </summary>
    public CM_Button.Channel    m_eChannel = CM_Button.Channel.CHANNEL_NONE;
    /// <summary>
    /// State taken on the run-phase message, and used by InitializeIdleState to pose the fan and
    /// set the collider before play starts.
    /// </summary>
    public States               m_eInitState = States.STATE_NONE;
    /// <summary>
    /// Amount subtracted from m_expTileProperty of every covered cell while the fan is on.
    /// </summary>
    private readonly float      m_fMalusToSet = 2;

    public override void Awake()
    {
        m_eObjectType = CM_LevelObject.Type.TYPE_FAN;

        base.Awake();

        AddProperty(CM_LevelObject.Property.PROP_SMELLRESIZER);
    
        // FanObject
        m_rFanObject = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_OBJ]);

        // LED Red ON
        CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_LED1_ON_OBJ]).SetActiveRecursively(false);
        // LED Red OFF
        CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_LED1_OFF_OBJ]).SetActiveRecursively(false);
        // LED Green ON
        CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_LED2_ON_OBJ]).SetActiveRecursively(false);
        // LED Green OFF
        CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_LED2_OFF_OBJ]).SetActiveRecursively(false);
        // LED Blue ON
        CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_LED3_ON_OBJ]).SetActiveRecursively(false);
        // LED Blue OFF
        CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_LED3_OFF_OBJ]).SetActiveRecursively(false);

        // Base activation for correct channel
        // Base Red
        CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_BASE] + 1).SetActiveRecursively(false);
        // Base Green
        CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_BASE] + 2).SetActiveRecursively(false);
        // Base Blue
        CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_BASE] + 3).SetActiveRecursively(false);

        // Turn on only the right channel
        switch (m_eChannel)
        {
            // All six LEDs and all three bases were hidden above. Each channel case records its
            // LED pair and re-shows base 1, 2 or 3, whose name is the base label with that digit
            // appended.
            case CM_Button.Channel.CHANNEL_RED:
                {
                    m_rLedOnObject = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_LED1_ON_OBJ]);
                    m_rLedOffObject = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_LED1_OFF_OBJ]);
                    // Base
                    CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_BASE] + 1).SetActiveRecursively(true);
                }
                break;
            case CM_Button.Channel.CHANNEL_GREEN:
                {
                    m_rLedOnObject = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_LED2_ON_OBJ]);
                    m_rLedOffObject = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_LED2_OFF_OBJ]);
                    // Base
                    CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_BASE] + 2).SetActiveRecursively(true);
                }
                break;
            case CM_Button.Channel.CHANNEL_BLUE:
                {
                    m_rLedOnObject = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_LED3_ON_OBJ]);
                    m_rLedOffObject = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_LED3_OFF_OBJ]);
                    // Base
                    CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_BASE] + 3).SetActiveRecursively(true);
                }
                break;
            // With no channel, no LED objects are assigned and the antenna is hidden, so the LED
            // code in UpdateIdleState and Update skips this fan.
            default:
                {
                    CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_ANTENNA]).SetActiveRecursively(false);
                }
                break;
		}

        // Keeps the source whose clip matches the fan-on sound; if several match, the last one
        // found wins.
        foreach (AudioSource sfx in this.GetComponents<AudioSource>())
        {
            if (sfx.clip.name == CM_Utils.m_sdictSoundNames[CM_Utils.SFXId.SFX_FAN_ON])
            {
                m_rOnLoop = sfx;
            }
        }

        // Inizializza l'interpolatore sfarfallio
        m_rBlinkInterpolator = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_BLINK_AND_PAUSE);

        // Calcola l'oggetto delle DustParticles
        GameObject rDustParticles = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_DUST_PARTICLES_OBJ]);

        // Calcola l'oggetto delle WindParticles
        GameObject rWindParticles = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_FAN_WIND_PARTICLES_OBJ]);

        // Ottiene le componenti ParticleSystem delle particles
        m_rDustParticles = rDustParticles.GetComponent<ParticleSystem>();
        m_rWindParticles = rWindParticles.GetComponent<ParticleSystem>();
    }

    public override void Start()
    {
        base.Start();

        // The fan starts idle and leaves idle only on the run-phase message in UpdateIdleState.
        CurrentState = (int)States.STATE_IDLE;
    }

	// --------------------------------------------------------
	// IDLE
	// --------------------------------------------------------
	void InitializeIdleState()
	{
        // Poses the fan at the end of its steady clip without running a transition. ON jumps to
        // the clip's end and stops; OFF is left at its end time.
        if (m_eInitState == States.STATE_ON)
        {
            m_rFanObject.animation.Play(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FAN_ON]);
            m_rFanObject.animation[CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FAN_ON]].time = m_rFanObject.animation[CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FAN_ON]].length;
            m_rFanObject.animation.Stop(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FAN_ON]);

            // Enable the Path
            collider.enabled = true;
        }
        else if (m_eInitState == States.STATE_OFF)
        {
            m_rFanObject.animation.Play(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FAN_OFF]);
            m_rFanObject.animation[CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FAN_OFF]].time = m_rFanObject.animation[CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FAN_OFF]].length;

            // Disable the Path
            collider.enabled = false;
        }

        // Idle silences wind, dust and the loop sound whatever the init state is.
        m_rDustParticles.Stop();
        m_rWindParticles.Stop();

        m_rOnLoop.Stop();

        // The pose is already set above, so the next on or off entry skips its transition clip.
        m_bFromInit = true;
    }

    void UpdateIdleState()
    {
        // The run phase moves the fan to the configured init state. The button check is reached
        // only when that message is absent in the same step.
        if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_RUN_PHASE) != null)
        {
            CurrentState = (int)m_eInitState;
        }
        else if (m_rMessageHandler.ReceivedMessageWithID(CM_Button.GetMessageId(m_eChannel, true)) != null)
        {
            // A button message with the true flag restarts the blink interpolator from 0 to 1 over
            // the next 0.75 seconds of fixed time.
            m_rBlinkInterpolator.SetInterpolationValues(0f, 1f, Time.fixedTime, Time.fixedTime + 0.75f, CM_IntMethod.Options.OPT_NONE);
        }

        // Runs every idle step while a channel is set, so the LED pair follows CurrentValue. The
        // interpolator is advanced only until it reports Finished.
        if (m_eChannel != CM_Button.Channel.CHANNEL_NONE
        &&  m_rBlinkInterpolator != null)
        {
            if (!m_rBlinkInterpolator.Finished)
            {
                m_rBlinkInterpolator.Update(Time.fixedTime);
            }

            // On?
            if (m_rBlinkInterpolator.CurrentValue >= 1)
            {
                // Activation changes only when it differs, so repeated steps at the same value do
                // no work. Values strictly between 0 and 1 leave both LEDs as they were.
                if (!m_rLedOnObject.active)
                {
                    m_rLedOnObject.SetActiveRecursively(true);
                }

                if (m_rLedOffObject.active)
                {
                    m_rLedOffObject.SetActiveRecursively(false);
                }
            }
            // Off?
            else if (m_rBlinkInterpolator.CurrentValue <= 0)
            {
                if (!m_rLedOffObject.active)
                {
                    m_rLedOffObject.SetActiveRecursively(true);
                }

                if (m_rLedOnObject.active)
                {
                    m_rLedOnObject.SetActiveRecursively(false);
                }
            }
        }
    }

	// --------------------------------------------------------
	// OFF
	// --------------------------------------------------------
	void InitializeOffState()
	{
		// Disable the Path
        collider.enabled = false;

        // Right after idle setup the fan is already posed, so only the steady OFF clip is queued.
        // Otherwise GO_OFF plays first, and OFF follows it through CrossFadeQueued with zero blend
        // time.
        if (!m_bFromInit)
        {
            m_rFanObject.animation.Play(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FAN_GO_OFF]);
        }

		m_rFanObject.animation.CrossFadeQueued(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FAN_OFF], CM_Utils.m_fAnimationBlendingTime_Zero);

		// Clearing the flag makes later toggles during play show the transition.
		m_bFromInit = false;

        // Wind and dust stop at once rather than after the GO_OFF clip.
        m_rDustParticles.Stop();
        m_rWindParticles.Stop();

        m_rOnLoop.Stop();

		// Tells the path manager this modifier changed state. The collider was switched first, so
		// it is already in its new state when the message is sent.
		MessageHandler.SendMessage(m_rGameLevel.PathManager.MessageHandler, new CM_LevelMessage(MessageID.MSGID_TILEMODIFIER_CHANGESTATE, MessageHandler, this));
	}
	
	void UpdateOffState()
	{
        // Both on and off listen for the false-flag button message, so each such message toggles
        // the fan.
        if (m_rMessageHandler.ReceivedMessageWithID(CM_Button.GetMessageId(m_eChannel, false)) != null)
        {
            CurrentState = (int)States.STATE_ON;
        }

        if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_EDIT_PHASE) != null)
        {
            CurrentState = (int)States.STATE_IDLE;
        }
    }

	// --------------------------------------------------------
	// ON
	// --------------------------------------------------------
	void InitializeOnState()
	{	
		// Enable the Path
		collider.enabled = true;

        // As in InitializeOffState, right after idle setup only the steady ON clip is queued.
        if (!m_bFromInit)
        {
            m_rFanObject.animation.Play(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FAN_GO_ON]);
        }

		// DrawParticles acts only while this ON clip plays, and Update starts the loop sound only
		// once GO_ON is no longer playing.
		m_rFanObject.animation.CrossFadeQueued(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FAN_ON], CM_Utils.m_fAnimationBlendingTime_Zero);

		m_bFromInit = false;

		// Entering on sends the same change notice as off. The loop sound is not started here;
		// Update starts it.
		MessageHandler.SendMessage(m_rGameLevel.PathManager.MessageHandler, new CM_LevelMessage(MessageID.MSGID_TILEMODIFIER_CHANGESTATE, MessageHandler, this));
	}
	
	void UpdateOnState()
	{
        // Leaving on stops the loop sound right away. InitializeOffState and InitializeIdleState
        // also stop it.
        if (m_rMessageHandler.ReceivedMessageWithID(CM_Button.GetMessageId(m_eChannel, false)) != null)
        {
            CurrentState = (int)States.STATE_OFF;
            m_rOnLoop.Stop();
        }
        
        if ((MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_EDIT_PHASE) != null)
           || (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_FINAL_PHASE) != null))
        {
            CurrentState = (int)States.STATE_IDLE;
            m_rOnLoop.Stop();
        }

        // Runs every on step, so the dust follows the current wind length when blocking objects
        // change.
        DrawParticles();
	}

    // --------------------------------------------------------
    // Apply Modifier
    // --------------------------------------------------------

    public override void ApplyModificator(ArrayList i_worldtile)
    {
        // Only an on fan modifies tiles. The list is indexed by CellToVectorIndex, and each entry
        // holds an ExportData.
        if (CurrentState == (int)States.STATE_ON)
        {
            Vector3 vSingleLevCell = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(this.transform.position);
            Vector3 vSingleDirection = CM_Utils.Get8DirVectorFromRotation(this.transform.rotation.eulerAngles.z);

            // The y component is negated before stepping through cells. GetActualLength does the
            // same, so both walk the same line of cells.
            vSingleDirection.y *= -1;

            Vector3 vSingleLevCurrent = vSingleLevCell;

            // The inclusive bound covers the fan's own cell plus each reached cell. With a length
            // of 2, the cells at offsets 0, 1 and 2 each lose m_fMalusToSet, so three cells drop
            // by 2.
            for (int i = 0, max = GetActualLength(); i <= max; i++)
            {
                int index = m_rGameLevel.WorldDescriptor.CellToVectorIndex(vSingleLevCurrent);
                // Cells with a negative index are skipped, but the walk still advances past them.
                if (index >= 0)
                {
                    // The entry is read, changed and stored back, so the change is kept even when
                    // ExportData is a value type boxed in the list.
                    CM_WorldTile.ExportData l_worldtileData = (CM_WorldTile.ExportData)i_worldtile[index];
                    l_worldtileData.m_expTileProperty -= m_fMalusToSet;
                    i_worldtile[index] = l_worldtileData;
                }

                vSingleLevCurrent += vSingleDirection;
            }
        }
    }

    private int GetActualLength()
    {
        // Counts the cells ahead of the fan that the wind reaches, from 0 up to
        // m_iFanLengthAction.
        int iRealLength = 0;
        Vector3 vSingleLevCell = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(this.transform.position);
        Vector3 vSingleDirection = CM_Utils.Get8DirVectorFromRotation(this.transform.rotation.eulerAngles.z);

        vSingleDirection.y *= -1;

        // Starts one cell ahead. Each step casts from the fan's own cell center to the current
        // cell center, so the ray grows by one cell per step.
        Vector3 vSingleLevCurrent = vSingleLevCell + vSingleDirection;
        for (int i = 0; i < m_iFanLengthAction; ++i)
        {
            Vector3 vCellWorldCenterStartPos = m_rGameLevel.WorldDescriptor.GetCellCenterWorldPosition(vSingleLevCell);
            // Both ray ends are set to z -0.25, so every cast runs at the same depth.
            vCellWorldCenterStartPos.z = -0.25f;
            Vector3 vCellWorldCenterEndPos = m_rGameLevel.WorldDescriptor.GetCellCenterWorldPosition(vSingleLevCurrent);
            vCellWorldCenterEndPos.z = -0.25f;

            // The walk stops at the first ray whose first hit carries the obstacle, door or
            // wall-enable tag on the obstacle layer. For example, a length of 2 with a wall in the
            // second cell ahead returns 1.
            if (CM_Utils.CheckFirstHitFromPoints(vCellWorldCenterStartPos, vCellWorldCenterEndPos, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_OBSTACLE], CM_Utils.GetLayerMaskFromLayerName(CM_Utils.HitLayer.LAYER_OBSTACLE))
            ||  CM_Utils.CheckFirstHitFromPoints(vCellWorldCenterStartPos, vCellWorldCenterEndPos, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_DOOR], CM_Utils.GetLayerMaskFromLayerName(CM_Utils.HitLayer.LAYER_OBSTACLE))
            ||  CM_Utils.CheckFirstHitFromPoints(vCellWorldCenterStartPos, vCellWorldCenterEndPos, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_WALL_ENABLE], CM_Utils.GetLayerMaskFromLayerName(CM_Utils.HitLayer.LAYER_OBSTACLE)))
            {
                break;
            }

            iRealLength++;
            vSingleLevCurrent += vSingleDirection;
        }

        return iRealLength;
    }

    private void DrawParticles()
    {
        // Acts only while the steady ON clip plays, so nothing is drawn during GO_ON.
        if (m_rFanObject.animation.IsPlaying(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FAN_ON]))
        {
            int iCellFanLength = GetActualLength();
            float fParticlesStartOffset = 0;
            float fParticlesLifetime = 0;

            // Offset and lifetime grow with the reached length. A length of 0 keeps a 0.05
            // lifetime at offset 0.5, and any length above 3 leaves both at 0.
            switch (iCellFanLength)
            {
                case 0:
                    fParticlesStartOffset = 0.5f;
                    fParticlesLifetime = 0.05f;
                    break;

                case 1:
                    fParticlesStartOffset = CM_WorldDescriptor.CellSize.x * 0.5f;
                    fParticlesLifetime = 0.3f;
                    break;

                case 2:
                    fParticlesStartOffset = CM_WorldDescriptor.CellSize.x * 0.5f;
                    fParticlesLifetime = 0.6f;
                    break;

                case 3:
                    fParticlesStartOffset = CM_WorldDescriptor.CellSize.x * 0.5f;
                    fParticlesLifetime = 0.8f;
                    break;

                default:
                    break;
            }

            // Dust is placed past the last reached cell along the fan's right axis. With a length
            // of 2 and a cell width of 1, it lands 2.5 units out; its z is kept from its current
            // position.
            Vector3 vNewStartVector = this.transform.position + this.transform.right * (CM_WorldDescriptor.CellSize.x * iCellFanLength + fParticlesStartOffset);
            vNewStartVector.z = m_rDustParticles.gameObject.transform.position.z;
            m_rDustParticles.gameObject.transform.position = vNewStartVector;
            m_rDustParticles.startLifetime = fParticlesLifetime;
            // Both systems start only when the wind reaches at least one cell, and stop once it
            // reaches none. Lifetime and position are refreshed every call either way.
            if (!m_rDustParticles.isPlaying)
            {
                if (iCellFanLength > 0)
                {
                    m_rDustParticles.Play();
                    m_rWindParticles.Play();
                }
            }
            else if (iCellFanLength == 0)
            {
                m_rDustParticles.Stop();
                m_rWindParticles.Stop();
            }
        }
    }

    /// <summary>
    /// Maps red, green and blue to 0, 2 and 4, and any other channel to -1.
    /// </summary>
    private int GetFrameIndex(CM_Button.Channel eChannel)
    {
        int iFrame = -1;
        switch (eChannel)
        {
            // RED
            case CM_Button.Channel.CHANNEL_RED:
                iFrame = 0;
                break;

            // GREEN
            case CM_Button.Channel.CHANNEL_GREEN:
                iFrame = 2;
                break;

            // BLUE
            case CM_Button.Channel.CHANNEL_BLUE:
                iFrame = 4;
                break;

            default:
                break;
        }


        return iFrame;
    }

	// --------------------------------------------------------
	// FixedUpdate
	// --------------------------------------------------------
	public override void FixedUpdate()
	{
		// The current state's Update runs before the base FixedUpdate.
		switch((States)CurrentState)
		{
			case States.STATE_IDLE:
				UpdateIdleState();
			break;
			case States.STATE_ON:
				UpdateOnState();
			break;
			case States.STATE_OFF:
				UpdateOffState();
			break;
			default:
			break;
		}

        base.FixedUpdate();
    }

    public override void Update()
	{
        // Accendi i led durante le animazioni di accensione e spegnimento, spegnili altrimenti.
        if (CurrentState != (int)States.STATE_IDLE
            && m_rLedOnObject != null
            && m_rLedOffObject != null)
        {
            // Outside idle, the channel LED is lit only while a GO_ON or GO_OFF clip plays, and
            // shows off otherwise. Fans with no channel skip this through the null checks.
            if (m_rFanObject.animation.IsPlaying(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FAN_GO_ON])
            || m_rFanObject.animation.IsPlaying(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FAN_GO_OFF]))
            {
                if (!m_rLedOnObject.active)
                {
                    m_rLedOnObject.SetActiveRecursively(true);
                }

                if (m_rLedOffObject.active)
                {
                    m_rLedOffObject.SetActiveRecursively(false);
                }
            }
            else
            {
                if (m_rLedOnObject.active)
                {
                    m_rLedOnObject.SetActiveRecursively(false);
                }

                if (!m_rLedOffObject.active)
                {
                    m_rLedOffObject.SetActiveRecursively(true);
                }
            }
        }

        // Caso gioco normale - accendi la ventola se Ã¨ in run phase.
        if (CurrentState == (int)States.STATE_ON)
        {
		    // The loop plays only at normal time scale, once GO_ON has finished. Any other time
		    // scale stops the loop while the fan stays on.
		    if(Time.timeScale == 1)
		    {
			    if(m_rOnLoop != null && !m_rOnLoop.isPlaying && !m_rFanObject.animation.IsPlaying(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_FAN_GO_ON]))
			    {
				    m_rOnLoop.Play();
			    }
		    }
		    // Caso sound manager - spegni il suono loop della ventola se Ã¨ accesa.
		    else if(m_rOnLoop != null && m_rOnLoop.isPlaying)
		    {
			    m_rOnLoop.Stop();
		    }
	    }

        base.Update();
    }
	
	// --------------------------------------------------------
	// SaveCurrentState
	// --------------------------------------------------------
	public override void SaveCurrentState()
	{
        // Nothing is initialized unless at least one change request is pending.
        if (m_vChangeStateRequest.Count > 0)
        {
            // Works on a copy and clears the pending list before the chosen Initialize method
            // runs.
            ArrayList vCopy = m_vChangeStateRequest.Clone() as ArrayList;

            m_vChangeStateRequest.Clear();

            // An on request outranks every other one in the same batch, so [OFF, ON] gives ON.
            // Without one the last request wins, so [IDLE, OFF] gives OFF and logs a warning in
            // debug builds.
            bool bOnRequested = false;
            foreach (int i in vCopy)
            {
                if (i == (int)States.STATE_ON)
                {
                    bOnRequested = true;
                }
            }

            if (bOnRequested)
            {
                NextState = (int)States.STATE_ON;
            }
            else
            {
                NextState = (int)vCopy[vCopy.Count - 1];

                if (Debug.isDebugBuild && vCopy.Count > 1)
                {
                    Debug.LogWarning("ATTENZIONE " + name + " ha subito piÃ¹ di un cambio di stato nello stesso frame.");
                }
            }

            // The Initialize methods are private and run only here, so a new state's entry work
            // happens when the requests are settled, not when CurrentState is assigned.
            switch ((States)NextState)
            {
                case States.STATE_IDLE:
                    InitializeIdleState();
                    break;

                case States.STATE_ON:
                    InitializeOnState();
                    break;

                case States.STATE_OFF:
                    InitializeOffState();
                    break;

                default:
                    break;
            }
        }

        // The base call runs on every call, whether or not a request was pending.
        base.SaveCurrentState();
    }
}
