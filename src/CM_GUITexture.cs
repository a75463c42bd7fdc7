using UnityEngine;

// A named sprite (atlas frame or standalone texture) drawn in OnGUI; with frames/fps a flip-book of name_0 .. name_<frames-1>
public class CM_GUITexture
{
	private TextureInfo[]	m_aFrames;
	private float			m_fFps			= 0.0f;
	private bool			m_bLoop			= false;
	private bool			m_bPlaying		= false;
	private float			m_fStartTime	= 0.0f;

	public CM_GUITexture(string strTextureName)
	{
		m_aFrames = new TextureInfo[] { CM_TextureManager.Instance.GetTextureInfo(strTextureName) };
	}

	public CM_GUITexture(string strTextureName, int iFrames, int iFps) : this(strTextureName, iFrames, iFps, false)
	{
	}

	public CM_GUITexture(string strTextureName, int iFrames, int iFps, bool bLoop)
	{
		m_aFrames = new TextureInfo[iFrames];
		for (int i = 0; i < iFrames; i++) {
			m_aFrames[i] = CM_TextureManager.Instance.GetTextureInfo(strTextureName + "_" + i);
		}
		m_fFps = iFps;
		m_bLoop = bLoop;
	}

	public bool IsPlaying
	{
		get { return m_bPlaying; }
	}

	// A one-shot animation reached its last frame (it stays there until Stop)
	public bool LastFrame
	{
		get { return m_bPlaying && !m_bLoop && CurrentFrame == m_aFrames.Length - 1; }
	}

	public Vector2 ScaledTextureSize
	{
		get { return GetScaledSize(m_aFrames[CurrentFrame]); }
	}

	// Animation time is game time: the animated hints belong to the level and freeze with the pause
	public void Play()
	{
		m_bPlaying = true;
		m_fStartTime = Time.time;
	}

	public void Stop()
	{
		m_bPlaying = false;
	}

	// vPos: centre of the sprite, relative to the screen centre (y down), as CM_GUILayouts.GetGUITriggerRect
	public void UpdateAndDraw(Vector2 vPos, bool bFlipX = false, bool bFlipY = false)
	{
		TextureInfo rInfo = m_aFrames[CurrentFrame];
		Vector2 vSize = GetScaledSize(rInfo);
		Rect rect = new Rect(0.0f, 0.0f, vSize.x, vSize.y);
		rect.center = vPos + CM_Utils.ScreenSize * 0.5f;

		if (rInfo != null && rInfo.m_bTrimmed) {
			// only the kept part of a trimmed frame is drawn, at its place inside the original image
			Rect rectSource = rInfo.m_rectSpriteSourceSize;
			rect.x += bFlipX ? vSize.x - rectSource.xMax : rectSource.x;
			rect.y += bFlipY ? vSize.y - rectSource.yMax : rectSource.y;
			rect.width = rectSource.width;
			rect.height = rectSource.height;
		}

		Draw(rInfo, rect, new Rect(0.0f, 0.0f, 1.0f, 1.0f), bFlipX, bFlipY);
	}

	// rect.x, rect.y: centre relative to the screen centre; rect.width, rect.height: drawn size; uv: sub-rect of the frame
	public void UpdateAndDrawWithCustomCoords(Rect rect, Rect uv, bool bFlipX = false, bool bFlipY = false)
	{
		Rect rectOut = new Rect(0.0f, 0.0f, rect.width, rect.height);
		rectOut.center = new Vector2(rect.x, rect.y) + CM_Utils.ScreenSize * 0.5f;
		Draw(m_aFrames[CurrentFrame], rectOut, uv, bFlipX, bFlipY);
	}

	// rect: whole bar, absolute top-left; uv.width: the filled fraction, drawn from the left
	public void UpdateAndDrawSmellbar(Rect rect, Rect uv, bool bFlipX, bool bFlipY)
	{
		Draw(m_aFrames[CurrentFrame], new Rect(rect.x, rect.y, rect.width * uv.width, rect.height), uv, bFlipX, bFlipY);
	}

	private int CurrentFrame
	{
		get
		{
			if (!m_bPlaying) {
				return 0;
			}
			int iFrame = (int)((Time.time - m_fStartTime) * m_fFps);
			return m_bLoop ? iFrame % m_aFrames.Length : Mathf.Min(iFrame, m_aFrames.Length - 1);
		}
	}

	private static Vector2 GetScaledSize(TextureInfo rInfo)
	{
		if (rInfo == null) {
			return Vector2.zero;
		}
		return rInfo.m_bTrimmed ? rInfo.m_vOriginalSize : new Vector2(rInfo.m_rectSpriteSourceSize.width, rInfo.m_rectSpriteSourceSize.height);
	}

	private static void Draw(TextureInfo rInfo, Rect rect, Rect uv, bool bFlipX, bool bFlipY)
	{
		if (rInfo == null) {
			return;
		}
		Rect frame = rInfo.m_rectNormalizedFrame;
		Rect texCoords = new Rect(frame.x + uv.x * frame.width, frame.y + uv.y * frame.height, uv.width * frame.width, uv.height * frame.height);
		if (bFlipX) {
			texCoords.x += texCoords.width;
			texCoords.width = -texCoords.width;
		}
		if (bFlipY) {
			texCoords.y += texCoords.height;
			texCoords.height = -texCoords.height;
		}
		GUI.DrawTextureWithTexCoords(rect, rInfo.m_rTextureAtlas, texCoords);
	}
}
