using UnityEngine;
using System.Collections;

/// <summary>
/// Camera mode that keeps its orientation and z, slides toward the target, fits the field of view
/// to the concurring targets, and keeps the frustum's bottom edge inside the world.
/// </summary>
public class CM_PanCamera : CM_BaseCamera
{
    /** Public variable section */
		
	/** Protected variable section */
	
	/** Private variable section */
	private float	m_PanCamera_MinFoV				= 50.0f; // Smallest fov the camera can reach in this mode
	/// <summary>
	/// Spring times. Zooming out always uses the short time. Zooming in uses the long time when
	/// more than one target competes and the short one for a single target.
	/// </summary>
	private float	m_fMovement_Time				= 0.5f;
	private float 	m_fFoV_ZoomOut_ShortTime		= 0.1f;
	private float 	m_fFoV_ZoomIn_LongTime			= 100.0f;
	private float 	m_fFoV_ZoomIn_ShortTime			= 0.5f;
	
	/** Public function section */
	///<summary>
	///Constructor.
	///</summary>
	///<param name="rCamera">Reference to the camera.</param>
	///<param name="eCameraName">Camera mode.</param>
	///<return>Nothing.</return>
	public CM_PanCamera( Camera rCamera, CameraName eCameraName, CM_Level rGameLevel ) : base( rCamera, eCameraName, rGameLevel ) {}
	
	///<summary>
	///Initializes the mode.
	///</summary>
	///<param name="vConcurringTargets">List of the targets that are capable to be followed by the camera.</param>
	///<param name="vTargetPosition">Reference to the currently followed target.</param>
	///<return>Nothing.</return>
	public override void Initialize( ref ArrayList vConcurringTargets, ref Vector3 vTargetPosition )
	{
		// Unlike Update, Initialize places the camera at the computed position and FOV at once,
		// without spring interpolation.
		base.Initialize( ref vConcurringTargets, ref vTargetPosition );
		
		Vector3 vPosition;
		float 	vFoV;
		CalculatePositionAndFOV( ref vConcurringTargets, ref vTargetPosition, out vPosition, out vFoV );
		m_rCamera.transform.position 	= vPosition;
		m_rCamera.fieldOfView 			= vFoV;
	}
	
	///<summary>
	///Update the camera.
	///</summary>
	///<param name="vConcurringTargets">List of the targets that are capable to be followed by the camera.</param>
	///<param name="vTargetPosition">Reference to the currently followed target.</param>
	///<return>Nothing.</return>
	public override void Update( ref ArrayList vConcurringTargets, ref Vector3 vTargetPosition )
	{
		Vector3 vPosition;
		float 	vFoV;
		CalculatePositionAndFOV( ref vConcurringTargets, ref vTargetPosition, out vPosition, out vFoV );
		
		// Position part
		m_rCamera.transform.position = CM_Utils.SpringInterpolationVector( m_rCamera.transform.position, vPosition, m_fMovement_Time, Time.deltaTime, 1.0f );	
		
		// FOV part
		float vDeltaFoV 		= vFoV - m_rCamera.fieldOfView;
		float vFoVMovementTime 	= m_fFoV_ZoomOut_ShortTime;
		// A negative delta means a narrower FOV, that is, zooming in.
		if( vDeltaFoV < 0.0f ) // If it zooms in then use the variable time
		{
			if( vConcurringTargets.Count > 1 )
			{
				vFoVMovementTime = m_fFoV_ZoomIn_LongTime;
			}
			else
			{
				vFoVMovementTime = m_fFoV_ZoomIn_ShortTime;
			}
		}

		m_rCamera.fieldOfView = CM_Utils.SpringInterpolationFloat( m_rCamera.fieldOfView, vFoV, vFoVMovementTime, Time.deltaTime );
	}
	
