/*
 * Owns the level's four camera handlers (intro, edit, pan, TV) and a state machine that picks
 * which one drives the view. Each Update rebuilds the list of weighted targets with positive
 * weight, takes the centre of their bounding box, and passes both by reference to the active
 * handler. FixedUpdate turns game phase messages into state changes. SaveCurrentState applies the
 * last queued change by initializing the chosen handler, shutting down the others and showing or
 * hiding the room walls. Targets enter through RegisterWeightedTarget, and the handler chosen by
 * state also serves viewport tests and off-screen feedback placement.
 */
using UnityEngine;
using System.Collections;
using System;

public partial class CM_CameraManager : CM_LevelObject
{
	//###### ENUMERATIONS ######
	public enum States
	{
		STATE_NONE         = -1,
		STATE_IDLE         = 0,
		STATE_INTRO_CAMERA = 1,
		STATE_EDIT_CAMERA  = 2,
		STATE_TV_CAMERA    = 3,
		STATE_PAN_CAMERA   = 4,
		
		STATE_COUNT        = 5
	}
	
	private	enum FrustumPlanes
	{
		FRUSTUM_LEFT_PLANE		= 0,
		FRUSTUM_RIGHT_PLANE		= 1,
		FRUSTUM_BOTTOM_PLANE	= 2,
		FRUSTUM_TOP_PLANE		= 3,
		FRUSTUM_NEAR_PLANE		= 4,
		FRUSTUM_FAR_PLANE		= 5
	}

	//###### MEMBERS ######
	private CM_BaseCamera	m_rIntroCamera;
	private CM_EditCamera	m_rEditCamera;
	private CM_PanCamera	m_rPanCamera;
	private CM_TVCamera		m_rTVCamera;
	private Vector3			m_vTargetPosition = Vector3.zero;
	private ArrayList 		m_vWeightedTargets, m_vConcurringTargets;
	private GameObject		m_rRoomWalls;
	/// <summary>
	/// True only in STATE_EDIT_CAMERA; STATE_IDLE uses the same edit handler but reports false, so
	/// off-screen feedback is not updated while idle.
	/// </summary>
	private bool 			PlayCameraOn
	{
		get
		{
			bool bRetVal = false;
			if ( CurrentState == (int)States.STATE_EDIT_CAMERA )
			{
				bRetVal = true;
			}
			return bRetVal;
		}
	}
	
	public CM_BaseCamera MainCameraHandler
	{
		get
		{
			CM_BaseCamera pRetVal;
			// STATE_IDLE, STATE_NONE and any other value fall back to the edit handler.
			switch((States)CurrentState)
			{
			case States.STATE_INTRO_CAMERA:
				pRetVal = m_rIntroCamera;
				break;
			case States.STATE_EDIT_CAMERA:
				pRetVal = m_rEditCamera;
				break;
			case States.STATE_TV_CAMERA:
				pRetVal = m_rTVCamera;
				break;
			case States.STATE_PAN_CAMERA:
				pRetVal = m_rPanCamera;
				break;
			default:
				pRetVal = m_rEditCamera;
				break;
			}
			return pRetVal;
		}
	}
	
	public Camera MainCamera
	{
		get
		{
			CM_BaseCamera pRetVal;
			switch((States)CurrentState)
			{
			case States.STATE_INTRO_CAMERA:
				pRetVal = m_rIntroCamera;
				break;
			case States.STATE_EDIT_CAMERA:
				pRetVal = m_rEditCamera;
				break;
			case States.STATE_TV_CAMERA:
				pRetVal = m_rTVCamera;
				break;
			case States.STATE_PAN_CAMERA:
				pRetVal = m_rPanCamera;
				break;
			default:
				pRetVal = m_rEditCamera;
				break;
			}
			// Same state-to-handler mapping as MainCameraHandler, returning the Unity Camera held
			// by the chosen handler.
			return pRetVal.MyCamera;
		}
	}
	
