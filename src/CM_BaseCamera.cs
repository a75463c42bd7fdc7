/*
 * Wraps one Unity camera with the setup and floor geometry shared by the game's camera modes. The
 * constructor shrinks the viewport so it sits above a bottom HUD strip, and it leaves the camera
 * object inactive. Initialize switches the camera on with an AudioListener, subclasses override
 * Update to move it, and Shutdown removes the listener and switches it off again. Protected
 * helpers project the perspective or orthographic view onto the floor plane z = 0.
 * Camera_CalculateAdjustedFOV derives a field of view that frames a list of CM_WeightedTarget
 * objects.
 */
using UnityEngine;
using System.Collections;

public class CM_BaseCamera {
    /// <summary>
    /// CAM_INTRO is 0 and CAM_COUNT follows the last real entry, so CAM_COUNT equals the number of
    /// modes, four.
    /// </summary>
    public enum CameraName
    {
        CAM_NONE = -1,
        CAM_INTRO,
        CAM_EDIT,
        CAM_PAN,
        CAM_TV,
        CAM_COUNT
    }
    
    protected Camera m_rCamera;
    protected CM_Level m_rGameLevel;
    protected CameraName m_eCameraName = CameraName.CAM_NONE;                                                
    private enum FrustumPlanes
    {
        FRUSTUM_LEFT_PLANE = 0,
        FRUSTUM_RIGHT_PLANE,
        FRUSTUM_BOTTOM_PLANE,
        FRUSTUM_TOP_PLANE,
        FRUSTUM_NEAR_PLANE,
        FRUSTUM_FAR_PLANE
    };    

    
    public CM_BaseCamera(Camera rCamera, CameraName eCameraName, CM_Level rGamelLevel)
    {
        float fBottomHUDHeight;                
        m_rCamera = rCamera;
        m_eCameraName = eCameraName;
        m_rGameLevel = rGamelLevel;

        // The screen height cancels out, so the fraction is the reference HUD height over the
        // reference screen height. For example, a 100-pixel HUD on an 800-pixel reference gives
        // 0.125 at any resolution.
        fBottomHUDHeight = (CM_GUILayouts.m_vBottomHUDRefSize.y * (CM_Utils.ScreenHeight / CM_GUILayouts.m_vScreenSizeRef.y)) / CM_Utils.ScreenHeight;
        // With 0.125 the camera draws from y 0.125 to 1.0 of the screen, which leaves the HUD
        // strip uncovered.
        rCamera.rect = new Rect(0.0f, fBottomHUDHeight, 1.0f, 1.0f - fBottomHUDHeight);
        
        m_rCamera.gameObject.active = false;
    }

    public Camera MyCamera
    {
        get { return m_rCamera; } 
    }

    public virtual bool GestureIsActive
    {
        get { return false; }
    }

    /// <summary>
    /// The target arguments are not read here. A listener is added only if one is missing, so
    /// repeated calls never stack listeners on the object.
    /// </summary>
    public virtual void Initialize(ref ArrayList vConcurringTargets, ref Vector3 vTargetPosition)
    {
        if (m_rCamera.gameObject.GetComponent<AudioListener>() == null) 
        {
            m_rCamera.gameObject.AddComponent<AudioListener>();
        }
        m_rCamera.gameObject.active = true;  
    }  

    public virtual void Update(ref ArrayList vConcurringTargets, ref Vector3 vTargetPosition)
    {
        // Puramente virtuale.
    }
   
    /// <summary>
    /// Undoes Initialize by removing the listener and deactivating the object. It is not virtual,
    /// so modes cannot extend the teardown here.
    /// </summary>
    public void Shutdown()
    {
        if(m_rCamera.gameObject.GetComponent<AudioListener>() != null)
        {
            Object.Destroy(m_rCamera.gameObject.GetComponent<AudioListener>());
        }
        m_rCamera.gameObject.active = false;  
    }

