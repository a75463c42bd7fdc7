/*
 * Caches textures and per-sprite frame data for GUI drawing. LoadTexture reads a texture and a
 * JSON file with the same resource name, and stores each frame entry as a TextureInfo keyed by
 * frame name. GetTextureInfo serves those entries by the last segment of a path; if none is found,
 * it treats a standalone texture as a single full-size frame. UnloadTexture drops an atlas and
 * every entry that points to it. Sizes are multiplied by the layout scale factor, and
 * GetTextureName maps an id to its variant for the current platform before resolving the name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Draw data for one sprite: the texture holding it, its rect in normalized texture coordinates
/// with origin at the bottom left, whether it was trimmed, its trimmed rect, and its untrimmed
/// size. Both sizes are scaled by the layout scale factor.
/// </summary>
public class TextureInfo {
	public Texture	m_rTextureAtlas;
	public Rect		m_rectNormalizedFrame;
	public bool		m_bTrimmed;
	public Rect		m_rectSpriteSourceSize;
	public Vector2	m_vOriginalSize;
}

public class CM_TextureManager
{
	/// <summary>
	/// Entries added by LoadTexture are keyed by the full resource name; those added by
	/// GetTextureInfo use the last path segment.
	/// </summary>
	private 		Dictionary<string, Texture> 	m_dictTextures;
	/// <summary>
	/// Frame data for all loaded atlases in one key space. Two atlases cannot share a frame name,
	/// because Add throws on a duplicate key.
	/// </summary>
	private 		Dictionary<string, TextureInfo> m_dictTextureData;
	
	private static 	CM_TextureManager 				m_rSingleton;
	
	static CM_TextureManager()
	{
		m_rSingleton = null;
	}
	
	private CM_TextureManager()
	{
		m_dictTextures 		= new Dictionary<string, Texture>();
		m_dictTextureData 	= new Dictionary<string, TextureInfo>();
	}
	
	public static CM_TextureManager Instance
	{
		get
		{
			
			if ( m_rSingleton == null ) {
				m_rSingleton = new CM_TextureManager();
			}
			
			return m_rSingleton;
		}
	}

	public void LoadTexture(CM_Utils.TextureId eTextureId)
	{
		string		strTextureName	= CM_Utils.m_sdictTextureNames[eTextureId];
		Texture		rTexture 		= null;
		
		// Loading an already cached name does nothing, so repeated calls neither reparse nor
		// re-add keys.
		if ( !m_dictTextures.TryGetValue(strTextureName, out rTexture) ) {
			
			Texture 	rLocalTexture 	= Resources.Load(strTextureName, typeof(Texture)) as Texture;
			TextAsset 	textAsset 		= Resources.Load(strTextureName, typeof(TextAsset)) as TextAsset;
			
			// The texture and its frame description must both exist. If either is missing, nothing
			// is cached and only a debug-build warning is logged.
			if ( (rLocalTexture != null) && (textAsset != null) ) {
				
				Hashtable 	hashtable 		= MiniJsonExtensions.hashtableFromJson(textAsset.text);
				IDictionary frames 			= (IDictionary)hashtable["frames"];
				
				foreach(DictionaryEntry d in frames)
				{
					
					// Frame rect in atlas pixels with y measured from the top. A missing key or a
					// non-numeric value in any field read below throws, and frames already added
					// from this atlas stay in the cache.
					IDictionary 				attributes 	= (IDictionary)((IDictionary)d.Value)["frame"];
					
					float 						fPosX 		= float.Parse(attributes["x"].ToString());
					float 						fPosY 		= float.Parse(attributes["y"].ToString());
					float 						fWidth 		= float.Parse(attributes["w"].ToString());
					float 						fHeight 	= float.Parse(attributes["h"].ToString());
					
					// Trimmed rect inside the untrimmed image, scaled below like every size here.
					IDictionary 				spriteSourceSizeAttributes = (IDictionary)((IDictionary)d.Value)["spriteSourceSize"];
					
					float 						fSourcePosX 		= float.Parse(spriteSourceSizeAttributes["x"].ToString());
					float 						fSourcePosY 		= float.Parse(spriteSourceSizeAttributes["y"].ToString());
					float 						fSourceWidth 	= float.Parse(spriteSourceSizeAttributes["w"].ToString());
					float 						fSourceHeight 	= float.Parse(spriteSourceSizeAttributes["h"].ToString());
					
					bool 						bTrimmed 	= (bool)((IDictionary)d.Value)["trimmed"];				//Se l'immagine è ritagliata
					
					Vector2						vOriginalSize = Vector2.zero;
					IDictionary 				sourceSizeAttributes	= (IDictionary)((IDictionary)d.Value)["sourceSize"];
					vOriginalSize.x = float.Parse(sourceSizeAttributes["w"].ToString()) * CM_GUILayouts.ScaleFactor;
					vOriginalSize.y = float.Parse(sourceSizeAttributes["h"].ToString()) * CM_GUILayouts.ScaleFactor;
					
					TextureInfo					textureInfo	= new TextureInfo();
					
					// compensates for Unity's using OpenGL notation with origin at bottom left corner for texture coordinates
					textureInfo.m_rTextureAtlas = rLocalTexture;
					// Y is flipped. For a 512-pixel-high atlas and a frame at y 100 with height
					// 50, normalized y is (512 - 100 - 50) / 512 ≈ 0.707, which is the frame's
					// bottom edge measured from the bottom.
					textureInfo.m_rectNormalizedFrame = new Rect(fPosX / rLocalTexture.width,
																 (((float)rLocalTexture.height) - fPosY - fHeight) / rLocalTexture.height,
																 fWidth / rLocalTexture.width,
					                           					 fHeight / rLocalTexture.height);
					textureInfo.m_rectSpriteSourceSize = new Rect(fSourcePosX * CM_GUILayouts.ScaleFactor,
																  fSourcePosY * CM_GUILayouts.ScaleFactor,
					                   							  fSourceWidth * CM_GUILayouts.ScaleFactor,
																  fSourceHeight * CM_GUILayouts.ScaleFactor);
					textureInfo.m_bTrimmed = bTrimmed;
					textureInfo.m_vOriginalSize = vOriginalSize;
						
					m_dictTextureData.Add(d.Key.ToString(), textureInfo);
				}
				
				// The texture is recorded only after every frame has been added. The text asset is
				// then no longer needed and is released.
				m_dictTextures.Add(strTextureName, rLocalTexture);
				
				Resources.UnloadAsset(textAsset);
				textAsset = null;
				
			} else {

				if ( Debug.isDebugBuild ) {
					Debug.LogWarning("CM_TextureManager.UnloadTexture: impossibile trovare il file " + strTextureName);
				}
				
			}
		}
	}

	// Cancella la texture illimitatamente e forzatamente
	// Eliminati dalla cache anche Texture di info
	public void UnloadTexture(CM_Utils.TextureId eTextureId)
	{
		string 	strTextureName  = CM_Utils.m_sdictTextureNames[eTextureId];
		Texture rLocalTexture 	= null;
		
		if ( m_dictTextures.TryGetValue(strTextureName, out rLocalTexture) )
		{
			// The frame map is rebuilt into a new dictionary, not pruned in place, because
			// changing a Dictionary while enumerating it throws.
			Dictionary<string, TextureInfo> dictTexturesInfoTemp 	= m_dictTextureData;
			m_dictTextureData 		= new Dictionary<string, TextureInfo>();
			
			foreach (KeyValuePair<string, TextureInfo> rTextureInfo in dictTexturesInfoTemp)
			{
				// Frames are matched by atlas instance rather than by key, so every frame cut from
				// this texture is dropped.
				if ( rTextureInfo.Value.m_rTextureAtlas.GetInstanceID() != rLocalTexture.GetInstanceID() ) {
					m_dictTextureData.Add(rTextureInfo.Key, rTextureInfo.Value);
				}
			}
			
			Resources.UnloadAsset(rLocalTexture);
			m_dictTextures.Remove(strTextureName);
			
			rLocalTexture = null;
			dictTexturesInfoTemp = null;
			
		} else {
			// An unknown or already unloaded id only logs an error, and only in debug builds.
			if ( Debug.isDebugBuild ) {
				Debug.LogError("CM_TextureManager.UnloadTexture: impossibile trovare il file " + strTextureName);
			}
		}
	}
	
	public TextureInfo GetTextureInfo(string strTextureName)
	{
		TextureInfo rtrnTextureInfo = null;
		
		// Lookups use the last path segment, so "Menu/Buttons/back" becomes "back", the same key
		// space as the frame names added by LoadTexture.
		string[] strSplitTestureName = strTextureName.Split('/');
		
		if ( !m_dictTextureData.TryGetValue(strSplitTestureName[strSplitTestureName.Length - 1], out rtrnTextureInfo) ) {
			
			// No frame matches, so the full path is loaded as a standalone texture and used as one
			// frame covering all of it.
			Texture texture = Resources.Load(strTextureName, typeof(Texture)) as Texture;
				
			if ( texture != null ) {
				
				rtrnTextureInfo = new TextureInfo();
					
				rtrnTextureInfo.m_rTextureAtlas 			= texture;
				// The frame covers the whole texture, rect (0,0,1,1), untrimmed. m_vOriginalSize
				// keeps its zero default.
				rtrnTextureInfo.m_rectNormalizedFrame 		= new Rect(0.0f, 0.0f, 1.0f, 1.0f);
				rtrnTextureInfo.m_rectSpriteSourceSize 		= new Rect(0.0f, 0.0f, texture.width * CM_GUILayouts.ScaleFactor, texture.height * CM_GUILayouts.ScaleFactor);
				rtrnTextureInfo.m_bTrimmed 					= false;
				
				// Because this is cached under the short key, a later call with any path ending in
				// the same segment returns this entry without loading.
				m_dictTextureData.Add(strSplitTestureName[strSplitTestureName.Length - 1], rtrnTextureInfo);
				m_dictTextures.Add(strSplitTestureName[strSplitTestureName.Length - 1], texture);
				
			} else {
				if ( Debug.isDebugBuild ) {
					Debug.LogError("CM_TextureManager.GetTextureInfo: " + strTextureName + " inesistente!");
				}
			}
			
		}

		// Null when neither a frame nor a loadable texture is found.
		return rtrnTextureInfo;
	}
	
	
	/// <summary>
	/// The texture id to use on each platform variant for one logical texture.
	/// </summary>
	public struct MultiPlatformTextures
	{
		public CM_Utils.TextureId m_eSPen_Small;
		public CM_Utils.TextureId m_eSPen_Large;
		public CM_Utils.TextureId m_eTouch_Small;
		public CM_Utils.TextureId m_eTouch_Medium;
		public CM_Utils.TextureId m_eTouch_Large;
		
		public MultiPlatformTextures(CM_Utils.TextureId eSPen_Small, CM_Utils.TextureId eSPen_Large,
									 CM_Utils.TextureId eTouch_Small, CM_Utils.TextureId eTouch_Medium, CM_Utils.TextureId eTouch_Large)
		{
			m_eSPen_Small  = eSPen_Small;
			m_eSPen_Large  = eSPen_Large;
			m_eTouch_Small = eTouch_Small;
			m_eTouch_Medium = eTouch_Medium;
			m_eTouch_Large  = eTouch_Large;
		}
	}
	
	/// <summary>
	/// Only the smell bar textures have variants. For each, both pen versions reuse the base id,
	/// and all three touch sizes share one touch id.
	/// </summary>
	public static readonly Dictionary<CM_Utils.TextureId, MultiPlatformTextures> m_sdictMultiPlatformTextures = new Dictionary<CM_Utils.TextureId, MultiPlatformTextures>
	{
		{ CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_BACKGROUND,
			new MultiPlatformTextures( 	CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_BACKGROUND, 
										CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_BACKGROUND,
										CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_BACKGROUND_TOUCH, 
										CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_BACKGROUND_TOUCH, 
										CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_BACKGROUND_TOUCH)
		},

		{ CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_RELEASE,
			new MultiPlatformTextures( 	CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_RELEASE, 
										CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_RELEASE,
										CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_RELEASE_TOUCH, 
										CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_RELEASE_TOUCH, 
										CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_RELEASE_TOUCH)
		},
		{ CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_FOREGROUND_WEAK,
			new MultiPlatformTextures( 	CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_FOREGROUND_WEAK, 
										CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_FOREGROUND_WEAK,
										CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_FOREGROUND_WEAK_TOUCH, 
										CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_FOREGROUND_WEAK_TOUCH, 
										CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_FOREGROUND_WEAK_TOUCH)
		},
		{ CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_FOREGROUND_STRONG,
			new MultiPlatformTextures( 	CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_FOREGROUND_STRONG, 
										CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_FOREGROUND_STRONG,
										CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_FOREGROUND_STRONG_TOUCH, 
										CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_FOREGROUND_STRONG_TOUCH, 
										CM_Utils.TextureId.TEXTUREID_HUD_SMELLBAR_FOREGROUND_STRONG_TOUCH)
		},
	};

	public string GetTextureName(CM_Utils.TextureId eTextureId)
	{
		string 						retVal 	= string.Empty;
		MultiPlatformTextures 		multiPlatformTextures;
		CM_Utils.TextureId 			ePlatformTextureId 	= eTextureId;
		
		// An id absent from this map resolves to itself, and so does the native platform or any
		// platform not listed in the switch.
		if ( m_sdictMultiPlatformTextures.TryGetValue(eTextureId, out multiPlatformTextures) )
		{
			switch( CM_Utils.CurrentPlatformVersion )
			{
			case CM_Utils.PlatformSpecific.VERSION_SPEN_SMALL : 	ePlatformTextureId = multiPlatformTextures.m_eSPen_Small;  break;
			case CM_Utils.PlatformSpecific.VERSION_SPEN_LARGE : 	ePlatformTextureId = multiPlatformTextures.m_eSPen_Large;  break;
			case CM_Utils.PlatformSpecific.VERSION_TOUCH_SMALL : 	ePlatformTextureId = multiPlatformTextures.m_eTouch_Small;  break;
			case CM_Utils.PlatformSpecific.VERSION_TOUCH_MEDIUM : 	ePlatformTextureId = multiPlatformTextures.m_eTouch_Medium;  break;
			case CM_Utils.PlatformSpecific.VERSION_TOUCH_LARGE : 	ePlatformTextureId = multiPlatformTextures.m_eTouch_Large;  break;
			case CM_Utils.PlatformSpecific.VERSION_NATIVE :	
			default : 												ePlatformTextureId = eTextureId; break;
			}
			
		}
		
		// A failed name lookup is only logged, not thrown.
		if ( !CM_Utils.m_sdictTextureNames.TryGetValue(ePlatformTextureId, out retVal) ) {
			Debug.Log("GetTextureName(" + eTextureId + "): " + ePlatformTextureId + " non trovato.");
		}
		
		return retVal;
	}
}
