/*
 * Runs a path-drawing tutorial: it places marker objects along a sample route, loops an animated
 * pointer along that route while the player is idle, and checks the player's drawn path against
 * ordered groups of grid cells. A caller drives it through FixedUpdate, which applies any queued
 * state via ChangeState and then runs that state's update, and through Update, which animates the
 * pointer only in IDLE. Inside this class IDLE moves to DRAWING when drawing begins, and DRAWING
 * moves to VALIDATE on touch release; every other move comes from callers setting NextState.
 * IsPathValid and IsSmellValid read the level's confirmed smell points and map them to cells
 * through the world descriptor.
 */
using UnityEngine;
using System.Collections;
using System;

public class CM_SamplePathTutorial {
	public enum States {
		STATE_NONE = -1,
		STATE_OFF,
		STATE_IDLE,
		STATE_DRAWING,
		STATE_VALIDATE,
		STATE_COUNT
	};
	/// <summary>
	/// Pointer cycle while idle: START spawns the pointer, START_PAUSE waits, MOVEMENT walks the
	/// points, and END waits and then restarts the cycle.
	/// </summary>
	public enum PenStates {
		STATE_NONE = -1,
		STATE_START,
		STATE_START_PAUSE,
		STATE_MOVEMENT,
		STATE_END,
		STATE_COUNT
	};
	/// <summary>
	/// PATH_TO_VALIDATE means the path so far follows the groups in order but has not yet reached
	/// the last group.
	/// </summary>
	public enum CheckPath {
		PATH_NOT_VALID,
		PATH_VALID,
		PATH_TO_VALIDATE
	};
	
