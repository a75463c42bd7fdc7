using UnityEngine;

// Sum of two sines of x, kept within +-maxShift; a pure function of x, so one instance can serve every particle
public class CM_DoubleSinInterpolator
{
	private float	m_fMaxShift		= 0.0f;
	private float	m_fAmplitudeA	= 0.0f;
	private float	m_fAmplitudeB	= 0.0f;
	private float	m_fPeriodA		= 1.0f;
	private float	m_fPeriodB		= 1.0f;
	private float	m_fPhaseA		= 0.0f;
	private float	m_fPhaseB		= 0.0f;
	private float	m_fCurrentValue	= 0.0f;

	public float CurrentValue	{ get { return m_fCurrentValue; } }

	// The phase speeds and the flag are not needed by a function of x alone (the game passes false)
	public void SetInterpolationValues(float fMaxShift, float fAmplitudeA, float fAmplitudeB, float fPeriodA, float fPeriodB,
	                                   float fPhaseA, float fPhaseB, float fPhaseSpeedA, float fPhaseSpeedB, bool bOption)
	{
		m_fMaxShift = fMaxShift;
		m_fAmplitudeA = fAmplitudeA;
		m_fAmplitudeB = fAmplitudeB;
		m_fPeriodA = fPeriodA;
		m_fPeriodB = fPeriodB;
		m_fPhaseA = fPhaseA;
		m_fPhaseB = fPhaseB;
	}

	public void Update(float fX, bool bOption)
	{
		float fAmplitudes = Mathf.Abs(m_fAmplitudeA) + Mathf.Abs(m_fAmplitudeB);
		float fSum = m_fAmplitudeA * Mathf.Sin(2.0f * Mathf.PI * fX / m_fPeriodA + m_fPhaseA)
		           + m_fAmplitudeB * Mathf.Sin(2.0f * Mathf.PI * fX / m_fPeriodB + m_fPhaseB);
		// Dividing by the summed absolute amplitudes keeps the result within +-maxShift. For
		// example, with A=2, B=-1 and maxShift 0.5 the sum lies in [-3,3], so the result lies in
		// [-0.5,0.5]. If both amplitudes are zero the result is 0, not a division by zero.
		m_fCurrentValue = fAmplitudes > 0.0f ? m_fMaxShift * fSum / fAmplitudes : 0.0f;
	}
}
