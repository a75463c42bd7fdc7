/*
 * Holds the layout tables for the game's screens and turns them into pixel positions and
 * rectangles for the current display. Component positions, trigger sizes and label rects are all
 * written in units of the 800x1280 reference screen, with positions stored as offsets from the
 * screen center. GetScaledComponentPosition looks up a component, may swap it for a
 * platform-specific variant, and scales it per axis according to which group the resulting name
 * belongs to. GetGUITriggerRect builds a hit rectangle around such an already scaled center
 * offset, and GetGUILabelRect returns a rect measured from the top-left corner. These methods
 * share the cached ScaleFactor, so its first read fixes the uniform scale from the screen size
 * CM_Utils reports at that moment.
 */
using UnityEngine;
using System.Collections.Generic;

public class CM_GUILayouts
{	
	#region Constants
	public static readonly Vector2 m_vTopHUDRefSize = new Vector2( 800.0f, 83.0f );
	/// <summary>
	/// Starts as Vector2.zero and is not readonly, so it can be reassigned. m_fHUDRatio divides its
	/// y by the reference height, so it returns 0 until a size is assigned; with one of the 800x168
	/// presets below it gives 168 / 1280 = 0.13125.
	/// </summary>
	public static Vector2 m_vBottomHUDRefSize = Vector2.zero;
	/// <summary>
	/// All three presets hold the same 800x168 size, so whichever one is assigned to
	/// m_vBottomHUDRefSize yields the same m_fHUDRatio.
	/// </summary>
	public static readonly Vector2 m_vBottomHUDRefSize_Small = new Vector2( 800.0f, 168.0f );
	public static readonly Vector2 m_vBottomHUDRefSize_Medium = new Vector2( 800.0f, 168.0f );
	public static readonly Vector2 m_vBottomHUDRefSize_Large = new Vector2( 800.0f, 168.0f );
	/// <summary>
	/// A negative value marks the cached scale as not yet computed. Only the ScaleFactor getter
	/// writes this field and nothing resets it, so the factor from the first read stays in use even
	/// if the reported screen size changes later.
	/// </summary>
	private static float m_fScaleFactor = -1.0f;
	#endregion
	
