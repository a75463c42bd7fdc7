using UnityEngine;
using System.Collections;

/// <summary>
/// Fixed-position camera that only turns toward the mouse gizmo; its z is set by grid size and its
/// aim is held inside part of the floor.
/// </summary>
public class CM_TVCamera : CM_BaseCamera
{
    /** Public variable section */
		
	/** Protected variable section */
	
	/** Private variable section */
	private Transform m_rTargetTransform;
	
	/// <summary>
	/// Smoothed aim point, kept apart from the raw target so rotation eases instead of snapping to
	/// the gizmo.
	/// </summary>
	private Vector3 	m_vCurrentLookAt 				= Vector3.zero;
	private float	m_TVCameraTrackLength				= 0.8f;
	private float	m_fMovement_Time					= 0.5f;
	private float	m_fLook_Time						= 0.5f;
	private float 	m_fFoV_ZoomOut_ShortTime			= 0.1f;
	private float 	m_fFoV_ZoomIn_LongTime				= 100.0f;
	private float 	m_fFoV_ZoomIn_ShortTime				= 0.5f;
	
	/// <summary>
	/// Z heights per grid size; bigger grids sit further along -z, opposite the Vector3.back used
	/// as up.
	/// </summary>
	private float	m_fSmallGridHeight				= -10.0f;
	private float	m_fMediumGridHeight				= -13.0f;
	private float	m_fBigGridHeight				= -16.0f;
		
	/** Public function section */
	///<summary>
	///Constructor.
	///</summary>
	///<param name="rCamera">Reference to the camera.</param>
	///<param name="eCameraName">Camera mode.</param>
	///<return>Nothing.</return>
	public CM_TVCamera( Camera rCamera, CameraName eCameraName, CM_Level rGameLevel ) : base( rCamera, eCameraName, rGameLevel ) {}
	
	///<summary>
	///Initializes the mode.
	///</summary>
	///<param name="vConcurringTargets">List of the targets that are capable to be followed by the camera.</param>
	///<param name="vTargetPosition">Reference to the currently followed target.</param>
	///<return>Nothing.</return>
	public override void Initialize( ref ArrayList vConcurringTargets, ref Vector3 vTargetPosition )
	{
		base.Initialize( ref vConcurringTargets, ref vTargetPosition );
		
		// The target is always the gizmo
		m_rTargetTransform = GameObject.Find( CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_MOUSE] ).transform;
		
