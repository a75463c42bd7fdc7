/*
 * Builds Unity GUIStyle objects for on-screen text by pairing a font enum with a resource base
 * name and a color enum with a Color, then loading the font from a folder chosen for the current
 * screen. One lazily created instance picks its platform key in its constructor by finding the
 * entry of a width table nearest to the screen width, and every later GetFont call reuses that key
 * to build the resource path. Font and color lookups are linear scans over static arrays, and the
 * requested text anchor is copied straight into the style.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/**
 * CM_FontManager
 * Singleton class that manage fonts request
 */
public class CM_FontManager
{
    /**
     * Enum 
     * List of font color
     */
	public enum FontColor                                                                                                       
	{
        /// <summary>
        /// Each value is matched by equality against m_vFontsColorList in GetFont; a value with no
        /// row there leaves the style's text color untouched.
        /// </summary>
        FONTCOLOR_BLACK,
		FONTCOLOR_GREY,		                                                                         
        FONTCOLOR_WHITE,
		FONTCOLOR_DARKBLUE,		                                                                            
		FONTCOLOR_BROWN,
        FONTCOLOR_YELLOW,
		FONTCOLOR_MAZELEVELSHADOW,
		FONTCOLOR_MAZELEVELLOCKED,
		FONTCOLOR_SPECIALLEVELSHADOW,
		FONTCOLOR_SPECIALLEVELLOCKED
	}	
		
	/**
     * Enum 
     * List of fonts
     */
	public enum Fonts                                                                                                       
	{
            /// <summary>
            /// Each value is matched against m_vFontsList in GetFont, so a new value needs a
            /// matching row there or no font gets loaded for it.
            /// </summary>
            FONT_DEFAULT = 0,
			FONT_MAINMENU_STARCOUNT,
			FONT_WORLDSPAGE_WORLDBUTTON,
			FONT_WORLDSPAGE_WORLDINFOS,
			FONT_LEVELSPAGE_LOCKEDBUTTON,
			FONT_LEVELSPAGE_UNLOCKEDBUTTON,
			FONT_HUD_CURRENTLEVEL,
			FONT_HUD_CURRENTTIME,
			FONT_HUD_BESTTIME,
			FONT_LEVELSCORE_CURRENTTIME,
			FONT_LEVELSCORE_BESTTIME            
	}	
	
	/**
     * struct 
     * corrisposndency between fonts and resources names
     */
	public struct FontsNameMap
    {
        /// <summary>
        /// Pairs one Fonts value with the base name that GetFont wraps with the platform key to
        /// form a Resources path.
        /// </summary>
        public FontsNameMap(Fonts i_eFont,string i_strFontResourceName)
        {
            m_eFont = i_eFont;
            m_strFontResourceName = i_strFontResourceName;
        }

		public Fonts m_eFont;		
		public string m_strFontResourceName;
    }	
	
	/**
     * struct
     * corrisposndency between fonts and colors
     */
	public struct FontsColorMap
    {
        /// <summary>
        /// Pairs one FontColor value with the Color that GetFont writes into the style's normal
        /// text color.
        /// </summary>
        public FontsColorMap(FontColor i_eFontColor,Color i_color)
        {
            m_eFontColor = i_eFontColor;
            m_color = i_color;
        }	
		public FontColor m_eFontColor;						
		public Color m_color;	
    }
	
	/*
	 * Costructor
	 */
	private CM_FontManager()                                                                                                //costruttore   
    {
		// Starting at float.MaxValue makes the first entry win its comparison, and because the
		// test is <=, a tie goes to whichever entry the dictionary enumerates later. Example:
		// width 600 gives distances 120, 936, 40, 120 and 280, so "iphone_4" wins; width 560 ties
		// "iphone_4" and "android_galaxyS2" at 80.
		float fCheckResolution = float.MaxValue;
		foreach (KeyValuePair<string,Vector2> kvPairResolution in m_dictPlatformResolutions)  
		{
			// Only the x component of each Vector2 is compared; the y value plays no part in the
			// choice.
			if(Mathf.Abs(CM_Utils.ScreenWidth - kvPairResolution.Value.x) <= fCheckResolution)
			{
				fCheckResolution = Mathf.Abs(CM_Utils.ScreenWidth - kvPairResolution.Value.x);
				m_currentPlatform = kvPairResolution.Key;
			}
		}
    }
	/// <summary>
	/// Used twice in every font path, as the folder name and as a suffix; GetFont skips both
	/// lookups while it is null.
	/// </summary>
	private string m_currentPlatform;

	/**
     * List
     * corrisposndency between fonts and resources names
     */
    private static readonly FontsNameMap[] m_vFontsList = new FontsNameMap[] 
	{			
		new FontsNameMap(Fonts.FONT_DEFAULT,"font_default"),
		new FontsNameMap(Fonts.FONT_MAINMENU_STARCOUNT,"font_mainMenu_starCount"),
		new FontsNameMap(Fonts.FONT_WORLDSPAGE_WORLDBUTTON,"font_worldsPage_worldButton"),
		new FontsNameMap(Fonts.FONT_WORLDSPAGE_WORLDINFOS,"font_worldsPage_worldInfos"),
		new FontsNameMap(Fonts.FONT_LEVELSPAGE_LOCKEDBUTTON,"font_levelsPage_lockedButton"),
		new FontsNameMap(Fonts.FONT_LEVELSPAGE_UNLOCKEDBUTTON,"font_levelsPage_unlockedButton"),
		new FontsNameMap(Fonts.FONT_HUD_CURRENTLEVEL,"font_hud_currentLevel"),
		new FontsNameMap(Fonts.FONT_HUD_CURRENTTIME,"font_hud_currentTime"),
		new FontsNameMap(Fonts.FONT_HUD_BESTTIME,"font_hud_bestTime"),
		new FontsNameMap(Fonts.FONT_LEVELSCORE_CURRENTTIME,"font_levelScore_currentTime"),
		new FontsNameMap(Fonts.FONT_LEVELSCORE_BESTTIME,"font_levelScore_bestTime")
	};
	