	#region GUI Components
	/*
	These are constant based on Reference Screen Size of 800x1280
	However Card positions change based on current screen size
	
	GUI Items will be placed in screen coordinate frame where 
		X+ points RIGHT, X+ = 0 is the horizontal center of the screen
		Y+ points UP,    Y+ = 0 is the vertical center of the screen
		
	CARDS will be placed in reverse coord frame where
		X+ points RIGHT, X+ = 0 is the LEFT edge of the screen
		Y+ points DOWN,  Y+ = 0 is the TOP edge of the screen
	*/
	public readonly static Vector2 m_vScreenSizeRef = new Vector2( 800.0f, 1280.0f );
	/// <summary>
	/// The share of the reference screen height taken by the bottom HUD. It is a plain division
	/// with no caching, so it reflects whatever m_vBottomHUDRefSize holds at call time.
	/// </summary>
	public static float m_fHUDRatio { get { return m_vBottomHUDRefSize.y / m_vScreenSizeRef.y; } }
	
	
   	// Stores <positionreferredtoTOP/LEFT/BOTTOM/RIGHT> for all gui cards
    private static readonly Dictionary<GUIComponentNames, Vector2> m_vGUIPositions
			= new Dictionary<GUIComponentNames, Vector2>()
    {
		{ GUIComponentNames.NAME_SCREENCENTER,			new Vector2(	  0.0f	,		0.0f	) },
		
		/** MAIN MENU - Widgets ********************************************************************/
		{ GUIComponentNames.NAME_MAINMENU_GAMECENTER,	new Vector2(	- 330.0f,	- 575.0f	) },
		{ GUIComponentNames.NAME_MAINMENU_PLAY,			new Vector2(	    0.0f ,		400.0f	) },
		{ GUIComponentNames.NAME_MAINMENU_AUDIO,	new Vector2(	 - 290.0f ,		400.0f	) },
		{ GUIComponentNames.NAME_MAINMENU_CREDITS,		new Vector2(	  290.0f ,		400.0f	) },
		{ GUIComponentNames.NAME_MAINMENU_CAT,			new Vector2(	  -50.0f ,	   -338.0f  ) },
		{ GUIComponentNames.NAME_MAINMENU_STRIP,		new Vector2(	    0.0f ,	    -79.0f  ) },
		{ GUIComponentNames.NAME_MAINMENU_CIRCLE,		new Vector2(	    0.0f ,	    -70.0f  ) },
		{ GUIComponentNames.NAME_MAINMENU_FROMCHEESE,	new Vector2(	    0.0f ,	   -278.0f  ) },
		{ GUIComponentNames.NAME_MAINMENU_MOUSE,		new Vector2(	  -32.0f ,		 47.0f	) },
		{ GUIComponentNames.NAME_MAINMENU_BACK,				new Vector2(	- 330.0f,	- 575.0f ) },
		{ GUIComponentNames.NAME_MAINMENU_TOTALSTARCOUNT,	new Vector2(	  245.0f,	- 572.0f ) },	
				
		/** CREDITS - Widgets ********************************************************************/
		{ GUIComponentNames.NAME_CREDITS_CREDITS,		new Vector2(	    0.0f ,		  0.0f  ) },
				
		/** QUIT - Widgets ********************************************************************/
		{ GUIComponentNames.NAME_QUIT_EXIT,			new Vector2(		0.0f,		-79.0f ) },
		{ GUIComponentNames.NAME_QUIT_YES,			new Vector2(	  - 89.0f,		 207.0f ) },
		{ GUIComponentNames.NAME_QUIT_NO,			new Vector2(	    89.0f,	  	 207.0f ) },
		
		/** WORLD SELECTION - Widgets ********************************************************************/
		{ GUIComponentNames.NAME_WORLDSELECTION_STRIP,				new Vector2(	 	0.0f,	 - 45.0f  ) },		
		{ GUIComponentNames.NAME_WORLDSELECTION_WORLDBUTTON,		new Vector2(	 	0.0f,		 - 90.0f ) },
		{ GUIComponentNames.NAME_WORLDSELECTION_WORLDSTARBACKGROUND,new Vector2(	 	0.0f,	   283.0f  ) },
		{ GUIComponentNames.NAME_WORLDSELECTION_STARICON,			new Vector2(	 -115.0f,	   283.0f  ) },
		{ GUIComponentNames.NAME_WORLDSELECTION_WORLDTIMEBACKGROUND,new Vector2(	 	0.0f,	   414.0f  ) },
		{ GUIComponentNames.NAME_WORLDSELECTION_TIMEICON,			new Vector2(	 -115.0f,	   414.0f  ) },
		{ GUIComponentNames.NAME_WORLDSELECTION_PREVPAGE,			new Vector2(	 -345.0f,	  -110.0f  ) },
		{ GUIComponentNames.NAME_WORLDSELECTION_NEXTPAGE,			new Vector2(	  345.0f,	  -110.0f  ) },
		
		
		/** LEVEL SELECTION - Widgets ********************************************************************/
		{ GUIComponentNames.NAME_LEVELSELECTION_BUTTONSAREA,				new Vector2(	   0.0f,	   -90.0f ) },
		{ GUIComponentNames.NAME_LEVELSELECTION_PREVPAGE,					new Vector2(	-345.0f,	   -55.0f ) },
		{ GUIComponentNames.NAME_LEVELSELECTION_NEXTPAGE,					new Vector2(	 345.0f,	   -55.0f ) },
		{ GUIComponentNames.NAME_LEVELSELECTION_BUTTON_TIMEICON,		new Vector2(	 -57.0f,	   -64.0f ) },
		{ GUIComponentNames.NAME_LEVELSELECTION_BUTTON_NEWICON,			new Vector2(	  39.0f,	   -84.0f ) },
		{ GUIComponentNames.NAME_LEVELSELECTION_BUTTON_STAR1ICON,		new Vector2(	   8.0f,	    31.0f ) },
		{ GUIComponentNames.NAME_LEVELSELECTION_BUTTON_STAR2ICON,		new Vector2(	  30.0f,	    31.0f ) },
		{ GUIComponentNames.NAME_LEVELSELECTION_BUTTON_STAR3ICON,		new Vector2(	  52.0f,	    31.0f ) },
		{ GUIComponentNames.NAME_LEVELSELECTION_BUTTON_LOCKICON,		new Vector2(	  55.0f,	    34.0f ) },
		{ GUIComponentNames.NAME_LEVELSELECTION_FONTOFFSET_UNLOCKED,	new Vector2(	  - 5.0f,	   -27.0f ) },
		{ GUIComponentNames.NAME_LEVELSELECTION_FONTSHADOWOFFSET_UNLOCKED, new Vector2(	  - 5.0f,	   -19.0f ) },
		{ GUIComponentNames.NAME_LEVELSELECTION_FONTOFFSET_LOCKED,		new Vector2(	  - 7.0f,	   -28.0f ) },
		{ GUIComponentNames.NAME_LEVELSELECTION_FONTSHADOWOFFSET_LOCKED,new Vector2(	  - 7.0f,	   -22.0f ) },
		{ GUIComponentNames.NAME_LEVELSELECTION_TOTALPOINTS,			new Vector2(	   0.0f,	   460.0f ) },

		
		/** HUD - Widgets ********************************************************************/							
		{ GUIComponentNames.NAME_HUD_PAUSE,						new Vector2(	 -359.0f,	 -603.0f	) },
		{ GUIComponentNames.NAME_HUD_SNAPSHOT,					new Vector2(	 -289.0f,	 -603.0f	) },
		{ GUIComponentNames.NAME_HUD_CURRENTLEVEL_BACKGROUND,	new Vector2(	  233.0f,	 -603.0f	) },
		
		{ GUIComponentNames.NAME_HUD_BOTTOMAREA,							new Vector2(	  0.0f,	   556.0f	) },
		{ GUIComponentNames.NAME_HUD_IDLECOMPONENTS_BACKGROUND,				new Vector2(	  0.0f,	   556.0f	) },
		
		{ GUIComponentNames.NAME_HUD_SMELLBAR_BACKGROUND,					new Vector2(	 57.0f,	   556.0f	) },
		{ GUIComponentNames.NAME_HUD_SMELLBAR_BACKGROUND_SPEN_SMALL,		new Vector2(	 57.0f,	   556.0f	) },
		{ GUIComponentNames.NAME_HUD_SMELLBAR_BACKGROUND_SPEN_LARGE,		new Vector2(	 57.0f,	   556.0f	) },
		{ GUIComponentNames.NAME_HUD_SMELLBAR_BACKGROUND_TOUCH_SMALL,		new Vector2(	  0.0f,	   556.0f	) },
		{ GUIComponentNames.NAME_HUD_SMELLBAR_BACKGROUND_TOUCH_MEDIUM,		new Vector2(	  0.0f,	   556.0f	) },
		{ GUIComponentNames.NAME_HUD_SMELLBAR_BACKGROUND_TOUCH_LARGE,		new Vector2(	  0.0f,	   556.0f	) },
		{ GUIComponentNames.NAME_HUD_SMELLBAR_FOREGROUND_OFFSET,			new Vector2(	  0.0f,		 0.0f	) },
		{ GUIComponentNames.NAME_HUD_SMELLBARSTARYOFFSET,					new Vector2(	  0.0f,	   - 25.0f	) },
		
		{ GUIComponentNames.NAME_HUD_PLAY,						new Vector2(	 -299.0f,	  556.0f	) },
		{ GUIComponentNames.NAME_HUD_SMELLSHIFT,				new Vector2(	  299.0f,	  556.0f	) },
		{ GUIComponentNames.NAME_HUD_STOP,						new Vector2(	 -262.0f,	  557.0f	) },
		
		{ GUIComponentNames.NAME_HUD_OPTIONSBACKGROUND,			new Vector2(	    0.0f,	  557.0f	) },
		{ GUIComponentNames.NAME_HUD_CAMERA,					new Vector2(	  - 61.0f,	  557.0f	) },
		{ GUIComponentNames.NAME_HUD_FASTFORWARD,				new Vector2(	   59.0f,	  557.0f	) },
		{ GUIComponentNames.NAME_HUD_TIMER_BACKGROUND,			new Vector2(	  256.0f,	  552.0f	) },
		
		
		/** HINT - Widgets ********************************************************************/		
		{ GUIComponentNames.NAME_HINT_CUTLINE,					new Vector2(	 -300.0f,		 0.0f	) },
		{ GUIComponentNames.NAME_HINT_ACTIONRESULT,				new Vector2(	 	0.0f,		 0.0f	) },
		{ GUIComponentNames.NAME_HINT_ANIM_PRESS_OFFSET,		new Vector2(	   30.0f,	   - 60.0f	) },
		{ GUIComponentNames.NAME_HINT_ANIM_POINTUP_OFFSET,		new Vector2(	  -50.0f,	   100.0f	) },

		
		/** PAUSE - Widgets ********************************************************************/						
		{ GUIComponentNames.NAME_PAUSE_CAT,							new Vector2(	  - 55.0f,	 - 211.0f	) },
		{ GUIComponentNames.NAME_PAUSE_STRIP,						new Vector2(	    0.0f,		  47.0f	) },
		{ GUIComponentNames.NAME_PAUSE_CIRCLE,						new Vector2(	    0.0f,		  55.0f	) },
		
		{ GUIComponentNames.NAME_PAUSE_BUTTON_MAINMENU,				new Vector2(	 - 247.0f,	   358.0f	) },
		{ GUIComponentNames.NAME_PAUSE_BUTTON_AUDIO,				new Vector2(	  - 82.0f,	   358.0f	) },
		{ GUIComponentNames.NAME_PAUSE_BUTTON_HELP,					new Vector2(	   82.0f,	   358.0f	) },
		{ GUIComponentNames.NAME_PAUSE_BUTTON_SKIPLEVEL,			new Vector2(	  247.0f,	   358.0f	) },
		
		{ GUIComponentNames.NAME_PAUSE_HELP_BALLOON_BACKGROUND,		new Vector2(	    0.0f,	  - 10.0f	) },
		{ GUIComponentNames.NAME_PAUSE_HELP_BALLOON_IMAGE,			new Vector2(	    0.0f,	  - 10.0f	) },
		{ GUIComponentNames.NAME_PAUSE_HELP_PREVBUTTON,				new Vector2(	 - 341.0f,	  - 10.0f	) },
		{ GUIComponentNames.NAME_PAUSE_HELP_NEXTBUTTON,				new Vector2(	  338.0f,	  - 10.0f	) },
		
		/** SCORE - Widgets ********************************************************************/
		{ GUIComponentNames.NAME_SCORE_SCORE_BACKGROUND,			new Vector2(	    0.0f,		 240.0f	) },
		{ GUIComponentNames.NAME_SCORE_TIMER_BACKGROUND,			new Vector2(	    0.0f,		  94.0f	) },
		{ GUIComponentNames.NAME_SCORE_TIMER_ICON,					new Vector2(	 -100.0f,		  89.0f	) },
		{ GUIComponentNames.NAME_SCORE_RESET,						new Vector2(	    0.0f,		 420.0f	) },
		{ GUIComponentNames.NAME_SCORE_MAINMENU,					new Vector2(	 - 160.0f,	  420.0f	) },
		{ GUIComponentNames.NAME_SCORE_NEXT,						new Vector2(	  160.0f,	  420.0f	) },
		
		/** LOADING PAGE - Widgets ********************************************************************/
		{ GUIComponentNames.NAME_LOADING_PROGRESS_BACKGROUND,		new Vector2( 250.0f, 480.0f ) },
		{ GUIComponentNames.NAME_LOADING_PROGRESS_FOREGROUND,		new Vector2( 250.0f, 468.0f ) },
	};
	#endregion
		