    /// <summary>
    /// Returns the world points where the four corner rays of the perspective frustum meet the
    /// floor z = 0. Each ray goes from the camera through a corner of the far clip rectangle, so
    /// only the rays' directions matter.
    /// </summary>
    protected void FrustumWithFloorIntersection(Camera rCamera, out Vector3 vLeftBottomPoint, out Vector3 vRightBottomPoint, out Vector3 vLeftTopPoint, out Vector3 vRightTopPoint)
    {
        vLeftBottomPoint = Vector3.zero;
        vRightBottomPoint = Vector3.zero;
        vLeftTopPoint = Vector3.zero;
        vRightTopPoint = Vector3.zero;        
      
        // Su z = 0, calcoliamo la posizione in world space del frustum di cattura della camera.
        float fHeight  = 2.0f * rCamera.far * Mathf.Tan(rCamera.fieldOfView * 0.5f * Mathf.Deg2Rad);
        // With fieldOfView 60 and far 100 the height is 2 * 100 * tan(30°) ≈ 115.5, and aspect 1.5
        // makes the width about 173.2.
        float fWidth = fHeight * rCamera.aspect;

        // Calcoliamo gli assi direzionali della camera actual
        Vector3 _vCameraRight = rCamera.transform.right;
        Vector3 _vCameraUp = rCamera.transform.up;

        // Calcoliamo il punto centrale delle farClipPlane
        Vector3 _vCenter = rCamera.transform.position + rCamera.transform.forward * rCamera.far;

        // Calcoliamo i vettori che ci occorrono (vLeftBottom etc)
        Vector3 _vFarPlane_LeftBottom = ((-_vCameraRight * fWidth) * 0.5f) + ((-_vCameraUp * fHeight) * 0.5f);
        Vector3 _vFarPlane_RightBottom = (_vCameraRight * fWidth) * 0.5f + ((-_vCameraUp * fHeight) * 0.5f);
        Vector3 _vFarPlane_LeftTop = ((-_vCameraRight * fWidth) * 0.5f) + (_vCameraUp * fHeight) * 0.5f;
        Vector3 _vFarPlane_RightTop = (_vCameraRight * fWidth) * 0.5f + (_vCameraUp * fHeight) * 0.5f;

        // Calcoliamo i punti
        Vector3 _vWorldSpace_LeftBottom = _vCenter + _vFarPlane_LeftBottom;
        Vector3 _vWorldSpace_RightBottom = _vCenter + _vFarPlane_RightBottom;
        Vector3 _vWorldSpace_LeftTop = _vCenter + _vFarPlane_LeftTop;
        Vector3 _vWorldSpace_RightTop = _vCenter + _vFarPlane_RightTop;

        // Setup del piano di intersezione con il suolo 
        Plane _intersectionPlane = new Plane(Vector3.back, Vector3.zero);

        // Plane(Vector3.back, Vector3.zero) is the plane z = 0. Each corner is turned into a unit
        // direction from the camera and handed to CM_Utils.RayPlaneIntersection with that plane.
        vLeftBottomPoint = CM_Utils.RayPlaneIntersection(_intersectionPlane, rCamera.transform.position, (_vWorldSpace_LeftBottom - rCamera.transform.position).normalized);
        vRightBottomPoint = CM_Utils.RayPlaneIntersection(_intersectionPlane, rCamera.transform.position, (_vWorldSpace_RightBottom - rCamera.transform.position).normalized);
        vLeftTopPoint = CM_Utils.RayPlaneIntersection(_intersectionPlane, rCamera.transform.position, (_vWorldSpace_LeftTop - rCamera.transform.position).normalized);
        vRightTopPoint = CM_Utils.RayPlaneIntersection(_intersectionPlane, rCamera.transform.position, (_vWorldSpace_RightTop - rCamera.transform.position).normalized);

    }

