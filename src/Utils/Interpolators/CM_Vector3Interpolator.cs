/*
 * Moves a point from one position to another as x crosses a range. An inner float interpolator
 * turns x into a shaped 0..1 factor, and CurrentValue blends each axis by the factor of the last
 * Update or SetInterpolationValues. Finished turns true once x reaches the end of a range that
 * does not loop.
 */
using UnityEngine;

public class CM_Vector3Interpolator
{
	private CM_FloatInterpolator	m_rFactor;
	private Vector3					m_vFrom		= Vector3.zero;
	private Vector3					m_vTo		= Vector3.zero;

	public CM_Vector3Interpolator(CM_IntMethod.InterpolatorType eType)
	{
		m_rFactor = new CM_FloatInterpolator(eType);
	}

	public bool Finished	{ get { return m_rFactor.Finished; } }

	public Vector3 CurrentValue
	{
		get
		{
			float fU = m_rFactor.Factor;
			return new Vector3(CM_FloatInterpolator.Lerp(m_vFrom.x, m_vTo.x, fU),
			                   CM_FloatInterpolator.Lerp(m_vFrom.y, m_vTo.y, fU),
			                   CM_FloatInterpolator.Lerp(m_vFrom.z, m_vTo.z, fU));
		}
	}

	public void SetInterpolationValues(Vector3 vFrom, Vector3 vTo, float fStartX, float fEndX, CM_IntMethod.Options eOptions)
	{
		m_vFrom = vFrom;
		m_vTo = vTo;
		m_rFactor.SetInterpolationValues(0.0f, 1.0f, fStartX, fEndX, eOptions);
	}

	public void Update(float fX)
	{
		m_rFactor.Update(fX);
	}
}