	#region GUI Triggers
	
	// Stores <size> for all gui triggers
	private static readonly Dictionary<GUITriggerNames, Vector2> m_vGUITriggersSize
			= new Dictionary<GUITriggerNames, Vector2>()
	{
		/** MAIN MENU Triggers ********************************************************************/
		{ GUITriggerNames.TRIGGER_MAINMENU_PLAY,				new Vector2( 356.0f , 195.0f  ) },
		{ GUITriggerNames.TRIGGER_MAINMENU_AUDIO,				new Vector2( 151.0f , 151.0f  ) },
		{ GUITriggerNames.TRIGGER_MAINMENU_CREDITS,				new Vector2( 151.0f , 151.0f  ) },
		{ GUITriggerNames.TRIGGER_MAINMENU_GAMECENTER,			new Vector2( 151.0f , 151.0f  ) },
		
		/** CREDITS Triggers ********************************************************************/
		{ GUITriggerNames.TRIGGER_CREDITS_BACK,					new Vector2( 326.0f , 118.0f  ) },
		
		/** QUIT Triggers ********************************************************************/
		{ GUITriggerNames.TRIGGER_QUIT_YESNO,					new Vector2( 151.0f , 151.0f  ) },

		/** LEVEL SELECTION Triggers ********************************************************************/
		{ GUITriggerNames.TRIGGER_LEVELSELECTION_BACK,			new Vector2( 100.0f , 100.0f  ) },
		{ GUITriggerNames.TRIGGER_LEVELSELECTION_PREVPAGE,		new Vector2( 70.0f , 180.0f  ) },
		{ GUITriggerNames.TRIGGER_LEVELSELECTION_NEXTPAGE,		new Vector2( 70.0f , 180.0f  ) },
		{ GUITriggerNames.TRIGGER_LEVELSELECTION_LEVELBUTTON,	new Vector2( 140.0f , 140.0f  ) },
		
		/** GAMESCORE Triggers ********************************************************************/
		{ GUITriggerNames.TRIGGER_GAMESCORE_REPLAY,				new Vector2( 440.0f , 150.0f  ) },
		{ GUITriggerNames.TRIGGER_GAMESCORE_NEXTLEVEL,			new Vector2( 440.0f , 150.0f  ) },
		{ GUITriggerNames.TRIGGER_GAMESCORE_SELECTLEVEL,		new Vector2( 440.0f , 150.0f  ) },
		
		/** HUD Triggers ********************************************************************/
		{ GUITriggerNames.TRIGGER_HUD_INGAMEMENU,				new Vector2( 60.0f , 60.0f  ) },
		{ GUITriggerNames.TRIGGER_HUD_SNAPSHOT,					new Vector2( 60.0f , 60.0f  ) },
		
		{ GUITriggerNames.TRIGGER_HUD_PLAY,						new Vector2( 117.0f , 95.0f ) },
		{ GUITriggerNames.TRIGGER_HUD_SMELLSHIFT,				new Vector2( 117.0f , 95.0f ) },
		{ GUITriggerNames.TRIGGER_HUD_STOP,						new Vector2( 117.0f , 95.0f ) },
		
		{ GUITriggerNames.TRIGGER_HUD_CAMERA,					new Vector2( 117.0f , 95.0f ) },
		{ GUITriggerNames.TRIGGER_HUD_FASTFORWARD,				new Vector2( 116.0f , 95.0f ) },
		
		/** PAUSE Triggers ********************************************************************/
		{ GUITriggerNames.TRIGGER_PAUSE_MAINMENU,				new Vector2( 166.0f , 166.0f  ) },
		{ GUITriggerNames.TRIGGER_PAUSE_HELP,					new Vector2( 166.0f , 166.0f  ) },
		{ GUITriggerNames.TRIGGER_PAUSE_SKIPLEVEL,				new Vector2( 166.0f , 166.0f  ) },
		
		{ GUITriggerNames.TRIGGER_PAUSE_HELP_PREV,				new Vector2( 82.0f , 188.0f  ) },
		{ GUITriggerNames.TRIGGER_PAUSE_HELP_NEXT,				new Vector2( 82.0f , 188.0f  ) },
		
		/** WORLDS PAGE Triggers ********************************************************************/
		{ GUITriggerNames.TRIGGER_WORLDBUTTON,			new Vector2( 530.0f , 505.0f  ) },
	};
	#endregion 
	
    
	#region GUI Labels
	// Stores <Rect(RelativeTo)<Position, Size>> for all gui label
	private static readonly Dictionary<GUILabelNames, Rect> m_vGUILabelsRect
			= new Dictionary<GUILabelNames, Rect>()
	{
		/** QUIT PAGE Labels ********************************************************************/
		{ GUILabelNames.LABEL_QUITPAGE_MESSAGE,				new Rect( 0.0f, - 102.0f, 600.0f , 100 ) },
		{ GUILabelNames.LABEL_QUITPAGE_MESSAGE_SHADOW,		new Rect( 0.0f, - 100.0f, 600.0f , 100 ) },
		
		/** HUD Labels ********************************************************************/
		{ GUILabelNames.LABEL_HUD_CURRENTLEVEL_TEXT,		new Rect( 233.0f, - 603.0f, 317.0f , 61 ) },
		
		{ GUILabelNames.LABEL_HUD_TIMER_CURRENTTIME,		new Rect( 278.0f, 537.0f, 128.0f , 50f ) },
		{ GUILabelNames.LABEL_HUD_TIMER_CURRENTTIME_SHADOW,	new Rect( 278.0f, 543.0f, 128.0f , 50f ) },
		{ GUILabelNames.LABEL_HUD_TIMER_BESTTIME,			new Rect( 278.0f, 576.0f, 170.0f , 30.0f ) },
		
		/** WORLD SELECTIONPAGE Labels ********************************************************************/
		{ GUILabelNames.LABEL_WORLDSPAGE_TOTALSTARCOUNT,			new Rect( 217.0f, - 572.0f, 204.0f , 573.0f ) },
		{ GUILabelNames.LABEL_WORLDSPAGE_TOTALSTARCOUNT_SHADOW,		new Rect( 217.0f, - 565.0f, 204.0f , 573.0f ) },

		{ GUILabelNames.LABEL_WORLDSPAGE_WORLDBUTTON,				new Rect( - 25.0f, - 140.0f, 600.0f , 500.0f ) },
		{ GUILabelNames.LABEL_WORLDSPAGE_WORLDBUTTON_SHADOW,		new Rect( - 25.0f, - 120.0f, 600.0f , 500.0f ) },
		
		{ GUILabelNames.LABEL_WORLDSPAGE_WORLDSTARCOUNT,		new Rect( 48.0f, 281.0f, 204.0f , 573.0f ) },
		{ GUILabelNames.LABEL_WORLDSPAGE_WORLDSTARCOUNT_SHADOW,		new Rect( 48.0f, 289.0f, 204.0f , 573.0f ) },

		{ GUILabelNames.LABEL_WORLDSPAGE_WORLDTIMERCOUNT,	new Rect( 48.0f, 413.0f, 204.0f , 573.0f ) },
		{ GUILabelNames.LABEL_WORLDSPAGE_WORLDTIMERCOUNT_SHADOW,	new Rect( 48.0f, 420.0f, 204.0f , 573.0f ) },
		
		/** LEVEL SELECTIONPAGE Labels ********************************************************************/
		{ GUILabelNames.LABEL_LEVELSPAGE_TOTALSCORE,	new Rect( 0.0f, 460.0f, 350.0f , 100 ) },
		{ GUILabelNames.LABEL_LEVELSPAGE_TOTALSCORE_SHADOW,	new Rect( 0.0f, 467.0f, 350.0f , 100 ) },

		/** SCORE Labels ********************************************************************/
		{ GUILabelNames.LABEL_SCORE_CURRENTSCORE,			new Rect( - 15.0f, 240.0f, 256.0f , 573.0f ) },
		{ GUILabelNames.LABEL_SCORE_CURRENTSCORE_SHADOW,	new Rect( - 15.0f, 247.0f, 256.0f , 573.0f ) },
		{ GUILabelNames.LABEL_SCORE_TIMER_CURRENTTIME,		new Rect( 40.0f, 73.0f , 256.0f , 100 ) },
		{ GUILabelNames.LABEL_SCORE_TIMER_CURRENTTIME_SHADOW,	new Rect( 40.0f, 80.0f , 256.0f , 100 ) },
		{ GUILabelNames.LABEL_SCORE_TIMER_BESTTIME,			new Rect( 40.0f, 117.0f, 170.0f , 60 )  },
	};
	#endregion
	