    /// <summary>
    /// In the orthographic case the rays are parallel, all along the camera's forward axis, from
    /// the corners of a rectangle centred on the camera. orthographicSize is half the view height,
    /// so size 5 with aspect 1.5 puts the corners 7.5 left or right and 5 up or down.
    /// </summary>
    protected void OrthoFrustumWithFloorIntersection(Camera rCamera, out Vector3 vLeftBottomPoint, out Vector3 vRightBottomPoint, out Vector3 vLeftTopPoint, out Vector3 vRightTopPoint)
    {
        vLeftBottomPoint = Vector3.zero;
        vRightBottomPoint = Vector3.zero;
        vLeftTopPoint = Vector3.zero;
        vRightTopPoint = Vector3.zero;  
        
        Vector3 _vRightOffset = rCamera.orthographicSize * rCamera.aspect * rCamera.transform.right ;
        Vector3 _vUpOffset = rCamera.orthographicSize * rCamera.transform.up ;
        Vector3 _vBottomLeftTest = rCamera.transform.position - _vRightOffset - _vUpOffset;
        Vector3 _vBottomRighTest = rCamera.transform.position + _vRightOffset - _vUpOffset;
        Vector3 _vTopLeftTest = rCamera.transform.position - _vRightOffset + _vUpOffset;
        Vector3 _vTopRighTest = rCamera.transform.position + _vRightOffset + _vUpOffset;


        Plane _intersectionPlane = new Plane(Vector3.back, Vector3.zero);
        vLeftBottomPoint = CM_Utils.RayPlaneIntersection(_intersectionPlane, _vBottomLeftTest, rCamera.transform.forward);
        vRightBottomPoint = CM_Utils.RayPlaneIntersection(_intersectionPlane, _vBottomRighTest, rCamera.transform.forward);
        vLeftTopPoint = CM_Utils.RayPlaneIntersection(_intersectionPlane, _vTopLeftTest, rCamera.transform.forward);
        vRightTopPoint = CM_Utils.RayPlaneIntersection(_intersectionPlane, _vTopRighTest, rCamera.transform.forward);
    }

    /// <summary>
    /// Runs the perspective projection and keeps only the two bottom corners; the top corners go to
    /// throwaway locals.
    /// </summary>
    protected void BottomFrustumWithFloorIntersection(Camera rCamera, out Vector3 vLeftBottomPoint, out Vector3 vRightBottomPoint)
    {
        vLeftBottomPoint = Vector3.zero;
        vRightBottomPoint = Vector3.zero;

        Vector3 _dummy_1 = Vector3.zero;
        Vector3 _dummy_2 = Vector3.zero;

        FrustumWithFloorIntersection(rCamera, out vLeftBottomPoint, out vRightBottomPoint, out _dummy_1, out _dummy_2);
    }