	/// <summary>
	/// vTilesSequence holds groups of grid cells that the drawn path must pass in order;
	/// vPointsSequence holds the world points for the markers and the pointer. Pen speed keeps its
	/// field default until InitializePath sets it.
	/// </summary>
	public CM_SamplePathTutorial(CM_Level rGameLevel, Vector3[][] vTilesSequence, Vector3[] vPointsSequence, 
	                             bool bDrawPoints, 
	                             CM_FeedbackGenerator.FeedbackName eFeedbackName,
	                             bool bPointerFromConnection) {
		m_eCurrentState = States.STATE_NONE;
		// Queuing OFF makes the first FixedUpdate run InitializeOffState, which hides the markers.
		m_eNextState = States.STATE_OFF;
		
		m_rGameLevel = rGameLevel;
		m_vTileSequence = vTilesSequence;
		m_vPointsSequence = vPointsSequence;
		m_bDrawPoints = bDrawPoints;
		m_eFeedbackName = eFeedbackName;
		m_bPointerFromConnection = bPointerFromConnection;
		
		// When bDrawPoints is false, m_vPointsObjects stays null; the state initializers check for
		// that.
		if(m_bDrawPoints) {
			// Istanzio i punti del percorso campione e i relativi gameobject
			GameObject rPointsParent = new GameObject(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_TUTORIAL_NODE]);		
			m_vPointsObjects = new ArrayList(m_vPointsSequence.Length);
			for (int i = 0; i < m_vPointsSequence.Length; i++) {
				GameObject rCurNode = UnityEngine.Object.Instantiate(m_rGameLevel.PathManager.m_rSmellPointPrefab) as GameObject;
				rCurNode.name = CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SMELLPOINTS_NAME] + i;
				rCurNode.transform.parent = rPointsParent.transform;
				rCurNode.transform.position = m_vPointsSequence[i];

				// Ruoto il nodo, per come è fatto di default ha la punta sempre verso alto
				Vector3 vPreviousPoint = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_GOAL]).transform.position;
				// The first marker turns toward the goal object, and each later marker turns
				// toward the point before it.
				if(i > 0)
					vPreviousPoint = m_vPointsSequence[i-1];
				// The look-at rotation is composed with the prefab's own rotation, so the marker
				// turns toward vPreviousPoint.
				rCurNode.transform.rotation = CM_Utils.LookAtRotationQuaternion(	rCurNode.transform.right, 
			                                                                 	-rCurNode.transform.forward,
			                                                                 	vPreviousPoint - m_vPointsSequence[i],
			                                                                 	Vector3.back) * rCurNode.transform.rotation;			
				// Markers stay hidden until InitializeIdleState activates them.
				rCurNode.SetActiveRecursively(false);
				m_vPointsObjects.Add(rCurNode);
			}
		}
		
		// Unity's Plane(normal, d) holds the points where dot(normal, p) + d = 0; with normal
		// (0,0,-1) and d = -10, that is the plane z = -10, where the pointer is placed.
		m_rDrawPlane = new Plane(Vector3.back, -10f);

		m_ePenState = PenStates.STATE_NONE;
		m_rPenFeedback = null;
		m_rPenPositionInterpolator = new CM_Vector3Interpolator(CM_IntMethod.InterpolatorType.IT_LINEAR);
	}

	public States CurrentState {
		get { return m_eCurrentState; }
	}

	public States NextState {
		get { return m_eNextState; }
		set { m_eNextState = value; }
	}

	/// <summary>
	/// Replaces the route, destroys the old markers and builds new inactive ones. The new markers
	/// stay hidden until IDLE is entered again, because only InitializeIdleState activates them.
	/// </summary>
	public void InitializePath(Vector3[][] vNewTilesSequence, Vector3[] vNewPointsSequence, bool bDrawPoints, float fPenSpeed) {
		m_vTileSequence = vNewTilesSequence;
		m_vPointsSequence = vNewPointsSequence;
		m_bDrawPoints = bDrawPoints;
		m_fPenSpeed = fPenSpeed;
		
		if(m_vPointsObjects != null) {
			// All markers share one parent, so destroying the first marker's parent removes the
			// whole group.
			if(m_vPointsObjects.Count > 0)
				UnityEngine.Object.Destroy((m_vPointsObjects[0] as GameObject).transform.parent.gameObject);
			for (int i = 0; i < m_vPointsObjects.Count; i++) {
				UnityEngine.Object.Destroy(m_vPointsObjects[i] as UnityEngine.Object);
			}
			// After Clear the list is empty rather than null, so the Off and Idle loops still run
			// and do nothing when bDrawPoints is now false.
			m_vPointsObjects.Clear();			
		}

		if(m_bDrawPoints) {
			// Istanzio i punti del percorso campione e i relativi gameobject
			GameObject rPointsParent = new GameObject(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_TUTORIAL_NODE]);		
			m_vPointsObjects = new ArrayList(m_vPointsSequence.Length);
			for (int i = 0; i < m_vPointsSequence.Length; i++) {
				GameObject rCurNode = UnityEngine.Object.Instantiate(m_rGameLevel.PathManager.m_rSmellPointPrefab) as GameObject;
				rCurNode.name = CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SMELLPOINTS_NAME] + i;
				rCurNode.transform.parent = rPointsParent.transform;
				rCurNode.transform.position = m_vPointsSequence[i];

				// Ruoto il nodo, per come è fatto di default ha la punta sempre verso alto
				Vector3 vPreviousPoint = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_GOAL]).transform.position;
				if(i > 0)
					vPreviousPoint = m_vPointsSequence[i-1];				
				rCurNode.transform.rotation = CM_Utils.LookAtRotationQuaternion(	rCurNode.transform.right, 
				                                                                    -rCurNode.transform.forward,
                                                                                    vPreviousPoint - m_vPointsSequence[i],
                                                                       				Vector3.back) * rCurNode.transform.rotation;
				rCurNode.SetActiveRecursively(false);
				m_vPointsObjects.Add(rCurNode);
			}
		}	
	}

	private void InitializeOffState() {
		if(m_vPointsObjects != null) {
			foreach (GameObject rGameObject in m_vPointsObjects)
				rGameObject.SetActiveRecursively(false);
		}
	}

	private void UpdateOffState() {
	}

	private void InitializeIdleState() {
		// Each entry into IDLE restarts the pointer cycle from START.
		m_ePenState = PenStates.STATE_START;

		if(m_vPointsObjects != null) {
			foreach (GameObject rGameObject in m_vPointsObjects)
				rGameObject.SetActiveRecursively(true);
		}

		// The pointer stays still until the first UpdateIdleState confirms that no drawing is
		// under way.
		m_bCanAnimateLine = false;
	}

	private void UpdateIdleState() {
		// Drawing starts when the touch mode is MODE_DRAWING_RIGHT or the smell bar is sliding,
		// but only if there is at least one cell group to check.
		if((m_rGameLevel.PathManager.TouchState == CM_PathManager.TouchMode.MODE_DRAWING_RIGHT || m_rGameLevel.LevelHUD.SmellBarIsSliding) &&
		   m_vTileSequence != null && m_vTileSequence.GetLength(0) > 0) 
		{
			NextState = States.STATE_DRAWING;
			// Dropping the reference and clearing m_bCanAnimateLine stops Update from moving the
			// pointer or calling KeepAlive on it.
			m_rPenFeedback = null;
			m_bCanAnimateLine = false;
		} else {
			m_bCanAnimateLine = true;
		}
	}

	private void InitializeDrawingState() {
	}

	private void UpdateDrawingState() {
		// Releasing the touch ends drawing.
		if(!CM_InputManager.IsTouching) {
			NextState = States.STATE_VALIDATE;
		}	
	}

	private void InitializeValidateState() {		
	}

	/// <summary>
	/// Nothing in this class leaves VALIDATE; a caller has to assign NextState.
	/// </summary>
	private void UpdateValidateState() {
	}

	/// <summary>
	/// True while validation may still continue, that is, for PATH_VALID and PATH_TO_VALIDATE.
	/// </summary>
	public bool ContinueValidation(CheckPath ePathStatus) { 
		return ePathStatus == CheckPath.PATH_VALID || 
			   ePathStatus == CheckPath.PATH_TO_VALIDATE;
	}

	/// <summary>
	/// Walks the confirmed smell points from StartPoint and maps each one to a cell, ignoring
	/// points until one lands in a cell of group 0. From then on it records, for each point, the
	/// index of the first group containing its cell, or -1 if no group does. The recorded indices
	/// must stay on the same group or step to the next, and ending on the last group gives
	/// PATH_VALID. Needs m_vTileSequence to have at least one group.
	/// </summary>
	public CheckPath IsPathValid() {
		bool bSequenceStarted = false;
		ArrayList vTilesSequence = new ArrayList(0);
		for (CM_SmellPoint rCurNode = m_rGameLevel.PathManager.StartPoint; rCurNode != null && rCurNode.IsConfirmed; rCurNode = rCurNode.Next) {
			Vector3 vNodeTile = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(rCurNode.Point);
			if(!bSequenceStarted) {
				for (int j = 0; j < m_vTileSequence[0].Length && !bSequenceStarted; j++) {
					if(vNodeTile == m_vTileSequence[0][j])
						bSequenceStarted = true;
				}
			}
			if(bSequenceStarted) {
				int iSubSequenceIndex = -1;
				for (int i = 0; i < m_vTileSequence.GetLength(0) && iSubSequenceIndex == -1; i++) {
					for (int j = 0; j < m_vTileSequence[i].Length && iSubSequenceIndex == -1; j++) {
						if(vNodeTile == m_vTileSequence[i][j])
							iSubSequenceIndex = i;
					}					
				}
				// Consecutive points in the same group count once, e.g. points in groups 0,0,1,1,2
				// are recorded as [0,1,2].
				if(vTilesSequence.Count == 0 || (int)vTilesSequence[vTilesSequence.Count-1] != iSubSequenceIndex)
					vTilesSequence.Add(iSubSequenceIndex);
			}
		}
		
		// With no recorded groups the result stays PATH_TO_VALIDATE, unless the path manager
		// reports the path invalid.
		CheckPath eValidationStatus = CheckPath.PATH_TO_VALIDATE;
		int iCurExpectedRequest = 0;
		for (int i = 0; i < vTilesSequence.Count && ContinueValidation(eValidationStatus); i++) {
			int iCurRequest = (int)vTilesSequence[i];
			
			if(iCurRequest == iCurExpectedRequest) {
				// Lo script è ancora da validare, può eventualmente cambiare
				// il tipo di validazione
				eValidationStatus = CheckPath.PATH_TO_VALIDATE;
			} else if(iCurRequest == iCurExpectedRequest+1) {
				// La sotto sequenza corrente è valida!
				iCurExpectedRequest++;
				// Lo script è ancora da validare, può eventualmente cambiare
				// il tipo di validazione
				eValidationStatus = CheckPath.PATH_TO_VALIDATE;
			} else {
				// A skipped group, a step back or a -1 ends the loop. With three groups, [0,2]
				// fails at 2, and [0,1,0] fails at the last 0 because 1 is then expected.
				eValidationStatus = CheckPath.PATH_NOT_VALID;
			}
			
			// Controllo se ho raggiunto la sotto sequenza finale
			if(ContinueValidation(eValidationStatus) &&
			   i == vTilesSequence.Count-1 && 
			   (int)vTilesSequence[i] == m_vTileSequence.GetLength(0)-1) {
				// Only the last recorded index can make the path valid. Since each step advances
				// at most one group, ending on the final index means every group was passed in
				// order, e.g. [0,1,2] with three groups.
				eValidationStatus = CheckPath.PATH_VALID;
			}
		}
		
		// Alla fine controllo se c'è incrocio o quant'altro; 
		// Se c'è ovviamente lo script non è da considerarsi valido
		if(!m_rGameLevel.PathManager.IsPathValid) {
			eValidationStatus = CheckPath.PATH_NOT_VALID;
		}
		return eValidationStatus;
	}

	/// <summary>
	/// Needs every cell group to have at least one tile holding a confirmed smell point whose
	/// SmellGrade equals the chosen grade exactly. A group with no tiles fails, and no groups at
	/// all gives true. The search stops at the first group that has no match.
	/// </summary>
	public bool IsSmellValid(bool bSmellMustBeStrong) {
		bool bSmellIsValid = true;

		// Selezione del grado di tolleranza per la validazione dell'odore
		float fSmellGrade = CM_SmellPoint.SmellGradeNormal;
		if(bSmellMustBeStrong)
			fSmellGrade = CM_SmellPoint.SmellGradeHigh;

		for (int i = 0; i < m_vTileSequence.GetLength(0) && bSmellIsValid; i++) {
			bSmellIsValid = false;
			
			for (int j = 0; j < m_vTileSequence[i].Length && !bSmellIsValid; j++) {
				for (CM_SmellPoint rCurNode = m_rGameLevel.PathManager.StartPoint; rCurNode != null && rCurNode.IsConfirmed; rCurNode = rCurNode.Next) {
					Vector3 vTile = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(rCurNode.Point);
					if(vTile == m_vTileSequence[i][j] &&
					   rCurNode.SmellGrade == fSmellGrade) 
					{
						bSmellIsValid = true;
						// The break leaves only the node loop; the tile loop then stops through
						// its !bSmellIsValid test.
						break;
					}
				}								
			}
		}
		return bSmellIsValid;
	}

	/// <summary>
	/// Queued state changes apply first, so a state's initializer runs before that state's first
	/// update.
	/// </summary>
	public void FixedUpdate() {
		ChangeState();
		
		switch (CurrentState) {
			case States.STATE_OFF:	UpdateOffState();	break;
			case States.STATE_IDLE:	UpdateIdleState();	break;
			case States.STATE_DRAWING: UpdateDrawingState();	break;
			case States.STATE_VALIDATE: UpdateValidateState();	break;
			default: break;
		}
	}

	/// <summary>
	/// Moves the pointer only in IDLE, and only after UpdateIdleState has set m_bCanAnimateLine.
	/// </summary>
	public void Update() {
		switch (CurrentState) {
			case States.STATE_IDLE: {
				if(m_bCanAnimateLine) {
					switch (m_ePenState) {
						case PenStates.STATE_START: {
							// A new feedback object is requested at the start of each cycle; END
							// drops the previous reference.
							m_rPenFeedback = m_rGameLevel.FeedbackGenerator.RunFeedback(m_eFeedbackName);
							Camera rMainCamera = m_rGameLevel.CameraManager.MainCamera;
							Vector3 vScreenPoint = Vector3.zero;
							if(m_bPointerFromConnection) {
								vScreenPoint = rMainCamera.WorldToScreenPoint(m_rGameLevel.PathManager.ConnectionPoint.Point);
							} else {
								vScreenPoint = rMainCamera.WorldToScreenPoint(m_vPointsSequence[0]);
							}
							// Projecting through the camera onto m_rDrawPlane puts the pointer at
							// z = -10, under the same screen spot as the start point.
							Ray rClickRay = rMainCamera.ScreenPointToRay(vScreenPoint);
							m_rPenFeedback.transform.position = CM_Utils.RayPlaneIntersection(m_rDrawPlane, rClickRay.origin, rClickRay.direction);
							m_fPenPauseStartTimestamp = Time.time;
							m_ePenState = PenStates.STATE_START_PAUSE;
							break;
						}
						case PenStates.STATE_START_PAUSE: {
							// After the 0.5 s pause, choose the point index to start from.
							if(Time.time-m_fPenPauseStartTimestamp >= m_fPenPauseTimeLength) {
								if(m_bPointerFromConnection) {
									Vector3 vPoint = m_rGameLevel.PathManager.ConnectionPoint.Point;
									// The nearest sample point is measured against the connection
									// point with its z set to -0.05.
									vPoint.z = -0.05f;
									float fDistance = float.MaxValue;
									for (int i = 0; i < m_vPointsSequence.Length; i++) {
										float fCurDistance = Vector3.Distance(m_vPointsSequence[i], vPoint);
										if(fCurDistance < fDistance) {
											fDistance = fCurDistance;
											m_iCurrentPointSequence = i;
										}
									}
									// The index is one before the first target, because MOVEMENT
									// increments it before use. If the nearest point is the last
									// one, the index steps back one so the pointer still moves:
									// with four points, a nearest index of 3 becomes 2 and the
									// pointer heads to point 3. Without a connection, -1 makes
									// point 0 the first target.
									if(m_iCurrentPointSequence == m_vPointsSequence.Length-1 && m_vPointsSequence.Length > 0)
										m_iCurrentPointSequence--;									
								} else {
									m_iCurrentPointSequence = -1;
								}							
								// Resets the interpolator with zero endpoints; MOVEMENT picks its
								// next target each time the interpolator reports Finished.
								CM_Utils.StartVector3Interpolation(Vector3.zero, Vector3.zero, m_fPenSpeed, Time.time, m_rPenPositionInterpolator);
								m_ePenState = PenStates.STATE_MOVEMENT;
							}
							break;
						}
						case PenStates.STATE_MOVEMENT: {
							bool bContinue = true;
							// Each finished leg moves on to the next point, starting from where
							// the pointer is now.
							if(m_rPenPositionInterpolator.Finished) {
								m_iCurrentPointSequence++;
								if(m_iCurrentPointSequence < m_vPointsSequence.Length) {
									Camera rMainCamera = m_rGameLevel.CameraManager.MainCamera;
									Vector3 vScreenPoint = rMainCamera.WorldToScreenPoint(m_vPointsSequence[m_iCurrentPointSequence]);
									Ray rClickRay = rMainCamera.ScreenPointToRay(vScreenPoint);
									Vector3 vFeedbackNewPosition = CM_Utils.RayPlaneIntersection(m_rDrawPlane, rClickRay.origin, rClickRay.direction);
									CM_Utils.StartVector3Interpolation(m_rPenFeedback.transform.position, vFeedbackNewPosition, m_fPenSpeed, Time.time, m_rPenPositionInterpolator);
								} else {
									// Past the last point the interpolator is reset, the END pause
									// begins, and bContinue skips applying the interpolator on
									// this frame.
									CM_Utils.StartVector3Interpolation(Vector3.zero, Vector3.zero, m_fPenSpeed, Time.time, m_rPenPositionInterpolator);
									m_fPenPauseStartTimestamp = Time.time;
									m_ePenState = PenStates.STATE_END;									
									bContinue = false;
								}
							}
							if(bContinue && m_rPenPositionInterpolator != null) {
								m_rPenPositionInterpolator.Update(Time.time);
								m_rPenFeedback.transform.position = m_rPenPositionInterpolator.CurrentValue;
							}
							break;
						}
						case PenStates.STATE_END: {
							// After the end pause the cycle starts again, so the pointer keeps
							// looping for as long as IDLE lasts.
							if(Time.time-m_fPenPauseStartTimestamp >= m_fPenPauseTimeLength) {
								m_rPenFeedback = null;
								m_ePenState = PenStates.STATE_START;
							}
							break;
						}
						default: break;
					}
					// Adeguo la scala del feedback in base alla dimensione
					// attualmente assunta dalla main camera. Siccome la feedback camera deve stare nello stesso posto della main camera
					// non avrò problemi ad associare anche l'orthographicSize
					if(m_rPenFeedback != null) {
						// Scale follows the camera zoom, e.g. an orthographicSize of 5 against a
						// reference size of 10 halves the original scale.
						var fSizeRatio = m_rGameLevel.CameraManager.MainCamera.orthographicSize / CM_CameraManager.EditCameraReferenceSize;
						m_rPenFeedback.PlaneLocalScale = m_rPenFeedback.OriginalScale * fSizeRatio;
						var fVerticalOffset = 1f;
						if(m_eFeedbackName == CM_FeedbackGenerator.FeedbackName.FEED_FINGER) {
							// Questo offset serve perché a seconda del tipo di puntatore
							// devo stare ora sotto ora sopra (per questo motivo il FEED_FINGER si trova
							// all'indice successivo nell'enum non per caso)
							fVerticalOffset = -1f;
						}
						Vector3 vLocalOffset = Vector3.zero;
						// The plane is shifted right by half its scaled x and vertically by half
						// its scaled z, upward or downward depending on the sign of
						// fVerticalOffset.
						vLocalOffset.x = m_rPenFeedback.PlaneLocalScale.x * 0.5f;
						vLocalOffset.y = fVerticalOffset * m_rPenFeedback.PlaneLocalScale.z * 0.5f;
						m_rPenFeedback.PlaneLocalPosition = vLocalOffset;
						// Called on every frame that the pointer is shown.
						m_rPenFeedback.KeepAlive();
					}
				}
				break;
			}
			default: {
				break;
			}
		}
	}

	/// <summary>
	/// Applies a queued state once: it sets the current state, clears the queue and runs that
	/// state's initializer. The queue is cleared again after the initializer, so a state requested
	/// inside an initializer is discarded.
	/// </summary>
	public void ChangeState() {
		if (NextState != States.STATE_NONE) {
			m_eCurrentState = NextState;
			NextState = States.STATE_NONE;
			switch (CurrentState) {
				case States.STATE_OFF: InitializeOffState(); break;
				case States.STATE_IDLE:	InitializeIdleState(); break;
				case States.STATE_DRAWING: InitializeDrawingState(); break;
				case States.STATE_VALIDATE: InitializeValidateState(); break;
				default: break;
			}
			NextState = States.STATE_NONE;
		}
	}

	private States m_eCurrentState = States.STATE_NONE;
	private States m_eNextState = States.STATE_NONE;
	private CM_Level m_rGameLevel;
	/// <summary>
	/// Ordered groups of grid cells; the drawn path must pass through them group by group.
	/// </summary>
	private Vector3[][] m_vTileSequence;
	/// <summary>
	/// World points where the markers sit and along which the pointer moves.
	/// </summary>
	private Vector3[] m_vPointsSequence;
	/// <summary>
	/// Marker GameObjects, one per point, all under one parent; null until markers are first built.
	/// </summary>
	private ArrayList m_vPointsObjects;
	private bool m_bDrawPoints = true;
	private Plane m_rDrawPlane;
	
	private PenStates m_ePenState = PenStates.STATE_NONE;
	private CM_FeedbackObject m_rPenFeedback;
	private float m_fPenPauseStartTimestamp;
	/// <summary>
	/// Seconds to wait in both START_PAUSE and END.
	/// </summary>
	private readonly float m_fPenPauseTimeLength = 0.5f;
	/// <summary>
	/// Index of the point the pointer is moving toward; -1 before the first point.
	/// </summary>
	private int m_iCurrentPointSequence = -1;
	/// <summary>
	/// Speed passed to the interpolator; only InitializePath changes it.
	/// </summary>
	private float m_fPenSpeed = 10.0f;
	private CM_Vector3Interpolator m_rPenPositionInterpolator;
	
	/// <summary>
	/// When set, the pointer starts at the level's connection point instead of the first sample
	/// point.
	/// </summary>
	private bool m_bPointerFromConnection;
	/// <summary>
	/// Set on each FixedUpdate in IDLE; false while a drawing is starting.
	/// </summary>
	private bool m_bCanAnimateLine;
	private CM_FeedbackGenerator.FeedbackName m_eFeedbackName;
}