	#region Nested types
	
	#region GUI Components
	/// <summary>
	/// Keys for m_vGUIPositions and m_sdictMultiPlatformPositions. NAME_NONE is -1 and the
	/// following members count up from 0 in declaration order, so inserting a member changes the
	/// integer value of every member after it.
	/// </summary>
	public enum GUIComponentNames
	{
		/// <summary>
		/// Has no entry in m_vGUIPositions, so GetScaledComponentPosition returns Vector2.zero for
		/// it without logging anything.
		/// </summary>
		NAME_NONE = -1,
		/** GLOBAL Widgets********************************************************************/
		NAME_SCREENCENTER,
		
		/** MAIN MENU Widgets ********************************************************************/
		NAME_MAINMENU_GAMECENTER,
		NAME_MAINMENU_PLAY,
		NAME_MAINMENU_AUDIO,
		NAME_MAINMENU_CREDITS,
		NAME_MAINMENU_CAT,
		NAME_MAINMENU_STRIP,
		NAME_MAINMENU_CIRCLE,
		NAME_MAINMENU_FROMCHEESE,
		NAME_MAINMENU_MOUSE,
		NAME_MAINMENU_BACK,
		NAME_MAINMENU_TOTALSTARCOUNT,
		
		/** CREDITS Widgets ********************************************************************/		
		NAME_CREDITS_CREDITS,
		
		/** QUIT Widgets ********************************************************************/		
		NAME_QUIT_EXIT,
		NAME_QUIT_YES,
		NAME_QUIT_NO,
		