	public static float EditCameraReferenceSize
	{
		get {return m_fEditCameraReferenceSize;}
	}
	/// <summary>
	/// Static read-only value exposed through EditCameraReferenceSize; nothing in this class
	/// changes it.
	/// </summary>
	private static float		m_fEditCameraReferenceSize = 13.8f;

	//----------------
	// Monobehaviours
	//----------------
	
	public override void Awake()
	{
		// Set before base.Awake so the base class runs with the camera manager type already
		// assigned.
		m_eObjectType = CM_LevelObject.Type.TYPE_CAMERA_MANAGER;
		base.Awake();
		// The intro camera is searched across the whole scene, while the edit, pan and TV cameras
		// are searched only among this object's children.
		Camera mainCam = null;
		
		//.......... init handlers
		mainCam = GameObject.Find (CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_INTROCAMERA]).GetComponent<Camera>();
		if (mainCam != null)
			m_rIntroCamera = new CM_BaseCamera(mainCam, CM_BaseCamera.CameraName.CAM_INTRO, m_rGameLevel);
		else if (Debug.isDebugBuild)
		{
			// In debug builds a missing camera logs an error and pauses the editor through
			// Debug.Break; in other builds the handler field stays null.
			Debug.LogError ("CM_CameraManager.Start: non riesco a trovare la IntroCamera!");
			Debug.Break();
		}
		
