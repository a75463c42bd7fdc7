/*
 * Moves a mouse or a rat along the player's smell trail toward the cheese, one fixed step at a
 * time, driven by game-phase messages. FixedUpdate reads this step's messages, which can reset,
 * start or end the rodent. It runs the current state's update only when no state change was
 * requested, and SaveCurrentState then picks one request and runs its initializer. A follower
 * walks the trail backwards through Prev until PathManager.StartPoint. A rat wanders from cell to
 * cell until a confirmed point comes within reach.
 */
using UnityEngine;
using System.Collections;

// Mouse and rat: follow the smell trail to the cheese; a rat wanders until it meets the trail.
public class CM_Rodent : CM_LevelObject
{
	public enum RodentType
	{
		RODTYPE_MOUSE,
		RODTYPE_RAT
	}

	public enum FinalStateReason
	{
		REASON_NONE,
		REASON_CHEESE,
		REASON_CAT,
		REASON_RAT_BRAWL
	}

	/// <summary>
	/// IsRunning counts FOLLOW, WANDER, SEARCH and BRAWL as one range from STATE_FOLLOW to
	/// STATE_BRAWL, so any state inserted inside that range also counts as running.
	/// </summary>
	private enum States
	{
		STATE_NONE = -1,
		STATE_IDLE,
		STATE_INTRO,
		STATE_FOLLOW,
		STATE_WANDER,
		STATE_SEARCH,
		STATE_BRAWL,
		STATE_END
	}

	public RodentType	m_eRodentType	= RodentType.RODTYPE_MOUSE;
	public float		m_fWalkSpeed	= 2.0f;		// units/s (a cell is 2 units)
	public float		m_fRunSpeed		= 4.0f;
	/// <summary>
	/// Passed to PointsAreClose in CanReach, with the point's z replaced by the rodent's so that
	/// only the x/y distance matters.
	/// </summary>
	public float		m_fReachDistance	= 1.5f;	// a trail point this close can be taken up

	/// <summary>
	/// The four grid neighbours that PickWanderPoint adds to the rodent's cell coordinate.
	/// </summary>
	private static readonly Vector3[]				m_svDirections		= { Vector3.right, -Vector3.right, Vector3.up, -Vector3.up };
	/// <summary>
	/// IsBlocked casts once for each tag in turn, and a hit on any one of them blocks the move.
	/// </summary>
	private static readonly CM_Utils.StringLabel[]	m_svBlockingTags	= { CM_Utils.StringLabel.LABEL_TAG_DOOR, CM_Utils.StringLabel.LABEL_TAG_WALL_ENABLE, CM_Utils.StringLabel.LABEL_TAG_OBSTACLE };

	private FinalStateReason	m_eFinalReason	= FinalStateReason.REASON_NONE;
	/// <summary>
	/// Set only by Finish and cleared only by the IDLE initialisation; while it is true, brawl
	/// messages are ignored and LevelObjectActive is false.
	/// </summary>
	private bool				m_bTerminal;
	private bool				m_bScared;
	/// <summary>
	/// True while heading for m_vWanderPoint; it is cleared on arrival so that the next step picks
	/// a new cell.
	/// </summary>
	private bool				m_bWanderMoving;
	private float				m_fStateEndTime;
	private int					m_iLayerMask;
	private Vector3				m_vStartPosition;
	private Quaternion			m_qStartRotation;
	private Vector3				m_vWanderPoint;
	/// <summary>
	/// The trail point being walked to. It is kept through a brawl, so a rat with a target goes
	/// back to FOLLOW afterwards, while null sends it to WANDER.
	/// </summary>
	private CM_SmellPoint		m_rTargetPoint;
	private GameObject			m_rRodentObject;
	private ParticleSystem		m_rBrawlEmitter;

	public FinalStateReason FinalReason
	{
		get { return m_eFinalReason; }
	}

	public bool InTerminalState
	{
		get { return m_bTerminal; }
	}

