/*
 * Blends a colour from one value to another as x crosses a range. An inner float interpolator
 * turns x into a shaped 0..1 factor, and CurrentValue mixes each channel, alpha included, by the
 * factor left by the last Update or SetInterpolationValues.
 */
using UnityEngine;

public class CM_Color4Interpolator
{
	private CM_FloatInterpolator	m_rFactor;
	private Color					m_cFrom		= Color.clear;
	private Color					m_cTo		= Color.clear;

	public CM_Color4Interpolator(CM_IntMethod.InterpolatorType eType)
	{
		m_rFactor = new CM_FloatInterpolator(eType);
	}

	public Color CurrentValue
	{
		get
		{
			float fU = m_rFactor.Factor;
			return new Color(CM_FloatInterpolator.Lerp(m_cFrom.r, m_cTo.r, fU),
			                 CM_FloatInterpolator.Lerp(m_cFrom.g, m_cTo.g, fU),
			                 CM_FloatInterpolator.Lerp(m_cFrom.b, m_cTo.b, fU),
			                 CM_FloatInterpolator.Lerp(m_cFrom.a, m_cTo.a, fU));
		}
	}

	public void SetInterpolationValues(Color cFrom, Color cTo, float fStartX, float fEndX, CM_IntMethod.Options eOptions)
	{
		m_cFrom = cFrom;
		m_cTo = cTo;
		m_rFactor.SetInterpolationValues(0.0f, 1.0f, fStartX, fEndX, eOptions);
	}

	public void Update(float fX)
	{
		m_rFactor.Update(fX);
	}
}
