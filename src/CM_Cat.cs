/*
 * Runs an enemy cat as a state machine driven by level messages. Each FixedUpdate first checks the
 * phase messages, then calls the Update method for the current state, which asks for a next state.
 * SaveCurrentState then picks one pending request by priority (END, then IDLE, then BARKINGDOG,
 * else the latest) and runs the matching Initialize method. States move and turn the cat only by
 * setting m_vPointToReach and m_vPointToLook, which UpdateInterpolation springs toward;
 * m_vNullPoint means no goal. Targets are the level objects that carry PROP_CAT_TARGET, picked by
 * cell range with rats preferred, and timed phases use fixed-time deadlines.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Implements enemy Cat behaviour.
/// </summary>
public class CM_Cat : CM_LevelObject
{
    /// <summary>
    /// The target kept by UpdateAlertState, which InitializeAttackState and UpdateAttackState go on
    /// using; it is null until one is chosen and is reset to null when InitializeAlertState finds a
    /// target.
    /// </summary>
    public CM_LevelObject   TargetEnemy
    {
        get { return m_rChosenTarget; }
    }
    
    public override void Awake()
    {
        m_eObjectType = CM_LevelObject.Type.TYPE_CAT;
        
        base.Awake();
        
        AddProperty(CM_LevelObject.Property.PROP_DOG_TARGET);
        AddProperty(CM_LevelObject.Property.PROP_SMELLRESIZER);
        
        // The start pose is stored once so that InitializeIdleState can snap the cat back to it
        // every time the level returns to idle.
        m_vStartPosition = transform.position;
        m_qStartRotation = transform.rotation;
        
        m_rCatObject = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_CAT_OBJ]);
        
        m_rJumpEmitter = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_CAT_JUMP_EMITTER]).GetComponent<ParticleSystem>();
        m_rStompEmitter = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_CAT_STOMP_EMITTER]).GetComponent<ParticleSystem>();
        
        // One weighted-target entry is registered per state except IDLE. Each Initialize method
        // switches m_rWeightedTarget.CurrentState so that the entry follows the cat's behaviour.
        m_rWeightedTarget = new CM_WeightedTarget(m_rGameLevel.CameraManager, this, m_rGameLevel.FeedbackGenerator);
        m_rWeightedTarget.AddState((int)States.STATE_REST, 0.0f, 0.0f, 0.0f);
        m_rWeightedTarget.AddState((int)States.STATE_ALERT, 0.3f, 0.0f, 0.0f);
        m_rWeightedTarget.AddState((int)States.STATE_ATTACK, 0.0f, 2.0f, 1.0f);
        m_rWeightedTarget.AddState((int)States.STATE_BARKINGDOG, 0.5f, 2.0f, 1.0f);
        m_rWeightedTarget.AddState((int)States.STATE_BRAWL, 0.0f, 1.0f, 1.0f);
        m_rWeightedTarget.AddState((int)States.STATE_END, 0.0f, 0.0f, 0.0f);
    }
    
    public override void Start ()
    {
        base.Start();
        // The target list is gathered once here, after every scene object's Awake has run, so
        // objects given PROP_CAT_TARGET later are never considered by FindBestTarget.
        m_vTargetList = m_rGameLevel.GetLevelObjectsWithProperty(CM_LevelObject.Property.PROP_CAT_TARGET);
        
        // The cat itself starts idle, but the weighted target starts in REST because no IDLE entry
        // was registered.
        CurrentState = (int)States.STATE_IDLE;
        m_rWeightedTarget.CurrentState = (int)States.STATE_REST;
    }
    
    private void InitializeIdleState()
    {
        // Reactivates the model that InitializeBrawlState hides and the collider that
        // InitializeEndState disables, so a cat can be reused after a run.
        if(m_rCatObject != null)
        {
            if (!m_rCatObject.active)
            {
                m_rCatObject.SetActiveRecursively(true);
            }
        }
        
        if (!this.collider.enabled)
        {
            this.collider.enabled = true;
        }
        
        transform.position = m_vStartPosition;
        transform.rotation = m_qStartRotation;
        
        // Clearing both goals stops UpdateInterpolation from pulling the cat away from the start
        // pose it was just snapped to.
        m_vPointToReach = m_vPointToLook = m_vNullPoint;
        
        m_eLastMotionSet = CM_Utils.MotionSetId.MSID_CAT_IDLE;
        m_rCatObject.animation.CrossFade(CM_Utils.m_sdictMotionSetNames[m_eLastMotionSet], CM_Utils.m_fAnimationBlendingTime);
        
        // Clears particles left over from a previous run.
        m_rJumpEmitter.Clear();
        m_rStompEmitter.Clear();
        
           // The flag makes the first rest after idle keep the plain idle animation.
           // UpdateRestState clears it after one tick, so later rests play the awake idle.
           m_bSleeping = true;
    }

    private void UpdateIdleState()
    {
        // Only the run-phase message wakes the cat; until then it stays idle.
        if (m_rMessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_RUN_PHASE) != null)
        {
            CurrentState = (int)States.STATE_REST;
        }
    }

    private void InitializeRestState()
    {
        m_vPointToReach = m_vPointToLook = m_vNullPoint;
        
        if(!m_bSleeping)
        {
            m_eLastMotionSet = CM_Utils.MotionSetId.MSID_CAT_IDLE_AWAKE;
            m_rCatObject.animation.CrossFade(CM_Utils.m_sdictMotionSetNames[m_eLastMotionSet], CM_Utils.m_fAnimationBlendingTime);
        }
        
        m_rWeightedTarget.CurrentState = (int)States.STATE_REST;
    }

    private void UpdateRestState()
    {
       // Both checks run each tick. If both ask for a state in one tick, SaveCurrentState's
       // priority picks BARKINGDOG over ALERT.
       if(FindBestTarget(null) != null)
       {
            CurrentState = (int)States.STATE_ALERT;
       }
    
       if(IsDogBarkingAtMe())
       {
            CurrentState = (int)States.STATE_BARKINGDOG;
       }
       
       m_bSleeping = false;
    }

    private void InitializeAlertState()
    {
        m_vPointToLook = m_vPointToReach = m_vNullPoint;
        
        // If the target has gone between the request and this call, the animation and weighted
        // state are left as they were. UpdateAlertState then finds nothing and sends the cat back
        // to rest.
        if(FindBestTarget(null) != null)
        {
            m_rCatObject.animation.CrossFade(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_CAT_SCARED], CM_Utils.m_fAnimationBlendingTime_Zero);
            m_rCatObject.animation.CrossFadeQueued(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_CAT_IDLE_ALERT], CM_Utils.m_fAnimationBlendingTime);
            m_eLastMotionSet = CM_Utils.MotionSetId.MSID_CAT_IDLE_ALERT;

            m_rWeightedTarget.CurrentState = (int)States.STATE_ALERT;
       
            m_bAttacking = false;
            m_rChosenTarget = null;
        }
    }

    private void UpdateAlertState()
    {
        // Passing the current target lets FindBestTarget keep it while it stays in range, rather
        // than jumping to another object.
        CM_LevelObject rTarget = FindBestTarget(m_rChosenTarget);
       
        if (rTarget != null)
        {
            // m_bAttacking latches on the first tick a target is in attack range, so the countdown
            // starts only once. Example: m_AlertTimeLength 1.0 at fixed time 10.0 gives a deadline
            // of 11.0, and the jump starts on the first tick at or after 11.0.
            if (TargetIntoAttackRange(rTarget))
            {
                if (!m_bAttacking)
                {    
                    m_fAlertEndTime = Time.fixedTime + m_AlertTimeLength;
                }
                
                m_bAttacking = true;
                m_vLastTargetPosition = rTarget.transform.position;

                m_vPointToLook = m_vLastTargetPosition; 
                // The look point is flattened to the cat's own z so that turning stays in the
                // cat's plane.
                m_vPointToLook.z = transform.position.z;
            
                // The attack clip is crossfaded only when it is not already playing; otherwise it
                // would restart every tick.
                if(!m_rCatObject.animation.IsPlaying(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_CAT_ATTACK]))
                {
                    m_rCatObject.animation.CrossFade(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_CAT_ATTACK], CM_Utils.m_fAnimationBlendingTime);
                    m_eLastMotionSet = CM_Utils.MotionSetId.MSID_CAT_ATTACK;
                }
            }
            else if(m_rChosenTarget != null && m_rChosenTarget.GetInstanceID() != rTarget.GetInstanceID())
            {
                m_bAttacking = false;

                m_rCatObject.animation.CrossFade(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_CAT_SCARED], CM_Utils.m_fAnimationBlendingTime_Zero);
                m_rCatObject.animation.CrossFadeQueued(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_CAT_IDLE_ALERT], CM_Utils.m_fAnimationBlendingTime);
                m_eLastMotionSet = CM_Utils.MotionSetId.MSID_CAT_IDLE_ALERT;
            }
            
            m_rChosenTarget = rTarget;
             
            // Sent every alert tick, including while the target is only in alert range.
            MessageHandler.SendMessage(m_rChosenTarget.MessageHandler, new CM_LevelMessage(MessageID.MSGID_CAT_IS_ATTACKING, this.MessageHandler, this));
            
             if (m_bAttacking)
            {
                if (GetFixedTime() >= m_fAlertEndTime)
                {
                    // A zero m_vLastTargetPosition marks that the target was in attack range at
                    // take-off. GetAttackCellWorldPosition then aims at the target's live
                    // position, UpdateAttackState sends slowdown messages, and the attack ends in
                    // a brawl. Otherwise the last stored position is the jump goal.
                    if (TargetIntoAttackRange(m_rChosenTarget))
                    {
                        m_vLastTargetPosition = Vector3.zero;
                    }
                    
                    m_rJumpEmitter.Play();
                    CurrentState = (int)States.STATE_ATTACK;
                }
            }
        }
        else 
        {
            // With no target in either range, confused feedback plays on the neck joint and the
            // cat goes back to rest.
            GameObject neck = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_CAT_NECK_JOINT]);
            m_rGameLevel.FeedbackGenerator.RunFeedback(CM_FeedbackGenerator.FeedbackName.FEED_CAT_CONFUSED, neck);

            CurrentState = (int)States.STATE_REST;
        }

        if(IsDogBarkingAtMe())
        {
            CurrentState = (int)States.STATE_BARKINGDOG;
        }
    }

    private void InitializeAttackState()
    {
        if(m_rChosenTarget != null)
        {
            // The cat jumps to the centre of the target's cell. The look point lies two units
            // beyond it along the jump direction, so the cat keeps facing forward when it lands.
            m_vPointToReach = GetAttackCellWorldPosition(m_rChosenTarget);
            m_vPointToReach.z = transform.position.z;
    
            Vector3 direction = (m_vPointToReach - transform.position).normalized;
            
            m_vPointToLook = m_vPointToReach + (direction * 2.0f);
            
            m_eLastMotionSet = CM_Utils.MotionSetId.MSID_CAT_JUMP;
            m_rCatObject.animation.CrossFade(CM_Utils.m_sdictMotionSetNames[m_eLastMotionSet], CM_Utils.m_fAnimationBlendingTime);
            
            // Timing example: a 1.2 s jump clip, a 1.0 s stomp clip, m_TestJump_DiffTimeLength 0.2
            // and fixed time 5.0 give a stomp at 5.8 and an attack end at 5.8 + (1.0 - 0.4 - 0.2)
            // = 6.2.
            float fJumpAnimationLength       = m_rCatObject.animation[CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_CAT_JUMP]].length;
            float fStompJumpAnimationLength  = m_rCatObject.animation[CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_CAT_STOMP]].length;
            
            m_fJumpEndTime = Time.fixedTime + (fJumpAnimationLength - 0.4f);
            m_fAttackEndTime = m_fJumpEndTime + (fStompJumpAnimationLength - 0.4f - m_TestJump_DiffTimeLength);
            
            m_rWeightedTarget.CurrentState = (int)States.STATE_ATTACK;
        }
        else if(Debug.isDebugBuild)
        {
            // In debug builds, an attack with no target logs a warning and pauses the editor. In
            // other builds nothing is initialised.
            Debug.LogWarning("CM_Cat.InitializeAttackState: non c'è nessun target!");
            Debug.Break();
        }
    }

    private void UpdateAttackState()
    {
        if (IsDogBarkingAtMe())
        {
            CurrentState = (int)States.STATE_BARKINGDOG;
        }
        else
        {
            if(m_rChosenTarget != null)
            {
                MessageHandler.SendMessage(m_rChosenTarget.MessageHandler, new CM_LevelMessage(MessageID.MSGID_CAT_IS_ATTACKING, this.MessageHandler, this));
            }

            // Zero marker: the target receives MSGID_SLOWDOWN on every attack tick. In this class
            // the same message sets m_fAnimationSpeedRatio to the slowdown ratio.
            if(m_vLastTargetPosition == Vector3.zero)
            {     
                MessageHandler.SendMessage(m_rChosenTarget.MessageHandler, new CM_LevelMessage(MessageID.MSGID_SLOWDOWN, this.MessageHandler, this));
            }
             
            // The stomp crossfade happens once, because the deadline is then pushed to
            // float.MaxValue.
            if (GetFixedTime() >= m_fJumpEndTime)
            {
                m_eLastMotionSet = CM_Utils.MotionSetId.MSID_CAT_STOMP;
                m_rCatObject.animation.CrossFade(CM_Utils.m_sdictMotionSetNames[m_eLastMotionSet], CM_Utils.m_fAnimationBlendingTime_Zero);

                 m_fJumpEndTime = float.MaxValue;
            }
            
            if (GetFixedTime() >= m_fAttackEndTime)
            {
                m_rStompEmitter.Play();

                // An inactive target overwrites the zero marker with Vector3.one, which forces the
                // rest branch below instead of a brawl.
                if(!m_rChosenTarget.LevelObjectActive)
                {
                    m_vLastTargetPosition = Vector3.one;
                }

                if(m_vLastTargetPosition == Vector3.zero)
                {
                    // The brawl message tells the target to start its side of the fight.
                    CurrentState = (int)States.STATE_BRAWL;
                     MessageHandler.SendMessage(m_rChosenTarget.MessageHandler, new CM_LevelMessage(MessageID.MSGID_CAT_BRAWL, this.MessageHandler, this));
                }
                else
                {
                     CurrentState = (int)States.STATE_REST;
                }
            }
        }
    }

    private void InitializeBarkingDogState()
    {
        // Forgetting the previous dog makes UpdateBarkingDogState treat the first barking dog as
        // new and reposition the cat.
        m_vPointToLook = m_vPointToReach = m_vNullPoint;
        m_rBadDogObject = null;
        
        m_rCatObject.animation.CrossFade(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_CAT_SCARED], CM_Utils.m_fAnimationBlendingTime_Zero);
        m_rCatObject.animation.CrossFadeQueued(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_CAT_FUUU], CM_Utils.m_fAnimationBlendingTime);
        m_eLastMotionSet = CM_Utils.MotionSetId.MSID_CAT_FUUU;
    
        m_rWeightedTarget.CurrentState = (int)States.STATE_BARKINGDOG;
    }

    private void UpdateBarkingDogState()
    {
        CM_LevelObject rDogBarkObject = null;
        Vector3 vHitPosition = Vector3.zero;
        
        // The boolean result is not needed, because a null dog already means no bark message
        // arrived this tick. The cat therefore stays in this state only while barks keep coming.
        IsDogBarkingAtMe(out rDogBarkObject, out vHitPosition);
        
        if(rDogBarkObject == null)
        {
            m_rBadDogObject = null;
            CurrentState = (int)States.STATE_REST;
        }
        else if(m_rBadDogObject == null || m_rBadDogObject.GetInstanceID() != rDogBarkObject.GetInstanceID())
        {
            m_rBadDogObject = rDogBarkObject;
        
            Vector3 vNewPosition = Vector3.zero;
            
            Vector3 vHitPositionCell = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(vHitPosition);
            Vector3 vDogCell         = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(m_rBadDogObject.transform.position);
            
            // In cell coordinates, distance 1 or less covers the dog's own cell and its four side
            // neighbours; a diagonal cell is about 1.41 away. Example: a dog at cell (4,2) hitting
            // (5,2) puts the cat two cell widths along the dog's right, snapped to a cell centre.
            // A hit at (7,2) puts the cat at the centre of (7,2).
            if(Vector3.Distance(vHitPositionCell, vDogCell) <= 1)
            {
                Vector2 vCellSize = CM_WorldDescriptor.CellSize;
                vNewPosition     = m_rBadDogObject.transform.position + (m_rBadDogObject.transform.right * vCellSize.x * 2);
                vNewPosition = m_rGameLevel.WorldDescriptor.GetCellCenterWorldPositionFromWorldPosition(vNewPosition);
            }
            else
            {
                vNewPosition = m_rGameLevel.WorldDescriptor.GetCellCenterWorldPosition(vHitPositionCell);
            }

            transform.position      = vNewPosition;
            // The cat turns toward the dog by composing a look-at rotation with its current
            // rotation, the same way UpdateInterpolation turns it.
            transform.rotation      = CM_Utils.LookAtRotationQuaternion(transform.right, -transform.forward, (m_rBadDogObject.transform.position - transform.position), Vector3.back) * transform.rotation;
            
            m_vPointToReach = m_vPointToLook = m_vNullPoint;
        }
    }

    private void InitializeBrawlState()
    {
        m_vPointToReach = m_vPointToLook = m_vNullPoint;

        // The brawl lasts CM_Utils.m_fRatVSCatBrawlTime seconds of fixed time. The model stays
        // hidden until InitializeIdleState reactivates it.
        m_fEndBrawlTime = Time.fixedTime + CM_Utils.m_fRatVSCatBrawlTime;
        m_rCatObject.SetActiveRecursively(false);
        m_rWeightedTarget.CurrentState = (int)States.STATE_BRAWL;
    }

    private void UpdateBrawlState()
    {
        if (GetFixedTime() >= m_fEndBrawlTime)
        {
            CurrentState = (int)States.STATE_END;
        }
    }

    private void InitializeEndState()
    {
        m_vPointToReach = m_vPointToLook = m_vNullPoint;
        
        // The end state is final within a run. Only the edit-phase check in FixedUpdate leads out
        // of it, back to idle.
        m_rCatObject.animation.Stop();
        this.collider.enabled = false;
        
        m_rWeightedTarget.CurrentState = (int)States.STATE_END;
    }

    private void UpdateEndState()
    {
    }

    /// <summary>
    /// Each object in m_vTargetList falls into the attack bucket or, failing that, the alert
    /// bucket. The choice goes in order: the given target if it is a rat in attack range, then the
    /// first rat in attack range, else the last attack-range object. With nothing in attack range,
    /// it takes the given target if in alert range, then the first alert-range rat, else the last.
    /// It returns null when both buckets are empty. rAttackRangeTarget may be null.
    /// </summary>
    private CM_LevelObject FindBestTarget(CM_LevelObject rAttackRangeTarget)
    {
        CM_LevelObject rBestTarget = null;
        
        Vector3 vCellPosition = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(transform.position);
        
        bool bIsIntoAttackRangeTarget = false;
        bool bIsIntoAlertRangeTarget = false;

        ArrayList vAttackRangeTargets = new ArrayList(0);
        ArrayList vAlertRangeTargets = new ArrayList(0);
        
        foreach (CM_LevelObject rObject in m_vTargetList)
        {
            Vector3 vCurrentTargetCellPosition = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(rObject.transform.position);
            
            if(CM_Utils.IsIntoCellRange(vCellPosition, vCurrentTargetCellPosition, m_AttackCellRange))
            {
                vAttackRangeTargets.Add(rObject);
                
                if(rAttackRangeTarget != null && rAttackRangeTarget.GetInstanceID() == rObject.GetInstanceID())
                {
                    bIsIntoAttackRangeTarget = true;
                }
            }
            else if(CM_Utils.IsIntoCellRange(vCellPosition, vCurrentTargetCellPosition, m_AlertCellRange))
            {
                vAlertRangeTargets.Add(rObject);
                
                if(rAttackRangeTarget != null && rAttackRangeTarget.GetInstanceID() == rObject.GetInstanceID())
                {
                    bIsIntoAlertRangeTarget = true;
                }
            }
        }

        // rBestTarget is always null here; the check only keeps every step in the same form.
        if(rBestTarget == null && bIsIntoAttackRangeTarget && rAttackRangeTarget.ObjectType == CM_LevelObject.Type.TYPE_RAT)
        {
            rBestTarget = rAttackRangeTarget;
        }
        
        if(rBestTarget == null)
        {
            foreach (CM_LevelObject rObject in vAttackRangeTargets)
            {
                rBestTarget = rObject;
                
                if(rObject.ObjectType == CM_LevelObject.Type.TYPE_RAT)
                {
                    break;
                }
            }
        }

        // This is reached only when no object is in attack range, because the loop above takes any
        // attack-range object.
        if(rBestTarget == null && bIsIntoAlertRangeTarget)
        {
            rBestTarget = rAttackRangeTarget;
        }
        
        if(rBestTarget == null)
        {
            foreach (CM_LevelObject rObject in vAlertRangeTargets)
            {
                rBestTarget = rObject;
                
                if(rObject.ObjectType == CM_LevelObject.Type.TYPE_RAT)
                {
                    break;
                }
            }
        }
        
        return rBestTarget;
    }
    
    private bool TargetIntoAttackRange(CM_LevelObject rTarget)
    {
        return TargetIntoRange(rTarget, m_AttackCellRange);
    }

    private bool TargetIntoAlertRange(CM_LevelObject rTarget)
    {
        return TargetIntoRange(rTarget, m_AlertCellRange);
    }
    
    /// <summary>
    /// Compares the cells of the cat and the target using CM_Utils.IsIntoCellRange with the given
    /// range. It returns false for a null target.
    /// </summary>
    private bool TargetIntoRange(CM_LevelObject rTarget, int iRange)
    {
        bool bIntoRange = false;
        
        if(rTarget != null)
        {
            Vector3 vCellPosition = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(transform.position);
            Vector3 vCurrentTargetCellPosition = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(rTarget.transform.position);
            
            if(CM_Utils.IsIntoCellRange(vCellPosition, vCurrentTargetCellPosition, iRange))
            {
                bIntoRange = true;
            }
        }
    
        return bIntoRange;
    }

    private bool IsDogBarkingAtMe()
    {
        CM_LevelObject rDog = null;
        Vector3 vHitPosition = Vector3.zero;
        
        return IsDogBarkingAtMe(out rDog, out vHitPosition);
    }
    
    /// <summary>
    /// Both outputs are reset first, so they are null and zero when no bark is found. It returns
    /// true only if a MSGID_DOG_IS_BARKING message was received and it is a CM_LevelBarkingMessage;
    /// a message with that ID but another type counts as no bark. The hit position is the point
    /// stored in the message's hit info.
    /// </summary>
    private bool IsDogBarkingAtMe(out CM_LevelObject rDog, out Vector3 vHitPosition)
    {
        bool bDogBarkingAtMe = false;
        
        rDog = null;
        vHitPosition = Vector3.zero;
        
        CM_BaseMessage     rBaseMessage = MessageHandler.ReceivedMessageWithID(MessageID.MSGID_DOG_IS_BARKING);
        CM_LevelBarkingMessage rLevelMessage = rBaseMessage as CM_LevelBarkingMessage;;
        
        if((rBaseMessage != null) && (rLevelMessage != null))
        {
            rDog = rLevelMessage.m_rLevelObject;
            vHitPosition = rLevelMessage.m_hitInfo.point;
            
            bDogBarkingAtMe = true;
        }
        
        return bDogBarkingAtMe;
    }
    
    private Vector3 GetAttackCellWorldPosition(CM_LevelObject rTarget)
    {
        Vector3 vAttackPosition = Vector3.zero;
        
        // Zero is the marker set in UpdateAlertState for aiming at the target's current position
        // rather than the remembered one.
        if(m_vLastTargetPosition == Vector3.zero)
        {
            vAttackPosition = m_rGameLevel.WorldDescriptor.GetCellCenterWorldPositionFromWorldPosition(rTarget.transform.position);
        }
        else
        {
            vAttackPosition = m_rGameLevel.WorldDescriptor.GetCellCenterWorldPositionFromWorldPosition(m_vLastTargetPosition);
        }
        
        return vAttackPosition;
    }

    /// <summary>
    /// The values, cast to int, serve as both CurrentState and the weighted-target state keys.
    /// STATE_NONE and STATE_COUNT have no case in either switch.
    /// </summary>
    public enum States
    {
        STATE_NONE = -1,
        
        STATE_IDLE = 0,
        STATE_REST,
        STATE_ALERT,
        STATE_ATTACK,
        STATE_BARKINGDOG,
        STATE_BRAWL,
        STATE_END,
        
        STATE_COUNT 
    }

    #region non_default_methods

    public override void FixedUpdate()
    {
        // Phase checks are skipped while idle, so the slowdown ratio keeps its last value there.
        // Edit and final phase messages can both arrive in one tick; SaveCurrentState then prefers
        // END.
        if(CurrentState != (int)States.STATE_IDLE)
        {
            if(MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_EDIT_PHASE) != null)
            {
                CurrentState = (int)States.STATE_IDLE;
            }
            
            if(MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_FINAL_PHASE) != null)
            {
                CurrentState = (int)States.STATE_END;
            }
			
            // The slowdown lasts only while the message keeps arriving; any tick without it puts
            // the ratio back to 1.
            if(MessageHandler.ReceivedMessageWithID(MessageID.MSGID_SLOWDOWN) != null)
			{
				m_fAnimationSpeedRatio = CM_Utils.m_fAnimationSlowdownSpeedRatio;
			}
			else
			{
				m_fAnimationSpeedRatio = 1.0f;
			}
        }
        
        switch ((States)CurrentState)
        {
            case States.STATE_IDLE:
                UpdateIdleState();
                break;
            case States.STATE_REST:
                UpdateRestState();
                break;
            case States.STATE_ALERT:
                UpdateAlertState();
                break;
            case States.STATE_ATTACK:
                UpdateAttackState();
                break;
            case States.STATE_BARKINGDOG:
                UpdateBarkingDogState();
                break;
            case States.STATE_BRAWL:
                UpdateBrawlState();
                break;
            case States.STATE_END:
                UpdateEndState();
                break;
        }
        
        // Interpolation runs after the state update, so goals set this tick take effect at once.
        UpdateInterpolation();
        
        base.FixedUpdate();
    }
    
    public override void Update()
    {
        if(Debug.isDebugBuild && Input.GetKey(KeyCode.F5))
        {
            // Debug view on F5: squares 2r+1 wide are drawn around the cat. For example, alert
            // range 3 gives 7 and attack range 1 gives 3, in red for attack and blue for alert.
            Vector3 vAlertRangeCellSize     = new Vector3(2 * m_AlertCellRange + 1, 2 * m_AlertCellRange + 1, 0.01f);
            Vector3 vAttackRangeCellSize    = new Vector3(2 * m_AttackCellRange + 1, 2 * m_AttackCellRange + 1, 0.01f);
            
            CM_Utils.DrawRect(transform.position - vAttackRangeCellSize, transform.position + vAttackRangeCellSize, Color.red);
            CM_Utils.DrawRect(transform.position - vAlertRangeCellSize, transform.position + vAlertRangeCellSize, Color.blue);
            
            // The cross is skipped for the zero marker, which stands for no stored position.
            if(m_vLastTargetPosition != Vector3.zero) 
            {
                CM_Utils.DrawCross(m_vLastTargetPosition, 0.5f, Color.black);
            }
        }
        
        string strMotionSetName = string.Empty;
        
        if(CM_Utils.m_sdictMotionSetNames.TryGetValue(m_eLastMotionSet, out strMotionSetName))
        {
			// The speed is changed, and the clip crossfaded again, only when the ratio differs, so
			// this runs once per change rather than every frame.
			if(m_rCatObject.animation[strMotionSetName].speed != m_fAnimationSpeedRatio)
			{
	       		m_rCatObject.animation[strMotionSetName].speed = m_fAnimationSpeedRatio;
	            m_rCatObject.animation.CrossFade(strMotionSetName, CM_Utils.m_fAnimationBlendingTime);
			}
        }

        base.Update();
    }

    /// <summary>
    /// When there is no goal, the current points follow the cat's own pose, a point two units along
    /// its right for the look. A newly set goal then springs from the actual pose, not a stale
    /// value. Position uses m_AttackTime and rotation uses m_BodyRotationTime, both scaled by the
    /// animation speed ratio.
    /// </summary>
    public void UpdateInterpolation()
    {
        // calcola quella a cui devo puntare per la posizione
        if(m_vPointToReach != m_vNullPoint)
        {
            m_vCurrentPointToReach  = CM_Utils.SpringInterpolationVector(m_vCurrentPointToReach, m_vPointToReach, m_AttackTime, m_fAnimationSpeedRatio);
            
            transform.position = m_vCurrentPointToReach;
        }
        else
        {
            m_vCurrentPointToReach = transform.position;
        }
        
        // calcola quella a cui devo puntare per la rotazione
        if(m_vPointToLook != m_vNullPoint)
        {
            m_vCurrentPointToLook= CM_Utils.SpringInterpolationVector(m_vCurrentPointToLook, m_vPointToLook, m_BodyRotationTime, m_fAnimationSpeedRatio);
            
            transform.rotation = CM_Utils.LookAtRotationQuaternion(transform.right, -transform.forward, (m_vCurrentPointToLook - transform.position), Vector3.back) * transform.rotation;
        }
        else
        {
            m_vCurrentPointToLook = transform.position + (transform.right * 2);
        }
    }

    public override void SaveCurrentState()
    {
        if(m_vChangeStateRequest.Count > 0)
        {
            // The list is copied and emptied before the Initialize methods and
            // base.SaveCurrentState run.
            ArrayList rClonedChangeStateRequest = m_vChangeStateRequest.Clone() as ArrayList;
            m_vChangeStateRequest.Clear();
            
            bool bGameStartEditPhaseMessage = false;
            bool bBarkingDogStateRequest = false;
            bool bFinalPhaseMessage = false;
            
            foreach (int iRequest in rClonedChangeStateRequest)
            {
                if(iRequest == (int)States.STATE_IDLE)
                {
                    bGameStartEditPhaseMessage = true;
                }
                else if(iRequest == (int)States.STATE_BARKINGDOG)
                {
                    bBarkingDogStateRequest = true;
                }
                else if(iRequest == (int)States.STATE_END)
                {
                    bFinalPhaseMessage = true;
                }
            }

            // Priority example: [ALERT, BARKINGDOG] gives BARKINGDOG, [BARKINGDOG, IDLE] gives
            // IDLE, and any list holding END gives END. [REST, ALERT] gives ALERT, the latest,
            // with a debug warning.
            if(bFinalPhaseMessage)
            {
                NextState = (int)States.STATE_END;
            }
            else if(bGameStartEditPhaseMessage)
            {
                NextState = (int)States.STATE_IDLE;
            }
            else if(bBarkingDogStateRequest)
            {
                NextState = (int)States.STATE_BARKINGDOG;
            }
            else
            {
                NextState = (int)rClonedChangeStateRequest[rClonedChangeStateRequest.Count - 1];
                
                if(Debug.isDebugBuild && rClonedChangeStateRequest.Count > 1)
                {
                    Debug.LogWarning("ATTENZIONE " + name + " ha subito più di un cambio di stato nello stesso frame.");
                }
            }
            
            // The Initialize method runs even when NextState equals the current state, so a
            // repeated request resets that state.
            switch ((States)NextState)
            {
                case States.STATE_IDLE:
                    InitializeIdleState();
                    break;
                case States.STATE_REST:
                    InitializeRestState();
                    break;
                case States.STATE_ALERT:
                    InitializeAlertState();
                    break;
                case States.STATE_ATTACK:
                    InitializeAttackState();
                    break;
                case States.STATE_BARKINGDOG:
                    InitializeBarkingDogState();
                    break;
                case States.STATE_BRAWL:
                    InitializeBrawlState();
                    break;
                case States.STATE_END:
                    InitializeEndState();
                    break;
            }
        }
        
        base.SaveCurrentState();
    }

    #endregion

    #region member_declarations

    /// <summary>
    /// Shortens the time between the stomp and the attack's end, as used in InitializeAttackState.
    /// </summary>
    public float                    m_TestJump_DiffTimeLength;

    /// <summary>
    /// Seconds a target must be tracked in attack range before the jump.
    /// </summary>
    public float m_AlertTimeLength    = 1.0f;
    public float m_AttackTime         = 0.05f;
    public float m_BodyRotationTime   = 1.0f;

    /// <summary>
    /// FindBestTarget tests attack range first, so objects within both ranges count as attack
    /// targets.
    /// </summary>
    public int   m_AlertCellRange     = 3;
    public int   m_AttackCellRange    = 1;

    private float       m_fAlertEndTime;
    /// <summary>
    /// Set to float.MaxValue once the stomp has started.
    /// </summary>
    private float       m_fJumpEndTime;
    private float       m_fAttackEndTime;

    private Vector3     m_vPointToReach;
    private Vector3     m_vCurrentPointToReach;
    
    private Vector3     m_vPointToLook;
    private Vector3     m_vCurrentPointToLook;

    /// <summary>
    /// A goal equal to this point means no goal, so UpdateInterpolation leaves the position or
    /// rotation alone.
    /// </summary>
    private readonly Vector3   m_vNullPoint = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);

    private bool                m_bSleeping;
    private bool                m_bAttacking;
    private ArrayList           m_vTargetList;
    private CM_LevelObject      m_rChosenTarget;
    /// <summary>
    /// The dog whose bark last repositioned the cat; null outside the barking state.
    /// </summary>
    private CM_LevelObject      m_rBadDogObject;
    /// <summary>
    /// Zero means jump at the live target and brawl; Vector3.one forces rest; any other value is a
    /// remembered target position.
    /// </summary>
    private Vector3             m_vLastTargetPosition = Vector3.zero;
    private Vector3             m_vStartPosition;
    private Quaternion          m_qStartRotation;
    private GameObject          m_rCatObject;
    private float               m_fEndBrawlTime;
    private CM_WeightedTarget   m_rWeightedTarget;
    private ParticleSystem      m_rJumpEmitter;
    private ParticleSystem      m_rStompEmitter;
    
    #endregion
}
