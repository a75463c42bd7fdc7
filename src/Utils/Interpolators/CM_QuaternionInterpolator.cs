using UnityEngine;

// Rotation from one orientation to another at a speed in degrees per second (slerp)
public class CM_QuaternionInterpolator
{
	private CM_FloatInterpolator	m_rFactor	= new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_LINEAR);
	private Quaternion				m_qFrom		= Quaternion.identity;
	private Quaternion				m_qTo		= Quaternion.identity;

	public void SetInterpolationValues(Quaternion qFrom, Quaternion qTo, float fStartX, float fSpeed)
	{
		m_qFrom = qFrom;
		m_qTo = qTo;
		float fLength = (fSpeed > 0.0f) ? Quaternion.Angle(qFrom, qTo) / fSpeed : 0.0f;
		m_rFactor.SetInterpolationValues(0.0f, 1.0f, fStartX, fStartX + fLength);
	}
}
