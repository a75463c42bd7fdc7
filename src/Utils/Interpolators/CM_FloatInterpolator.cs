using UnityEngine;

// Interpolates a float between two times; its shaped 0..1 factor also drives the other interpolators
public class CM_FloatInterpolator
{
	private CM_IntMethod.InterpolatorType	m_eType;
	private CM_IntMethod.Options			m_eOptions		= CM_IntMethod.Options.OPT_NONE;
	private float							m_fStartX		= 0.0f;
	private float							m_fEndX			= 0.0f;
	private float							m_fStartValue	= 0.0f;
	private float							m_fEndValue		= 0.0f;
	private float							m_fFactor		= 0.0f;
	private bool							m_bFinished		= false;

	public CM_FloatInterpolator(CM_IntMethod.InterpolatorType eType)
	{
		m_eType = eType;
		Update(0.0f);
	}

	public float StartX			{ get { return m_fStartX; } }
	public float EndX			{ get { return m_fEndX; } }
	public float EndValue		{ get { return m_fEndValue; } }
	public bool Finished		{ get { return m_bFinished; } }
	public float Factor			{ get { return m_fFactor; } }
	public float CurrentValue	{ get { return Lerp(m_fStartValue, m_fEndValue, m_fFactor); } }

	public void SetInterpolationValues(float fFrom, float fTo, float fStartX, float fEndX)
	{
		SetInterpolationValues(fFrom, fTo, fStartX, fEndX, CM_IntMethod.Options.OPT_NONE);
	}

	public void SetInterpolationValues(float fFrom, float fTo, float fStartX, float fEndX, CM_IntMethod.Options eOptions)
	{
		m_fStartValue = fFrom;
		m_fEndValue = fTo;
		m_fStartX = fStartX;
		m_fEndX = fEndX;
		m_eOptions = eOptions;
		Update(fStartX);
	}

	// Before the start: from; after the end (or zero length): to and Finished; OPT_LOOP wraps and never finishes
	public void Update(float fX)
	{
		float fLength = m_fEndX - m_fStartX;
		float fU = (fLength > 0.0f) ? (fX - m_fStartX) / fLength : 1.0f;
		bool bLoop = m_eOptions == CM_IntMethod.Options.OPT_LOOP && fLength > 0.0f;

		if (bLoop && fU > 0.0f) {
			fU -= Mathf.Floor(fU);
		}
		m_bFinished = !bLoop && fU >= 1.0f;
		m_fFactor = Shape(Mathf.Clamp01(fU));
	}

	// Exact at both ends: u = 0 gives a, u = 1 gives b
	public static float Lerp(float a, float b, float u)
	{
		return a * (1.0f - u) + b * u;
	}

	private float Shape(float fU)
	{
		switch (m_eType)
		{
		case CM_IntMethod.InterpolatorType.IT_QUAD_EASE_IN:
			return fU * fU;
		case CM_IntMethod.InterpolatorType.IT_QUAD_EASE_OUT:
			return 1.0f - (1.0f - fU) * (1.0f - fU);
		case CM_IntMethod.InterpolatorType.IT_BLINK_AND_PAUSE:
			// on/off every eighth during the first half, then on
			return (fU < 0.5f && ((int)(fU * 8.0f) & 1) == 1) ? 0.0f : 1.0f;
		case CM_IntMethod.InterpolatorType.IT_UNDO_SLIDE_HINT:
			// still for the first 20%, smooth slide, still for the last 20%
			float fT = Mathf.Clamp01((fU - 0.2f) / 0.6f);
			return fT * fT * (3.0f - 2.0f * fT);
		default:
			return fU;
		}
	}
}
