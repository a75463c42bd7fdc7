/*
 * Draws a full-screen black overlay and a progress bar for the AsyncOperation assigned through
 * LoadingOperation. Start disables the component, so it must be enabled again once the operation
 * is set, and OnGUI draws nothing while the operation is null. Both the drawn width of the fill
 * and its texture-coordinate width scale with the operation's progress.
 */
using UnityEngine;

public class CM_LoadingScreen : MonoBehaviour 
{
	private AsyncOperation 	m_rAsyncOperation;		
	
	private Vector2			m_vLoadingScreenPos;
	private Vector2			m_vProgressEmpty;
	private Vector2			m_vProgressFullPos;
	
	private CM_GUITexture	m_textLoadingScreenBackground;
	private CM_GUITexture	m_textBackgroundProgressBar;
	private CM_GUITexture	m_textProgressBar;
			
	// => MonoBehaviour
		
	public void Awake()
	{
		m_vLoadingScreenPos				= CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_SCREENCENTER);
		m_vProgressEmpty				= CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_LOADING_PROGRESS_BACKGROUND);
		m_vProgressFullPos				= CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_LOADING_PROGRESS_FOREGROUND);

		m_textLoadingScreenBackground	= new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_PAUSE_DIMSCREEN]);
		m_textBackgroundProgressBar		= new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_LOADING_PROGRESS_BAR_EMPTY]);
		m_textProgressBar				= new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_LOADING_PROGRESS_BAR_FULL]);		
	}

	public void Start()
	{
		// While disabled, Unity makes no OnGUI calls.
		enabled = false;	
	}

	// => Interface
	
	public AsyncOperation LoadingOperation 
	{ 
		get { return m_rAsyncOperation; } 
		set { m_rAsyncOperation = value; } 
	} 
	
	public void OnGUI()
	{				
		if ( m_rAsyncOperation != null )
		{			
			GUI.depth = (int)CM_Utils.GUIDepth.GUI_LOADING; // Force this GUI group draw order
			
			// The dim texture is drawn tinted black, and the colour is reset to white so the bars
			// draw untinted.
			GUI.color			= new Color(0.0f, 0.0f, 0.0f, 1.0f);
			m_textLoadingScreenBackground.UpdateAndDrawWithCustomCoords(new Rect(m_vLoadingScreenPos.x, m_vLoadingScreenPos.y, CM_Utils.ScreenWidth, CM_Utils.ScreenHeight), new Rect(0.0f, 0.0f, 1.0f, 1.0f), false, true);
			GUI.color			= Color.white;
			
			m_textBackgroundProgressBar.UpdateAndDraw(m_vProgressEmpty, false, true);
			
			// => SmellBar doesn't do a complete fill => position is shifted
			m_textProgressBar.UpdateAndDrawSmellbar(new Rect(0.5f*CM_Utils.ScreenWidth + m_vProgressFullPos.x - 0.5f*m_textProgressBar.ScaledTextureSize.x, 0.5f*CM_Utils.ScreenHeight + m_vProgressFullPos.y - 0.5f*m_textProgressBar.ScaledTextureSize.y, m_textProgressBar.ScaledTextureSize.x*m_rAsyncOperation.progress, m_textProgressBar.ScaledTextureSize.y), new Rect(0.0f, 0.0f, m_rAsyncOperation.progress, 1.0f), false, true);		
		}
	}
}