		/** WORLD SELECTION Widgets ********************************************************************/
		NAME_WORLDSELECTION_STRIP,
		NAME_WORLDSELECTION_WORLDBUTTON,
		NAME_WORLDSELECTION_WORLDSTARBACKGROUND,
		NAME_WORLDSELECTION_WORLDTIMEBACKGROUND,
		NAME_WORLDSELECTION_STARICON,
		NAME_WORLDSELECTION_TIMEICON,
		NAME_WORLDSELECTION_PREVPAGE,
		NAME_WORLDSELECTION_NEXTPAGE,
		
		/** LEVEL SELECTION Widgets ********************************************************************/
		NAME_LEVELSELECTION_BUTTONSAREA,
		NAME_LEVELSELECTION_PREVPAGE,
		NAME_LEVELSELECTION_NEXTPAGE,
		NAME_LEVELSELECTION_BUTTON_TIMEICON,
		NAME_LEVELSELECTION_BUTTON_NEWICON,
		NAME_LEVELSELECTION_BUTTON_STAR1ICON,
		NAME_LEVELSELECTION_BUTTON_STAR2ICON,
		NAME_LEVELSELECTION_BUTTON_STAR3ICON,
		NAME_LEVELSELECTION_BUTTON_LOCKICON,
		/// <summary>
		/// These four, like the smell bar and hint OFFSET members, hold displacements rather than
		/// screen-center positions. GetScaledComponentPosition still scales them uniformly in its
		/// default branch, so (-5, -27) becomes (-6.75, -36.45) at a factor of 1.35.
		/// </summary>
		NAME_LEVELSELECTION_FONTOFFSET_UNLOCKED,
		NAME_LEVELSELECTION_FONTSHADOWOFFSET_UNLOCKED,
		NAME_LEVELSELECTION_FONTOFFSET_LOCKED,
		NAME_LEVELSELECTION_FONTSHADOWOFFSET_LOCKED,
		NAME_LEVELSELECTION_TOTALPOINTS,
		
		/** HUD Widgets ********************************************************************/ 
		NAME_HUD_PAUSE,
		NAME_HUD_SNAPSHOT,
		NAME_HUD_CURRENTLEVEL_BACKGROUND,
		
		NAME_HUD_BOTTOMAREA,
		NAME_HUD_IDLECOMPONENTS_BACKGROUND,
		
		NAME_HUD_SMELLBAR_BACKGROUND,
		/// <summary>
		/// The five variants reuse the smell bar's coordinates. They are reached only through
		/// m_sdictMultiPlatformPositions, and each is listed in the same scaling case as the base
		/// name, so a variant is scaled exactly as the base would be.
		/// </summary>
		NAME_HUD_SMELLBAR_BACKGROUND_SPEN_SMALL,
		NAME_HUD_SMELLBAR_BACKGROUND_SPEN_LARGE,
		NAME_HUD_SMELLBAR_BACKGROUND_TOUCH_SMALL,
		NAME_HUD_SMELLBAR_BACKGROUND_TOUCH_MEDIUM,
		NAME_HUD_SMELLBAR_BACKGROUND_TOUCH_LARGE,
		NAME_HUD_SMELLBAR_FOREGROUND_OFFSET,
		NAME_HUD_SMELLBARSTARYOFFSET,
		
		NAME_HUD_PLAY,
		NAME_HUD_SMELLSHIFT,
		NAME_HUD_STOP,
		NAME_HUD_TIMER_BACKGROUND,
		
		NAME_HUD_OPTIONSBACKGROUND,
		NAME_HUD_CAMERA,
		NAME_HUD_FASTFORWARD,
		
		/** Hint Widgets ********************************************************************/		
		NAME_HINT_CUTLINE,
		NAME_HINT_ACTIONRESULT,
		NAME_HINT_ANIM_PRESS_OFFSET,
		NAME_HINT_ANIM_POINTUP_OFFSET,

		/** Pause Widgets ********************************************************************/
		NAME_PAUSE_BUTTON_RESUME,
		/// <summary>
		/// This member and the next, like NAME_PAUSE_BUTTON_RESUME above, have no position entry,
		/// so lookups of them quietly yield Vector2.zero.
		/// </summary>
		NAME_PAUSE_CURRENTLEVEL_BACKGROUND,
		NAME_PAUSE_CURRENTLEVEL_TEXT,
		NAME_PAUSE_CAT,
		NAME_PAUSE_STRIP,
		NAME_PAUSE_CIRCLE,
		
		NAME_PAUSE_HELP_PREVBUTTON,
		NAME_PAUSE_HELP_NEXTBUTTON,
		NAME_PAUSE_HELP_BALLOON_BACKGROUND,
		NAME_PAUSE_HELP_BALLOON_IMAGE,
		
		NAME_PAUSE_BUTTON_MAINMENU,
		NAME_PAUSE_BUTTON_AUDIO,
		NAME_PAUSE_BUTTON_HELP,
		NAME_PAUSE_BUTTON_SKIPLEVEL,
		
		/** SCORE Widgets ********************************************************************/
		NAME_SCORE_SCORE_BACKGROUND,
		NAME_SCORE_TIMER_BACKGROUND,
		NAME_SCORE_TIMER_ICON,
		NAME_SCORE_RESET,
		NAME_SCORE_MAINMENU,
		NAME_SCORE_NEXT,
		
		/** LOADING PAGE Widgets ********************************************************************/
		NAME_LOADING_PROGRESS_BACKGROUND,
		NAME_LOADING_PROGRESS_FOREGROUND,
	}
	#endregion
	
	#region GUI Triggers
	/// <summary>
	/// Keys for m_vGUITriggersSize. Every member except TRIGGER_NONE has a size entry, so only
	/// TRIGGER_NONE gives GetGUITriggerRect an all-zero rect. TRIGGER_QUIT_YESNO supplies one size
	/// for both quit buttons.
	/// </summary>
	public enum GUITriggerNames
	{
		TRIGGER_NONE = -1,
		/** MAIN MENU Widgets ********************************************************************/
		TRIGGER_MAINMENU_PLAY,
		TRIGGER_MAINMENU_AUDIO,
		TRIGGER_MAINMENU_CREDITS,
		TRIGGER_MAINMENU_GAMECENTER,
		
		/** CREDITS Widgets ********************************************************************/		
		TRIGGER_CREDITS_BACK,
		
		/** QUIT Widgets ********************************************************************/		
		TRIGGER_QUIT_YESNO,
		
		/** LEVEL SELECTION Widgets ********************************************************************/
		TRIGGER_LEVELSELECTION_BACK,
		TRIGGER_LEVELSELECTION_PREVPAGE,
		TRIGGER_LEVELSELECTION_NEXTPAGE,
		TRIGGER_LEVELSELECTION_LEVELBUTTON,
		
