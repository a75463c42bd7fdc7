using UnityEngine;

/**
 * This class manages a splash screen. It allows to specify a texture, the time when the splash
 * screen should fade-in and fade-out and its duration.
 *  */
public class CM_SplashScreen
{
	/**
 	 * Takes in input a texture name, the time where the splash screen should start to fade-in, the
     * time where the splash screen should end, the fade duration.
     *  */
	public CM_SplashScreen(string strTextureName, float i_fStartTime, float i_fEndTime, float i_fFadeTime)
	{
		startingInterpolator = new CM_Color4Interpolator(CM_IntMethod.InterpolatorType.IT_LINEAR);
		endingInterpolator = new CM_Color4Interpolator(CM_IntMethod.InterpolatorType.IT_LINEAR);
		// Configured only when the fade-out begins after the start time; e.g. start 1, end 5, fade
		// 1 gives a fade-out from 4 to 5. Otherwise the texture and times stay unset.
		if (i_fEndTime - i_fFadeTime > i_fStartTime)
		{
            m_texture = new CM_GUITexture(strTextureName);
            m_fStartTime = i_fStartTime;
            m_fEndTime = i_fEndTime;
            m_fFadeTime = i_fFadeTime;
			
			Color startingColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			Color endingColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			startingInterpolator.SetInterpolationValues(startingColor, startingColor, m_fStartTime,
                        m_fStartTime, CM_IntMethod.Options.OPT_NONE);

			endingColor.a = 0.0f;
			// Alpha goes from 1 at EndTime - FadeTime to 0 at EndTime; with end 5 and fade 1, from
			// 4 to 5.
			endingInterpolator.SetInterpolationValues(startingColor, endingColor, m_fEndTime - m_fFadeTime,
                        m_fEndTime, CM_IntMethod.Options.OPT_NONE);
		}
	}


	/**
 	 * Use this method to draw the splash screen in the OnGUI() method
     *  */
	public void SplashScreenOnGUI()
	{
		if (Time.time >= m_fStartTime && Time.time <= m_fEndTime)
		{
			// Between the two fade windows the texture is drawn fully opaque.
			m_actualColor = Color.white;
			
			// The fade-in window is tested first, so if the windows overlap (2 * fade > end -
			// start) the fade-in wins there.
			if (Time.time <= m_fStartTime + m_fFadeTime)
			{
				startingInterpolator.Update(Time.time);
				m_actualColor = startingInterpolator.CurrentValue;
			}
			else if (Time.time >= m_fEndTime - m_fFadeTime)
			{
				endingInterpolator.Update(Time.time);
				m_actualColor = endingInterpolator.CurrentValue;
			}
			
			GUI.color = m_actualColor;
            m_texture.UpdateAndDraw(CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_SCREENCENTER), false, false);
			// Reset so later OnGUI drawing is not tinted by the fade alpha.
			GUI.color = Color.white;
		}
	}
	
    private CM_GUITexture m_texture;
	private CM_Color4Interpolator startingInterpolator, endingInterpolator;
	private Color m_actualColor = new Color();
	
	private float m_fFadeTime;
	private float m_fStartTime;
	private float m_fEndTime;
}