		mainCam = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_EDITCAMERA]).GetComponent<Camera>();
		if (mainCam != null)
			m_rEditCamera = new CM_EditCamera(mainCam, CM_BaseCamera.CameraName.CAM_EDIT, m_rGameLevel);
		else if (Debug.isDebugBuild)
		{
			Debug.LogError ("CM_CameraManager.Start: non riesco a trovare la EditCamera!");
			Debug.Break();
		}
		
		mainCam = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_PANCAMERA]).GetComponent<Camera>();
		if (mainCam != null)
			m_rPanCamera = new CM_PanCamera(mainCam, CM_BaseCamera.CameraName.CAM_PAN, m_rGameLevel);
		else if (Debug.isDebugBuild)
		{
			Debug.LogError ("CM_LevelCameraManager.Start: non riesco a trovare la PanCamera!");
			Debug.Break();
		}
		
		mainCam = CM_Utils.FindInChildren(gameObject, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_TVCAMERA]).GetComponent<Camera>();
		if (mainCam != null)
			m_rTVCamera = new CM_TVCamera(mainCam, CM_BaseCamera.CameraName.CAM_TV, m_rGameLevel);
		else if (Debug.isDebugBuild)
		{
			Debug.LogError ("CM_LevelCameraManager.Start: non riesco a trovare la TVCamera!");
			Debug.Break();
		}
		
		//init virtual targets
		m_vWeightedTargets = new ArrayList();
		// Both target lists start empty; the room walls object looked up next may stay null, and
		// every later use checks for that.
		m_vConcurringTargets = new ArrayList();
		
		//init object
		m_rRoomWalls = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_ROOM_WALLS]);
	}
	
	public override void Start()
	{
		base.Start();
		
		//select starting camera
		GameObject rScenemanager = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SCENEMANAGER]);
		//start from intro camera if the scenemanager is present
	  	if (rScenemanager != null)
		{
			// The intro state is chosen only when a scene manager object is present; without one
			// the manager starts idle.
			CurrentState = (int)States.STATE_INTRO_CAMERA;
		}
		else
		{
			//else start from idle
			CurrentState = (int)States.STATE_IDLE;
		}
	}
	
	public override void Update()
	{
		// Targets are rebuilt and their centre computed before any handler runs, so handlers see
		// this frame's weights and positions.
		UpdateConcurringTargets(ref m_vWeightedTargets,ref m_vConcurringTargets);
		m_vTargetPosition = CalcAABBTargetCenter(ref m_vConcurringTargets);
		
		//.......... update handlers
		switch((States)CurrentState)
		{
			case States.STATE_INTRO_CAMERA:
				// During the intro both the intro and edit handlers are updated each frame, not
				// only the intro one.
				m_rIntroCamera.Update(ref m_vConcurringTargets,ref m_vTargetPosition);
				m_rEditCamera.Update(ref m_vConcurringTargets,ref m_vTargetPosition);
				break;
			case States.STATE_IDLE:
			case States.STATE_EDIT_CAMERA:
				m_rEditCamera.Update(ref m_vConcurringTargets,ref m_vTargetPosition);
				break;
			case States.STATE_PAN_CAMERA:
				m_rPanCamera.Update(ref m_vConcurringTargets,ref m_vTargetPosition);
				break;
			case States.STATE_TV_CAMERA:
				m_rTVCamera.Update(ref m_vConcurringTargets,ref m_vTargetPosition);
				break;
		}
		
		if (PlayCameraOn)
		{
			foreach(CM_WeightedTarget rTarget in m_vConcurringTargets)
			{
				rTarget.UpdateOffScreenFeedback();
			}
			
        }

		// The base update runs last, after the handlers and the off-screen feedback.
		base.Update(); //update object lifetime
	}

	/// <summary>
	/// The message checks form an else-if chain, so at most one phase message is acted on per fixed
	/// step, in this priority order.
	/// </summary>
	public override void FixedUpdate()
	{
		//update state
		//check if something changed from last frame
		if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_INTRO_PHASE) != null)
		{
			CurrentState = (int)States.STATE_INTRO_CAMERA;
		}
		else if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_EDIT_PHASE) != null)
		{
			CurrentState = (int)States.STATE_IDLE;
		}
		else if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_RUN_PHASE) != null)	//if scenemanager activates the reveal
		{
			//update the camera only if the current state is not the idle one
			if (CurrentState != (int)States.STATE_IDLE)
				m_rEditCamera.InstantResize = true;
			
			// The run phase restores the camera state saved on file; when coming from idle, the
			// edit camera's InstantResize is left unset.
			CurrentState = CM_AppDataManager.Instance().ChosenCamera_OnFile;
		}
		else if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_FINAL_PHASE) != null)	//if scenemanager activates the review
		{
			//do nothing
		}
		else if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_TO_NEXT_CAMERA) != null)	//if level wants to change camera
		{
			//instant camera resize
			m_rEditCamera.InstantResize = true;
			
			// Cycling example: EDIT (2) becomes TV (3), and TV (3) becomes 4, which is sent back
			// to EDIT (2), so pan is never reached here; from IDLE (0) the next value is 1, the
			// intro state. The result is both requested and saved on file, so a later run phase
			// restores it.
			int nNextState = CurrentState + 1;

			//the pan camera is skipped, cycle back to the edit camera
			if (nNextState >= (int)States.STATE_PAN_CAMERA)
				nNextState = (int)States.STATE_EDIT_CAMERA;

			//write into appdata
			CM_AppDataManager.Instance().ChosenCamera_OnFile = CurrentState = nNextState;
		}
		
		base.FixedUpdate();
	}
	
	public override void SaveCurrentState()
	{
		//restore previous matrix if we are changing state in this frame
		if (m_vChangeStateRequest.Count > 0)
		{
			// Only the last request queued this frame is applied; earlier ones are dropped when
			// the list is cleared.
			NextState = (int)m_vChangeStateRequest[m_vChangeStateRequest.Count - 1];
			
			//if within one frame there are more than one command log it (it shouldn't happen)
			if (Debug.isDebugBuild && m_vChangeStateRequest.Count > 1)
				Debug.LogWarning("ATTENZIONE " + name + " ha subito piu' di un cambio di stato nello stesso frame.");
			
			m_vChangeStateRequest.Clear();
			
			// Each case initializes exactly one handler and shuts the other three down; room walls
			// are shown for intro, pan and TV and hidden for idle and edit.
			switch((States)NextState)
			{
				case States.STATE_INTRO_CAMERA:
					m_rIntroCamera.Initialize(ref m_vConcurringTargets, ref m_vTargetPosition);
					// The edit handler is switched to its intro sub-state and then shut down,
					// while Update still calls its Update during the intro.
					m_rEditCamera.CurrentState = CM_EditCamera.States.STATE_INTRO;
					m_rEditCamera.Shutdown();
					m_rPanCamera.Shutdown();
					m_rTVCamera.Shutdown();
					if (m_rRoomWalls != null)
						m_rRoomWalls.SetActiveRecursively(true);
					break;
				case States.STATE_IDLE:
					m_rIntroCamera.Shutdown();
					// Idle and edit apply identical setup; the edit sub-state is assigned before
					// Initialize is called.
					m_rEditCamera.CurrentState = CM_EditCamera.States.STATE_EDIT;
					m_rEditCamera.Initialize(ref m_vConcurringTargets, ref m_vTargetPosition);
					m_rPanCamera.Shutdown();
					m_rTVCamera.Shutdown();
					if (m_rRoomWalls != null)
						m_rRoomWalls.SetActiveRecursively(false);
					break;
				case States.STATE_EDIT_CAMERA:
					m_rIntroCamera.Shutdown();
					m_rEditCamera.CurrentState = CM_EditCamera.States.STATE_EDIT;
					m_rEditCamera.Initialize(ref m_vConcurringTargets, ref m_vTargetPosition);
					m_rPanCamera.Shutdown();
					m_rTVCamera.Shutdown();
					if (m_rRoomWalls != null)
						m_rRoomWalls.SetActiveRecursively(false);
					break;
				case States.STATE_PAN_CAMERA:
					m_rIntroCamera.Shutdown();
					m_rEditCamera.Shutdown();
					m_rPanCamera.Initialize(ref m_vConcurringTargets, ref m_vTargetPosition);
					m_rTVCamera.Shutdown();
					if (m_rRoomWalls != null)
						m_rRoomWalls.SetActiveRecursively(true);
					break;
				case States.STATE_TV_CAMERA:
					m_rIntroCamera.Shutdown();
					m_rEditCamera.Shutdown();
					m_rPanCamera.Shutdown();
					m_rTVCamera.Initialize(ref m_vConcurringTargets, ref m_vTargetPosition);
					if (m_rRoomWalls != null)
						m_rRoomWalls.SetActiveRecursively(true);
					break;
				default:
					break;
			}
		}

		// The base call comes after NextState is assigned and the request list is cleared.
		base.SaveCurrentState();
	}
	
	//----------------
	// Methods
	//----------------
	public bool IsPointIntoCameraViewport(Vector3 vPoint)
	{
		// Delegates to whichever handler the current state selects, so the answer can change with
		// the state.
		return MainCameraHandler.IsPointIntoCameraViewport(vPoint);
	}
	
	/// <summary>
	/// No duplicate check: registering the same target twice puts it in the list twice, so it is
	/// updated and counted twice each frame.
	/// </summary>
	public void RegisterWeightedTarget(CM_WeightedTarget rWeightedTarget)
	{
		//add weighted object in the target collection
		m_vWeightedTargets.Add(rWeightedTarget);
	}

	/// <summary>
	/// The concurring list is rebuilt from scratch each frame from the m_vWeightedTargets field; a
	/// target whose weight is 0 or below after its own Update is skipped.
	/// </summary>
	private void UpdateConcurringTargets(ref ArrayList vWeightedTargets, ref ArrayList vConcurringTargets)
	{
		//clear the concurring list
		vConcurringTargets.Clear();
		
		//foreach weighted object
		foreach(CM_WeightedTarget element in m_vWeightedTargets)
		{
			//update the weighted object
			element.Update();
			
			//if weighted object is active
			if (element.Weight > 0)
				//put weighted object in concurring target list
				vConcurringTargets.Add(element);
		}
	}
	
	private Vector3 CalcAABBTargetCenter(ref ArrayList vTargets)
	{
		Vector3 vMin, vMax;
		
		vMin = new Vector3(float.MaxValue, float.MaxValue, 0.0f);
		vMax = new Vector3(float.MinValue, float.MinValue, 0.0f);
		return CalcAABBTargetCenter(ref vTargets, out vMin, out vMax);
	}
	
	private Vector3 CalcAABBTargetCenter(ref ArrayList vTargets, out Vector3 vMin, out Vector3 vMax)
	{
		// With no targets the bounds stay at zero and the centre returned is Vector3.zero.
		vMin = vMax = Vector3.zero;
		ArrayList vPositions = new ArrayList();
		foreach(CM_WeightedTarget element in vTargets)
			vPositions.Add(element.Position);
		
		if (vPositions.Count > 0)
			CM_Utils.ComputeAABB(ref vPositions, ref vMin, ref vMax);
		// Midpoint of the box filled by CM_Utils.ComputeAABB, e.g. min (0,0,0) and max (4,2,0)
		// give (2,1,0).
		return 0.5f * (vMin + vMax);
	}
	
	/// <summary>
	/// Calculate the point over wich the camera has to stick on.
	/// </summary>
	/// <param name="vTargetPosition">Target position.</param>
	/// <param name="vFeedbackPosition">Returned point.</param>
	public bool CalculateOffScreenFeedbackPosition(Vector3 vTargetPosition, out Vector3 vFeedbackPosition)
	{
		vFeedbackPosition = Vector3.zero;
		
		Vector3 vViewportPosition = MainCamera.WorldToViewportPoint(vTargetPosition);
		Vector2 vIntersectionResult = Vector2.zero;
		
		//calculate the intersection between the camera viewport and the line that forms between
		//the center of the2 viewport (0.5, 0.5) and the target to track.
		Vector2 intersect1 = new Vector2(0.5f, 0.5f);
		Vector2 intersect2 = new Vector2(vViewportPosition.x, vViewportPosition.y);

        // The tested rectangle is inset by 0.1 on x and by 0.1 times the aspect ratio on y; at
        // aspect 1.5 the vertical edges run from y 0.15 to 0.85.
        float fLimit = 0.1f * MainCamera.aspect;
		// Edges are tried left, right, top, then bottom, and the first reported intersection wins.
		bool bIntersectionFound = CM_Utils.LinesIntersection(intersect1, intersect2, new Vector2(0.1f, fLimit), new Vector2(0.1f, (1.0f - fLimit)), out vIntersectionResult);
		if (!bIntersectionFound)
			bIntersectionFound = CM_Utils.LinesIntersection(intersect1, intersect2, new Vector2(0.9f, fLimit), new Vector2(0.9f, (1.0f - fLimit)), out vIntersectionResult);
		
		if (!bIntersectionFound)
			bIntersectionFound = CM_Utils.LinesIntersection(intersect1, intersect2, new Vector2(0.1f, (1.0f - fLimit)), new Vector2(0.9f, (1.0f - fLimit)), out vIntersectionResult);
		
		if (!bIntersectionFound)
			bIntersectionFound = CM_Utils.LinesIntersection(intersect1, intersect2, new Vector2(0.1f, fLimit), new Vector2(0.9f, fLimit), out vIntersectionResult);
		
		// The hit point is mapped back to world space at the target's viewport depth minus 5,
		// putting the feedback 5 units nearer the camera than the target.
		if (bIntersectionFound)
			vFeedbackPosition = MainCamera.ViewportToWorldPoint(new Vector3(vIntersectionResult.x, vIntersectionResult.y, (vViewportPosition.z - 5.0f) ));
		
		// When no edge reports an intersection the method returns false and vFeedbackPosition
		// stays Vector3.zero.
		return bIntersectionFound;
	}

}