		/** GAMESCORE Widgets ********************************************************************/
		TRIGGER_GAMESCORE_REPLAY,
		TRIGGER_GAMESCORE_NEXTLEVEL,
		TRIGGER_GAMESCORE_SELECTLEVEL,
		
		/** HUD Widgets ********************************************************************/ 
		TRIGGER_HUD_INGAMEMENU,
		TRIGGER_HUD_SNAPSHOT,
		
		TRIGGER_HUD_PLAY,
		TRIGGER_HUD_SMELLSHIFT,
		TRIGGER_HUD_STOP,
		
		TRIGGER_HUD_CAMERA,
		TRIGGER_HUD_FASTFORWARD,
		
		/** PAUSE Widgets ********************************************************************/
		TRIGGER_PAUSE_HELP_PREV,
		TRIGGER_PAUSE_HELP_NEXT,
		TRIGGER_PAUSE_MAINMENU,
		TRIGGER_PAUSE_HELP,
		TRIGGER_PAUSE_SKIPLEVEL,
		
		/** WORLDS PAGE Widget ********************************************************************/
		TRIGGER_WORLDBUTTON,
	}
	#endregion 
	
    
	#region GUI Labels
	/// <summary>
	/// Keys for m_vGUILabelsRect, whose entries appear in a different order than here. Order in the
	/// initializer does not affect lookups, but each key may appear there only once: a duplicate
	/// makes the collection initializer throw when the class is first used.
	/// </summary>
	public enum GUILabelNames
	{
		LABEL_NONE = -1,
		/** QUIT Widgets ********************************************************************/		
		LABEL_QUITPAGE_MESSAGE,
		LABEL_QUITPAGE_MESSAGE_SHADOW,
		
		/** HUD Widgets ********************************************************************/
		LABEL_HUD_CURRENTLEVEL_TEXT,
		LABEL_HUD_TIMER_CURRENTTIME,
		LABEL_HUD_TIMER_CURRENTTIME_SHADOW,
		LABEL_HUD_TIMER_BESTTIME,
		
		/** SCORE Widgets ********************************************************************/
		LABEL_SCORE_CURRENTSCORE,
		LABEL_SCORE_CURRENTSCORE_SHADOW,
		LABEL_SCORE_TIMER_CURRENTTIME,
		LABEL_SCORE_TIMER_CURRENTTIME_SHADOW,
		LABEL_SCORE_TIMER_BESTTIME,
		
		/** WORLD SELECTION Widgets ********************************************************************/
		LABEL_WORLDSPAGE_TOTALSTARCOUNT,
		LABEL_WORLDSPAGE_TOTALSTARCOUNT_SHADOW,
		LABEL_WORLDSPAGE_WORLDBUTTON,
		LABEL_WORLDSPAGE_WORLDBUTTON_SHADOW,
		LABEL_WORLDSPAGE_WORLDSTARCOUNT,
		LABEL_WORLDSPAGE_WORLDSTARCOUNT_SHADOW,
		LABEL_WORLDSPAGE_WORLDTIMERCOUNT,
		LABEL_WORLDSPAGE_WORLDTIMERCOUNT_SHADOW,
		
		/** LEVEL SELECTION Widgets ********************************************************************/
		LABEL_LEVELSPAGE_TOTALSCORE,
		LABEL_LEVELSPAGE_TOTALSCORE_SHADOW,
	}

	#endregion
	
	#endregion

	
	/// <summary>
	/// Groups the five platform-specific component names that replace one base component.
	/// GetScaledComponentPosition reads exactly one of these fields, picked by
	/// CM_Utils.CurrentPlatformVersion. Since this is a struct, the dictionary lookup hands out a
	/// copy, and changing that copy leaves the table unchanged.
	/// </summary>
	public struct MultiPlatformPositions
	{
		#region Public
		public GUIComponentNames m_eSPen_Small;
		public GUIComponentNames m_eSPen_Large;
		public GUIComponentNames m_eTouch_Small;
		public GUIComponentNames m_eTouch_Medium;
		public GUIComponentNames m_eTouch_Large;
		#endregion
		
		#region Constructor
		/// <summary>
		/// Arguments come in field order: the two SPen sizes, then the three Touch sizes. Swapping
		/// two of them compiles without complaint and silently gives a platform the wrong position.
		/// </summary>
		public MultiPlatformPositions(GUIComponentNames eSPen_Small,
									 GUIComponentNames eSPen_Large,
									 GUIComponentNames eTouch_Small,
									 GUIComponentNames eTouch_Medium,
									 GUIComponentNames eTouch_Large )
		{
			m_eSPen_Small = eSPen_Small;
			m_eSPen_Large = eSPen_Large;
			m_eTouch_Small = eTouch_Small;
			m_eTouch_Medium = eTouch_Medium;
			m_eTouch_Large = eTouch_Large;
		}
		#endregion
	}

	/// <summary>
	/// Maps a base component to its per-platform variants; only the smell bar background has an
	/// entry. A base name absent from this table is used unchanged on every platform.
	/// </summary>
	public readonly static Dictionary<GUIComponentNames, MultiPlatformPositions> m_sdictMultiPlatformPositions
			= new Dictionary<GUIComponentNames, MultiPlatformPositions>()
	{
		{ GUIComponentNames.NAME_HUD_SMELLBAR_BACKGROUND,	new MultiPlatformPositions( GUIComponentNames.NAME_HUD_SMELLBAR_BACKGROUND_SPEN_SMALL,
																						GUIComponentNames.NAME_HUD_SMELLBAR_BACKGROUND_SPEN_LARGE,
																						GUIComponentNames.NAME_HUD_SMELLBAR_BACKGROUND_TOUCH_SMALL,
																						GUIComponentNames.NAME_HUD_SMELLBAR_BACKGROUND_TOUCH_MEDIUM,
																						GUIComponentNames.NAME_HUD_SMELLBAR_BACKGROUND_TOUCH_LARGE ) },
	};
	
	/// <summary>
	/// Uniform scale from reference units to pixels, computed on first read and then cached. When
	/// CM_Utils.ActualAspectRatio exceeds CM_Utils.RefAspectRatio the width ratio is used,
	/// otherwise the height ratio. On a 1080x1920 screen these ratios are 1080 / 800 = 1.35 and
	/// 1920 / 1280 = 1.5, so the branch decides which one every uniformly scaled element gets.
	/// </summary>
	public static float ScaleFactor
	{
		get
		{
			// Any non-negative value counts as cached, including 0 from a zero-sized screen, and
			// is returned as is on every later read.
			if ( m_fScaleFactor < 0.0f )
			{
				if ( CM_Utils.ActualAspectRatio > CM_Utils.RefAspectRatio )
				{
					m_fScaleFactor = CM_Utils.ScreenWidth / m_vScreenSizeRef.x;
				}
				else
				{
					m_fScaleFactor = CM_Utils.ScreenHeight / m_vScreenSizeRef.y;
				}
			}
			
			return m_fScaleFactor;
		}
	}
	