	/**
     * List
     * corrisposndency between fonts and colors
     */
    private static readonly FontsColorMap[] m_vFontsColorList = new FontsColorMap[]
	{	
		new FontsColorMap(FontColor.FONTCOLOR_BLACK,Color.black),                                                               //font color BLACK
		new FontsColorMap(FontColor.FONTCOLOR_GREY,Color.grey),                                                                 //...GREY
		new FontsColorMap(FontColor.FONTCOLOR_WHITE,Color.white),                                                               //...WHITE
		new FontsColorMap(FontColor.FONTCOLOR_DARKBLUE,new Color(0f,0.1f,0.15f,0.8f)),                                          //...DARKBLUE
		new FontsColorMap(FontColor.FONTCOLOR_BROWN,new Color(0.54f,0.2f,0.08f,1f)),                                            //...BROWN
		new FontsColorMap(FontColor.FONTCOLOR_YELLOW,new Color(0.97f,0.8f,0.25f,1f)),                                           //...YELLOW
		new FontsColorMap(FontColor.FONTCOLOR_MAZELEVELSHADOW,new Color(0.42f,0.36f,0.05f,1f)),                                 //...FONTCOLOR_MAZELEVELSHADOW
		new FontsColorMap(FontColor.FONTCOLOR_MAZELEVELLOCKED,new Color(0.2f,0.26f,0.15f,1f)),                                  //...FONTCOLOR_MAZELEVELLOCKED
		new FontsColorMap(FontColor.FONTCOLOR_SPECIALLEVELSHADOW,new Color(0.54f,0.09f,0.02f,1f)),                              //...FONTCOLOR_SPECIALLEVELSHADOW
		new FontsColorMap(FontColor.FONTCOLOR_SPECIALLEVELLOCKED,new Color(0.26f,0.19f,0.19f,1f))                               //...FONTCOLOR_SPECIALLEVELLOCKED
	};
	
	/**
     * List
     * corrisposndency between platform and resolution
     */
    private static readonly Dictionary<string,Vector2> m_dictPlatformResolutions = new Dictionary<string,Vector2>()
	{
		{"android_note2",new Vector2(720,1280)},
		{"ipad_3",new Vector2(1536,2048)},
		{"iphone_4",new Vector2(640,960)},
		{"android_galaxyS2",new Vector2(480,800)},
		{"iphone_3",new Vector2(320,480)}
	};

    /*
     * Singleton	
     */
    private static CM_FontManager m_rSingleton = null;

    /// <summary>
    /// Creates the instance on the first call, which also fixes the platform key; every later call
    /// returns that same object.
    /// </summary>
    public static CM_FontManager Instance()
    {
        if (m_rSingleton == null)
        {
            m_rSingleton = new CM_FontManager();
        }
        return m_rSingleton;
    }
	
	
	/*
	 * GetFont
	 * 
	 * params:
	 * 		-requested font
	 * returns the GUIStyle to utilize to show the font
	 */		
	public GUIStyle GetFont(Fonts eFontRequested, FontColor eFontColor, TextAnchor eTextAnchor)                         //dato il font desiderato restitusce il GUIStyle da utilizzare
    {
        // A new style is made on every call, so changes a caller makes to the returned style do
        // not reach other callers.
        GUIStyle font = new GUIStyle();

		for (int i=0; i<m_vFontsList.Length; ++i)
        {
			if(eFontRequested==m_vFontsList[i].m_eFont && m_currentPlatform!=null)
			{
				// Example: platform "iphone_4" and FONT_HUD_BESTTIME give
				// "iphone_4/font_hud_bestTime_iphone_4". When Resources.Load finds nothing it
				// returns null, the cast passes null through, and the style keeps no font.
				string urlFont = m_currentPlatform + "/" + m_vFontsList[i].m_strFontResourceName + "_" + m_currentPlatform;
				font.font = (Font)Resources.Load(urlFont);
				break;
			}
        }
		
		for (int j=0; j<m_vFontsColorList.Length; ++j)
        {
			// The color is applied only when a platform key exists, the same condition as the font
			// lookup above.
			if(eFontColor==m_vFontsColorList[j].m_eFontColor && m_currentPlatform!=null)
			{
				font.normal.textColor = m_vFontsColorList[j].m_color;
				break;
			}
        }

		// Alignment is set whether or not either lookup matched.
		font.alignment = eTextAnchor;

		if(font==null)
        {
            Debug.LogError("CM_FontManager.GetFont: valore di ritorno nullo @ "+Time.time);			
        }

        return font;
	}
}