	/** Private function section */
	private void CalculatePositionAndFOV( ref ArrayList vConcurringTargets, ref Vector3 vTargetPosition, out Vector3 vPosition, out float vFoV )
	{
		vPosition 	= Vector3.zero;
		vFoV		= 0.0f;
		
		// The camera is moved and re-zoomed temporarily because the FOV and constraint helpers
		// measure the live camera. The previous values are restored at the end, so the caller
		// decides whether to snap or spring.
		Vector3 vPreviousPosition 	= m_rCamera.transform.position;
		float	vPreviousFoV 		= m_rCamera.fieldOfView;
		// Calculates position: Intersection between the camera/target line and the transversal plane of the camera
		vPosition = CalculatePosition( vTargetPosition, m_rCamera.transform.position, m_rCamera.transform.forward );
		m_rCamera.transform.position = vPosition;
		// Calculates FoV
		vFoV = Camera_CalculateAdjustedFOV( m_rCamera, m_PanCamera_MinFoV, ref vConcurringTargets, ref vTargetPosition );
		m_rCamera.fieldOfView = vFoV;
		// Edits camera Z position to keep in the constraints
		vPosition = AdjustPositionConstraints();
		m_rCamera.transform.position = vPreviousPosition;
		m_rCamera.fieldOfView = vPreviousFoV;
	}
	
	private Vector3 CalculatePosition( Vector3 vDesiredTargetPosition, Vector3 vCameraPosition, Vector3 vCameraForward )
	{
		// The plane is z = camera z. The ray runs from the target along -forward. Example: target
		// (3, 2, 0), forward (0, 0, 1), camera z -10 gives a camera position of (3, 2, -10).
		Plane vFrontPlane 				= new Plane( Vector3.back, vCameraPosition );
		Ray vRay 						= new Ray( vDesiredTargetPosition, -vCameraForward );
		float vRaycastDistance 			= 0.0f;
		vFrontPlane.Raycast( vRay, out vRaycastDistance );
		return vDesiredTargetPosition + ( vRay.direction * vRaycastDistance );
	}
	
	private Vector3 AdjustPositionConstraints()
	{
		Vector3 vFrustumBottomLeftCorner;
		Vector3 vFrustumBottomRightCorner;
		Vector3 vWorldBottomLeftCorner 	= m_rGameLevel.WorldDescriptor.BottomLeftCorner;
		Vector3 vWorldBottomRightCorner = m_rGameLevel.WorldDescriptor.BottomRightCorner;
		Vector3 vAdjustedPosition 				= m_rCamera.transform.position;
		// Calculate the rectangle surfer that contains (intersects) the bottom of the camera frustrum
		BottomFrustumWithFloorIntersection( m_rCamera, out vFrustumBottomLeftCorner, out vFrustumBottomRightCorner );
		// If the rectangle passes through the limit adjust it
		if( vFrustumBottomLeftCorner.y < vWorldBottomLeftCorner.y )
		{
			// Raises the camera by exactly how far the frustum's bottom dips below the world's
			// bottom.
			vAdjustedPosition.y += vWorldBottomLeftCorner.y - vFrustumBottomLeftCorner.y;
		}
		// If the frustum is wider than the world, it is centred on the world. Otherwise it is
		// pushed back in from the side that overflows. Example: world x -10..10 and frustum
		// -12..14 give a shift of (0 - 2) * 0.5 = -1, so the frustum becomes -13..13.
		if( Mathf.Abs( vFrustumBottomLeftCorner.x - vFrustumBottomRightCorner.x ) > Mathf.Abs( vWorldBottomLeftCorner.x - vWorldBottomRightCorner.x ) ) 
        {
            vAdjustedPosition.x += ( vWorldBottomLeftCorner.x + vWorldBottomRightCorner.x - ( vFrustumBottomRightCorner.x + vFrustumBottomLeftCorner.x ) ) * 0.5f;
        }
        else if( vFrustumBottomLeftCorner.x < vWorldBottomLeftCorner.x ) 
        {
            vAdjustedPosition.x += vWorldBottomLeftCorner.x - vFrustumBottomLeftCorner.x;
        }
        else if( vFrustumBottomRightCorner.x > vWorldBottomRightCorner.x ) 
        {
            vAdjustedPosition.x += vWorldBottomRightCorner.x - vFrustumBottomRightCorner.x;
        }
        return vAdjustedPosition;
	}
}