	/** Static Functions ********************************************************************/
	/// <summary>
  	///  Get a position scaled for the current screen
  	/// </summary>
    public static Vector2 GetScaledComponentPosition( GUIComponentNames eGUIComponentName )
	{
		// Stays Vector2.zero when the requested name has no table entry. In that case no platform
		// swap or scaling runs and nothing is logged.
		Vector2 vPosition = Vector2.zero;
		if ( m_vGUIPositions.TryGetValue( eGUIComponentName, out vPosition ) )
		{
			MultiPlatformPositions multiPlatformPositions;
			GUIComponentNames eExtractedName = eGUIComponentName;
			
			// Only names registered in m_sdictMultiPlatformPositions are swapped. Otherwise
			// eExtractedName keeps the requested name, and the second lookup below finds the same
			// entry again.
			if ( m_sdictMultiPlatformPositions.TryGetValue( eGUIComponentName, out multiPlatformPositions ) )
			{
				// VERSION_NATIVE and any unlisted platform value fall through to default and keep
				// the base name, so they use the base entry's own coordinates.
				switch ( CM_Utils.CurrentPlatformVersion )
				{
				case CM_Utils.PlatformSpecific.VERSION_SPEN_SMALL:
					eExtractedName = multiPlatformPositions.m_eSPen_Small;
					break;
				case CM_Utils.PlatformSpecific.VERSION_SPEN_LARGE:
					eExtractedName = multiPlatformPositions.m_eSPen_Large;
					break;
				case CM_Utils.PlatformSpecific.VERSION_TOUCH_SMALL:
					eExtractedName = multiPlatformPositions.m_eTouch_Small;
					break;
				case CM_Utils.PlatformSpecific.VERSION_TOUCH_MEDIUM:
					eExtractedName = multiPlatformPositions.m_eTouch_Medium;
					break;
				case CM_Utils.PlatformSpecific.VERSION_TOUCH_LARGE:
					eExtractedName = multiPlatformPositions.m_eTouch_Large;
					break;
				case CM_Utils.PlatformSpecific.VERSION_NATIVE:
				default:
					break;
				}
			}
			
			// Try to get the extracted component position
			if ( !m_vGUIPositions.TryGetValue( eExtractedName, out vPosition ) )
			{					
				// The failed TryGetValue has already reset vPosition to Vector2.zero. After this
				// log the method scales and returns a zero offset, which becomes the screen center
				// once made absolute.
				Debug.Log( "GetScaledComponentPosition(" + eGUIComponentName + "): " + eExtractedName + " non trovato." );
			}
        		
			// The scaling mode is chosen by the substituted name, not the requested one. Every
			// variant name therefore has to appear in the same case as its base, or it falls
			// through to uniform scaling.
			switch ( eExtractedName )
        	{
				// Position relative to SCREEN WIDTH / SCREEN HEIGHT (reference)				
            	case GUIComponentNames.NAME_HUD_PAUSE:            	
            	case GUIComponentNames.NAME_HUD_SNAPSHOT:
				case GUIComponentNames.NAME_HUD_CURRENTLEVEL_BACKGROUND:            	
            	case GUIComponentNames.NAME_MAINMENU_BACK:           	
            	case GUIComponentNames.NAME_MAINMENU_TOTALSTARCOUNT:
				case GUIComponentNames.NAME_LOADING_PROGRESS_BACKGROUND:            	
				case GUIComponentNames.NAME_LOADING_PROGRESS_FOREGROUND:
				case GUIComponentNames.NAME_MAINMENU_GAMECENTER:
				{					
				
					// Each axis stretches independently with the screen, so the element keeps the
					// same fraction of the distance from center to edge. On 1080x1920,
					// NAME_HUD_PAUSE (-359, -603) becomes (-359 * 1.35, -603 * 1.5) = (-484.65,
					// -904.5).
					vPosition.x *= CM_Utils.ScreenWidth / m_vScreenSizeRef.x;
					vPosition.y *= CM_Utils.ScreenHeight / m_vScreenSizeRef.y;				
				}
				break;
				
				// Position relative to SCREEN WIDTH / SCREEN HEIGHT (actual)
            	case GUIComponentNames.NAME_HUD_BOTTOMAREA:
            	case GUIComponentNames.NAME_HUD_IDLECOMPONENTS_BACKGROUND:
            	case GUIComponentNames.NAME_HUD_SMELLBAR_BACKGROUND:
            	case GUIComponentNames.NAME_HUD_SMELLBAR_BACKGROUND_SPEN_SMALL:
            	case GUIComponentNames.NAME_HUD_SMELLBAR_BACKGROUND_SPEN_LARGE:
            	case GUIComponentNames.NAME_HUD_SMELLBAR_BACKGROUND_TOUCH_SMALL:
            	case GUIComponentNames.NAME_HUD_SMELLBAR_BACKGROUND_TOUCH_MEDIUM:
            	case GUIComponentNames.NAME_HUD_SMELLBAR_BACKGROUND_TOUCH_LARGE:
            	case GUIComponentNames.NAME_HUD_PLAY:
            	case GUIComponentNames.NAME_HUD_SMELLSHIFT:
            	case GUIComponentNames.NAME_HUD_STOP:
            	case GUIComponentNames.NAME_HUD_TIMER_BACKGROUND:
				case GUIComponentNames.NAME_HUD_OPTIONSBACKGROUND:
				case GUIComponentNames.NAME_HUD_CAMERA:
				case GUIComponentNames.NAME_HUD_FASTFORWARD:
				{
					// Horizontal spacing follows the uniform factor while the vertical offset
					// stretches with screen height. At a factor of 1.35 on 1080x1920,
					// NAME_HUD_PLAY (-299, 556) becomes (-403.65, 834).
					vPosition.x *= ScaleFactor;
					vPosition.y *= CM_Utils.ScreenHeight / m_vScreenSizeRef.y;
				}
				break;
				
				// Position relative to SCREEN WIDTH / SCREEN HEIGHT (actual)
				case GUIComponentNames.NAME_LEVELSELECTION_PREVPAGE:
				case GUIComponentNames.NAME_LEVELSELECTION_NEXTPAGE:
				{				
					// The mirror of the previous group: x stretches with screen width and y uses
					// the uniform factor. At a factor of 1.35 on a 1080-wide screen,
					// NAME_LEVELSELECTION_NEXTPAGE (345, -55) becomes (465.75, -74.25).
					vPosition.x *= CM_Utils.ScreenWidth / m_vScreenSizeRef.x;
					vPosition.y *= ScaleFactor;
				}
				break;
				
				default:
				{
					// Every other name keeps its reference proportions, pure offsets included,
					// because both axes use the same factor. At 1.35, NAME_QUIT_YES (-89, 207)
					// becomes (-120.15, 279.45).
					vPosition *= ScaleFactor;
				}
				break;
            }
		}
		
		// The result is still relative to the screen center. GetGUITriggerRect and
		// GetAbsolutePosFromScreenCenter add half the screen size to turn it into a position
		// measured from the top-left corner.
		return vPosition;
  	}
  	
