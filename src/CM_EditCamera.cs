/*
 * Drives an orthographic camera over the level floor in two states that Update reads each frame.
 * STATE_INTRO keeps a labelled scene object in view at a close size. STATE_EDIT handles touch:
 * spread zooms onto the touched point, pinch returns to the whole-level view, and a drag scrolls
 * while zoomed. Update only sets a target size and position, which are then eased by CM_Utils
 * spring interpolation or applied at once when an instant flag is set. CalculatePosition turns a
 * focus point into a camera position clamped to the level corners.
 */
using System.Collections;
using UnityEngine;

public class CM_EditCamera : CM_BaseCamera {
    public enum States
    {
        STATE_NONE = -1,
        STATE_INTRO = 0,
        STATE_EDIT
    };

    private Vector3 m_vTargetPosition = Vector3.zero;
    private States m_eCurrentState;
    /// <summary>
    /// Only ever set to exactly m_fEditSize, m_fZoomSize, m_fEditSize * 0.33 or 0, so Update's !=
    /// tests compare exact values.
    /// </summary>
    private float m_fTargetSize;
    private float m_fTargetMovementTime;
    private bool m_bInstantResize;
    private bool m_bInstantTranslate;
    /// <summary>
    /// Easing times in seconds for the spring interpolation: 0.5 for state changes and 0.2 for zoom
    /// gestures.
    /// </summary>
    private float m_fEdit_Movement_Time = 0.5f;    
    /// <summary>
    /// The zoomed size as a fraction of the edit size; a smaller orthographic size gives a closer
    /// view.
    /// </summary>
    private float m_fZoomSizeRatio = 0.6f;
    private float m_fZoom_Movement_Time = 0.2f;
    /// <summary>
    /// This is the plane z = 0; touch rays are intersected with it to find the floor point under a
    /// finger.
    /// </summary>
    private Plane m_rTouchPlane;
    private bool m_bGestureActive;
    private float m_fEditSize;
    private Transform m_rTargetTransform;
    private float m_fZoomSize;
    /// <summary>
    /// Holds the floor point under the finger on the previous scroll frame. A spread also seeds it
    /// with its target position.
    /// </summary>
    private Vector3 m_vOldScrollTouchPosition = Vector3.zero;
    private bool m_bScrollStarted = false;
    /// <summary>
    /// The camera position when the current drag began. Touches are re-projected from here so that
    /// the finger is measured in a fixed frame.
    /// </summary>
    private Vector3 m_vStartScrollCameraPosition = Vector3.zero;