	public override bool LevelObjectActive
	{
		get { return IsRunning && !m_bTerminal; }
	}

	private bool IsMouse
	{
		get { return m_eRodentType == RodentType.RODTYPE_MOUSE; }
	}

	private bool IsRunning
	{
		get { return CurrentState >= (int)States.STATE_FOLLOW && CurrentState <= (int)States.STATE_BRAWL; }
	}

	public override void Awake()
	{
		m_eObjectType = IsMouse ? Type.TYPE_MOUSE : Type.TYPE_RAT;

		base.Awake();

		AddProperty(Property.PROP_CAT_TARGET);
		AddProperty(Property.PROP_RODENT_TARGET);
		AddProperty(Property.PROP_CAN_USE_BUTTONS);
		AddProperty(Property.PROP_SMELLRESIZER);

		// Every IDLE initialisation restores this pose, so each return to the edit phase puts the
		// rodent back where the level placed it.
		m_vStartPosition = transform.position;
		m_qStartRotation = transform.rotation;

		m_rRodentObject = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_RODENT_OBJ]);
		m_rBrawlEmitter = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_RODENT_OBJ_BRAWL]).GetComponent<ParticleSystem>();

		m_iLayerMask = CM_Utils.GetLayerMaskFromLayerName(CM_Utils.HitLayer.LAYER_OBSTACLE);
	}

	public override void Start()
	{
		base.Start();

		CurrentState = (int)States.STATE_IDLE;
	}

	// State: IDLE (edit phase), back to the start pose
	private void InitializeIdleState()
	{
		transform.position = m_vStartPosition;
		transform.rotation = m_qStartRotation;

		m_bTerminal = false;
		m_eFinalReason = FinalStateReason.REASON_NONE;
		m_rTargetPoint = null;

		m_rRodentObject.SetActiveRecursively(true);
		m_rBrawlEmitter.Clear();

		// Clearing the last motion makes SetMotion cross-fade even when idle was already the last
		// motion, because SetMotion skips repeats.
		m_eLastMotionSet = CM_Utils.MotionSetId.MSID_NONE;
		SetMotion(Motion(CM_Utils.MotionSetId.MSID_MOUSE_IDLE, CM_Utils.MotionSetId.MSID_RAT_IDLE));
	}

	// State: INTRO, the mouse plays its begin and then lets the level go on
	private void InitializeIntroState()
	{
		SetMotion(Motion(CM_Utils.MotionSetId.MSID_MOUSE_BEGIN, CM_Utils.MotionSetId.MSID_RAT_IDLE));

		// float.MaxValue keeps a rat's UpdateIntroState from ever sending the end-of-intro
		// message. Only the mouse reports it, once its begin animation has played through.
		m_fStateEndTime = IsMouse ? Time.fixedTime + MotionLength() : float.MaxValue;
	}

	private void UpdateIntroState()
	{
		if (Time.fixedTime >= m_fStateEndTime)
		{
			// Resetting the time makes the message go out once rather than on every later step.
			m_fStateEndTime = float.MaxValue;
			MessageHandler.SendMessage(m_rGameLevel.MessageHandler, new CM_LevelMessage(MessageID.MSGID_RODENT_END_INTRO_STATE, MessageHandler, this));
		}
	}

	// State: FOLLOW, from m_rTargetPoint through Prev to the cheese
	private void UpdateFollowState()
	{
		if (!CanFollow(m_rTargetPoint))
		{
			CurrentState = (int)States.STATE_SEARCH;
			return;
		}

		// The rodent runs once the point's smell grade reaches SmellGradeHigh, which is 4 units/s
		// instead of 2 with the default speeds.
		bool bRun = m_rTargetPoint.SmellGrade >= CM_SmellPoint.SmellGradeHigh;
		SetMotion(MoveMotion(bRun));

		if (MoveTo(m_rTargetPoint.AdjustedPoint, bRun ? m_fRunSpeed : m_fWalkSpeed))
		{
			// Reaching the path's start point is reaching the cheese; any other point hands over
			// to the one before it.
			if (m_rTargetPoint == m_rGameLevel.PathManager.StartPoint)
			{
				Finish(FinalStateReason.REASON_CHEESE);
			}
			else
			{
				m_rTargetPoint = m_rTargetPoint.Prev;
			}
		}
	}

	// State: WANDER (rat), cell to cell until it meets the trail
	private void InitializeWanderState()
	{
		m_rTargetPoint = null;
		m_bWanderMoving = false;
	}

	private void UpdateWanderState()
	{
		// The scan goes through the points in trail order and stops at the first unconfirmed one,
		// so points after it are never considered. The first point within reach becomes the
		// target.
		for (CM_SmellPoint rPoint = m_rGameLevel.PathManager.StartPoint; rPoint != null && rPoint.IsConfirmed; rPoint = rPoint.Next)
		{
			if (CanReach(rPoint))
			{
				m_rTargetPoint = rPoint;
				CurrentState = (int)States.STATE_FOLLOW;
				return;
			}
		}

		if (!m_bWanderMoving)
		{
			// When no neighbouring cell is free, the rat plays its idle motion and tries again on
			// the next step.
			m_bWanderMoving = PickWanderPoint();
		}

		if (m_bWanderMoving)
		{
			SetMotion(m_bScared ? CM_Utils.MotionSetId.MSID_RAT_WALK_SCARED : CM_Utils.MotionSetId.MSID_RAT_IDLE_WALK);
			// MoveTo returns true on arrival, which clears the flag so that a new cell is picked
			// next time.
			m_bWanderMoving = !MoveTo(m_vWanderPoint, m_fWalkSpeed);
		}
		else
		{
			SetMotion(CM_Utils.MotionSetId.MSID_RAT_IDLE);
		}
	}

	// State: SEARCH, trail lost: the mouse stays, the rat wanders again
	private void InitializeSearchState()
	{
		SetMotion(Motion(CM_Utils.MotionSetId.MSID_MOUSE_SEARCH, CM_Utils.MotionSetId.MSID_RAT_SEARCH));
		// The search lasts as long as the search animation just set, since MotionLength reads
		// m_eLastMotionSet.
		m_fStateEndTime = Time.fixedTime + MotionLength();

		m_rGameLevel.FeedbackGenerator.RunFeedback(IsMouse ? CM_FeedbackGenerator.FeedbackName.FEED_MOUSE_CONFUSED : CM_FeedbackGenerator.FeedbackName.FEED_RAT_SURPRISED, gameObject);
		CM_AudioManager.Instance.PlaySoundAtPoint(IsMouse ? CM_Utils.SFXId.SFX_MOUSE_SQUIT_SEARCH : CM_Utils.SFXId.SFX_RAT_GROWL_SEARCH, transform.position);
	}

	private void UpdateSearchState()
	{
		// A mouse stays in SEARCH until the next phase message, while a rat goes back to wandering
		// when the animation ends.
		if (!IsMouse && Time.fixedTime >= m_fStateEndTime)
		{
			CurrentState = (int)States.STATE_WANDER;
		}
	}

	// State: BRAWL (rat against a cat), then it goes on
	private void InitializeBrawlState()
	{
		// The model is hidden and the particle emitter plays in its place for
		// CM_Utils.m_fRatVSCatBrawlTime seconds. Clearing the last motion makes the next SetMotion
		// cross-fade again.
		m_rRodentObject.SetActiveRecursively(false);
		m_rBrawlEmitter.Play();
		m_eLastMotionSet = CM_Utils.MotionSetId.MSID_NONE;

		m_fStateEndTime = Time.fixedTime + CM_Utils.m_fRatVSCatBrawlTime;
	}

	private void UpdateBrawlState()
	{
		if (Time.fixedTime >= m_fStateEndTime)
		{
			m_rRodentObject.SetActiveRecursively(true);
			m_rBrawlEmitter.Clear();

			CurrentState = (int)(m_rTargetPoint != null ? States.STATE_FOLLOW : States.STATE_WANDER);
		}
	}

	// State: END (final state reached, or final phase)
	private void InitializeEndState()
	{
		if (m_eFinalReason == FinalStateReason.REASON_CHEESE)
		{
			SetMotion(Motion(CM_Utils.MotionSetId.MSID_MOUSE_WIN, CM_Utils.MotionSetId.MSID_RAT_WIN));
		}
		else if (m_eFinalReason != FinalStateReason.REASON_NONE)
		{
			// Any reason other than the cheese or none, that is a cat or a rat brawl, shows the
			// caught motion together with the brawl particles.
			SetMotion(CM_Utils.MotionSetId.MSID_MOUSE_CATCHED);
			m_rBrawlEmitter.Play();
		}
		else
		{
			SetMotion(Motion(CM_Utils.MotionSetId.MSID_MOUSE_IDLE, CM_Utils.MotionSetId.MSID_RAT_IDLE));
		}
	}

	// Utility functions
	private void Finish(FinalStateReason eReason)
	{
		m_eFinalReason = eReason;
		m_bTerminal = true;

		// The level is told before the END state is requested, so it learns of the result in the
		// same step.
		MessageHandler.SendMessage(m_rGameLevel.MessageHandler, new CM_LevelMessage(MessageID.MSGID_RODENT_FINAL_STATE, MessageHandler, this));
		CurrentState = (int)States.STATE_END;

		// This default sound covers the cat and rat-brawl endings.
		CM_Utils.SFXId eSound = CM_Utils.SFXId.SFX_MOUSE_SQUIT_STRONG_GAMEOVER;
		if (eReason == FinalStateReason.REASON_CHEESE)
		{
			eSound = IsMouse ? CM_Utils.SFXId.SFX_MOUSE_CHEESE_REACHED : CM_Utils.SFXId.SFX_RAT_GROWL_WIN_VAR1;
		}
		CM_AudioManager.Instance.PlaySoundAtPoint(eSound, transform.position);
	}

	private void StartRun()
	{
		m_rTargetPoint = null;

		if (!IsMouse)
		{
			CurrentState = (int)States.STATE_WANDER;
			return;
		}

		// The mouse starts only if the trail's end is within reach
		CM_SmellPoint rEnd = m_rGameLevel.PathManager.ConnectionPoint;
		// The mouse starts only when ConnectionPoint is both close and followable; otherwise it
		// searches and stays where it is.
		if (CanReach(rEnd))
		{
			m_rTargetPoint = rEnd;
			CurrentState = (int)States.STATE_FOLLOW;
		}
		else
		{
			CurrentState = (int)States.STATE_SEARCH;
		}
	}

	private bool CanFollow(CM_SmellPoint rPoint)
	{
		// A point is followable only when it is confirmed, in STATE_REACHABLE and nothing blocks
		// the straight line to it. UpdateFollowState checks this on every step, so a door closing
		// mid-walk sends the rodent to SEARCH.
		return rPoint != null && rPoint.IsConfirmed && rPoint.CurrentState == CM_SmellPoint.States.STATE_REACHABLE && !IsBlocked(transform.position, rPoint.AdjustedPoint);
	}

	private bool CanReach(CM_SmellPoint rPoint)
	{
		Vector3 vPoint = rPoint.AdjustedPoint;
		vPoint.z = transform.position.z;

		return CM_Utils.PointsAreClose(transform.position, vPoint, m_fReachDistance) && CanFollow(rPoint);
	}

	// A closed door, a wall or an obstacle between two points
	private bool IsBlocked(Vector3 vFrom, Vector3 vTo)
	{
		// Both ends are set to the same fixed depth, so the cast runs parallel to the grid;
		// identical points skip the cast and count as free.
		vFrom.z = vTo.z = -0.25f;

		if (vFrom != vTo)
		{
			foreach (CM_Utils.StringLabel eTag in m_svBlockingTags)
			{
				if (CM_Utils.CheckFirstHitFromPoints(vFrom, vTo, CM_Utils.m_sdictLabels[eTag], m_iLayerMask))
				{
					return true;
				}
			}
		}

		return false;
	}

	// Random free neighbouring cell
	private bool PickWanderPoint()
	{
		CM_WorldDescriptor rWorld = m_rGameLevel.WorldDescriptor;
		Vector3 vCell = rWorld.GetCellFromWorldPosition(transform.position);
		ArrayList vFreeCells = new ArrayList();

		foreach (Vector3 vDirection in m_svDirections)
		{
			Vector3 vNextCell = vCell + vDirection;
			Vector3 vCenter = rWorld.GetCellCenterWorldPosition(vNextCell);

			// A neighbour is free when the world has it (index not negative), no wall lies between
			// the two cells and the line from the rodent to its centre hits no blocking tag.
			if (rWorld.CellToVectorIndex(vNextCell) >= 0 && !rWorld.IsThereAWallBetweenCells(vCell, vNextCell) && !IsBlocked(transform.position, vCenter))
			{
				vFreeCells.Add(vCenter);
			}
		}

		if (vFreeCells.Count > 0)
		{
			// With int arguments Random.Range excludes the upper bound, so any index from 0 to
			// Count-1 can be picked.
			m_vWanderPoint = (Vector3)vFreeCells[Random.Range(0, vFreeCells.Count)];
		}

		return vFreeCells.Count > 0;
	}

	// One fixed step towards vPoint, facing it; true when reached
	private bool MoveTo(Vector3 vPoint, float fSpeed)
	{
		vPoint.z = transform.position.z;

		Vector3 vDelta = vPoint - transform.position;
		// With walk speed 2, a ratio of 1 and a 0.02 s fixed step, each step is 0.04 units; a
		// point 0.03 away is snapped to and reported as reached rather than overshot.
		float fStep = fSpeed * m_fAnimationSpeedRatio * Time.fixedDeltaTime;

		if (vDelta.magnitude <= fStep)
		{
			transform.position = vPoint;
			return true;
		}

		// The rodent turns toward the remaining delta on each step before it moves.
		transform.rotation = CM_Utils.LookAtRotationQuaternion(transform.right, -transform.forward, vDelta, Vector3.back) * transform.rotation;
		transform.position += vDelta.normalized * fStep;

		return false;
	}

	private CM_Utils.MotionSetId Motion(CM_Utils.MotionSetId eMouse, CM_Utils.MotionSetId eRat)
	{
		return IsMouse ? eMouse : eRat;
	}

	// WALK_NORMAL, RUN_NORMAL, WALK_SCARED, RUN_SCARED follow each other for both rodents
	private CM_Utils.MotionSetId MoveMotion(bool bRun)
	{
		// For example, a scared mouse that runs gets MSID_MOUSE_WALK_NORMAL + 1 + 2, which is its
		// RUN_SCARED motion.
		return Motion(CM_Utils.MotionSetId.MSID_MOUSE_WALK_NORMAL, CM_Utils.MotionSetId.MSID_RAT_WALK_NORMAL) + (bRun ? 1 : 0) + (m_bScared ? 2 : 0);
	}

	private void SetMotion(CM_Utils.MotionSetId eMotion)
	{
		// Repeated requests for the current motion are ignored, so the animation is not restarted
		// on every step.
		if (eMotion != m_eLastMotionSet)
		{
			m_eLastMotionSet = eMotion;
			m_rRodentObject.animation.CrossFade(CM_Utils.m_sdictMotionSetNames[eMotion], CM_Utils.m_fAnimationBlendingTime);
		}
	}

	private float MotionLength()
	{
		// Returns the length of whichever motion was set last, so it must come after the SetMotion
		// call whose duration it measures.
		return m_rRodentObject.animation[CM_Utils.m_sdictMotionSetNames[m_eLastMotionSet]].length;
	}

	public override void FixedUpdate()
	{
		// Only one phase message is acted on per step, checked in this order.
		if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_EDIT_PHASE) != null)
		{
			CurrentState = (int)States.STATE_IDLE;
		}
		else if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_INTRO_PHASE) != null)
		{
			CurrentState = (int)States.STATE_INTRO;
		}
		else if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_RUN_PHASE) != null)
		{
			StartRun();
		}
		else if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_FINAL_PHASE) != null)
		{
			CurrentState = (int)States.STATE_END;
		}

		// Both flags are recomputed on each step from that step's messages, so slowdown and fear
		// hold only while their messages keep arriving.
		m_fAnimationSpeedRatio = MessageHandler.ReceivedMessageWithID(MessageID.MSGID_SLOWDOWN) != null ? CM_Utils.m_fAnimationSlowdownSpeedRatio : 1.0f;
		m_bScared = MessageHandler.ReceivedMessageWithID(MessageID.MSGID_CAT_IS_ATTACKING) != null;

		if (IsRunning && !m_bTerminal)
		{
			// A cat brawl ends a mouse but only interrupts a rat, and rodent-brawl messages end
			// only a mouse.
			if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_CAT_BRAWL) != null)
			{
				if (IsMouse)
				{
					Finish(FinalStateReason.REASON_CAT);
				}
				else
				{
					CurrentState = (int)States.STATE_BRAWL;
				}
			}
			else if (IsMouse && (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_RODENT_BRAWL_MASTER) != null ||
			                     MessageHandler.ReceivedMessageWithID(MessageID.MSGID_RODENT_BRAWL_SLAVE) != null))
			{
				Finish(FinalStateReason.REASON_RAT_BRAWL);
			}
		}

		// a state change requested in this step takes over
		if (m_vChangeStateRequest.Count == 0)
		{
			switch ((States)CurrentState)
			{
				case States.STATE_INTRO:
					UpdateIntroState();
					break;
				case States.STATE_FOLLOW:
					UpdateFollowState();
					break;
				case States.STATE_WANDER:
					UpdateWanderState();
					break;
				case States.STATE_SEARCH:
					UpdateSearchState();
					break;
				case States.STATE_BRAWL:
					UpdateBrawlState();
					break;
			}
		}

		base.FixedUpdate();
	}

	public override void Update()
	{
		string strMotionSetName = string.Empty;

		if (CM_Utils.m_sdictMotionSetNames.TryGetValue(m_eLastMotionSet, out strMotionSetName))
		{
			// When the speed ratio changes, the current animation gets the new speed and is
			// cross-faded again; if the last motion has no name in the dictionary, nothing is
			// changed.
			if (m_rRodentObject.animation[strMotionSetName].speed != m_fAnimationSpeedRatio)
			{
				m_rRodentObject.animation[strMotionSetName].speed = m_fAnimationSpeedRatio;
				m_rRodentObject.animation.CrossFade(strMotionSetName, CM_Utils.m_fAnimationBlendingTime);
			}
		}

		base.Update();
	}

	public override void SaveCurrentState()
	{
		if (m_vChangeStateRequest.Count > 0)
		{
			// IDLE (edit phase) has the highest priority
			NextState = m_vChangeStateRequest.Contains((int)States.STATE_IDLE) ? (int)States.STATE_IDLE : (int)m_vChangeStateRequest[m_vChangeStateRequest.Count - 1];
			m_vChangeStateRequest.Clear();

			switch ((States)NextState)
			{
				case States.STATE_IDLE:
					InitializeIdleState();
					break;
				case States.STATE_INTRO:
					InitializeIntroState();
					break;
				case States.STATE_WANDER:
					InitializeWanderState();
					break;
				case States.STATE_SEARCH:
					InitializeSearchState();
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
}