    /// <summary>
    /// Returns a vertical FOV in degrees, and every entry in the list must be a CM_WeightedTarget.
    /// With exactly one target, fMinimumFOV is returned if it is positive, otherwise the current
    /// FOV. With zero targets the Count &gt; 1 branch is skipped, so the result is fMinimumFOV if
    /// positive, else 0.
    /// </summary>
    protected float Camera_CalculateAdjustedFOV(Camera rCamera, float fMinimumFOV, ref ArrayList vConcurringTargets, ref Vector3 vTargetPosition)
    {
        if (vConcurringTargets.Count == 1)
        {
            if (fMinimumFOV > 0.0f)
            {                
                return fMinimumFOV;
            }
            else
            {                
                return rCamera.fieldOfView;
            }
        }
        ArrayList vIntersectionPoints = new ArrayList();
        Vector3 _vReverseCameraForward = -rCamera.transform.forward;       
        // Every target is projected onto this single plane facing the camera, so all targets are
        // measured at one depth.
        Plane _cameraPlane = new Plane(_vReverseCameraForward, rCamera.transform.position.z + rCamera.farClipPlane);

        foreach (CM_WeightedTarget rTarget in vConcurringTargets)
        {
            float fHitDistance = 0.0f;
            Ray _rayToCheck = new Ray(rCamera.transform.position, (rTarget.Position - rCamera.transform.position).normalized);
            _cameraPlane.Raycast(_rayToCheck, out fHitDistance);
            Vector3 _vHitPoint = rCamera.transform.position + (_rayToCheck.direction * fHitDistance);
            vIntersectionPoints.Add(_vHitPoint);

        }

        // Adesso che abbiamo ricavato le posizioni in world space dei punti di intersezione calcoliamo la loro posizione in view space riferendoci alla camera
        // attualmente in uso.
        ArrayList vViewSpaceIntersectionPositions = new ArrayList();
        Vector3 _vCameraCenter = rCamera.transform.position + rCamera.transform.forward * rCamera.farClipPlane;
        foreach (Vector3 vPoint in vIntersectionPoints)
        {
            Vector3 vCameraToPoint = vPoint - _vCameraCenter;
            // Offsets along the camera's right and up axes from the far-plane centre, with depth
            // dropped, give one flat point per target.
            vCameraToPoint.x = Vector3.Dot(vCameraToPoint, rCamera.transform.right);
            vCameraToPoint.y = Vector3.Dot(vPoint - _vCameraCenter, rCamera.transform.up);
            vCameraToPoint.z = 0;
            vViewSpaceIntersectionPositions.Add(vCameraToPoint);
        }

        // Adesso possiamo costruire il Bounding Box e vedere quanto devono essere
        // grandi il FOV verticale e orizzontale per incapsularli tutti
        Vector3 vBBMinAABB = Vector3.zero;
        Vector3 vBBMaxAABB = Vector3.zero;
        // The box's width and height are what the FOV has to cover.
        CM_Utils.ComputeAABB(ref vViewSpaceIntersectionPositions, ref vBBMinAABB, ref vBBMaxAABB);
        Vector3 vLeftBottomTestPoint = new Vector3(vBBMinAABB.x, vBBMaxAABB.y, 0);
        Vector3 vRightTopTestPoint = new Vector3(vBBMaxAABB.x, vBBMinAABB.y, 0);

        Vector3 vLeftTop = new Vector3(Vector3.Dot(vBBMinAABB, Vector3.right), Vector3.Dot(vBBMinAABB, Vector3.up), 0);
        Vector3 vRightBottom = new Vector3(Vector3.Dot(vBBMaxAABB, Vector3.right), Vector3.Dot(vBBMaxAABB, Vector3.up), 0);

        Vector3 vLeftTop2 = new Vector3(Vector3.Dot(vLeftBottomTestPoint, Vector3.right), Vector3.Dot(vLeftBottomTestPoint, Vector3.up), 0);
        Vector3 vRightBottom2 = new Vector3(Vector3.Dot(vRightTopTestPoint, Vector3.right), Vector3.Dot(vRightTopTestPoint, Vector3.up), 0);

        vLeftTop += _vCameraCenter;
        vRightBottom += _vCameraCenter;
        vLeftTop2 += _vCameraCenter;
        vRightBottom2 += _vCameraCenter;

        
        float fAdjustedFov = 0.0f;
        if (vConcurringTargets.Count > 1)
        {
            float fNeededHorizontalSpaceForFOV = vBBMaxAABB.x - vBBMinAABB.x;
            float fNeededVerticalSpaceForFOV = vBBMaxAABB.y - vBBMinAABB.y;
            float fRatioForFOV = fNeededHorizontalSpaceForFOV / fNeededVerticalSpaceForFOV;
            float fTestDistance = (vTargetPosition - rCamera.transform.position).magnitude;
            // The horizontal fit comes first: width / aspect is the height that width needs, and
            // the FOV is twice the angle to half of it at the distance to vTargetPosition. Width
            // 20, aspect 1.5, distance 50 gives atan(6.67 / 50) ≈ 7.6°, so about 15.2°.
            fAdjustedFov = 2.0f * Mathf.Atan(fNeededHorizontalSpaceForFOV / rCamera.aspect * 0.5f / fTestDistance) * Mathf.Rad2Deg;
            
            // If width over height is below aspect, height is the limit and is fitted directly.
            // With height 10 the ratio is 20 / 10 = 2, which exceeds 1.5, so the horizontal result
            // stands.
            if (fRatioForFOV < rCamera.aspect)
            {
                fAdjustedFov = 2.0f * Mathf.Atan(fNeededVerticalSpaceForFOV * 0.5f / fTestDistance) * Mathf.Rad2Deg;
            }

        }
        
        // Controllo sul FOV minimo.
        if (fMinimumFOV > 0.0f && fAdjustedFov < fMinimumFOV)
        {
            // The minimum acts only when it is positive; zero or a negative value leaves the
            // computed FOV as it is.
            fAdjustedFov = fMinimumFOV;
        }
        return fAdjustedFov;
    }

    /// <summary>
    /// vPoint is in screen pixels, and ScreenToViewportPoint measures it against this camera's
    /// rect. A point over the bottom HUD therefore gets y below 0 and fails the test. The bounds 0
    /// and 1 are inclusive.
    /// </summary>
    public bool IsPointIntoCameraViewport(Vector3 vPoint)
    {
        bool bIsInViewport = false;

        Vector3 vViewSpacePoint = m_rCamera.ScreenToViewportPoint(vPoint);
        if(vViewSpacePoint.x >= 0.0f && vViewSpacePoint.x <= 1.0f && vViewSpacePoint.y >= 0.0f && vViewSpacePoint.y <= 1.0f)
        {
            bIsInViewport = true;
        }
        return bIsInViewport;
    }
};