    public CM_EditCamera(Camera rCamera, CM_BaseCamera.CameraName eCameraName, CM_Level rGameLevel) : base (rCamera, eCameraName, rGameLevel)
    {
        m_eCurrentState = States.STATE_NONE;
        m_rTouchPlane = new Plane(Vector3.forward, Vector3.zero);

        // Inizializziamo la camera modificando il size a fine modifica planimetria in modo da poterla vedere per intero
        if (CM_Utils.ActualAspectRatio > CM_Utils.RefAspectRatio)
        {
            // On screens reported wider than the reference, the row count is scaled by the ratio
            // of height/width values. For example, 1024x768 gives 0.75 and 1280x720 gives 0.5625,
            // so 10 rows give a size of 7.5.
            float fHWRef = CM_GUILayouts.m_vScreenSizeRef.y / CM_GUILayouts.m_vScreenSizeRef.x;
            float fHWActual = (float)CM_Utils.ScreenHeight /(float)CM_Utils.ScreenWidth;
            m_fEditSize = (float)m_rGameLevel.WorldDescriptor.RowsCount * (fHWActual / fHWRef);

        }
        else
        {
            m_fEditSize = m_rGameLevel.WorldDescriptor.RowsCount;
        }        
        // The camera starts at a third of the edit size, and the zoom size is 0.6 of it.
        m_rCamera.orthographicSize = m_fTargetSize = m_fEditSize * 0.33f;
        m_fZoomSize = m_fEditSize * m_fZoomSizeRatio;        
        // The object must exist in the scene when the camera is built, because STATE_INTRO reads
        // its position every frame.
        m_rTargetTransform = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_MOUSE]).transform;        
        m_rCamera.transform.position = CalculatePosition(m_rGameLevel.WorldDescriptor.Center, true, m_rCamera.orthographicSize, true); 
    }

    public States CurrentState
    {
        get { return m_eCurrentState; }
        set { m_eCurrentState = value; }
    }

    public bool InstantResize
    {
        get { return m_bInstantResize; }
        set { m_bInstantResize = value; }
    }
    
    /// <summary>
    /// Sets the live size directly. Update eases it back toward m_fTargetSize unless that target
    /// changes too.
    /// </summary>
    public float CurrentSize
    {
        get { return m_rCamera.orthographicSize; }
        set { m_rCamera.orthographicSize = value; }
    }

    public override bool GestureIsActive
    {
        get { return m_bGestureActive; }
    }

    /// <summary>
    /// The state must be set before this call. Intro raises InstantResize so the first Update snaps
    /// to its target instead of easing up from 0. Edit targets the full-level size, centred, with
    /// 0.5 s easing.
    /// </summary>
    public override void Initialize(ref ArrayList vConcurringTargets, ref Vector3 vTargetPosition)
    {        
        base.Initialize(ref vConcurringTargets, ref vTargetPosition);      
        m_fTargetSize = 0.0f;
        
        // Controlliamo che stato sarà quello finale di camera aggiornare il movimento in accordo
        if(m_eCurrentState == States.STATE_INTRO)
        {
            m_bInstantResize = true;     
        }
        else if(m_eCurrentState == States.STATE_EDIT)
        {            
            m_fTargetSize = m_fEditSize;           
            m_fTargetMovementTime = m_fEdit_Movement_Time;
            m_vTargetPosition = CalculatePosition(m_rGameLevel.WorldDescriptor.Center, true, m_fTargetSize, true);
        }
   }

   public override void Update(ref ArrayList vConcurringTargets, ref Vector3 vTargetPosition)
    {
        // Cleared every frame so that GestureIsActive reports only a gesture seen in this frame.
        m_bGestureActive = false;

        if (m_eCurrentState == States.STATE_INTRO)
        {          
            
            m_fTargetSize = m_fEditSize * 0.33f;
            // The target is recomputed every frame, so the camera follows the object as it moves.
            m_vTargetPosition = CalculatePosition(m_rTargetTransform.position, true, m_fTargetSize, true);
            m_fTargetMovementTime = m_fEdit_Movement_Time;           
        }
        else if (m_eCurrentState == States.STATE_EDIT)
        {           
            if (m_rGameLevel.CanDoGestures == true)
            {
                CM_InputManager.GestureInfo _rGestInfo = CM_InputManager.CheckGestures();
                
                // Gestures over the HUD or outside the view are ignored, and they end any drag in
                // progress.
                if (IsPointIntoCameraViewport(_rGestInfo.m_vGesturePosition) == true)
                {
                    // A spread zooms in only while the target is not already the zoom size. It
                    // aims at the floor under the gesture without the vertical offset and also
                    // seeds the scroll reference.
                    if (m_fTargetSize != m_fZoomSize && _rGestInfo.m_eGestureName == CM_InputManager.GestureName.GESTURE_SPREAD)
                    {
                        m_fTargetSize = m_fZoomSize;                        
                        Ray _ray = m_rCamera.ScreenPointToRay(_rGestInfo.m_vGesturePosition);
                        m_vOldScrollTouchPosition = m_vTargetPosition = CalculatePosition(CM_Utils.RayPlaneIntersection(m_rTouchPlane, _ray.origin, _ray.direction), true, m_fTargetSize, false);                        
                        m_fTargetMovementTime = m_fZoom_Movement_Time;
                        CM_AppDataManager.Instance().ZoomUsed = true;
                    }
                    else if (m_fTargetSize != m_fEditSize && _rGestInfo.m_eGestureName == CM_InputManager.GestureName.GESTURE_PINCH)
                    {
                        // A pinch recentres on the level at the full edit size, only when that is
                        // not already the target.
                        m_fTargetSize = m_fEditSize;                        
                        m_vTargetPosition = CalculatePosition(m_rGameLevel.WorldDescriptor.Center, true, m_fTargetSize, true);
                        m_fTargetMovementTime = m_fZoom_Movement_Time;
                    }
                    else if (Mathf.Approximately(m_rCamera.orthographicSize, m_fZoomSize) == true && _rGestInfo.m_eGestureName == CM_InputManager.GestureName.GESTURE_SCROLL)
                    {                       
                        if (m_bScrollStarted == false)
                        {                            
                            m_vStartScrollCameraPosition = m_rCamera.transform.position;
                        }

                        // Torniamo alla posizione da cui abbiamo iniziato lo scroll (per calcolare la posizione che abbiamo toccato)
                        Vector3 _vActualCameraPosition = m_rCamera.transform.position;
                        // The camera moves back to the drag start just for this ray and is then
                        // restored. Measuring from the moving camera would make the touched point
                        // shift along with the camera.
                        m_rCamera.transform.position = m_vStartScrollCameraPosition;
                        Ray _ray = m_rCamera.ScreenPointToRay(_rGestInfo.m_vGesturePosition);
                        Vector3 _vCurrentTouchedPosition = CM_Utils.RayPlaneIntersection(m_rTouchPlane, _ray.origin, _ray.direction);
                        m_rCamera.transform.position = _vActualCameraPosition;

                        if (m_bScrollStarted == false)
                        {
                            m_vOldScrollTouchPosition = _vCurrentTouchedPosition;
                            m_bScrollStarted = true;
                        }

                        // Old minus current moves the camera against the finger so that the floor
                        // follows it. Touches at (3,0) and then (4,0) give (-1,0), which shifts
                        // the target one unit left.
                        Vector3 _vNegativeScrollOffset = m_vOldScrollTouchPosition - _vCurrentTouchedPosition;
                        // The offset is added to the previous target, clamped at the live size,
                        // and applied in one frame without easing.
                        m_vTargetPosition = CalculatePosition(m_vTargetPosition + _vNegativeScrollOffset, true, m_rCamera.orthographicSize, false);
                        m_bInstantTranslate = true;
                        m_vOldScrollTouchPosition = _vCurrentTouchedPosition;

                    }

                    if (_rGestInfo.m_eGestureName != CM_InputManager.GestureName.GESTURE_NONE)
                    {
                        m_bGestureActive = true;                        
                    }

                    if (_rGestInfo.m_eGestureName != CM_InputManager.GestureName.GESTURE_SCROLL)
                    {
                        // Any other gesture ends the drag, so the next scroll captures its start
                        // position again.
                        m_bScrollStarted = false;
                    }
                    
                }
                else
                {
                    m_bScrollStarted = false;
                }
            }
            else
            {
                // With gestures disabled, all drag state is cleared.
                m_bGestureActive = false;
                m_bScrollStarted = false;
                m_vOldScrollTouchPosition = Vector3.zero;
            }     
        }
        
        // The instant flags last one frame. Otherwise size and position ease toward their targets
        // over m_fTargetMovementTime using the frame time.
        if (m_bInstantResize == true)
        {            
            m_rCamera.orthographicSize = m_fTargetSize;
            m_bInstantResize = false;            
        }
        else
        {
            m_rCamera.orthographicSize = CM_Utils.SpringInterpolationFloat(m_rCamera.orthographicSize, m_fTargetSize, m_fTargetMovementTime, Time.deltaTime);          
        }

        if (m_bInstantTranslate == true)
        {
            m_rCamera.transform.position = m_vTargetPosition;
            m_bInstantTranslate = false;
        }
        else
        {            
            m_rCamera.transform.position = CM_Utils.SpringInterpolationVector(m_rCamera.transform.position, m_vTargetPosition, m_fTargetMovementTime, Time.deltaTime, 1f);
        }     
    }

    /// <summary>
    /// Returns a position at the camera's current z that centres vTargetPosition at size
    /// fCameraSize, optionally clamped to the level. The camera's size and position are changed
    /// only temporarily and are restored before returning.
    /// </summary>
    private Vector3 CalculatePosition(Vector3 vTargetPosition, bool bBoundariesCheck, float fCameraSize, bool bAddVerticalOffsets)
    {
        // Portiamo la camera renderizzata al fCameraSize passato come parametro. Impostandolo tipicamente ai suoi valori di zoom/edit.
        // Questo ci permette di calcolare con precisione il frustum di cattura della camera sul suolo e di eseguire i calcoli crop-to-boundaries.
        float fOldSize = m_rCamera.orthographicSize;
        m_rCamera.orthographicSize = fCameraSize;

        
        // The target is slid along the view axis onto the plane through the camera parallel to the
        // floor, so the result keeps the camera's depth.
        Plane _heightPlane = new Plane(Vector3.back, m_rCamera.transform.position);
        Ray _ray = new Ray(vTargetPosition, -m_rCamera.transform.forward);
        float fHitDistance = 0.0f;
        _heightPlane.Raycast(_ray, out fHitDistance);
        Vector3 _vTargetedPosition = vTargetPosition + _ray.direction * fHitDistance;

        if (bBoundariesCheck == true)
        {
           Vector3 vOldCameraPosition = m_rCamera.transform.position;
           Vector3 vLeftBottomPoint, vRightBottomPoint, vLeftTopPoint, vRightTopPoint;

            Vector3 vLeftBottom = m_rGameLevel.WorldDescriptor.BottomLeftCorner;
            Vector3 vRightBottom = m_rGameLevel.WorldDescriptor.BottomRightCorner;
            Vector3 vLeftTop = m_rGameLevel.WorldDescriptor.TopLeftCorner;

            // Idea di bounds check: si posizione temporaneamente la camera alla posizione che potrebbe assumere secondo i criteri default di posizionamento, 
            // se poi il frustum di cattura a questa posizione esce dai bordi planimetrici la camera viene crop-to-boundaries.
            m_rCamera.transform.position = _vTargetedPosition;
            OrthoFrustumWithFloorIntersection(m_rCamera, out vLeftBottomPoint, out vRightBottomPoint, out vLeftTopPoint, out vRightTopPoint);
            m_rCamera.transform.position = vOldCameraPosition;
                   
            // Se la larghezza del nostro scenario è più piccola rispetto alla larghezza dell'area planimetrica che riusciamo a mostrare con la telecamera
            // allora manteniamo quello che riesce a catturare la camera al centro dello scenario.
            if (Mathf.Abs(vLeftBottomPoint.x - vRightBottomPoint.x) > Mathf.Abs(vLeftBottom.x - vRightBottom.x))
            {
                // When the view is wider than the level it is centred. Level x 0..10 with view
                // -2..14 gives (10 - 12) * 0.5 = -1, so the view becomes -3..13, centred at 5.
                _vTargetedPosition.x = _vTargetedPosition.x + (vLeftBottom.x + vRightBottom.x - (vRightBottomPoint.x + vLeftBottomPoint.x)) * 0.5f;
            }
            else
            {
                // Uno dei bordi della cattura è andato oltre il bordo dello scenario, per cui ridimensioniamo.
                if (vLeftBottomPoint.x < vLeftBottom.x)
                {
                    // Otherwise the overshooting side is pulled back to the level edge. Left is
                    // checked first, so only one side is corrected.
                    _vTargetedPosition.x = _vTargetedPosition.x + (vLeftBottom.x - vLeftBottomPoint.x);
                }

                // Bordo destro in stile "entrato un po' troppo"...
                else if (vRightBottomPoint.x > vRightBottom.x)
                {
                    _vTargetedPosition.x = _vTargetedPosition.x + (vRightBottom.x - vRightBottomPoint.x);
                }
            }

            // Lo stesso vale oer il verticale.
            if (m_eCurrentState != States.STATE_EDIT && Mathf.Abs(vLeftBottomPoint.y - vLeftTopPoint.y) > Mathf.Abs(vLeftBottom.y - vLeftTop.y))
            {
                // Posizioniamo
                _vTargetedPosition.y = _vTargetedPosition.y + (vLeftTop.y + vLeftBottom.y - (vLeftTopPoint.y + vLeftBottomPoint.y)) * 0.5f;
            }
            else
            {
                // This branch runs in STATE_EDIT, or when the view fits the level height. It
                // clamps to the bottom edge first, else to the top.
                if (vLeftBottomPoint.y < vLeftBottom.y)
                {
                    _vTargetedPosition.y = _vTargetedPosition.y + (vLeftBottom.y - vLeftBottomPoint.y);
                }
                else if (vLeftTopPoint.y > vLeftTop.y)
                {
                    // With bAddVerticalOffsets set, the top correction also adds one cell height
                    // to the shift.
                    float fVerticalOffsetIfEnabled = bAddVerticalOffsets == true ? CM_WorldDescriptor.CellSize.y : 0;
                    _vTargetedPosition.y = _vTargetedPosition.y + (vLeftTop.y - vLeftTopPoint.y + fVerticalOffsetIfEnabled);
                }
            }
        }

        // Restores the live size, so callers see the camera unchanged.
        m_rCamera.orthographicSize = fOldSize;
        return _vTargetedPosition;
    }
};
