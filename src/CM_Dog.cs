using UnityEngine;
using System.Collections;

/// <summary>
/// Guard dog level object. It stays idle until the run phase, then casts two parallel rays ahead,
/// barks, and messages every target those rays reach.
/// </summary>
public class CM_Dog : CM_LevelObject {
	
	public enum States {
		STATE_NONE = -1,
		STATE_IDLE,
		STATE_ALERT,
		STATE_BARK,
		STATE_END,
		STATE_COUNT,
	}
	
	ArrayList m_vTargetTags;             // Vector of tags of possible target of this dog

	GameObject m_rDogObject;             // Link to the child GameObject that is directly the head and body of the dog
	CM_WeightedTarget m_rWeightedTarget; // Link to its weighted target
	
	int 	m_iLayerMask;                // Bits mask of layers to be used for rejecting undesired rays

	Vector3 m_vRaysDirection   = Vector3.zero; // Direction of the two check rays
	Vector3 m_vLeftRayOrigin   = Vector3.zero; // Origin for the leftmost point for vision checking 
	Vector3 m_vRightRayOrigin  = Vector3.zero; // Origin for the rightmost point for vision checking
	
	public CM_Dog() : base() {
	}
	
	public override void Awake() {
		m_eObjectType = Type.TYPE_DOG;
		
		base.Awake();

		// Redefinition of the type of smell resizing to be performed
		AddProperty(Property.PROP_SMELLRESIZER);
		
		m_rDogObject = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOG_OBJ]);
		
		m_rWeightedTarget = new CM_WeightedTarget (m_rGameLevel.CameraManager, this, m_rGameLevel.FeedbackGenerator);
		
		// Small-medium has all-zero parameters and is used in idle and alert. Medium-large (0.5,
		// 2.0, 1.0) is used while barking; the alert and bark initializers switch between the two.
		m_rWeightedTarget.AddState((int)CM_WeightedTarget.State.STATE_SMALL_MEDIUM, 
		                             0.0f, 0.0f, 0.0f);
		m_rWeightedTarget.AddState((int)CM_WeightedTarget.State.STATE_MEDIUM_LARGE, 
		                             0.5f, 2.0f, 1.0f);
		
		// Both obstacles and agents are in the mask, so the rays collide with either kind of
		// object.
		m_iLayerMask = CM_Utils.GetLayerMaskFromLayerName(CM_Utils.HitLayer.LAYER_OBSTACLE) 
			           |CM_Utils.GetLayerMaskFromLayerName(CM_Utils.HitLayer.LAYER_AGENT); 
	}

	public override void Start() {
		base.Start();
		
		// Get tags of every dog target		
		m_vTargetTags = new ArrayList();
		// Tags are collected only once, here. With no PROP_DOG_TARGET objects the list stays
		// empty, and IsTargetVisible then always returns false.
		ArrayList vTargets = m_rGameLevel.GetLevelObjectsWithProperty(CM_LevelObject.Property.PROP_DOG_TARGET);
		foreach(CM_LevelObject rLevelObject in vTargets) {
			// Duplicate tags are dropped, so each tag costs one pair of raycasts per check.
			bool bAlreadyListed = false;
			
			foreach(string zTag in m_vTargetTags) {
				if(zTag == rLevelObject.tag) {
					bAlreadyListed = true;
					break;
				}
			}
			
			if(bAlreadyListed == false) {
				m_vTargetTags.Add(rLevelObject.tag);
			}
		}
		
		// Dog is considered idle until a target is in sight
		CurrentState = (int)CM_Dog.States.STATE_IDLE; // initial update will set up the first state
		m_rWeightedTarget.CurrentState = (int)CM_WeightedTarget.State.STATE_SMALL_MEDIUM;
	}
	
	// State: IDLE
	// The dog rests until the run phase of the game starts, then it goes on alert.
	private void InitializeIdleState() {
		m_eLastMotionSet = CM_Utils.MotionSetId.MSID_DOG_IDLE;
		m_rDogObject.animation.CrossFade(CM_Utils.m_sdictMotionSetNames[m_eLastMotionSet], 
		                                 CM_Utils.m_fAnimationBlendingTime);
	}
	
	private void UpdateIdleState() {		
		if(MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_RUN_PHASE) != null) {
			CurrentState = (int)CM_Dog.States.STATE_ALERT;
		}
	}
	
	// State: ALERT
	// The dog watches in front of itself; as soon as a target comes into sight
	// it starts barking.
	private void InitializeAlertState() {
		m_eLastMotionSet = CM_Utils.MotionSetId.MSID_DOG_IDLE;
		m_rDogObject.animation.CrossFade(CM_Utils.m_sdictMotionSetNames[m_eLastMotionSet],
		                                 CM_Utils.m_fAnimationBlendingTime);
		
		m_rWeightedTarget.CurrentState = (int)CM_WeightedTarget.State.STATE_SMALL_MEDIUM;
	}
	
	private void UpdateAlertState() {
		if(IsTargetVisible() == true) {
			CurrentState = (int)CM_Dog.States.STATE_BARK;
		}
	}
	
	// State: BARK
	// The dog barks and notifies every target in sight. When no target is visible
	// anymore it goes back on alert.
	private void InitializeBarkState() {
		m_eLastMotionSet = CM_Utils.MotionSetId.MSID_DOG_BARK;
		
		// The alert clip snaps in with zero blend time and the bark clip is queued after it.
		// m_eLastMotionSet names the bark, so the speed changes in Update apply to the bark clip.
		m_rDogObject.animation.CrossFade(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_DOG_ALERT],
			CM_Utils.m_fAnimationBlendingTime_Zero);		
		m_rDogObject.animation.CrossFadeQueued(CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_DOG_BARK],
		                                       CM_Utils.m_fAnimationBlendingTime);
		
		m_rWeightedTarget.CurrentState = (int)CM_WeightedTarget.State.STATE_MEDIUM_LARGE;
	}
	
	private void UpdateBarkState() {
		if(IsTargetVisible() == true) {
			// Runs on every fixed step while a target stays visible, so targets get a message each
			// step. IsTargetVisible must run first because it refreshes the ray fields that
			// SendMessageToTargets reads.
			SendMessageToTargets();
		} else {
			CurrentState = (int)CM_Dog.States.STATE_ALERT;
		}
	}
	
	// State: END
	// Entered in the final phase of the game: the animation is stopped and the
	// dog no longer reacts.
	private void InitializeEndState() {
		m_rDogObject.animation.Stop();
	}
	
	private void UpdateEndState() {
	}
	
	// Utility functions
	private void SendMessageToTargets() {
		ArrayList     vUniqueRaycastHits = new ArrayList();	
		ArrayList     vTotalRaycastHits  = new ArrayList();
		
		// Get objects hit by rays
		foreach(string zTag in m_vTargetTags) {
			// Uses the same origins and direction as the last IsTargetVisible call, but collects
			// every hit along each ray.
			vTotalRaycastHits.AddRange(CM_Utils.CheckAllHitsFromRay(m_vLeftRayOrigin, m_vRaysDirection, m_rGameLevel.WorldDescriptor.GridDiagonal,
			                                                        zTag, m_iLayerMask));
			vTotalRaycastHits.AddRange(CM_Utils.CheckAllHitsFromRay(m_vRightRayOrigin, m_vRaysDirection, m_rGameLevel.WorldDescriptor.GridDiagonal,
			                                                        zTag, m_iLayerMask));
		}
		
		// Remove from the list possible duplicates
		foreach(RaycastHit rTotalRaycastHit in vTotalRaycastHits) {
			bool bDuplicated = false;
			
			foreach(RaycastHit rUniqueRaycastHit in vUniqueRaycastHits) {
				if(rUniqueRaycastHit.collider.gameObject.GetInstanceID() == rTotalRaycastHit.collider.gameObject.GetInstanceID()) {					
					bDuplicated = true;
				}
			}
			
			if(bDuplicated == false) {
				vUniqueRaycastHits.Add(rTotalRaycastHit);
			}
		}
		
		// Send message to all uniques remained
		foreach(RaycastHit rUniqueRaycastHits in vUniqueRaycastHits) {
			CM_LevelBarkingMessage rMessage = new CM_LevelBarkingMessage(MessageHandler, this, rUniqueRaycastHits);

			// Each hit object must carry a CM_LevelObject component.
			MessageHandler.SendMessage(rUniqueRaycastHits.collider.gameObject.GetComponent<CM_LevelObject>().MessageHandler,
			                           rMessage);
		}
	}
	
	/// <summary>
	/// Builds two parallel rays starting from the back corners of a box 80% of the cell size,
	/// centred on the dog's cell. Example: a 1x1 cell facing (1,0) from centre (cx,cy) gives half
	/// sizes of 0.4. Both origins move back to (cx-0.4, cy), then sideways along (0,±1) to (cx-0.4,
	/// cy±0.4).
	/// </summary>
	private void CalculateRays(out Vector3 vLeftOrigin, out Vector3 vRightOrigin, out Vector3 vDirection) {
		// Get Current Dog Position
		Vector3 vDogCell = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(this.transform.position);
		// Snapping to the cell centre keeps the rays on the grid whatever the dog's exact
		// position.
		Vector3 vDogPosition = m_rGameLevel.WorldDescriptor.GetCellCenterWorldPosition(vDogCell);

		// Get collider half sizes
		Vector2 vHalfSizes = 	CM_WorldDescriptor.CellSize * 0.5f * 0.8f;

		// Calculate direction
		vDirection = CM_Utils.Get8DirVectorFromRotation(this.transform.rotation.eulerAngles.z);
		
		// Move origin along the direction of the dog
		float  fOriginTranslation    = Mathf.Abs(vDirection.x * vHalfSizes.x + vDirection.y * vHalfSizes.y);
		
		vRightOrigin  = vDogPosition - vDirection * fOriginTranslation;
		vLeftOrigin   = vDogPosition - vDirection * fOriginTranslation;
		
		// Move origins at the right and at the left
		Vector3 vRightTranslation = CM_Utils.RotMat_HalfPi_Clockwise.MultiplyVector(vDirection);
		Vector3 vLeftTranslation = CM_Utils.RotMat_HalfPi_CounterClockwise.MultiplyVector(vDirection);
		
		vRightOrigin += vRightTranslation * Mathf.Abs(vRightTranslation.x * vHalfSizes.x + vRightTranslation.y * vHalfSizes.y);
		vLeftOrigin  += vLeftTranslation  * Mathf.Abs(vLeftTranslation.x  * vHalfSizes.x + vLeftTranslation.y  * vHalfSizes.y);
		
		// Both rays run at z = -0.25 whatever the dog's own z.
		vRightOrigin.z = -0.25f;
		vLeftOrigin.z  = -0.25f;
	} 

	private bool IsTargetVisible() {
		// Side effect: stores the rays in fields that SendMessageToTargets reuses in the same
		// step.
		CalculateRays(out m_vLeftRayOrigin, out m_vRightRayOrigin, out m_vRaysDirection);
		
		bool bTargetVisible = false;
		foreach(string zTag in m_vTargetTags) {
			// Ray length is the grid diagonal, so a ray spans the grid. The dog sees a target as
			// soon as either ray passes CheckFirstHitFromPoints for any tag.
			if(CM_Utils.CheckFirstHitFromPoints(m_vLeftRayOrigin,  m_vLeftRayOrigin  + m_vRaysDirection * m_rGameLevel.WorldDescriptor.GridDiagonal, zTag, m_iLayerMask) == true ||
			   CM_Utils.CheckFirstHitFromPoints(m_vRightRayOrigin, m_vRightRayOrigin + m_vRaysDirection * m_rGameLevel.WorldDescriptor.GridDiagonal, zTag, m_iLayerMask) == true) {
				bTargetVisible = true;
				break;
			}
		}
		
		return bTargetVisible;
	}
	
	public override void FixedUpdate() {
		// Phase messages are handled only outside IDLE, since IDLE watches for the run-phase
		// message itself. If edit and final phase arrive in the same step, both are set and
		// SaveCurrentState gives IDLE priority.
		if(CurrentState != (int)CM_Dog.States.STATE_IDLE) {
			if(MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_EDIT_PHASE) != null) {
				CurrentState = (int)CM_Dog.States.STATE_IDLE;
			}

			if(MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_FINAL_PHASE) != null) {
				CurrentState = (int)CM_Dog.States.STATE_END;
			}

			// Outside IDLE the ratio drops back to 1 on any step without a slowdown message. In
			// IDLE it keeps its last value.
			if(MessageHandler.ReceivedMessageWithID(MessageID.MSGID_SLOWDOWN) != null) {
				m_fAnimationSpeedRatio = CM_Utils.m_fAnimationSlowdownSpeedRatio;
			} else {
				m_fAnimationSpeedRatio = 1.0f;
			}
			
		}
		
		switch((States)CurrentState) {
		case States.STATE_IDLE:
			UpdateIdleState();
			break;
		case States.STATE_ALERT:
			UpdateAlertState();
			break;
		case States.STATE_BARK:
			UpdateBarkState();
			break;
		case States.STATE_END:
			UpdateEndState();
			break;
		default:
			break;
		}
		
		// call parent behavior		
		base.FixedUpdate();
	}
	
	public override void Update() {
		string zMotionSetName = string.Empty;
		if (CM_Utils.m_sdictMotionSetNames.TryGetValue(m_eLastMotionSet, out zMotionSetName) == true) {
			// TryGetValue skips motion sets that have no clip name.
			if (m_rDogObject.animation[zMotionSetName].speed != m_fAnimationSpeedRatio) { // avoid unexecessary movements restarts
				m_rDogObject.animation[zMotionSetName].speed = m_fAnimationSpeedRatio;
				m_rDogObject.animation.CrossFade(zMotionSetName,
				                        		 CM_Utils.m_fAnimationBlendingTime);
			}
		}

		// call parent behavior
		base.Update();
	}
	
	public override void SaveCurrentState() {
		// Applies the changes requested since the last save. The list is copied and then cleared
		// so no request carries over.
		if(m_vChangeStateRequest.Count > 0) {
			ArrayList vEventList = m_vChangeStateRequest.Clone() as ArrayList;
			m_vChangeStateRequest.Clear();
			
			bool bRequestForIdleOccured = false;
			foreach(int iStateId in vEventList) {
				if(iStateId == (int)States.STATE_IDLE) {
					bRequestForIdleOccured = true;
				}
			}

			// IDLE has got the highest priority!
			if(bRequestForIdleOccured == true) {
				NextState = (int)States.STATE_IDLE;
			} else {
				// Otherwise the last request wins: [ALERT, BARK] gives BARK, with a warning in
				// debug builds.
				NextState = (int)vEventList[vEventList.Count - 1];			
	
				if(Debug.isDebugBuild && vEventList.Count > 1) {
					Debug.LogWarning("ATTENZIONE " + this.name + " ha subito più di un cambio di stato nello stesso frame.");
				}
			}
			
			// The initializer runs even when NextState equals the current state, so requesting
			// that state again replays its entry animation.
			switch((States)NextState) {
			case States.STATE_IDLE:
				InitializeIdleState();
				break;
			case States.STATE_ALERT:
				InitializeAlertState();
				break;
			case States.STATE_BARK:
				InitializeBarkState();
				break;
			case States.STATE_END:
				InitializeEndState();
				break;
			default:
				break;
			}
		}
		
		// call parent behavior
		base.SaveCurrentState();
	}
}