  	/// <summary>
  	///  Get a trigger rect (Position + Size)	
  	/// </summary>
  	public static Rect GetGUITriggerRect( GUITriggerNames eTriggerName, Vector2 vPosition )
  	{
		// Returned as all zeros for a name without a size entry, which among the enum's members is
		// only TRIGGER_NONE.
		Rect vRect = new Rect( 0.0f, 0.0f, 0.0f, 0.0f );
		Vector2 vSize = Vector2.zero;
		if ( m_vGUITriggersSize.TryGetValue( eTriggerName, out vSize ) )
		{
			// Only the size is scaled here. vPosition is used as given, so it must already be in
			// pixels and relative to the screen center, in the form GetScaledComponentPosition
			// returns.
			vRect.width = vSize.x * ScaleFactor;
			vRect.height = vSize.y * ScaleFactor;
						
			// Must come after width and height, because Rect.center places the rect using its
			// current size; with the order reversed the rect would not be centered on the point.
			// Example: HUD play size 117x95 at factor 1.35 becomes 157.95x128.25, and offset
			// (-403.65, 834) on 1080x1920 gives center (136.35, 1794) with x = 57.375.
			vRect.center = vPosition + CM_Utils.ScreenSize * 0.5f;
		}
		
		return vRect;
  	}
  	
  	/// <summary>
  	///  Get a label rect (Text Position + Rect Size)	
  	/// </summary>
  	public static Rect GetGUILabelRect( GUILabelNames eLabelName )
  	{
	  	Rect vRect = new Rect( 0.0f, 0.0f, 0.0f, 0.0f );
		// TryGetValue overwrites vRect, with the default all-zero rect on a miss, so an unknown
		// name returns zeros unscaled. Table rects store the label's center offset from screen
		// center in x and y and its size in width and height, all in reference units.
		if ( m_vGUILabelsRect.TryGetValue( eLabelName, out vRect ) )
		{
			// Size is scaled first because each branch below subtracts half the scaled width and
			// height to turn the center offset into a left or top edge.
			vRect.width *= ScaleFactor;
			vRect.height *= ScaleFactor;
			switch( eLabelName )
			{
				// Position relative to SCREEN WIDTH / SCREEN HEIGHT (actual)
				case GUILabelNames.LABEL_HUD_CURRENTLEVEL_TEXT:
				case GUILabelNames.LABEL_WORLDSPAGE_TOTALSTARCOUNT:
				case GUILabelNames.LABEL_WORLDSPAGE_TOTALSTARCOUNT_SHADOW:
				{
					// Uses the same per-axis stretch that GetScaledComponentPosition applies to
					// NAME_HUD_CURRENTLEVEL_BACKGROUND, which shares the (233, -603) offset, so
					// the level text stays centered on it. At factor 1.35 on 1080x1920, width
					// becomes 427.95 and x = 540 + 314.55 - 213.975 = 640.575.
					vRect.x = CM_Utils.ScreenWidth * 0.5f + ( vRect.x * ( CM_Utils.ScreenWidth / m_vScreenSizeRef.x ) - vRect.width * 0.5f );
					vRect.y = CM_Utils.ScreenHeight * 0.5f + ( vRect.y * ( CM_Utils.ScreenHeight / m_vScreenSizeRef.y ) - vRect.height * 0.5f );
				}
				break;
				
				// Position relative to SCREEN WIDTH / SCREEN HEIGHT (ref)
				case GUILabelNames.LABEL_HUD_TIMER_CURRENTTIME:
				case GUILabelNames.LABEL_HUD_TIMER_CURRENTTIME_SHADOW:
				case GUILabelNames.LABEL_HUD_TIMER_BESTTIME:
				{
					// x uses the uniform factor and y the height ratio, the same mix
					// GetScaledComponentPosition applies to NAME_HUD_TIMER_BACKGROUND. The timer
					// texts therefore move together with that background when the aspect ratio
					// changes.
					vRect.x = CM_Utils.ScreenWidth * 0.5f + ( vRect.x * ScaleFactor - vRect.width * 0.5f );
					vRect.y = CM_Utils.ScreenHeight * 0.5f + ( vRect.y * ( CM_Utils.ScreenHeight / m_vScreenSizeRef.y ) - vRect.height * 0.5f );
				}
				break;
				
				// Position relative to SCREEN WIDTH / SCREEN HEIGHT (actual)
				default:
				{
					// Uniform scaling for all other labels. At factor 1.35 on 1080x1920,
					// LABEL_QUITPAGE_MESSAGE (0, -102, 600, 100) becomes 810x135, with x = 540 -
					// 405 = 135 and y = 960 - 137.7 - 67.5 = 754.8.
					vRect.x = CM_Utils.ScreenWidth * 0.5f + ( vRect.x * ScaleFactor - vRect.width * 0.5f );
					vRect.y = CM_Utils.ScreenHeight * 0.5f + ( vRect.y * ScaleFactor - vRect.height * 0.5f );
				}
				break;
			}
		}	
		
  		return vRect;
  	}
  	
  	/// <summary>
  	///  convert position from middle-screen frame of reference to an absolute coord frame (Left-up)
  	/// </summary>
  	public static Vector2 GetAbsolutePosFromScreenCenter( Vector2 v2ToConvert )
  	{
  		// Adds half the screen size and does no scaling, so the input must already be in pixels.
  		// For example, (-484.65, -904.5) on 1080x1920 becomes (55.35, 55.5).
  		return new Vector2( ( CM_Utils.ScreenWidth * 0.5f + v2ToConvert.x ), ( CM_Utils.ScreenHeight * 0.5f + v2ToConvert.y ) );
  	}
}