		// Position, FoV and LookAt
		Vector3 vPosition;
		float	vFoV;
		Vector3 vLookAt;
		CalculatePositionFOVAndLookAt( ref vConcurringTargets, out vPosition, out vFoV, out vLookAt );
		// Initialize applies results directly with no spring, so the first Update starts from the
		// goal state.
		m_rCamera.transform.position 	= vPosition;
		m_rCamera.fieldOfView 			= vFoV;
		m_vCurrentLookAt 				= vLookAt;
		// Calculate final position rotation and field of view of the camera
		m_rCamera.transform.rotation = CM_Utils.LookAtRotationQuaternion( m_rCamera.transform.forward, m_rCamera.transform.up, m_vCurrentLookAt -  m_rCamera.transform.position, Vector3.back ) * m_rCamera.transform.rotation;
	}
	
	///<summary>
	///Update the camera.
	///</summary>
	///<param name="vConcurringTargets">List of the targets that are capable to be followed by the camera.</param>
	///<param name="vTargetPosition">Reference to the currently followed target.</param>
	///<return>Nothing.</return>
	public override void Update( ref ArrayList vConcurringTargets, ref Vector3 vTargetPosition )
	{
		Vector3 vPosition, vLookAt;
		float	vFoV;
		CalculatePositionFOVAndLookAt( ref vConcurringTargets, out vPosition, out vFoV, out vLookAt );
		
		// Position part
		m_rCamera.transform.position = CM_Utils.SpringInterpolationVector( m_rCamera.transform.position, vPosition, m_fMovement_Time, Time.deltaTime, 1.0f );	
		
		// FOV part
		float vDeltaFoV 		= vFoV - m_rCamera.fieldOfView;
		// Any non-shrinking FoV change uses the short zoom-out time; only a shrinking FoV picks a
		// zoom-in time.
		float vFoVMovementTime 	= m_fFoV_ZoomOut_ShortTime;
		if( vDeltaFoV < 0.0f ) // If it zooms in then use the variable time
		{
			// With more than one concurring target, zoom-in uses the 100 s time instead of 0.5 s.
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
		
		//Rotation part
		m_vCurrentLookAt = CM_Utils.SpringInterpolationVector( m_vCurrentLookAt, vLookAt, m_fLook_Time, Time.deltaTime, 1.0f );
				
		// Calculates final position rotation and field of view of the camera
		m_rCamera.transform.rotation = CM_Utils.LookAtRotationQuaternion( m_rCamera.transform.forward, m_rCamera.transform.up, m_vCurrentLookAt -  m_rCamera.transform.position, Vector3.back ) * m_rCamera.transform.rotation;
	}
	
	/** Private function section */
	private void CalculatePositionFOVAndLookAt( ref ArrayList vConcurringTargets, out Vector3 vPosition, out float vFoV, out Vector3 vLookAt )
	{
		// Out parameters must all be set before any return path.
		vPosition 	= Vector3.zero;
		vLookAt 	= Vector3.zero;
		vFoV		= 0.0f;
		
		// Position 
		vPosition = m_rGameLevel.WorldDescriptor.BottomLeftCorner + Vector3.one * 0.5f;
		// A size type outside these three keeps the corner's z plus 0.5.
		if( m_rGameLevel.WorldDescriptor.SizeType == CM_WorldDescriptor.GridType.TYPE_SMALL  )
		{
			vPosition.z = m_fSmallGridHeight;
		}
		else if( m_rGameLevel.WorldDescriptor.SizeType == CM_WorldDescriptor.GridType.TYPE_MEDIUM )
		{
			vPosition.z = m_fMediumGridHeight;
		}
		else if( m_rGameLevel.WorldDescriptor.SizeType == CM_WorldDescriptor.GridType.TYPE_BIG )
		{
			vPosition.z = m_fBigGridHeight;
		}
		
		// Field of view	
		vFoV = m_rCamera.fov;
		
		// LookAt
		vLookAt = CalculateLookAtPosition( m_rTargetTransform.position, m_rCamera.transform.position, Vector3.back );
	}
	
	private Vector3 CalculatePosition( Vector3 vDesiredTargetPosition, Vector3 vCameraPosition )
	{
		Vector3 vCalculatedPosition = Vector3.zero;
		float	vHeight 	= m_rGameLevel.WorldDescriptor.GridSize.y;
		float	vDepth 		= -m_rGameLevel.WorldDescriptor.FromWorldToGridPosition( vDesiredTargetPosition ).y;
		if( vDepth < 0.0f )
		{
			vDepth = 0.0f;
		}
		else if( vDepth > vHeight )
		{
			vDepth = vHeight;
		}
		float 	vDistance 	= vHeight * 0.5f - vDepth;
		float 	vOffset 	= vDistance * m_TVCameraTrackLength;
		Vector3 vNewPosition = m_rGameLevel.WorldDescriptor.FromGridToWorldPosition( new Vector3( 0.0f, -( vHeight * 0.5f ) + vOffset, 0.0f ) );
		vCalculatedPosition = new Vector3( vCameraPosition.x, vNewPosition.y, vCameraPosition.z );
		return vCalculatedPosition;
	}
	
	/// <summary>
	/// Clamps the camera-to-target offset against the camera-to-TopRightCorner distance: x to
	/// 30%-50%, y to at most 50%, z left as is. Camera x 0, corner x 10, target x 8 gives an aim x
	/// of 5.
	/// </summary>
	private Vector3 CalculateLookAtPosition( Vector3 vDesiredTargetPosition, Vector3 vDesiredCameraPosition, Vector3 vWorldUp )
	{
		Vector3 vLookAtPosition 	= vDesiredTargetPosition;
		float 	vOffsetPercentage	= 0.5f;
		float 	vMinHorizontalOffset = 0.3f;
		
		Vector3 vCalculatedOffset = vDesiredTargetPosition - vDesiredCameraPosition;
		Vector3 vFloorDistance = m_rGameLevel.WorldDescriptor.TopRightCorner - vDesiredCameraPosition;
		
		// The upper bound is tested first, so if the bounds cross, the 50% cap wins.
		if( vCalculatedOffset.x > vFloorDistance.x * vOffsetPercentage )
		{
			vCalculatedOffset.x = vFloorDistance.x * vOffsetPercentage;
		}
		else if( vCalculatedOffset.x < vFloorDistance.x * vMinHorizontalOffset )
		{
			vCalculatedOffset.x = vFloorDistance.x * vMinHorizontalOffset;
		}
		if( vCalculatedOffset.y > vFloorDistance.y * vOffsetPercentage )
		{
			vCalculatedOffset.y = vFloorDistance.y * vOffsetPercentage;
		}
		
		vLookAtPosition = vCalculatedOffset + vDesiredCameraPosition;
		return vLookAtPosition;
	}
}
