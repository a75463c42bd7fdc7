/*
 * Holds the game's shared constants, its id enums with the tables that turn them into names, and
 * static helper math for a Unity project, all reached through CM_Utils without an instance. The
 * enums give symbolic ids, and the dictionaries map those ids to resource paths, clip names,
 * object names, tags and save keys. The math helpers build on one another: look-at matrices feed
 * the matrix-to-quaternion conversion, rotation snapping feeds the 8-way direction helpers, and
 * the ray tests share one layer-mask builder. Screen queries read the device size through
 * CM_AndroidJNIBridge on every access, and that size drives the aspect-ratio bands, HUD sizing in
 * CM_GUILayouts and the platform version. The static state is small: two lazily filled rotation
 * matrices, the texture animation table and the writable brawl time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Every member is static, a constant or a nested type, so nothing here needs an instance of the
/// class.
/// </summary>
public class CM_Utils
{
	/// <summary>
	/// Shared -1 sentinel; most enums below give their *_NONE member the same -1, so an int cast of
	/// such a member equals this value.
	/// </summary>
	public const int NONE = -1;

	/// <summary>
	/// Band returned by GetAspectRatioSize; SMALL, MEDIUM and LARGE rise with the screen's
	/// height-over-width ratio.
	/// </summary>
	public enum AspectRatioSize
	{
		SIZE_SMALL = 0,
		SIZE_MEDIUM,
		SIZE_LARGE
	}
	
	/// <summary>
	/// Exact ratios tested by GetAspectRatioType; ASPECT_NONE comes back for any other screen
	/// shape.
	/// </summary>
	public enum AspectRatioType
	{
		ASPECT_NONE = -1,
		
		ASPECT_16_9 = 0,
		ASPECT_16_10,
		ASPECT_3_2,
		ASPECT_4_3
	}
	
	public enum AxisLabel
	{
		AXIS_NONE = -1,
		AXIS_UP = 0,
		AXIS_DOWN,
		AXIS_RIGHT,
		AXIS_LEFT,
		AXIS_FORWARD,
		AXIS_BACK
	}

	/// <summary>
	/// Compass labels for the direction helpers, which treat +x as EAST and +y as NORTH. The
	/// numeric values are not in angular order (NORTH 0, EAST 1, then NORTH_EAST 4), so code must
	/// map through GetDirectionLabelFromRotation and Get8DirVectorFromDirectionLabel rather than do
	/// arithmetic on the values.
	/// </summary>
	public enum DirectionLabels
	{
		DIR_NONE = -1,
		DIR_NORTH = 0,
		DIR_EAST,
		DIR_SOUTH,
		DIR_WEST,
		DIR_NORTH_EAST,
		DIR_SOUTH_EAST,
		DIR_SOUTH_WEST,
		DIR_NORTH_WEST
	};
	
	/// <summary>
	/// Grouping computed by GetDirectionType: NORTH and SOUTH are vertical, EAST and WEST
	/// horizontal, and the four two-word labels diagonal.
	/// </summary>
	public enum DirectionTypes
	{
		DIRTYPE_NONE = -1,
		DIRTYPE_HORIZONTAL = 0,
		DIRTYPE_VERTICAL,
		DIRTYPE_DIAGONAL
	};
	
	public enum GUIDepth
	{
		GUI_LOADING = 10,
		GUI_SCORE = 20,
		GUI_PAUSE = 30,
		GUI_HUD = 40,
		GUI_MAINMENUPAGE = 50
	};
	
	/// <summary>
	/// Input to GetLayerMaskFromLayerName: OBSTACLE and AGENT each select one physics layer, ALL
	/// selects layers 0 to 30, and NONE gives an empty mask.
	/// </summary>
	public enum HitLayer
	{
		LAYER_NONE = -1,
		LAYER_OBSTACLE = 0,
		LAYER_AGENT,
		LAYER_ALL
	};
	
	/// <summary>
	/// Ids start at zero and run without gaps, so MSID_COUNT equals the number of real ids; every
	/// real id has a clip name in m_sdictMotionSetNames.
	/// </summary>
	public enum MotionSetId
	{
		MSID_NONE = -1,
		MSID_MOUSE_BEGIN = 0,
		MSID_MOUSE_BEGIN_MAZE,
		MSID_MOUSE_WALK_NORMAL,
		MSID_MOUSE_RUN_NORMAL,
		MSID_MOUSE_WALK_SCARED,
		MSID_MOUSE_RUN_SCARED,
		MSID_MOUSE_IDLE,
		MSID_MOUSE_SEARCH,
		MSID_MOUSE_CATCHED,
		MSID_MOUSE_WIN,
		MSID_CAT_IDLE,
		MSID_CAT_IDLE_AWAKE,
		MSID_CAT_IDLE_ALERT,
		MSID_CAT_ATTACK,
		MSID_CAT_JUMP,
		MSID_CAT_STOMP,
		MSID_CAT_SCARED,
		MSID_CAT_FUUU,
		MSID_DOG_IDLE,
		MSID_DOG_ALERT,
		MSID_DOG_BARK,
		MSID_RAT_IDLE,
		MSID_RAT_IDLE_WALK,
		MSID_RAT_WALK_NORMAL,
		MSID_RAT_RUN_NORMAL,
		MSID_RAT_WALK_SCARED,
		MSID_RAT_RUN_SCARED,
		MSID_RAT_SEARCH,
		MSID_RAT_WIN,
		MSID_DOOR_CLOSE,
		MSID_DOOR_OPEN,
		MSID_DOOR_CLOSED,
		MSID_DOOR_OPENED,
		MSID_FAN_GO_ON,
		MSID_FAN_GO_OFF,
		MSID_FAN_ON,
		MSID_FAN_OFF,
		MSID_FEEDBACK_ENTER,
		MSID_FEEDBACK_EXIT,
		MSID_COUNT
	};
	
	/// <summary>
	/// MUSICID_COUNT equals the number of real ids, and every real id has a name in
	/// m_sdictMusicNames.
	/// </summary>
	public enum MusicId
	{
		MUSICID_NONE = -1,
		MUSICID_MENU = 0,
		MUSICID_WORLD0_EDIT,
		MUSICID_WORLD0_RUN,
		MUSICID_WORLD0_MAZE_EDIT,
		MUSICID_WORLD0_MAZE_RUN,
		MUSICID_RESULTS,
		MUSICID_JINGLE_START,
		MUSICID_JINGLE_WIN,
		MUSICID_JINGLE_LOSE,
		MUSICID_COUNT
	};
	
	/// <summary>
	/// Input family for CurrentPlatformVersion, where TOUCH and MOUSE_KEYBOARD share the same three
	/// touch versions.
	/// </summary>
	public enum PlatformFamily
	{
		FAMILY_NONE = -1,
		FAMILY_SPEN = 0,
		FAMILY_TOUCH,
		FAMILY_MOUSE_KEYBOARD
	};
	
	/// <summary>
	/// Result of CurrentPlatformVersion; VERSION_NATIVE stands for the SPEN family on a MEDIUM
	/// screen, and each other value names its family and band directly.
	/// </summary>
	public enum PlatformSpecific
	{
		VERSION_NONE = -1,
		VERSION_NATIVE = 0,
		VERSION_SPEN_SMALL,
		VERSION_SPEN_LARGE,
		VERSION_TOUCH_SMALL,
		VERSION_TOUCH_MEDIUM,
		VERSION_TOUCH_LARGE
	};
	
	/// <summary>
	/// Ids count up from zero, so SOUNDID_COUNT is the number of real sound ids; their clip names
	/// come from m_sdictSoundNames.
	/// </summary>
	public enum SFXId
	{
		SFX_NONE = -1,
		SFX_LEVEL_BEGIN = 0,
		SFX_LEVEL_END_GAME_OVER,
		SFX_LEVEL_END_WIN,
		SFX_BRAWL_GENERIC,
		SFX_MOUSE_SQUIT_VAR0,
		SFX_MOUSE_SQUIT_VAR1,
		SFX_MOUSE_SQUIT_VAR2,
		SFX_MOUSE_SQUIT_VAR3,
		SFX_MOUSE_SQUIT_VAR4,
		SFX_MOUSE_SNIFF_VAR1,
		SFX_MOUSE_SNIFF_VAR2,
		SFX_MOUSE_WALK_STEP_VAR0,
		SFX_MOUSE_WALK_STEP_VAR1,
		SFX_MOUSE_WALK_STEP_VAR2,
		SFX_MOUSE_WALK_STEP_VAR3,
		SFX_MOUSE_WALK_STEP_VAR4,
		SFX_MOUSE_RUN_STEP_VAR0,
		SFX_MOUSE_RUN_STEP_VAR1,
		SFX_MOUSE_RUN_STEP_VAR2,
		SFX_MOUSE_RUN_STEP_VAR3,
		SFX_MOUSE_RUN_STEP_VAR4,
		SFX_MOUSE_SQUIT_RUN_SCARED,
		SFX_MOUSE_SQUIT_RUN,
		SFX_MOUSE_SQUIT_SEARCH,
		SFX_MOUSE_BONK_SEARCH,
		SFX_MOUSE_CLAP_SEARCH,
		SFX_MOUSE_SQUIT_WIN_VAR1,
		SFX_MOUSE_SQUIT_WIN_VAR2,
		SFX_MOUSE_WOOSH_WIN,
		SFX_MOUSE_SGUINCH_WIN,
		SFX_MOUSE_SQUIT_BEGIN,
		SFX_MOUSE_SQUIT2_BEGIN,
		SFX_MOUSE_SQUIT_STRONG_GAMEOVER,
		SFX_MOUSE_SQUIT_WEAK_GAMEOVER,
		SFX_MOUSE_BUMP_STRONG_GAMEOVER,
		SFX_MOUSE_BUMP_WEAK_GAMEOVER,
		SFX_MOUSE_WOOSH_GAMEOVER,
		SFX_MOUSE_KNIFEFORK_GAMEOVER,
		SFX_MOUSE_PLUG_BEGIN,
		SFX_MOUSE_UNCAP_WEAK_BEGIN,
		SFX_MOUSE_TINTIN_BEGIN,
		SFX_MOUSE_UNCAP_STRONG_BEGIN,
		SFX_MOUSE_SQUIT_WELCOME_BEGIN,
		SFX_MOUSE_BOING_BEGIN,
		SFX_MOUSE_BOING2_BEGIN,
		SFX_MOUSE_WOOSH_BEGIN,
		SFX_MOUSE_SHEATHE_BEGIN,
		SFX_MOUSE_CHEESE_REACHED,
		SFX_MOUSE_TINTIN_FORK_BEGIN,
		SFX_MOUSE_TINTIN_KNIFE_BEGIN,
		SFX_CAT_IDLE,
		SFX_CAT_IDLE_AWAKE,
		SFX_CAT_IDLE_ALERT,
		SFX_CAT_ATTACK,
		SFX_CAT_JUMP,
		SFX_CAT_STOMP,
		SFX_CAT_SCARED,
		SFX_CAT_FUUU,
		SFX_DOG_BREATHE_IN,
		SFX_DOG_BREATHE_OUT,
		SFX_DOG_ALERT,
		SFX_DOG_BARK_VAR0,
		SFX_DOG_BARK_VAR1,
		SFX_DOG_BARK_VAR2,
		SFX_RAT_GROWL_VAR1,
		SFX_RAT_GROWL_VAR2,
		SFX_RAT_GROWL_VAR3,
		SFX_RAT_SNIFF_VAR1,
		SFX_RAT_SNIFF_VAR2,
		SFX_RAT_WALK_STEP_VAR0,
		SFX_RAT_WALK_STEP_VAR1,
		SFX_RAT_WALK_STEP_VAR2,
		SFX_RAT_WALK_STEP_VAR3,
		SFX_RAT_WALK_STEP_VAR4,
		SFX_RAT_RUN_STEP_VAR0,
		SFX_RAT_RUN_STEP_VAR1,
		SFX_RAT_RUN_STEP_VAR2,
		SFX_RAT_RUN_STEP_VAR3,
		SFX_RAT_RUN_STEP_VAR4,
		SFX_RAT_GROWL_RUN_SCARED,
		SFX_RAT_GROWL_RUN,
		SFX_RAT_GROWL_SEARCH,
		SFX_RAT_CLAP_SEARCH,
		SFX_RAT_GROWL_WIN_VAR1,
		SFX_RAT_GROWL_WIN_VAR2,
		SFX_DOOR_OPEN,
		SFX_DOOR_CLOSE,
		SFX_FAN_GO_ON,
		SFX_FAN_GO_OFF,
		SFX_FAN_ON,
		SFX_BUTTON_PRESSED,
		SFX_DRAWING_SMELLSTRONG_TOUCH_VAR0,
		SFX_DRAWING_SMELLSTRONG_TOUCH_VAR1,
		SFX_DRAWING_SMELLSTRONG_TOUCH_VAR2,
		SFX_DRAWING_SMELLSTRONG_TOUCH_VAR3,
		SFX_DRAWING_SMELLSTRONG_TOUCH_VAR4,
		SFX_DRAWING_SMELLWEAK_TOUCH_VAR0,
		SFX_DRAWING_SMELLWEAK_TOUCH_VAR1,
		SFX_DRAWING_SMELLWEAK_TOUCH_VAR2,
		SFX_DRAWING_SMELLWEAK_TOUCH_VAR3,
		SFX_DRAWING_SMELLWEAK_TOUCH_VAR4,
		SFX_DRAWING_SMELLFAST_TOUCH_VAR0,
		SFX_DRAWING_SMELLFAST_TOUCH_VAR1,
		SFX_DRAWING_SMELLFAST_TOUCH_VAR2,
		SFX_DRAWING_SMELLFAST_TOUCH_VAR3,
		SFX_DRAWING_SMELLFAST_TOUCH_VAR4,
		SFX_DRAWING_WRONG_TOUCH,
		SFX_HUD_BUTTON_PRESSED,
		SFX_HUD_SCREENSHOT,
		SFX_HUD_FASTFORWARD_LOOP,
		SFX_HIDDENOBJECT_FOUND,
		SFX_HUD_TUTORIAL_RESULT_RIGHT,
		SFX_HUD_TUTORIAL_RESULT_WRONG,
		SFX_HUD_SMELLBAR_STAR_GO_OFF,
		SFX_HUD_SMELLBAR_STAR_GO_ON,
		SFX_GUI_BUTTON_PRESSED,
		SFX_GUI_NEXTPAGE,
		SFX_GUI_PREVPAGE,
		SFX_EXCLUSIVE_SCORE,
		SFX_STAR_1_AWARD,
		SFX_STAR_2_AWARD,
		SFX_STAR_3_AWARD,
		SFX_VACUUM_VAR0,
		SFX_VACUUM_VAR1,
		SFX_VACUUM_VAR2,
		SFX_VACUUM_VAR3,
		SFX_VACUUM_VAR4,
		SFX_TIME_BETTER,
		SFX_HUD_EMPTY,
		SFX_BUTTON_DRAWING,
				
		SOUNDID_COUNT
	};
	
	/// <summary>
	/// LABEL_NONE is -1 and the next member takes 0, so LABEL_COUNT equals the number of real
	/// labels. Not every label has a string in m_sdictLabels; LABEL_SCENE_LEVEL, for one, has none,
	/// and reading such a key with the indexer throws KeyNotFoundException.
	/// </summary>
	public enum StringLabel
	{
		LABEL_NONE = -1,
		LABEL_OBJECT_LEVEL_AI_NODE,
		LABEL_OBJECT_LEVEL_CAMERA_NODE,
		LABEL_OBJECT_LEVEL_NODE,
		LABEL_OBJECT_LEVEL_COSMETICS_NODE,
		LABEL_OBJECT_LEVEL_LABYRINTH_NODE,
		LABEL_OBJECT_LEVEL_OBJECTS,
		LABEL_OBJECT_LEVEL_LIGHTS,
		LABEL_OBJECT_LEVEL_CUSTOM_LIGHTS,
		LABEL_OBJECT_FEEDBACK_CONTAINER,
		LABEL_OBJECT_SMELLPARTICLES_NODE,
		LABEL_OBJECT_SCENEMANAGER,
		LABEL_OBJECT_MAINMENUGUI,
		LABEL_OBJECT_LEVEL_INTROCAMERA,
		LABEL_OBJECT_LEVEL_EDITCAMERA,
		LABEL_OBJECT_LEVEL_PANCAMERA,
		LABEL_OBJECT_LEVEL_TVCAMERA,
		LABEL_OBJECT_LEVEL_CUTCAMERA,
		LABEL_OBJECT_SMELLPOINTS_NAME,
		LABEL_OBJECT_SMELLPARTICLE_NAME,
		LABEL_OBJECT_SMELLPARTICLE_SPRITE_WEAK,
		LABEL_OBJECT_SMELLPARTICLE_SPRITE_STRONG,
		LABEL_OBJECT_FEEDBACK_ANIM,
		LABEL_OBJECT_FEEDBACK_OBJ,
		LABEL_OBJECT_MOUSE,
		LABEL_OBJECT_RAT,
		LABEL_OBJECT_RODENT_OBJ,
		LABEL_OBJECT_RODENT_OBJ_BRAWL,
		LABEL_OBJECT_MOUSE_PELVIS_JOINT,
		LABEL_OBJECT_MOUSE_NECK_JOINT,
		LABEL_OBJECT_RAT_PELVIS_JOINT,
		LABEL_OBJECT_RAT_NECK_JOINT,
		LABEL_OBJECT_CAT,
		LABEL_OBJECT_CAT_OBJ,
		LABEL_OBJECT_CAT_JUMP_EMITTER,
		LABEL_OBJECT_CAT_STOMP_EMITTER,
		LABEL_OBJECT_CAT_NECK_JOINT,
		LABEL_OBJECT_DOG,
		LABEL_OBJECT_DOG_OBJ,
		LABEL_OBJECT_DOG_OBJ_DEBUG,
		LABEL_OBJECT_GOAL,
		LABEL_OBJECT_GRASS,
		LABEL_OBJECT_FAN,
		LABEL_OBJECT_FAN_OBJ,
		LABEL_OBJECT_FAN_ANTENNA,
		LABEL_OBJECT_FAN_LED1_ON_OBJ,
		LABEL_OBJECT_FAN_LED1_OFF_OBJ,
		LABEL_OBJECT_FAN_LED2_ON_OBJ,
		LABEL_OBJECT_FAN_LED2_OFF_OBJ,
		LABEL_OBJECT_FAN_LED3_ON_OBJ,
		LABEL_OBJECT_FAN_LED3_OFF_OBJ,
		LABEL_OBJECT_FAN_BASE,
		LABEL_OBJECT_FAN_DUST_PARTICLES_OBJ,
		LABEL_OBJECT_FAN_WIND_PARTICLES_OBJ,
		LABEL_OBJECT_BUTTON,
		LABEL_OBJECT_BUTTON_PRESSED_OBJ,
		LABEL_OBJECT_BUTTON_UNPRESSED_OBJ,
		LABEL_OBJECT_DOOR,
		LABEL_OBJECT_DOOR_OBJ,
		LABEL_OBJECT_DOOR_LED1_ON_OBJ,
		LABEL_OBJECT_DOOR_LED1_OFF_OBJ,
		LABEL_OBJECT_DOOR_LED2_ON_OBJ,
		LABEL_OBJECT_DOOR_LED2_OFF_OBJ,
		LABEL_OBJECT_DOOR_LED3_ON_OBJ,
		LABEL_OBJECT_DOOR_LED3_OFF_OBJ,
		LABEL_OBJECT_DOOR_NEON_OBJ,
		LABEL_OBJECT_START_HOUSE,
		LABEL_OBJECT_BLOCK,
		LABEL_OBJECT_OBSTACLE_1X1,
		LABEL_OBJECT_OBSTACLE_2X1,
		LABEL_OBJECT_OBSTACLE_2X2,
		LABEL_OBJECT_FINALCUT_STAR,
		LABEL_OBJECT_FINALCUT_STAR_OFF_OBJ,
		LABEL_OBJECT_FINALCUT_STAR_ON_OBJ,
		LABEL_OBJECT_FINALCUT_IMPROVEDRESULT_RIGHT,
		LABEL_OBJECT_FINALCUT_IMPROVEDRESULT_LEFT,
		LABEL_OBJECT_FINALCUT_BKG,
		LABEL_OBJECT_FINALCUT_OVERLAY,
		LABEL_OBJECT_FINALCUT_MAINCAMERA,
		LABEL_OBJECT_LINE,
		LABEL_OBJECT_CORNER,
		LABEL_OBJECT_TCROSS,
		LABEL_OBJECT_XCROSS,
		LABEL_OBJECT_ROOM_6x8,
		LABEL_OBJECT_ROOM_8x11,
		LABEL_OBJECT_ROOM_10x14,
		LABEL_OBJECT_ROOM_WALLS,
		LABEL_OBJECT_INTRO,
		LABEL_OBJECT_FEATURECUT_DOOR,
		LABEL_OBJECT_FEATURECUT_RAT,
		LABEL_OBJECT_FEATURECUT_CAT,
		LABEL_OBJECT_FEATURECUT_DOG,
		LABEL_OBJECT_FEATURECUT_FAN,
		LABEL_OBJECT_FINAL_CUT,
		LABEL_OBJECT_FINAL_CUT_MOUSEWIN,
		LABEL_OBJECT_FINAL_CUT_MOUSELOSE,
		LABEL_OBJECT_FINAL_CUT_RATWIN,
		LABEL_OBJECT_TUTORIAL_NODE,
		
		LABEL_ANIM_IMPROVEDRESULT_RIGHT_ENTEREXIT,
		LABEL_ANIM_IMPROVEDRESULT_LEFT_ENTEREXIT,
		LABEL_ANIM_STAR_ENTER,
		LABEL_ANIM_STAR_NONE,
		
		LABEL_SCENE_ZERO,
		LABEL_SCENE_MAINMENU,
		LABEL_SCENE_SPLASHSCREEN,
		LABEL_SCENE_LEVEL,
		LABEL_SCENE_INTRO,
		LABEL_SCENE_FEATURECUT_CAT,
		LABEL_SCENE_FEATURECUT_DOG,
		LABEL_SCENE_FEATURECUT_DOOR,
		LABEL_SCENE_FEATURECUT_FAN,
		LABEL_SCENE_FEATURECUT_RAT,
		
		LABEL_TAG_OBSTACLE,
		LABEL_TAG_DOOR,
		LABEL_TAG_WALL_ENABLE,
		LABEL_TAG_WALL_DISABLE,
		LABEL_TAG_WALL_INVISIBLE,
		LABEL_TAG_CAT,
		
		LABEL_FILE_AUDIO_STATUS,
		LABEL_FILE_CHOSENCAMERA,
		LABEL_FILE_SCREENSHOTUSED,
		LABEL_FILE_ZOOMUSED,
		LABEL_FILE_PLAYED,
		LABEL_FILE_CONSUMEDSMELL,
		LABEL_FILE_PERSONALTIME,
		LABEL_LOCALE_QUITMESSAGE,
		
		LABEL_SPLASH_SPLASHNAME,
		
		LABEL_LEADER_TOTAL_SCORE,
		
		LABEL_COUNT
	};
	
	/// <summary>
	/// Ids count from zero, so TEXTUREID_COUNT is the number of real ids; several of them, such as
	/// TEXTUREID_HUD_DRAW and TEXTUREID_HUD_ERASE, have no entry in m_sdictTextureNames.
	/// </summary>
	public enum TextureId
	{
		TEXTUREID_NONE = -1,
		TEXTUREID_BUTTON_UNPRESSED = 0,
		TEXTUREID_BUTTON_PRESSED,
		TEXTUREID_BUTTON_DISABLED,
		TEXTUREID_SUFFIX_TOUCH,
		
		TEXTUREID_MAIN_PLAY,
		TEXTUREID_MAIN_ENABLEAUDIO,
		TEXTUREID_MAIN_DISABLEAUDIO,
		TEXTUREID_MAIN_CREDITS,
		TEXTUREID_MAIN_GAMECENTER,
		TEXTUREID_LEVELS_MENU,
		TEXTUREID_LEVELS_PREVPAGE,
		TEXTUREID_LEVELS_NEXTPAGE,
		TEXTUREID_LEVELS_SINGLELEVEL_BASIC,
		TEXTUREID_LEVELS_SINGLELEVEL_MAZE,
		TEXTUREID_LEVELS_SINGLELEVEL_SPECIAL,
		TEXTUREID_LEVELS_SINGLELEVEL_LOCKICON,
		TEXTUREID_LEVELS_SINGLELEVEL_STARICON_ON,
		TEXTUREID_LEVELS_SINGLELEVEL_STARICON_OFF,
		TEXTUREID_LEVELS_SINGLELEVEL_TIMEICON,
		TEXTUREID_LEVELS_SINGLELEVEL_NEWICON,
		TEXTUREID_RESULTS_RESET,
		TEXTUREID_RESULTS_TIME_BACKGROUND,
		TEXTUREID_RESULTS_TIME_ON,
		TEXTUREID_RESULTS_TIME_OFF,
		TEXTUREID_RESULTS_SCORE_BACKGROUND,
		TEXTUREID_WORLDS_WORLD_1,
		TEXTUREID_UI_CAT,
		TEXTUREID_UI_TOTALSTARCOUNT,
		
		TEXTUREID_UI_CIRCLE,
		TEXTUREID_UI_STRIP,
		
		TEXTUREID_MAIN_CHEESY_MOUSE,
		TEXTUREID_MAIN_MOUSE,
        TEXTUREID_QUIT_EXIT,
		TEXTUREID_QUIT_YES,
		TEXTUREID_QUIT_NO,
		TEXTUREID_CREDITS_NAMELIST,
		TEXTUREID_WORLDS_COUNTERSBACKGROUND,
		TEXTUREID_WORLDS_TIMECOUNTERBACKGROUND,
		TEXTUREID_WORLDS_STARCOUNTERICON,
		TEXTUREID_WORLDS_TIMECOUNTERICON,
		
		TEXTUREID_HUD_BACKGROUND,
		TEXTUREID_HUD_BANNER,
		TEXTUREID_HUD_CURRENT_LEVEL,
		TEXTUREID_HUD_PLAY,
		TEXTUREID_HUD_STOP,
		TEXTUREID_HUD_MENU,
		TEXTUREID_HUD_SNAPSHOT,
		TEXTUREID_HUD_FLASH,
		TEXTUREID_HUD_DRAW,
		TEXTUREID_HUD_ERASE,
		TEXTUREID_HUD_TIMER_BACKGROUND,
		TEXTUREID_HUD_OPTIONS_BACKGROUND,
		TEXTUREID_HUD_CAMERA,
		TEXTUREID_HUD_FASTFORWARD,
		TEXTUREID_HUD_IDLECOMPONENTS_BACKGROUND,
		TEXTUREID_HUD_SMELLBAR_BACKGROUND,
		TEXTUREID_HUD_SMELLBAR_BACKGROUND_TOUCH,
		TEXTUREID_HUD_SMELLBAR_RELEASE,
		TEXTUREID_HUD_SMELLBAR_RELEASE_TOUCH,
		TEXTUREID_HUD_SMELLBAR_FOREGROUND_WEAK,
		TEXTUREID_HUD_SMELLBAR_FOREGROUND_WEAK_TOUCH,
		TEXTUREID_HUD_SMELLBAR_FOREGROUND_STRONG,
		TEXTUREID_HUD_SMELLBAR_FOREGROUND_STRONG_TOUCH,
		TEXTUREID_HUD_SMELLBAR_STAR_ENABLED,
		TEXTUREID_HUD_SMELLBAR_STAR_DISABLED,
		TEXTUREID_HUD_SMELL_BACKGROUND,
		TEXTUREID_HUD_SMELL_GRADEHIGH,
		TEXTUREID_HUD_SMELL_GRADENORMAL,
		TEXTUREID_HUD_SMELL_GRADEHIGH_LOCKED,
		TEXTUREID_HUD_SMELL_GRADENORMAL_LOCKED,
		TEXTUREID_HUD_RESET_BACKGROUND,
		TEXTUREID_HUD_RESET_BUTTON,
		TEXTUREID_HUD_RESET_ARROW_ENABLED,
		TEXTUREID_HUD_RESET_ARROW_DISABLED,
		TEXTUREID_HUD_PLAY_HIGHLIGHTED,
		TEXTUREID_HUD_RESET_HIGHLIGHTED,
		TEXTUREID_HUD_SMELLSHIFT,
		
		TEXTUREID_PAUSE_DIMSCREEN,
		TEXTUREID_PAUSE_BUTTON_RESUME,
		TEXTUREID_PAUSE_CIRCLE,
		TEXTUREID_PAUSE_BUTTON_MAINMENU,
		TEXTUREID_PAUSE_BUTTON_HELP,
		TEXTUREID_PAUSE_BUTTON_SKIPLEVEL,
		TEXTUREID_PAUSE_HELP_BALLOON_BACKGROUND,
		TEXTUREID_PAUSE_HELP_BALLOON_IMAGE,
		TEXTUREID_PAUSE_HELP_EMPTY,
		TEXTUREID_PAUSE_HELP_PREV,
		TEXTUREID_PAUSE_HELP_NEXT,
		TEXTUREID_GAMESCORE_RESET,
	
		TEXTUREID_HINT_RIGHTACTION,
		TEXTUREID_HINT_WRONGACTION,
		TEXTUREID_HINT_PRESSBUTTON,
		TEXTUREID_HINT_SLIDERESET,
		TEXTUREID_HINT_ERASELINE,
		TEXTUREID_HINT_POINTUP,
		TEXTUREID_HINT_ZOOMIN,
		
		TEXTUREID_SPLASH_BLACKBACKGROUND,
		
		TEXTUREID_FEEDBACK_TEX_SCARED,
		TEXTUREID_FEEDBACK_TEX_CONFUSED,
		TEXTUREID_FEEDBACK_TEX_DRAW,
		TEXTUREID_FEEDBACK_TEX_TRACE,
		
		TEXTUREID_MEGATEXTURE_HUD_RGB_SPEN,
		TEXTUREID_MEGATEXTURE_HUD_RGBA_SPEN,
		TEXTUREID_MEGATEXTURE_HUD_RGBA,
		TEXTUREID_MEGATEXTURE_UI_1,
		TEXTUREID_MEGATEXTURE_HQ_RGB,
		TEXTUREID_MEGATEXTURE_HQ_RGBA,
		
		TEXTUREID_LIGHTMAPS_MOUSELOSE,
		TEXTUREID_LIGHTMAPS_MOUSEWIN,
		TEXTUREID_LIGHTMAPS_RATWIN,
		
		TEXTUREID_LOADING_TITLE,
		TEXTUREID_LOADING_PROGRESS_BAR_EMPTY,
		TEXTUREID_LOADING_PROGRESS_BAR_FULL,
		
		TEXTUREID_COUNT
	};
	
    // public global properties ////////////////////////////////////////////////////////
	
	public static readonly float m_fDefaultSmellQuantity = 200f;			// addirittura fuori scala! anche perchè tanto poi viene tutto riazzerato all'avvio della simulazione...
	public static readonly float m_fDefaultTimeToBeat = 999.0f;				// addirittura fuori scala! anche perchè all'inizio, senza vittoria nel livello, c'è mica tempo da battere sensato!

	/// <summary>
	/// Smell thresholds for the first, second and third star, ascending 0, 140, 180, all below the
	/// 200 default above.
	/// </summary>
	public static readonly float m_fFirstStarQuantity = 0f;
	public static readonly float m_fSecondStarQuantity = 140f;
	public static readonly float m_fThirdStarQuantity = 180f;
	
	/// <summary>
	/// The 0.2 blend time and a zero one are kept side by side, so a caller can ask by name for
	/// either a fade or an immediate switch.
	/// </summary>
	public static readonly float m_fAnimationBlendingTime = 0.2f;
	public static readonly float m_fAnimationBlendingTime_Zero = 0f;
	
	public static readonly float m_fAnimationSlowdownSpeedRatio = 0.1f;
	
	public static readonly float m_fSmellPointZPos = -2f;

	/// <summary>
	/// AddAnimationCurve reads this shader property name both for SetTextureScale and to build the
	/// animated paths _MainTex.offset.x and _MainTex.offset.y, so changing it moves all three.
	/// </summary>
	public static readonly string m_strMainTexName = "_MainTex";
	/// <summary>
	/// Unlike its neighbours this field is not readonly, so any code can change the value every
	/// reader sees.
	/// </summary>
	public static float m_fRatVSCatBrawlTime = 2.0f;
	
	/// <summary>
	/// Readonly and fixed at FAMILY_TOUCH, so CurrentPlatformVersion always takes its touch branch
	/// and returns one of the three TOUCH versions.
	/// </summary>
	public static readonly PlatformFamily m_ePlatformFamily = PlatformFamily.FAMILY_TOUCH;

	/// <summary>
	/// Maps sound ids to clip names. The mouse squit, walk and run ids, the dog bark ids, the
	/// drawing ids and the vacuum ids that end VAR0 to VAR4 map to names ending var1 to var5, while
	/// the rat step ids keep the same digit, so names cannot be derived from the enum text.
	/// SFX_HUD_BUTTON_PRESSED and SFX_GUI_BUTTON_PRESSED share one clip name. Readonly fixes only
	/// the reference; entries can still be added or replaced at run time.
	/// </summary>
	public static readonly Dictionary<SFXId, string> m_sdictSoundNames = new Dictionary<SFXId, string>{
		{SFXId.SFX_MOUSE_SQUIT_VAR0, "sfx_mouse_squit_var1"},
		{SFXId.SFX_MOUSE_SQUIT_VAR1, "sfx_mouse_squit_var2"},
		{SFXId.SFX_MOUSE_SQUIT_VAR2, "sfx_mouse_squit_var3"},
		{SFXId.SFX_MOUSE_SQUIT_VAR3, "sfx_mouse_squit_var4"},
		{SFXId.SFX_MOUSE_SQUIT_VAR4, "sfx_mouse_squit_var5"},
		{SFXId.SFX_MOUSE_SNIFF_VAR1, "sfx_mouse_sniff_var1"},
		{SFXId.SFX_MOUSE_SNIFF_VAR2, "sfx_mouse_sniff_var2"},
		{SFXId.SFX_MOUSE_WALK_STEP_VAR0, "sfx_mouse_walk_step_var1"},
		{SFXId.SFX_MOUSE_WALK_STEP_VAR1, "sfx_mouse_walk_step_var2"},
		{SFXId.SFX_MOUSE_WALK_STEP_VAR2, "sfx_mouse_walk_step_var3"},
		{SFXId.SFX_MOUSE_WALK_STEP_VAR3, "sfx_mouse_walk_step_var4"},
		{SFXId.SFX_MOUSE_WALK_STEP_VAR4, "sfx_mouse_walk_step_var5"},
		{SFXId.SFX_MOUSE_RUN_STEP_VAR0, "sfx_mouse_run_step_var1"},
		{SFXId.SFX_MOUSE_RUN_STEP_VAR1, "sfx_mouse_run_step_var2"},
		{SFXId.SFX_MOUSE_RUN_STEP_VAR2, "sfx_mouse_run_step_var3"},
		{SFXId.SFX_MOUSE_RUN_STEP_VAR3, "sfx_mouse_run_step_var4"},
		{SFXId.SFX_MOUSE_RUN_STEP_VAR4, "sfx_mouse_run_step_var5"},
		{SFXId.SFX_MOUSE_SQUIT_RUN_SCARED, "sfx_mouse_squit_run_scared"},
		{SFXId.SFX_MOUSE_SQUIT_RUN, "sfx_mouse_squit_run"},
		{SFXId.SFX_MOUSE_SQUIT_SEARCH, "sfx_mouse_squit_search"},
		{SFXId.SFX_MOUSE_BONK_SEARCH, "sfx_mouse_bonk_search"},
		{SFXId.SFX_MOUSE_CLAP_SEARCH, "sfx_mouse_clap_search"},
		{SFXId.SFX_MOUSE_SQUIT_BEGIN, "sfx_mouse_squit_begin"},
		{SFXId.SFX_MOUSE_SQUIT2_BEGIN, "sfx_mouse_squit2_begin"},
		{SFXId.SFX_MOUSE_SQUIT_WIN_VAR1, "sfx_mouse_squit_win_var1"},
		{SFXId.SFX_MOUSE_SQUIT_WIN_VAR2, "sfx_mouse_squit_win_var2"},
		{SFXId.SFX_MOUSE_WOOSH_WIN, "sfx_mouse_woosh_win"},
		{SFXId.SFX_MOUSE_SGUINCH_WIN, "sfx_mouse_sguinch_win"},
		{SFXId.SFX_MOUSE_SQUIT_STRONG_GAMEOVER, "sfx_mouse_squit_strong_gameover"},
		{SFXId.SFX_MOUSE_SQUIT_WEAK_GAMEOVER, "sfx_mouse_squit_weak_gameover"},
		{SFXId.SFX_MOUSE_BUMP_STRONG_GAMEOVER, "sfx_mouse_bump_strong_gameover"},
		{SFXId.SFX_MOUSE_BUMP_WEAK_GAMEOVER, "sfx_mouse_bump_weak_gameover"},
		{SFXId.SFX_MOUSE_WOOSH_GAMEOVER, "sfx_mouse_woosh_gameover"},
		{SFXId.SFX_MOUSE_KNIFEFORK_GAMEOVER, "sfx_mouse_knifefork_gameover"},
		{SFXId.SFX_MOUSE_PLUG_BEGIN, "sfx_mouse_plug_begin"},
		{SFXId.SFX_MOUSE_UNCAP_WEAK_BEGIN, "sfx_mouse_uncap_weak_begin"},
		{SFXId.SFX_MOUSE_TINTIN_BEGIN, "sfx_mouse_tintin_begin"},
		{SFXId.SFX_MOUSE_UNCAP_STRONG_BEGIN, "sfx_mouse_uncap_strong_begin"},
		{SFXId.SFX_MOUSE_SQUIT_WELCOME_BEGIN, "sfx_mouse_squit_welcome_begin"},
		{SFXId.SFX_MOUSE_BOING_BEGIN, "sfx_mouse_boing_begin"},
		{SFXId.SFX_MOUSE_BOING2_BEGIN, "sfx_mouse_boing2_begin"},
		{SFXId.SFX_MOUSE_WOOSH_BEGIN, "sfx_mouse_woosh_begin"},
		{SFXId.SFX_MOUSE_SHEATHE_BEGIN, "sfx_mouse_sheathe_begin"},
		{SFXId.SFX_MOUSE_CHEESE_REACHED, "sfx_mouse_cheese_reached"},
		{SFXId.SFX_MOUSE_TINTIN_FORK_BEGIN, "sfx_mouse_tintin_fork_begin"},
		{SFXId.SFX_MOUSE_TINTIN_KNIFE_BEGIN, "sfx_mouse_tintin_knife_begin"},
		{SFXId.SFX_CAT_IDLE, "sfx_cat_idle"},
		{SFXId.SFX_CAT_IDLE_AWAKE, "sfx_cat_idle_awake"},
		{SFXId.SFX_CAT_IDLE_ALERT, "sfx_cat_idle_alert"},
		{SFXId.SFX_CAT_ATTACK, "sfx_cat_attack"},
		{SFXId.SFX_CAT_JUMP, "sfx_cat_jump"},
		{SFXId.SFX_CAT_STOMP, "sfx_cat_stomp"},
		{SFXId.SFX_CAT_SCARED, "sfx_cat_scared"},
		{SFXId.SFX_CAT_FUUU, "sfx_cat_fuuu"},
		{SFXId.SFX_DOG_BREATHE_IN, "sfx_dog_breathe_in"},
		{SFXId.SFX_DOG_BREATHE_OUT, "sfx_dog_breathe_out"},
		{SFXId.SFX_DOG_ALERT, "sfx_dog_alert"},
		{SFXId.SFX_DOG_BARK_VAR0, "sfx_dog_bark_var1"},
		{SFXId.SFX_DOG_BARK_VAR1, "sfx_dog_bark_var2"},
		{SFXId.SFX_DOG_BARK_VAR2, "sfx_dog_bark_var3"},
		{SFXId.SFX_RAT_GROWL_VAR1, "sfx_rat_growl_var1"},
		{SFXId.SFX_RAT_GROWL_VAR2, "sfx_rat_growl_var2"},
		{SFXId.SFX_RAT_GROWL_VAR3, "sfx_rat_growl_var3"},
		{SFXId.SFX_RAT_SNIFF_VAR1, "sfx_rat_sniff_var1"},
		{SFXId.SFX_RAT_SNIFF_VAR2, "sfx_rat_sniff_var2"},
		{SFXId.SFX_RAT_WALK_STEP_VAR0, "sfx_rat_walk_step_var0"},
		{SFXId.SFX_RAT_WALK_STEP_VAR1, "sfx_rat_walk_step_var1"},
		{SFXId.SFX_RAT_WALK_STEP_VAR2, "sfx_rat_walk_step_var2"},
		{SFXId.SFX_RAT_WALK_STEP_VAR3, "sfx_rat_walk_step_var3"},
		{SFXId.SFX_RAT_WALK_STEP_VAR4, "sfx_rat_walk_step_var4"},
		{SFXId.SFX_RAT_RUN_STEP_VAR0, "sfx_rat_run_step_var0"},
		{SFXId.SFX_RAT_RUN_STEP_VAR1, "sfx_rat_run_step_var1"},
		{SFXId.SFX_RAT_RUN_STEP_VAR2, "sfx_rat_run_step_var2"},
		{SFXId.SFX_RAT_RUN_STEP_VAR3, "sfx_rat_run_step_var3"},
		{SFXId.SFX_RAT_RUN_STEP_VAR4, "sfx_rat_run_step_var4"},
		{SFXId.SFX_RAT_GROWL_RUN_SCARED, "sfx_rat_growl_run_scared"},
		{SFXId.SFX_RAT_GROWL_RUN, "sfx_rat_growl_run"},
		{SFXId.SFX_RAT_GROWL_SEARCH, "sfx_rat_growl_search"},
		{SFXId.SFX_RAT_CLAP_SEARCH, "sfx_rat_clap_search"},
		{SFXId.SFX_RAT_GROWL_WIN_VAR1, "sfx_rat_growl_win_var1"},
		{SFXId.SFX_RAT_GROWL_WIN_VAR2, "sfx_rat_growl_win_var2"},
		{SFXId.SFX_DOOR_OPEN, "sfx_door_open"},
		{SFXId.SFX_DOOR_CLOSE, "sfx_door_close"},
		{SFXId.SFX_FAN_GO_ON, "sfx_fan_go_on"},
		{SFXId.SFX_FAN_GO_OFF, "sfx_fan_go_off"},
		{SFXId.SFX_FAN_ON, "sfx_fan_on"},
		{SFXId.SFX_LEVEL_BEGIN, "sfx_level_begin"},
		{SFXId.SFX_LEVEL_END_GAME_OVER, "sfx_level_end_game_over"},
		{SFXId.SFX_LEVEL_END_WIN, "sfx_level_end_win"},
		{SFXId.SFX_BRAWL_GENERIC, "sfx_brawl_generic"},
		{SFXId.SFX_BUTTON_PRESSED, "sfx_button_pressed"},
		{SFXId.SFX_HIDDENOBJECT_FOUND, "sfx_hiddenObject_found"},
		{SFXId.SFX_DRAWING_SMELLSTRONG_TOUCH_VAR0, "sfx_drawing_strongsmell_touch_var1"},
		{SFXId.SFX_DRAWING_SMELLSTRONG_TOUCH_VAR1, "sfx_drawing_strongsmell_touch_var2"},
		{SFXId.SFX_DRAWING_SMELLSTRONG_TOUCH_VAR2, "sfx_drawing_strongsmell_touch_var3"},
		{SFXId.SFX_DRAWING_SMELLSTRONG_TOUCH_VAR3, "sfx_drawing_strongsmell_touch_var4"},
		{SFXId.SFX_DRAWING_SMELLSTRONG_TOUCH_VAR4, "sfx_drawing_strongsmell_touch_var5"},
		{SFXId.SFX_DRAWING_SMELLWEAK_TOUCH_VAR0, "sfx_drawing_weaksmell_touch_var1"},
		{SFXId.SFX_DRAWING_SMELLWEAK_TOUCH_VAR1, "sfx_drawing_weaksmell_touch_var2"},
		{SFXId.SFX_DRAWING_SMELLWEAK_TOUCH_VAR2, "sfx_drawing_weaksmell_touch_var3"},
		{SFXId.SFX_DRAWING_SMELLWEAK_TOUCH_VAR3, "sfx_drawing_weaksmell_touch_var4"},
		{SFXId.SFX_DRAWING_SMELLWEAK_TOUCH_VAR4, "sfx_drawing_weaksmell_touch_var5"},
		{SFXId.SFX_DRAWING_SMELLFAST_TOUCH_VAR0, "sfx_drawing_fast_touch_var1"},
		{SFXId.SFX_DRAWING_SMELLFAST_TOUCH_VAR1, "sfx_drawing_fast_touch_var2"},
		{SFXId.SFX_DRAWING_SMELLFAST_TOUCH_VAR2, "sfx_drawing_fast_touch_var3"},
		{SFXId.SFX_DRAWING_SMELLFAST_TOUCH_VAR3, "sfx_drawing_fast_touch_var4"},
		{SFXId.SFX_DRAWING_SMELLFAST_TOUCH_VAR4, "sfx_drawing_fast_touch_var5"},
		{SFXId.SFX_DRAWING_WRONG_TOUCH, "sfx_drawing_wrong_touch"},
		{SFXId.SFX_HUD_BUTTON_PRESSED, "sfx_hud_button_pressed"},
		{SFXId.SFX_HUD_SCREENSHOT, "sfx_hud_screenshot"},
		{SFXId.SFX_HUD_FASTFORWARD_LOOP, "sfx_hud_fastforward_loop"},
		{SFXId.SFX_HUD_TUTORIAL_RESULT_RIGHT, "sfx_hud_ok_touch_greenv"},
		{SFXId.SFX_HUD_TUTORIAL_RESULT_WRONG, "sfx_hud_ko_touch_redx"},
		{SFXId.SFX_HUD_SMELLBAR_STAR_GO_OFF, "sfx_hud_smellbar_star_go_off"},
		{SFXId.SFX_HUD_SMELLBAR_STAR_GO_ON, "sfx_hud_smellbar_star_go_on"},
		{SFXId.SFX_GUI_BUTTON_PRESSED, "sfx_hud_button_pressed"},
		{SFXId.SFX_GUI_NEXTPAGE, "sfx_gui_nextpage"},
		{SFXId.SFX_GUI_PREVPAGE, "sfx_gui_prevpage"},
		{SFXId.SFX_EXCLUSIVE_SCORE, "sfx_exclusive_score"},
		{SFXId.SFX_STAR_1_AWARD, "sfx_star_1_award"},
		{SFXId.SFX_STAR_2_AWARD, "sfx_star_2_award"},
		{SFXId.SFX_STAR_3_AWARD, "sfx_star_3_award"},
		{SFXId.SFX_VACUUM_VAR0, "sfx_vacuum_empty_touch_var1"},
		{SFXId.SFX_VACUUM_VAR1, "sfx_vacuum_empty_touch_var2"},
		{SFXId.SFX_VACUUM_VAR2, "sfx_vacuum_empty_touch_var3"},
		{SFXId.SFX_VACUUM_VAR3, "sfx_vacuum_empty_touch_var4"},
		{SFXId.SFX_VACUUM_VAR4, "sfx_vacuum_empty_touch_var5"},
		{SFXId.SFX_TIME_BETTER, "sfx_time_better"},
		{SFXId.SFX_HUD_EMPTY, "sfx_hud_smellbar_finish"},
		{SFXId.SFX_BUTTON_DRAWING, "sfx_button_drawing"}
	};
			
	/// <summary>
	/// Four of these names carry a Music/ folder prefix while the rest are bare names, so the
	/// strings are not uniform and must be kept exactly as written.
	/// </summary>
	public static readonly Dictionary<MusicId, string> m_sdictMusicNames = new Dictionary<MusicId, string>{
		{MusicId.MUSICID_MENU, "music_menu"},
		{MusicId.MUSICID_WORLD0_EDIT, "Music/music_world0_editphase"},
		{MusicId.MUSICID_WORLD0_RUN, "Music/music_world0_runphase"},
		{MusicId.MUSICID_WORLD0_MAZE_EDIT, "Music/music_world0_maze_editphase"},
		{MusicId.MUSICID_WORLD0_MAZE_RUN, "Music/music_world0_maze_runphase"},
		{MusicId.MUSICID_RESULTS, "music_results"},
		{MusicId.MUSICID_JINGLE_START, "jingle_start"},
		{MusicId.MUSICID_JINGLE_WIN, "jingle_posi"},
		{MusicId.MUSICID_JINGLE_LOSE, "jingle_nega"}
	};
	
	/// <summary>
	/// Each real MotionSetId maps to a clip name; all except the two feedback entries end in
	/// _unlocked. The entries are listed in a different order from the enum, which has no effect on
	/// dictionary lookup.
	/// </summary>
	public static readonly Dictionary<MotionSetId, string> m_sdictMotionSetNames = new Dictionary<MotionSetId, string>()
	{
		{MotionSetId.MSID_MOUSE_WALK_NORMAL, "anim_mouse_walk_normal_unlocked"},
		{MotionSetId.MSID_MOUSE_BEGIN, "anim_mouse_begin_unlocked"},
		{MotionSetId.MSID_MOUSE_BEGIN_MAZE, "anim_mouse_begin_maze_unlocked"},
		{MotionSetId.MSID_MOUSE_RUN_NORMAL, "anim_mouse_run_normal_unlocked"},
		{MotionSetId.MSID_MOUSE_WALK_SCARED, "anim_mouse_walk_scared_unlocked"},
		{MotionSetId.MSID_MOUSE_RUN_SCARED, "anim_mouse_run_scared_unlocked"},
		{MotionSetId.MSID_MOUSE_IDLE, "anim_mouse_idle_unlocked"},
		{MotionSetId.MSID_MOUSE_SEARCH, "anim_mouse_search_unlocked"},
		{MotionSetId.MSID_MOUSE_CATCHED, "anim_mouse_catched_unlocked"},
		{MotionSetId.MSID_MOUSE_WIN, "anim_mouse_win_unlocked"},
		
		{MotionSetId.MSID_CAT_IDLE, "anim_cat_idle_unlocked"},
		{MotionSetId.MSID_CAT_IDLE_AWAKE, "anim_cat_idle_awake_unlocked"},
		{MotionSetId.MSID_CAT_IDLE_ALERT, "anim_cat_alert_unlocked"},
		{MotionSetId.MSID_CAT_ATTACK, "anim_cat_attack_unlocked"},
		{MotionSetId.MSID_CAT_JUMP, "anim_cat_jump_unlocked"},
		{MotionSetId.MSID_CAT_STOMP, "anim_cat_stomp_unlocked"},
		{MotionSetId.MSID_CAT_SCARED, "anim_cat_scared_unlocked"},
		{MotionSetId.MSID_CAT_FUUU, "anim_cat_fuuu_unlocked"},
		
		{MotionSetId.MSID_DOG_IDLE, "anim_dog_idle_unlocked"},
		{MotionSetId.MSID_DOG_ALERT, "anim_dog_alert_unlocked"},
		{MotionSetId.MSID_DOG_BARK, "anim_dog_bark_unlocked"},
		
		{MotionSetId.MSID_RAT_IDLE, "anim_rat_idle_unlocked"},
		{MotionSetId.MSID_RAT_IDLE_WALK, "anim_rat_idle_walk_unlocked"},
		{MotionSetId.MSID_RAT_WALK_NORMAL, "anim_rat_walk_normal_unlocked"},
		{MotionSetId.MSID_RAT_RUN_NORMAL, "anim_rat_run_normal_unlocked"},
		{MotionSetId.MSID_RAT_WALK_SCARED, "anim_rat_walk_scared_unlocked"},
		{MotionSetId.MSID_RAT_RUN_SCARED, "anim_rat_run_scared_unlocked"},
		{MotionSetId.MSID_RAT_SEARCH, "anim_rat_search_unlocked"},
		{MotionSetId.MSID_RAT_WIN, "anim_rat_win_unlocked"},
		
		{MotionSetId.MSID_DOOR_CLOSE, "anim_door_close_unlocked"},
		{MotionSetId.MSID_DOOR_OPEN, "anim_door_open_unlocked"},
		{MotionSetId.MSID_DOOR_CLOSED, "anim_door_closed_unlocked"},
		{MotionSetId.MSID_DOOR_OPENED, "anim_door_opened_unlocked"},
		
		{MotionSetId.MSID_FAN_GO_ON, "anim_fan_go_on_unlocked"},
		{MotionSetId.MSID_FAN_GO_OFF, "anim_fan_go_off_unlocked"},
		{MotionSetId.MSID_FAN_ON, "anim_fan_on_unlocked"},
		{MotionSetId.MSID_FAN_OFF, "anim_fan_off_unlocked"},
		
		{MotionSetId.MSID_FEEDBACK_ENTER, "anim_feedback_enter"},
		{MotionSetId.MSID_FEEDBACK_EXIT, "anim_feedback_exit"}
	};
	
	/// <summary>
	/// Texture ids to resource names or name fragments. The first four values begin with an
	/// underscore and are not standalone names, and the megatextures/ and lightmaps/ entries
	/// include folder paths. Reading an id that has no entry with the indexer throws
	/// KeyNotFoundException.
	/// </summary>
	public static readonly Dictionary<TextureId, string> m_sdictTextureNames = new Dictionary<TextureId, string>()
	{
		{TextureId.TEXTUREID_BUTTON_UNPRESSED, "_unpressed"},
		{TextureId.TEXTUREID_BUTTON_PRESSED, "_pressed"},
		{TextureId.TEXTUREID_BUTTON_DISABLED, "_disabled"},
		{TextureId.TEXTUREID_SUFFIX_TOUCH, "_touch"},
		{TextureId.TEXTUREID_UI_CIRCLE, "tex_ui_circle"},
		{TextureId.TEXTUREID_UI_CAT, "tex_ui_cat"},
		{TextureId.TEXTUREID_UI_STRIP, "tex_ui_strip"},
		{TextureId.TEXTUREID_UI_TOTALSTARCOUNT, "tex_levels_starButton"},
		{TextureId.TEXTUREID_LOADING_TITLE, "tex_loading_title"},
		{TextureId.TEXTUREID_LOADING_PROGRESS_BAR_EMPTY, "tex_loading_progress_empty"},
		{TextureId.TEXTUREID_LOADING_PROGRESS_BAR_FULL, "tex_loading_progress_full"},
		{TextureId.TEXTUREID_SPLASH_BLACKBACKGROUND, "tex_splashscreen"},
		{TextureId.TEXTUREID_MAIN_CHEESY_MOUSE, "tex_main_cheeseMouse"},
		{TextureId.TEXTUREID_MAIN_MOUSE, "tex_main_mouse"},
		{TextureId.TEXTUREID_MAIN_PLAY, "tex_main_playButton"},
		{TextureId.TEXTUREID_MAIN_ENABLEAUDIO, "tex_main_audioButton_on"},
		{TextureId.TEXTUREID_MAIN_DISABLEAUDIO, "tex_main_audioButton_off"},
		{TextureId.TEXTUREID_MAIN_CREDITS, "tex_main_creditsButton"},
		{TextureId.TEXTUREID_MAIN_GAMECENTER, "tex_gamecenter"},
		{TextureId.TEXTUREID_QUIT_EXIT, "tex_quit_exit"},
		{TextureId.TEXTUREID_QUIT_YES, "tex_quit_yes"},
		{TextureId.TEXTUREID_QUIT_NO, "tex_quit_no"},
		{TextureId.TEXTUREID_CREDITS_NAMELIST, "TextureCredits"},
		{TextureId.TEXTUREID_WORLDS_COUNTERSBACKGROUND, "tex_worlds_countersBackground"},
		{TextureId.TEXTUREID_WORLDS_STARCOUNTERICON, "tex_worlds_starCounterIcon"},
		{TextureId.TEXTUREID_WORLDS_TIMECOUNTERICON, "tex_worlds_timeCounterIcon"},
		{TextureId.TEXTUREID_WORLDS_WORLD_1, "tex_worlds_worldButton_1"},
		{TextureId.TEXTUREID_LEVELS_MENU, "tex_levels_backButton"},
		{TextureId.TEXTUREID_LEVELS_PREVPAGE, "tex_levels_prevButton"},
		{TextureId.TEXTUREID_LEVELS_NEXTPAGE, "tex_levels_nextButton"},
		{TextureId.TEXTUREID_LEVELS_SINGLELEVEL_BASIC, "tex_levels_button_basic"},
		{TextureId.TEXTUREID_LEVELS_SINGLELEVEL_MAZE, "tex_levels_button_maze"},
		{TextureId.TEXTUREID_LEVELS_SINGLELEVEL_SPECIAL, "tex_levels_button_special"},
		{TextureId.TEXTUREID_LEVELS_SINGLELEVEL_LOCKICON, "tex_levels_lockButton"},
		{TextureId.TEXTUREID_LEVELS_SINGLELEVEL_STARICON_ON, "tex_levels_starButton_on"},
		{TextureId.TEXTUREID_LEVELS_SINGLELEVEL_STARICON_OFF, "tex_levels_starButton_off"},
		{TextureId.TEXTUREID_LEVELS_SINGLELEVEL_TIMEICON, "tex_levels_timeButton"},
		{TextureId.TEXTUREID_LEVELS_SINGLELEVEL_NEWICON, "tex_levels_newButton"},
		{TextureId.TEXTUREID_HUD_BACKGROUND, "hud_background"},
		{TextureId.TEXTUREID_HUD_BANNER, "hud_banner"},
		{TextureId.TEXTUREID_HUD_CURRENT_LEVEL, "hud_current_level"},
		{TextureId.TEXTUREID_HUD_PLAY, "hud_play"},
		{TextureId.TEXTUREID_HUD_STOP, "hud_stop"},
		{TextureId.TEXTUREID_HUD_MENU, "hud_pause"},
		{TextureId.TEXTUREID_HUD_SNAPSHOT, "hud_snapshot"},
		{TextureId.TEXTUREID_HUD_FLASH, "hud_flash"},
		{TextureId.TEXTUREID_HUD_TIMER_BACKGROUND, "hud_timer_background"},
		{TextureId.TEXTUREID_HUD_OPTIONS_BACKGROUND, "hud_options_background"},
		{TextureId.TEXTUREID_HUD_CAMERA, "hud_camera"},
		{TextureId.TEXTUREID_HUD_FASTFORWARD, "hud_ff"},
		{TextureId.TEXTUREID_HUD_IDLECOMPONENTS_BACKGROUND, "hud_idleComponents_background"},
		{TextureId.TEXTUREID_HUD_SMELLBAR_BACKGROUND, "hud_smellbar_background_spen"},
		{TextureId.TEXTUREID_HUD_SMELLBAR_BACKGROUND_TOUCH, "hud_smellbar_background_touch"},
		{TextureId.TEXTUREID_HUD_SMELLBAR_RELEASE, "hud_smellbar_release_spen"},
		{TextureId.TEXTUREID_HUD_SMELLBAR_RELEASE_TOUCH, "hud_smellbar_release_touch"},
		{TextureId.TEXTUREID_HUD_SMELLBAR_FOREGROUND_WEAK, "hud_smellbar_foreground_weak_spen"},
		{TextureId.TEXTUREID_HUD_SMELLBAR_FOREGROUND_WEAK_TOUCH, "hud_smellbar_foreground_weak_touch"},
		{TextureId.TEXTUREID_HUD_SMELLBAR_FOREGROUND_STRONG, "hud_smellbar_foreground_strong_spen"},
		{TextureId.TEXTUREID_HUD_SMELLBAR_FOREGROUND_STRONG_TOUCH, "hud_smellbar_foreground_strong_touch"},
		{TextureId.TEXTUREID_HUD_SMELLBAR_STAR_ENABLED, "hud_smellbar_star_enabled"},
		{TextureId.TEXTUREID_HUD_SMELLBAR_STAR_DISABLED, "hud_smellbar_star_disabled"},
		{TextureId.TEXTUREID_HUD_PLAY_HIGHLIGHTED, "hud_play_hilighted"},
		{TextureId.TEXTUREID_HUD_SMELLSHIFT, "hud_smellShift"},
		{TextureId.TEXTUREID_PAUSE_DIMSCREEN, "tex_pause_dim"},
		{TextureId.TEXTUREID_PAUSE_BUTTON_RESUME, "tex_pause_resumeButton"},
		{TextureId.TEXTUREID_PAUSE_BUTTON_MAINMENU, "tex_pause_menuButton"},
		{TextureId.TEXTUREID_PAUSE_BUTTON_HELP, "tex_pause_helpButton"},
		{TextureId.TEXTUREID_PAUSE_BUTTON_SKIPLEVEL, "tex_pause_nextButton"},
		{TextureId.TEXTUREID_PAUSE_HELP_BALLOON_BACKGROUND, "tex_pause_tutorial_balloon_background"},
		{TextureId.TEXTUREID_PAUSE_HELP_BALLOON_IMAGE, "tex_pause_tutorial_balloon_image"},
		{TextureId.TEXTUREID_PAUSE_HELP_PREV, "tex_tutorial_prevButton"},
		{TextureId.TEXTUREID_PAUSE_HELP_NEXT, "tex_tutorial_nextButton"},
		{TextureId.TEXTUREID_HINT_RIGHTACTION, "anim_actionRight"},
		{TextureId.TEXTUREID_HINT_WRONGACTION, "anim_actionWrong"},
		{TextureId.TEXTUREID_HINT_PRESSBUTTON, "anim_simplePress"},
		{TextureId.TEXTUREID_HINT_SLIDERESET, "anim_sliderTutorial"},
		{TextureId.TEXTUREID_HINT_ERASELINE, "anim_erase"},
		{TextureId.TEXTUREID_HINT_POINTUP, "anim_pointUp"},
		{TextureId.TEXTUREID_HINT_ZOOMIN, "anim_pinch"},
		{TextureId.TEXTUREID_FEEDBACK_TEX_SCARED, "tex_specialEvent1"},
		{TextureId.TEXTUREID_FEEDBACK_TEX_CONFUSED, "tex_specialEvent2"},
		{TextureId.TEXTUREID_FEEDBACK_TEX_DRAW, "hud_pointer_pen"},
		{TextureId.TEXTUREID_FEEDBACK_TEX_TRACE, "hud_pointer_finger"},
		{TextureId.TEXTUREID_RESULTS_TIME_BACKGROUND, "tex_results_time_background"},
		{TextureId.TEXTUREID_RESULTS_TIME_ON, "tex_results_time_on"},
		{TextureId.TEXTUREID_RESULTS_TIME_OFF, "tex_results_time_off"},
		{TextureId.TEXTUREID_RESULTS_SCORE_BACKGROUND, "tex_results_score_background"},
		{TextureId.TEXTUREID_RESULTS_RESET, "tex_results_restartButton"},
		
		// superhero megatextures
		{TextureId.TEXTUREID_MEGATEXTURE_HUD_RGB_SPEN, "megatextures/hud_rgb_spen"},
		{TextureId.TEXTUREID_MEGATEXTURE_HUD_RGBA_SPEN, "megatextures/hud_rgba_spen"},
		{TextureId.TEXTUREID_MEGATEXTURE_HUD_RGBA, "megatextures/hud_rgba"},
		{TextureId.TEXTUREID_MEGATEXTURE_UI_1, "megatextures/ui_1"},
		{TextureId.TEXTUREID_MEGATEXTURE_HQ_RGB, "megatextures/hq_rgb"},
		{TextureId.TEXTUREID_MEGATEXTURE_HQ_RGBA, "megatextures/hq_rgba"},
		
		// lightmaps
		{TextureId.TEXTUREID_LIGHTMAPS_MOUSELOSE, "lightmaps/scene_levelscore_mouselose/LightmapFar-0"},
		{TextureId.TEXTUREID_LIGHTMAPS_MOUSEWIN, "lightmaps/scene_levelscore_mousewin/LightmapFar-0"},
		{TextureId.TEXTUREID_LIGHTMAPS_RATWIN, "lightmaps/scene_levelscore_ratwin/LightmapFar-0"}
	};
	
	/// <summary>
	/// Labels to object names, tags, scene names, save keys and one user-facing message. Some
	/// strings repeat across kinds, e.g. "cat" is both LABEL_OBJECT_CAT_OBJ and LABEL_TAG_CAT, so
	/// meaning comes from the label, not the string. Some values begin or end with an underscore.
	/// </summary>
	public static readonly Dictionary<StringLabel, string> m_sdictLabels = new Dictionary<StringLabel, string>()
	{
		{StringLabel.LABEL_OBJECT_LEVEL_AI_NODE, "AI"},
		{StringLabel.LABEL_OBJECT_LEVEL_CAMERA_NODE, "Camera"},
		{StringLabel.LABEL_OBJECT_LEVEL_NODE, "Level"},
		{StringLabel.LABEL_OBJECT_LEVEL_COSMETICS_NODE, "Cosmetics"},
		{StringLabel.LABEL_OBJECT_LEVEL_LABYRINTH_NODE, "Labyrinth"},
		{StringLabel.LABEL_OBJECT_LEVEL_OBJECTS, "LevelObjects"},
		{StringLabel.LABEL_OBJECT_LEVEL_LIGHTS, "Lights"},
		{StringLabel.LABEL_OBJECT_LEVEL_CUSTOM_LIGHTS, "CustomLights"},
		{StringLabel.LABEL_OBJECT_FEEDBACK_CONTAINER, "FeedBacks"},
		{StringLabel.LABEL_OBJECT_SMELLPARTICLES_NODE, "SmellParticle"},
		{StringLabel.LABEL_OBJECT_SCENEMANAGER, "SceneManager"},
		{StringLabel.LABEL_OBJECT_MAINMENUGUI, "MainMenuGUI"},
		{StringLabel.LABEL_OBJECT_LEVEL_INTROCAMERA, "IntroCamera"},
		{StringLabel.LABEL_OBJECT_LEVEL_EDITCAMERA, "EditCamera"},
		{StringLabel.LABEL_OBJECT_LEVEL_PANCAMERA, "PanCamera"},
		{StringLabel.LABEL_OBJECT_LEVEL_TVCAMERA, "TVCamera"},
		{StringLabel.LABEL_OBJECT_LEVEL_CUTCAMERA, "CutCamera"},
		{StringLabel.LABEL_OBJECT_SMELLPOINTS_NAME, "smell_point_"},
		{StringLabel.LABEL_OBJECT_SMELLPARTICLE_NAME, "smell_particle_"},
		{StringLabel.LABEL_OBJECT_SMELLPARTICLE_SPRITE_WEAK, "sprite_weak"},
		{StringLabel.LABEL_OBJECT_SMELLPARTICLE_SPRITE_STRONG, "sprite_strong"},
		{StringLabel.LABEL_OBJECT_FEEDBACK_ANIM, "feedback_anim"},
		{StringLabel.LABEL_OBJECT_FEEDBACK_OBJ, "feedback_obj"},
		{StringLabel.LABEL_OBJECT_MOUSE, "Mouse"},
		{StringLabel.LABEL_OBJECT_RAT, "Rat"},
		{StringLabel.LABEL_OBJECT_RODENT_OBJ, "rodent"},
		{StringLabel.LABEL_OBJECT_RODENT_OBJ_BRAWL, "brawl_emitter_1"},
		{StringLabel.LABEL_OBJECT_MOUSE_PELVIS_JOINT, "exp_joint3"},
		{StringLabel.LABEL_OBJECT_MOUSE_NECK_JOINT, "exp_joint16"},
		{StringLabel.LABEL_OBJECT_RAT_PELVIS_JOINT, "exp_joint1"},
		{StringLabel.LABEL_OBJECT_RAT_NECK_JOINT, "exp_joint11"},
		{StringLabel.LABEL_OBJECT_CAT, "Cat"},
		{StringLabel.LABEL_OBJECT_CAT_OBJ, "cat"},
		{StringLabel.LABEL_OBJECT_CAT_JUMP_EMITTER, "cat_jump_emitter"},
		{StringLabel.LABEL_OBJECT_CAT_STOMP_EMITTER, "cat_stomp_emitter"},
		{StringLabel.LABEL_OBJECT_CAT_NECK_JOINT, "exp_joint8"},
		{StringLabel.LABEL_OBJECT_DOG, "Dog"},
		{StringLabel.LABEL_OBJECT_DOG_OBJ, "dog"},
		{StringLabel.LABEL_OBJECT_DOG_OBJ_DEBUG, "debug"},
		{StringLabel.LABEL_OBJECT_GOAL, "Cheese"},
		{StringLabel.LABEL_OBJECT_GRASS, "Grass"},
		{StringLabel.LABEL_OBJECT_FAN, "Fan"},
		{StringLabel.LABEL_OBJECT_FAN_OBJ, "FanObject"},
		{StringLabel.LABEL_OBJECT_FAN_ANTENNA, "antenna"},
		{StringLabel.LABEL_OBJECT_FAN_LED1_ON_OBJ, "fan_led1_on"},
		{StringLabel.LABEL_OBJECT_FAN_LED1_OFF_OBJ, "fan_led1_off"},
		{StringLabel.LABEL_OBJECT_FAN_LED2_ON_OBJ, "fan_led2_on"},
		{StringLabel.LABEL_OBJECT_FAN_LED2_OFF_OBJ, "fan_led2_off"},
		{StringLabel.LABEL_OBJECT_FAN_LED3_ON_OBJ, "fan_led3_on"},
		{StringLabel.LABEL_OBJECT_FAN_LED3_OFF_OBJ, "fan_led3_off"},
		{StringLabel.LABEL_OBJECT_FAN_BASE, "base"},
		{StringLabel.LABEL_OBJECT_FAN_DUST_PARTICLES_OBJ, "particles_dust"},
		{StringLabel.LABEL_OBJECT_FAN_WIND_PARTICLES_OBJ, "particles_wind"},
		{StringLabel.LABEL_OBJECT_BUTTON, "Button"},
		{StringLabel.LABEL_OBJECT_BUTTON_PRESSED_OBJ, "button_pressed"},
		{StringLabel.LABEL_OBJECT_BUTTON_UNPRESSED_OBJ, "button_unpressed"},
		{StringLabel.LABEL_OBJECT_DOOR, "Door"},
		{StringLabel.LABEL_OBJECT_DOOR_OBJ, "DoorObject"},
		{StringLabel.LABEL_OBJECT_DOOR_LED1_ON_OBJ, "door_led1_on"},
		{StringLabel.LABEL_OBJECT_DOOR_LED1_OFF_OBJ, "door_led1_off"},
		{StringLabel.LABEL_OBJECT_DOOR_LED2_ON_OBJ, "door_led2_on"},
		{StringLabel.LABEL_OBJECT_DOOR_LED2_OFF_OBJ, "door_led2_off"},
		{StringLabel.LABEL_OBJECT_DOOR_LED3_ON_OBJ, "door_led3_on"},
		{StringLabel.LABEL_OBJECT_DOOR_LED3_OFF_OBJ, "door_led3_off"},
		{StringLabel.LABEL_OBJECT_DOOR_NEON_OBJ, "neon"},
		{StringLabel.LABEL_OBJECT_START_HOUSE, "Start"},
		{StringLabel.LABEL_OBJECT_BLOCK, "Block"},
		{StringLabel.LABEL_OBJECT_OBSTACLE_1X1, "Obstacle_1x1"},
		{StringLabel.LABEL_OBJECT_OBSTACLE_2X1, "Obstacle_2x1"},
		{StringLabel.LABEL_OBJECT_OBSTACLE_2X2, "Obstacle_2x2"},
		{StringLabel.LABEL_OBJECT_FINALCUT_STAR, "Star"},
		{StringLabel.LABEL_OBJECT_FINALCUT_STAR_OFF_OBJ, "star_off_obj"},
		{StringLabel.LABEL_OBJECT_FINALCUT_STAR_ON_OBJ, "star_on_obj"},
		{StringLabel.LABEL_OBJECT_FINALCUT_IMPROVEDRESULT_RIGHT, "ImprovedResult_r"},
		{StringLabel.LABEL_OBJECT_FINALCUT_IMPROVEDRESULT_LEFT, "ImprovedResult_s"},
		{StringLabel.LABEL_OBJECT_FINALCUT_BKG, "Background"},
		{StringLabel.LABEL_OBJECT_FINALCUT_OVERLAY, "FinalCutOverlay"},
		{StringLabel.LABEL_OBJECT_FINALCUT_MAINCAMERA, "Main Camera"},
		{StringLabel.LABEL_OBJECT_LINE, "Line"},
		{StringLabel.LABEL_OBJECT_CORNER, "Corner"},
		{StringLabel.LABEL_OBJECT_TCROSS, "T-Cross"},
		{StringLabel.LABEL_OBJECT_XCROSS, "X-Cross"},
		{StringLabel.LABEL_OBJECT_ROOM_6x8, "Room_6x8"},
		{StringLabel.LABEL_OBJECT_ROOM_8x11, "Room_8x11"},
		{StringLabel.LABEL_OBJECT_ROOM_10x14, "Room_10x14"},
		{StringLabel.LABEL_OBJECT_ROOM_WALLS, "room_walls"},
		{StringLabel.LABEL_OBJECT_FINAL_CUT, "FinalCut"},
		{StringLabel.LABEL_OBJECT_FINAL_CUT_MOUSEWIN, "scene_mouse_win"},
		{StringLabel.LABEL_OBJECT_FINAL_CUT_MOUSELOSE, "scene_mouse_lose"},
		{StringLabel.LABEL_OBJECT_FINAL_CUT_RATWIN, "scene_rat_win"},
		{StringLabel.LABEL_OBJECT_TUTORIAL_NODE, "Tutorial"},
		
		{StringLabel.LABEL_OBJECT_INTRO, "obj_intro"},
		{StringLabel.LABEL_OBJECT_FEATURECUT_DOOR, "obj_featureCut_door"},
		{StringLabel.LABEL_OBJECT_FEATURECUT_RAT, "obj_featureCut_rat"},
		{StringLabel.LABEL_OBJECT_FEATURECUT_CAT, "obj_featureCut_cat"},
		{StringLabel.LABEL_OBJECT_FEATURECUT_DOG, "obj_featureCut_dog"},
		{StringLabel.LABEL_OBJECT_FEATURECUT_FAN, "obj_featureCut_fan"},
		
		{StringLabel.LABEL_ANIM_IMPROVEDRESULT_RIGHT_ENTEREXIT, "levelscore_improvedResult_r_enterExit"},
		{StringLabel.LABEL_ANIM_IMPROVEDRESULT_LEFT_ENTEREXIT, "levelscore_improvedResult_enterExit"},
		{StringLabel.LABEL_ANIM_STAR_ENTER, "levelscore_star_enter"},
		{StringLabel.LABEL_ANIM_STAR_NONE, "levelscore_star_none"},
		
		{StringLabel.LABEL_SCENE_ZERO, "scene_zero"},
		{StringLabel.LABEL_SCENE_MAINMENU, "scene_mainmenu"},
		{StringLabel.LABEL_SCENE_SPLASHSCREEN, "scene_splashscreens"},
		{StringLabel.LABEL_SCENE_INTRO, "scene_intro"},
		{StringLabel.LABEL_SCENE_FEATURECUT_CAT, "scene_featurecut_cat"},
		{StringLabel.LABEL_SCENE_FEATURECUT_DOG, "scene_featurecut_dog"},
		{StringLabel.LABEL_SCENE_FEATURECUT_DOOR, "scene_featurecut_door"},
		{StringLabel.LABEL_SCENE_FEATURECUT_FAN, "scene_featurecut_fan"},
		{StringLabel.LABEL_SCENE_FEATURECUT_RAT, "scene_featurecut_rat"},
		
		{StringLabel.LABEL_TAG_OBSTACLE, "Obstacle"},
		{StringLabel.LABEL_TAG_DOOR, "door"},
		{StringLabel.LABEL_TAG_WALL_ENABLE, "enabledwall"},
		{StringLabel.LABEL_TAG_WALL_DISABLE, "disabledwall"},
		{StringLabel.LABEL_TAG_WALL_INVISIBLE, "invisiblewall"},
		{StringLabel.LABEL_TAG_CAT, "cat"},
		
		{StringLabel.LABEL_FILE_AUDIO_STATUS, "sound_status"},
		{StringLabel.LABEL_FILE_CHOSENCAMERA, "chosenCamera"},
		{StringLabel.LABEL_FILE_SCREENSHOTUSED, "screenshotUsed"},
		{StringLabel.LABEL_FILE_ZOOMUSED, "zoomUsed"},
		{StringLabel.LABEL_FILE_PLAYED, "_played"},
		{StringLabel.LABEL_FILE_CONSUMEDSMELL, "_consumedsmell"},
		{StringLabel.LABEL_FILE_PERSONALTIME, "_personaltime"},
		{StringLabel.LABEL_LOCALE_QUITMESSAGE, "Do you really want to quit?"},
		
		{StringLabel.LABEL_SPLASH_SPLASHNAME, "splash"},
		
		{StringLabel.LABEL_LEADER_TOTAL_SCORE, "total_score"}
	};

    // private global properties ///////////////////////////////////////////////////////

	private class TextureAnimationData
	{
		/// <summary>
		/// Seconds between consecutive keyframes; AddAnimationCurve adds it once per frame, so n
		/// frames span n times this value.
		/// </summary>
		public float m_fFrameTime;				// delta time
		/// <summary>
		/// One frame's width and height as fractions of the whole texture, e.g. (0.25, 0.5) for a
		/// sheet four cells wide and two high; AddAnimationCurve also sets it as the material's
		/// texture scale.
		/// </summary>
		public Vector2 m_vFrameSize;      		// size in normalized space
		/// <summary>
		/// Sheet cell index for each step, counted row by row from the top-left cell; an index may
		/// appear more than once to hold or repeat a cell.
		/// </summary>
		public int[] m_vFrames;					// mapping

		/// <summary>
		/// Stores the values as given; the frames array is kept by reference, so later changes to
		/// the caller's array show up here.
		/// </summary>
		public TextureAnimationData(float fFrameTime, Vector2 vFrameSize, int[] vFrames)
		{
			m_fFrameTime = fFrameTime;
			m_vFrameSize = vFrameSize;
			m_vFrames = vFrames;
		}
	};
	
	/// <summary>
	/// Flag and matrix behind RotMat_HalfPi_Clockwise: the matrix starts all zero and gets its
	/// three non-zero cells the first time the property is read.
	/// </summary>
	private static bool m_bRotMat_HalfPi_Clockwise_Initialized = false;
	private static Matrix4x4 m_mRotMat_HalfPi_Clockwise = Matrix4x4.zero;
	
	/// <summary>
	/// Same lazy pair for RotMat_HalfPi_CounterClockwise.
	/// </summary>
	private static bool m_bRotMat_HalfPi_CounterClockwise_Initialized = false;
	private static Matrix4x4 m_mRotMat_HalfPi_CounterClockwise = Matrix4x4.zero;
	
	/// <summary>
	/// Animation data keyed by clip name; CreateTextureAnimationCurves walks every entry and uses
	/// each key to fetch a clip from the target's Animation component.
	/// </summary>
	private static readonly Dictionary<string, TextureAnimationData> m_dictTexAnimaData = new Dictionary<string, TextureAnimationData>();

    // public methods //////////////////////////////////////////////////////////////////

	public static void StartVector3Interpolation(Vector3 vFromPoint, Vector3 vToPoint, float fSpeed, float fStartTime, CM_Vector3Interpolator rInterpolator)
	{
		// Turns a speed into an end time: the interpolation runs from fStartTime for distance
		// divided by speed, so 6 units at 2 units per second starting at time 10 ends at 13. The
		// interpolator gets both points and the two times, with no options set.
		float fDist = Vector3.Distance(vToPoint, vFromPoint);
		rInterpolator.SetInterpolationValues(vFromPoint, vToPoint, fStartTime, fStartTime + fDist / fSpeed, CM_IntMethod.Options.OPT_NONE);	
	}
	
	/// <summary>
	/// Sets up a turn toward vPointToLook for rInterpolator, starting from the object's current
	/// world rotation. The look-at rotation is multiplied in front of the current rotation, so it
	/// acts on top of where the object already faces. When bSpeedAsTime is true, fSpeed is treated
	/// as a duration and turned into a rate, e.g. a 90 degree gap over 0.5 becomes 180; otherwise
	/// fSpeed is passed on unchanged.
	/// </summary>
	public static void StartDirectionInterpolation(Transform rObjectTransform, Vector3 vLocalForward, Vector3 vLocalUp, Vector3 vPointToLook, Vector3 vWorldUp, float fSpeed, bool bSpeedAsTime, float fStartTime, CM_QuaternionInterpolator rInterpolator)
	{
		// vPointToLook reaches LookAtRotationQuaternion as a direction; no object position is
		// subtracted from it first.
		Quaternion qOrientation = LookAtRotationQuaternion(vLocalForward, vLocalUp, vPointToLook, vWorldUp) * rObjectTransform.rotation;
		
		float fDestSpeed = fSpeed;
		if ( bSpeedAsTime )
		{
			// Quaternion.Angle gives degrees, so the rate passed on is degrees per unit of fSpeed.
			float fAngle = Quaternion.Angle(rObjectTransform.rotation, qOrientation);
			fDestSpeed = fAngle / fSpeed;
		}
		
		rInterpolator.SetInterpolationValues(rObjectTransform.rotation, qOrientation, fStartTime, fDestSpeed);
	}
	
	/// <summary>
	/// Uses Time.fixedDeltaTime as the step, so each call advances by one physics step.
	/// </summary>
	public static Vector3 SpringInterpolationVector(Vector3 vStart, Vector3 vEnd, float fTime, float fSpeedRatio)
	{
		return SpringInterpolationVector(vStart, vEnd, fTime, Time.fixedDeltaTime, fSpeedRatio);
	}
	
	/// <summary>
	/// Moves from vStart toward vEnd by one frame's share of the gap: speed is the gap over fTime,
	/// scaled by fDeltaTime and fSpeedRatio and capped at the gap. Example: a gap of 10 with fTime
	/// 0.5, delta 0.02 and ratio 1 moves 10 / 0.5 * 0.02 = 0.4 units. Since each step is a fixed
	/// fraction of what remains, repeated calls slow down near the end. A gap of about zero returns
	/// vEnd at once.
	/// </summary>
	public static Vector3 SpringInterpolationVector(Vector3 vStart, Vector3 vEnd, float fTime, float fDeltaTime, float fSpeedRatio)
	{
		Vector3 vCurrPoint = vEnd;
		Vector3 vHeading = vEnd - vStart;
		
		if (! Mathf.Approximately(vHeading.magnitude, 0))
		{
		    // Compute speed for a in-place spring-like behavior
		    float fSpeed = vHeading.magnitude / fTime;
		
		    // Speed dependent on the frame rate
		    fSpeed = fSpeed * fDeltaTime * fSpeedRatio;
		
		    // Don't allow overshoot
		    if (fSpeed > vHeading.magnitude)
		    {
		        // The cap lands the result exactly on vEnd whenever fDeltaTime * fSpeedRatio is at
		        // least fTime.
		        fSpeed = vHeading.magnitude;
		    }
		
		    // Update the local point
		    vHeading.Normalize();
		    vCurrPoint = vStart + vHeading * fSpeed;
		}

	    return vCurrPoint;		
	}
	
	/// <summary>
	/// Uses Time.fixedDeltaTime as the step, like the vector form.
	/// </summary>
	public static float SpringInterpolationFloat(float fStart, float fEnd, float fTime)
	{
		return SpringInterpolationFloat(fStart, fEnd, fTime, Time.fixedDeltaTime);
	}
	
	/// <summary>
	/// Float form without a speed ratio: the step is (fEnd - fStart) / fTime * fDeltaTime, capped
	/// at the whole gap. Example: 0 to 1 with fTime 0.25 and delta 0.02 gives 0.08. A gap of 0.01
	/// or less snaps straight to fEnd, which ends an approach that would otherwise shrink by a
	/// fraction forever.
	/// </summary>
	public static float SpringInterpolationFloat(float fStart, float fEnd, float fTime, float fDeltaTime)
	{
		float fCurrFloat = fEnd;
		float fStep = fEnd - fStart;
		
		if (Mathf.Abs(fStep) > 0.01f)
		{
		    // Compute speed for a in-place spring-like behavior
		    float fSpeed = fStep / fTime;
		
		    // Speed dependent on the frame rate
		    fSpeed *= fDeltaTime;
		
		    // Don't allow overshoot
		    if (Mathf.Abs(fSpeed) > Mathf.Abs(fStep))
		    {
		        // Comparing absolute values makes the cap work for falling values as well as
		        // rising ones, and fStep keeps its sign.
		        fSpeed = fStep;
		    }
		
		    // Update the local point
		    fCurrFloat = fStart + fSpeed;
		}

	    return fCurrFloat;	
	}
	
	/// <summary>
	/// Lazily filled matrix mapping (x, y, z) to (y, -x, z): (1, 0, 0) becomes (0, -1, 0), a
	/// quarter turn clockwise in the XY plane seen from +z. Matrix4x4 is a struct, so each read
	/// hands out a copy and callers cannot alter the cached one.
	/// </summary>
	public static Matrix4x4 RotMat_HalfPi_Clockwise
	{
		get {
			if ( m_bRotMat_HalfPi_Clockwise_Initialized == false )
			{
				m_mRotMat_HalfPi_Clockwise[0,1] = +1.0f;
				m_mRotMat_HalfPi_Clockwise[1,0] = -1.0f;
				m_mRotMat_HalfPi_Clockwise[2,2] = +1.0f;
				m_bRotMat_HalfPi_Clockwise_Initialized = true;
			}

			return m_mRotMat_HalfPi_Clockwise;
		}
	}
	
	/// <summary>
	/// Mirror of the clockwise matrix: it maps (x, y, z) to (-y, x, z), so (1, 0, 0) becomes (0, 1,
	/// 0), a quarter turn counterclockwise in the XY plane.
	/// </summary>
	public static Matrix4x4 RotMat_HalfPi_CounterClockwise
	{
		get {
			if ( m_bRotMat_HalfPi_CounterClockwise_Initialized == false )
			{
				m_mRotMat_HalfPi_CounterClockwise[0,1] = -1.0f;
				m_mRotMat_HalfPi_CounterClockwise[1,0] = +1.0f;
				m_mRotMat_HalfPi_CounterClockwise[2,2] = +1.0f;
				m_bRotMat_HalfPi_CounterClockwise_Initialized = true;
			}
			
			return m_mRotMat_HalfPi_CounterClockwise;
		}
	}
	
	/// <summary>
	/// Tells on which side vToDir lies from vFromDir around vUpDir by the sign of their cross
	/// product dotted with the up vector: positive gives DIR_WEST, otherwise DIR_EAST. From (0,0,1)
	/// to (1,0,0) with up (0,1,0) the cross is (0,1,0), the dot is 1, and the result is DIR_WEST.
	/// Parallel inputs give a zero cross product, Normalize leaves it zero, and the result is
	/// DIR_EAST; only a NaN dot fails both tests and leaves DIR_NONE.
	/// </summary>
	public static DirectionLabels GetAngleDir(Vector3 vFromDir, Vector3 vToDir, Vector3 vUpDir)
	{		
		DirectionLabels eDir = DirectionLabels.DIR_NONE;
		
		Vector3 vCross = Vector3.Cross(vFromDir, vToDir);
		vCross.Normalize();
		float fResult = Vector3.Dot(vCross, vUpDir);
		
		if (fResult > 0)
		{
			eDir = DirectionLabels.DIR_WEST;
		}
		else if (fResult <= 0)
		{
			eDir = DirectionLabels.DIR_EAST;
		}
		
		return eDir;
	}
	
	/// <summary>
	/// Wraps the angle and the interval into [0, 360), then rounds the angle to the nearest
	/// multiple of the interval. Example: -30 with interval 45 wraps to 330, 330 / 45 = 7.33 rounds
	/// to 7, result 315. Results can reach 360, since 350 rounds to 8 * 45. Mathf.RoundToInt sends
	/// exact halves to the even integer, so 22.5 with 45 gives 0.
	/// </summary>
	public static float RoundAngle(float fAngle, float fInterval)
	{		
		// The check only logs in development builds; the computation still runs, and the wrap
		// below turns a negative interval positive, e.g. -45 becomes 315.
		if ( Debug.isDebugBuild && fInterval < 0.0f )
		{
			Debug.LogError("Attenzione intervallo minore di zero!");
		}
				
		fAngle -= Mathf.FloorToInt(fAngle / 360.0f) * 360.0f;
		fInterval -= Mathf.FloorToInt(fInterval / 360.0f) * 360.0f;

		int iRoundedCoefficient = Mathf.RoundToInt(fAngle / fInterval);
		return iRoundedCoefficient * fInterval;
	}

	/// <summary>
	/// Clamps an Euler angle given in [0, 360) to within fHalfRange either side of zero. For the
	/// test, angles above 180 are read as negative, and the lower limit is returned in positive
	/// form. With fHalfRange 45: 30 stays 30, 50 becomes 45, 300 (read as -60) becomes 315, and 330
	/// (read as -30) comes back unchanged as 330.
	/// </summary>
	public static float ClampAngleIntoRange(float fAngle, float fHalfRange)
	{
		float fClampedAngle = fAngle;
		
		// Stiamo lavorando in euler, e il nostro sdk non supporta gli angoli negativi
			
		float fCompleteAngle = (fAngle > 180.0f ? (fAngle - 360.0f) : fAngle);
			
		if( fCompleteAngle > fHalfRange )
		{
			fClampedAngle = fHalfRange;
		}
		else if(fCompleteAngle < -fHalfRange)
		{
			// 360 - fHalfRange is the positive form of -fHalfRange, which keeps the output in the
			// same 0 to 360 form that eulerAngles produces.
			fClampedAngle = (360.0f - fHalfRange);
		}
		
		return fClampedAngle;
	}
	
	/// <summary>
	/// Converts to Euler angles, clamps each axis on its own against the matching component of
	/// vRotationConstraints, and rebuilds the quaternion. eulerAngles picks one of several
	/// equivalent angle triples for a rotation, and the clamp acts on that chosen triple.
	/// </summary>
	public static Quaternion ClampRotation(Quaternion qRotation, Vector3 vRotationConstraints)
	{
		Vector3 vEulerAngles = qRotation.eulerAngles;

		vEulerAngles.x = ClampAngleIntoRange(vEulerAngles.x, vRotationConstraints.x);
		vEulerAngles.y = ClampAngleIntoRange(vEulerAngles.y, vRotationConstraints.y);
		vEulerAngles.z = ClampAngleIntoRange(vEulerAngles.z, vRotationConstraints.z);

		return Quaternion.Euler(vEulerAngles);
	}

	/// <summary>
	/// Projects the point onto the ray's line and measures the distance to the foot of that
	/// projection. The dot product is not clamped, so a point behind the origin measures to the
	/// line extended backwards: origin (0,0,0), direction (1,0,0) and point (-3,4,0) give a foot at
	/// (-3,0,0) and a distance of 4. The projection needs a unit direction, which the Ray
	/// constructor supplies by normalizing.
	/// </summary>
	public static float DistancePointFromRay(Ray vRay, Vector3 vPoint)
	{		
		Vector3 vDiff = vPoint - vRay.origin;
		Vector3 vLine = Vector3.Dot(vDiff, vRay.direction) * vRay.direction + vRay.origin;
		
		return Vector3.Distance(vLine, vPoint);
	}
	
	/// <summary>
	/// The test is strict: points exactly fDistanceThreshold apart do not count as close.
	/// </summary>
	public static bool PointsAreClose(Vector3 vFirstPoint, Vector3 vSecondPoint, float fDistanceThreshold)
	{
		bool bClose = false;
		
		if (Vector3.Distance(vFirstPoint, vSecondPoint) < fDistanceThreshold)
		{
			bClose = true;
		}
		
		return bClose;
	}
	
	/// <summary>
	/// Builds a rotation that turns the object's local forward and up onto a target direction.
	/// mInitial holds the local right, up and forward as rows, so for orthonormal axes it maps them
	/// onto x, y and z; mFinal holds the target right, up and forward as columns, mapping x, y, z
	/// back out to them. Their product sends vLocalForward to the normalized target direction and
	/// vLocalUp toward the up derived from vWorldUp. vTargetToLook is used as a direction, not a
	/// point. Only the upper 3x3 part is filled.
	/// </summary>
	public static Matrix4x4 LookAtRotationMatrix(Vector3 vLocalForward, Vector3 vLocalUp, Vector3 vTargetToLook, Vector3 vWorldUp)
	{
		// Cross(up, forward) gives +x for up (0,1,0) and forward (0,0,1), so the rows form the
		// usual right, up, forward basis.
		Vector3 vLocalRight = Vector3.Cross(vLocalUp, vLocalForward).normalized;

		Matrix4x4 mInitial = new Matrix4x4();
		{
			mInitial.m00 = vLocalRight.x;	mInitial.m01 = vLocalRight.y;	mInitial.m02 = vLocalRight.z;
			mInitial.m10 = vLocalUp.x;		mInitial.m11 = vLocalUp.y;		mInitial.m12 = vLocalUp.z;
			mInitial.m20 = vLocalForward.x;	mInitial.m21 = vLocalForward.y;	mInitial.m22 = vLocalForward.z;
		}
		
		Vector3 vForward = vTargetToLook.normalized;
		// The cross order matches the one used for the local right, so both bases have the same
		// handedness, and vUp comes out perpendicular to both vForward and vRight.
		Vector3 vRight = Vector3.Cross(vWorldUp, vForward);
		Vector3 vUp = Vector3.Cross(vForward, vRight);
		
		Matrix4x4 mFinal = new Matrix4x4();
		{
			mFinal.m00 = vRight.x;		mFinal.m01 = vUp.x;		mFinal.m02 = vForward.x;
			mFinal.m10 = vRight.y;		mFinal.m11 = vUp.y;		mFinal.m12 = vForward.y;
			mFinal.m20 = vRight.z;		mFinal.m21 = vUp.z;		mFinal.m22 = vForward.z;
		}
		
		return mFinal * mInitial;		
	}
	
	/// <summary>
	/// Converts the 3x3 part of LookAtRotationMatrix with CreateQuaternionFromMatrix;
	/// StartDirectionInterpolation applies this result as a delta on top of the current rotation.
	/// </summary>
	public static Quaternion LookAtRotationQuaternion(Vector3 vLocalForward, Vector3 vLocalUp, Vector3 vTargetToLook, Vector3 vWorldUp)
	{
		Matrix4x4 mFinal = LookAtRotationMatrix(vLocalForward, vLocalUp, vTargetToLook, vWorldUp);
		return CreateQuaternionFromMatrix(ref mFinal);
	}
	
	/// <summary>
	/// Extracts a quaternion from the upper 3x3 rotation part. It uses the trace when that is
	/// positive; otherwise it solves first for the x, y or z that belongs to the largest diagonal
	/// element, which keeps the square root and the divisor away from zero. Identity: trace 3, w =
	/// sqrt(4) * 0.5 = 1, x = y = z = 0. A half turn about y has diagonal (-1, 1, -1), so the m11
	/// branch gives y = sqrt(4) * 0.5 = 1 and w = 0. The result is not normalized afterwards.
	/// </summary>
	public static Quaternion CreateQuaternionFromMatrix(ref Matrix4x4 mRotation)
	{
		float w;
		float x;
		float y;
		float z;
		float fDiagonal = mRotation.m00 + mRotation.m11 + mRotation.m22;
		if (fDiagonal > 0)
	    {
			w = Mathf.Sqrt(fDiagonal + 1.0f) * 0.5f;
			float w4_recip = 1.0f / (4.0f * w);
			x = (mRotation.m21 - mRotation.m12) * w4_recip;
			y = (mRotation.m02 - mRotation.m20) * w4_recip;
			z = (mRotation.m10 - mRotation.m01) * w4_recip;
		}
		else if ((mRotation.m00 > mRotation.m11) && (mRotation.m00 > mRotation.m22))
		{
			x = Mathf.Sqrt(1.0f + mRotation.m00 - mRotation.m11 - mRotation.m22) * 0.5f;
			float x4_recip = 1.0f / (4.0f * x);
			y = (mRotation.m01 + mRotation.m10) * x4_recip;
			z = (mRotation.m02 + mRotation.m20) * x4_recip;
			w = (mRotation.m21 - mRotation.m12) * x4_recip;
		}
		else if (mRotation.m11 > mRotation.m22)
		{
			y = Mathf.Sqrt(1.0f + mRotation.m11 - mRotation.m00 - mRotation.m22) * 0.5f;
			float y4_recip = 1.0f / (4.0f * y);
			x = (mRotation.m01 + mRotation.m10) * y4_recip;
			z = (mRotation.m12 + mRotation.m21) * y4_recip;
			w = (mRotation.m02 - mRotation.m20) * y4_recip;
		}
		else
		{
			z = Mathf.Sqrt(1.0f + mRotation.m22 - mRotation.m00 - mRotation.m11) * 0.5f;
			float z4_recip = 1.0f / (4.0f * z);
			x = (mRotation.m02 + mRotation.m20) * z4_recip;
			y = (mRotation.m12 + mRotation.m21) * z4_recip;
			w = (mRotation.m10 - mRotation.m01) * z4_recip;
	    }
		
		return new Quaternion(x, y, z, w);
	}
	
	/// <summary>
	/// Places the three axes as matrix columns, the same layout as mFinal in LookAtRotationMatrix,
	/// so the quaternion rotates world x, y and z onto vRight, vUp and vForward. The axes should be
	/// unit length and mutually perpendicular for the conversion to give a unit quaternion.
	/// </summary>
	public static Quaternion CreateQuaternionFromAxis(Vector3 vRight, Vector3 vUp, Vector3 vForward)
	{
	    Matrix4x4 mRotation = new Matrix4x4();
	    {
			mRotation.m00 = vRight.x; 	mRotation.m01 = vUp.x; 	mRotation.m02 = vForward.x;
			mRotation.m10 = vRight.y; 	mRotation.m11 = vUp.y; 	mRotation.m12 = vForward.y;
			mRotation.m20 = vRight.z; 	mRotation.m21 = vUp.z; 	mRotation.m22 = vForward.z;
		}
		
	    return CreateQuaternionFromMatrix(ref mRotation);
	}
	
	/// <summary>
	/// Snaps an angle in degrees, measured counterclockwise from +x, to the nearest of eight 45
	/// degree sectors: 0 is EAST, 90 NORTH, 180 WEST and 270 SOUTH. The angle is first wrapped to
	/// [0, 360), so -90 becomes 270. Values of 337.5 and above round to 8, which case 8 folds back
	/// into EAST. At exact sector borders RoundToInt rounds halves to even, so 22.5 gives EAST and
	/// 67.5 gives NORTH.
	/// </summary>
	public static DirectionLabels GetDirectionLabelFromRotation(float fRotation)
	{
		DirectionLabels eDirection = DirectionLabels.DIR_NONE;
		
		fRotation -= Mathf.FloorToInt(fRotation / 360.0f) * 360.0f;
		
		int iRoundedCoefficient = Mathf.RoundToInt(fRotation / 45.0f);
		switch(iRoundedCoefficient)
		{
			case 0:
			case 8:
				eDirection = DirectionLabels.DIR_EAST;
				break;
			case 1:
				eDirection = DirectionLabels.DIR_NORTH_EAST;
				break;
			case 2:
				eDirection = DirectionLabels.DIR_NORTH;
				break;
			case 3:
				eDirection = DirectionLabels.DIR_NORTH_WEST;
				break;
			case 4:
				eDirection = DirectionLabels.DIR_WEST;
				break;
			case 5:
				eDirection = DirectionLabels.DIR_SOUTH_WEST;
				break;
			case 6:
				eDirection = DirectionLabels.DIR_SOUTH;
				break;
			case 7:
				eDirection = DirectionLabels.DIR_SOUTH_EAST;
				break;
			default:
				Debug.LogError("CM_Utils.GetDirectionLabelFromRotation(): errore inaspettato!");
				break; 
		}
		
		return eDirection;
	}
	
	/// <summary>
	/// Uses only x and y and ignores z. Atan2 gives an angle in degrees between -180 and 180, which
	/// is shifted into [0, 360) and snapped by GetDirectionLabelFromRotation. Example: (0, -1, 5)
	/// gives -90, then 270, then DIR_SOUTH. A vector whose x and y are both zero returns DIR_NONE.
	/// </summary>
	public static DirectionLabels GetDirectionLabelFromVector(Vector3 vVectorDirection)
	{
		DirectionLabels eDirection = DirectionLabels.DIR_NONE;
		
		// MMNOTE ci sono dei casi in cui il vettore punta su uno dei due assi (V, o H), ma mi dice l'angolo a 
		// seconda del segno del punto di arrivo... esag del direction label, scartato questo caso
		if ( vVectorDirection.x != 0.0f || vVectorDirection.y != 0.0f )
		{
			float fRotation = Mathf.Atan2(vVectorDirection.y, vVectorDirection.x) * Mathf.Rad2Deg;
			fRotation = (fRotation < 0.0f ? (360.0f + fRotation) : fRotation);
			
			eDirection = GetDirectionLabelFromRotation(fRotation);
		}
		
		return eDirection;
	}
	
	/// <summary>
	/// Returns the unit vector in the XY plane for a label, so diagonals come out as about (0.7071,
	/// 0.7071). Any value other than the eight labels, DIR_NONE included, logs an error and returns
	/// the zero vector, which Normalize leaves at zero.
	/// </summary>
	public static Vector3 Get8DirVectorFromDirectionLabel(DirectionLabels eDirectionLabel)
	{
		Vector3 vDirection = Vector3.zero;
		
		switch(eDirectionLabel)
		{
			case CM_Utils.DirectionLabels.DIR_EAST:
				vDirection = new Vector3(+1.0f, 0.0f, 0.0f);
				break;
			case CM_Utils.DirectionLabels.DIR_NORTH_EAST:
				vDirection = new Vector3(+1.0f, +1.0f, 0.0f);
				break;
			case CM_Utils.DirectionLabels.DIR_NORTH:
				vDirection = new Vector3(0.0f, +1.0f, 0.0f);
				break;
			case CM_Utils.DirectionLabels.DIR_NORTH_WEST:
				vDirection = new Vector3(-1.0f, +1.0f, 0.0f);
				break;
			case CM_Utils.DirectionLabels.DIR_WEST:
				vDirection = new Vector3(-1.0f, 0.0f, 0.0f);
				break;
			case CM_Utils.DirectionLabels.DIR_SOUTH_WEST:
				vDirection = new Vector3(-1.0f, -1.0f, 0.0f);
				break;
			case CM_Utils.DirectionLabels.DIR_SOUTH:
				vDirection = new Vector3(0.0f, -1.0f, 0.0f);
				break;
			case CM_Utils.DirectionLabels.DIR_SOUTH_EAST:
				vDirection = new Vector3(+1.0f, -1.0f, 0.0f);
				break;
			default:
				Debug.LogError("CM_Utils.Get8DirVectorFromDirectionLabel(): errore inaspettato!");
				break;
		}
		
		vDirection.Normalize();
		return vDirection;
	}
	
	/// <summary>
	/// Chains the snap and the lookup: fRotation is in degrees, and the result is one of the eight
	/// unit vectors.
	/// </summary>
	public static Vector3 Get8DirVectorFromRotation(float fRotation)
	{
		DirectionLabels eDirection = GetDirectionLabelFromRotation(fRotation);
		return Get8DirVectorFromDirectionLabel(eDirection);
	}
	
	/// <summary>
	/// Unlike Get8DirVectorFromRotation, fRotation here is in radians, because Mathf.Cos and
	/// Mathf.Sin take radians, and it is not snapped: pi/2 gives (0, 1, 0). The vector is already
	/// unit length before Normalize.
	/// </summary>
	public static Vector3 GetDirectionVectorFromRotation(float fRotation)
	{
		Vector3 vDirection = new Vector3(Mathf.Cos(fRotation), Mathf.Sin(fRotation), 0.0f);
		vDirection.Normalize();
		return vDirection;
	}
	
	/// <summary>
	/// Any value other than the eight labels, DIR_NONE included, yields DIRTYPE_NONE.
	/// </summary>
	public static DirectionTypes GetDirectionType(DirectionLabels eDirectionLabel)
	{
		DirectionTypes eDirectionType = DirectionTypes.DIRTYPE_NONE;
				
		switch(eDirectionLabel)
		{
			case CM_Utils.DirectionLabels.DIR_NORTH:
			case CM_Utils.DirectionLabels.DIR_SOUTH:
				eDirectionType = DirectionTypes.DIRTYPE_VERTICAL;
				break;
			case CM_Utils.DirectionLabels.DIR_EAST:
			case CM_Utils.DirectionLabels.DIR_WEST:
				eDirectionType = DirectionTypes.DIRTYPE_HORIZONTAL;
				break;
			case CM_Utils.DirectionLabels.DIR_NORTH_EAST:
			case CM_Utils.DirectionLabels.DIR_SOUTH_EAST:
			case CM_Utils.DirectionLabels.DIR_SOUTH_WEST:
			case CM_Utils.DirectionLabels.DIR_NORTH_WEST:
				eDirectionType = DirectionTypes.DIRTYPE_DIAGONAL;
				break;
			default:
				break;
		}
		
		return eDirectionType;
	}
	
	/// <summary>
	/// Normalizes the direction so that the distance written by Plane.Raycast is in world units and
	/// can be added straight to the origin. The boolean result of Raycast is not read; Unity writes
	/// a negative distance when the plane lies behind the origin and zero when the ray is parallel
	/// to it, so those cases return a point behind the origin or the origin itself.
	/// </summary>
	public static Vector3 RayPlaneIntersection(Plane pPlane, Vector3 vRayOrigin, Vector3 vRayDirection)
	{
		vRayDirection.Normalize();
		Ray vPlaneRay = new Ray(vRayOrigin, vRayDirection);
		
		float fDistance = 0.0f;
		pPlane.Raycast(vPlaneRay, out fDistance); 
			
		return vRayOrigin + vRayDirection * fDistance;
	}
	
	/// <summary>
	/// Seeds both corners with the first element, then grows them over the whole list, first
	/// element included. The list must be non-empty and hold boxed Vector3 values: an empty list
	/// makes the index read throw, and another element type makes the cast fail.
	/// </summary>
	public static void ComputeAABB(ref ArrayList vPoints, ref Vector3 vMinPoint, ref Vector3 vMaxPoint)
	{
		vMinPoint = vMaxPoint = (Vector3)vPoints[0];
		foreach (Vector3 vPoint in vPoints)
		{
			UpdateAABB(vPoint, ref vMinPoint, ref vMaxPoint);
		}
	}
	
	/// <summary>
	/// Widens each axis separately, so the corners need not be input points: (0,5,0) and (3,1,2)
	/// give min (0,1,0) and max (3,5,2). Min and max are tested independently, so one point can
	/// move both corners, each on a different axis.
	/// </summary>
	public static void UpdateAABB(Vector3 vPoint, ref Vector3 vCurrentMinPoint, ref Vector3 vCurrentMaxPoint)
	{
		if (vPoint.x < vCurrentMinPoint.x)
		{
			vCurrentMinPoint.x = vPoint.x;
		}
		
		if (vPoint.y < vCurrentMinPoint.y)
		{
			vCurrentMinPoint.y = vPoint.y;
		}
		
		if (vPoint.z < vCurrentMinPoint.z)
		{
			vCurrentMinPoint.z = vPoint.z;
		}
		
		if (vPoint.x > vCurrentMaxPoint.x)
		{
			vCurrentMaxPoint.x = vPoint.x;
		}
		
		if (vPoint.y > vCurrentMaxPoint.y)
		{
			vCurrentMaxPoint.y = vPoint.y;
		}
		
		if (vPoint.z > vCurrentMaxPoint.z)
		{
			vCurrentMaxPoint.z = vPoint.z;
		}
	}
	
	// http://stackoverflow.com/questions/563198/how-do-you-detect-where-two-line-segments-intersect
	public static bool LinesIntersection(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, out Vector2 pIntersection)
	{
		// Intersects the infinite lines through p1-p2 and p3-p4 with the determinant formula, then
		// keeps the point only if it lies within the x and y spans of both segments, ends
		// included. A near-zero denominator means parallel or collinear lines and returns false.
		// Example: (0,0)-(2,2) against (0,2)-(2,0) gives denominator -8, fNumA 0, fNumB -4 and the
		// point (1,1). pIntersection stays zero whenever the result is false.
		pIntersection = Vector2.zero;
		
		float fX1 = p1.x;
		float fX2 = p2.x;
		float fX3 = p3.x;
		float fX4 = p4.x;
		
		float fY1 = p1.y;
		float fY2 = p2.y;
		float fY3 = p3.y;
		float fY4 = p4.y;
		
		// compute (denominatore/denominator)
    	float fDenom  = (fX1 - fX2) * (fY3 - fY4) - (fY1 - fY2) * (fX3 - fX4);
	    // il %, ovvero il plane, è parallelo alle due rette
	    if ( Mathf.Approximately(fDenom, 0.0f) )
	    {
	        return false;
	    }
	    
		// compute numeratore/numerator of t and s
	    float fNumA = fX1 * fY2 - fY1 * fX2;
	    // fNumA and fNumB are the 2D cross products of each segment's two endpoints, the constant
	    // terms of the two line equations.
	    float fNumB = fX3 * fY4 - fY3 * fX4;

		// compute x,y
	    float fX = (fNumA * (fX3 - fX4) - (fX1 - fX2) * fNumB) / fDenom;
	    float fY = (fNumA * (fY3 - fY4) - (fY1 - fY2) * fNumB) / fDenom;
	    
		// check if intersection point is between extremes
	    if ( fX < Mathf.Min(fX1, fX2) || fX > Mathf.Max(fX1, fX2) ||
	        fX < Mathf.Min(fX3, fX4) ||  fX > Mathf.Max(fX3, fX4) )
	    {
	        return false;
	    }
	    
	    // A point on both lines can pass the x spans and still fall outside a y span, so both
	    // checks are required.
	    if ( fY < Mathf.Min(fY1, fY2) || fY > Mathf.Max(fY1, fY2) ||
	        fY < Mathf.Min(fY3, fY4) ||  fY > Mathf.Max(fY3, fY4) )
	    {
	        return false;
	    }

     	// return values
	    pIntersection.x = fX;
	    pIntersection.y = fY;

        return true;
	}
	
	/// <summary>
	/// Turns a HitLayer into a bit mask for Physics.Raycast, where bit n set means physics layer n
	/// is tested: OBSTACLE becomes 256 and AGENT 512. LAYER_ALL uses int.MaxValue, which sets bits
	/// 0 to 30. LAYER_NONE falls to the default and gives 0, and a 0 mask lets no collider be hit.
	/// </summary>
	public static int GetLayerMaskFromLayerName(HitLayer eLayerName)
	{
		int iLayerMask = 0;
		switch ( eLayerName )
		{
			case HitLayer.LAYER_OBSTACLE:
				iLayerMask = 1 << 8;
				break;
			case HitLayer.LAYER_AGENT:
				iLayerMask = 1 << 9;
				break;
			case HitLayer.LAYER_ALL:
				iLayerMask = int.MaxValue;
				break;
			default:
				break;
		}
		
		return iLayerMask;
	}
	
	/// <summary>
	/// Form over every layer with unlimited length; it returns true only when the nearest collider
	/// the ray meets carries strTag.
	/// </summary>
	public static bool CheckFirstHitFromRay(Ray vRay, string strTag)
	{
		RaycastHit rHitInfo;
		return CheckFirstHitFromRay(vRay, strTag, GetLayerMaskFromLayerName(HitLayer.LAYER_ALL), out rHitInfo);
	}
	
	/// <summary>
	/// Same test limited to iLayerMask; the hit details are dropped.
	/// </summary>
	public static bool CheckFirstHitFromRay(Ray vRay, string strTag, int iLayerMask)
	{
		RaycastHit rHitInfo;
		return CheckFirstHitFromRay(vRay, strTag, iLayerMask, out rHitInfo);
	}
	
	/// <summary>
	/// Physics.Raycast reports only the nearest collider, so an untagged collider in front of a
	/// tagged one makes the result false. The tag is compared as a plain string, so case matters.
	/// </summary>
	private static bool CheckFirstHitFromRay(Ray vRay, string strTag, int iLayerMask, out RaycastHit rHitInfo)
	{
		bool bFirstHit = false;
		if ( Physics.Raycast(vRay, out rHitInfo, Mathf.Infinity, iLayerMask) && rHitInfo.collider.tag == strTag )
		{
			bFirstHit = true;
		}
		
		return bFirstHit;
	}
	
	/// <summary>
	/// Tests only the segment from vFrom to vTo, over all layers, so a tagged collider beyond vTo
	/// is never reached.
	/// </summary>
	public static bool CheckFirstHitFromPoints(Vector3 vFrom, Vector3 vTo, string strTag)
	{
		RaycastHit rHitInfo;
		return CheckFirstHitFromPoints(vFrom, vTo, strTag, GetLayerMaskFromLayerName(HitLayer.LAYER_ALL), out rHitInfo);
	}
	
	/// <summary>
	/// Layer-limited form of the segment test; the hit details are dropped.
	/// </summary>
	public static bool CheckFirstHitFromPoints(Vector3 vFrom, Vector3 vTo, string strTag, int iLayerMask)
	{
		RaycastHit rHitInfo;
		return CheckFirstHitFromPoints(vFrom, vTo, strTag, iLayerMask, out rHitInfo);
	}
	
	/// <summary>
	/// Casts from vFrom along the unit direction toward vTo for exactly the distance between them,
	/// so the ray stops at vTo. Physics.Raycast fills rHitInfo, and its contents mean something to
	/// the caller only when a collider was hit.
	/// </summary>
	public static bool CheckFirstHitFromPoints(Vector3 vFrom, Vector3 vTo, string strTag, int iLayerMask, out RaycastHit rHitInfo)
	{
		bool bFirstHit = false;
		Vector3 vDirection = vTo - vFrom;
		vDirection.Normalize();
		if ( Physics.Raycast(vFrom, vDirection, out rHitInfo, Vector3.Distance(vTo, vFrom), iLayerMask) && rHitInfo.collider.tag == strTag )
		{
			bFirstHit = true;
		}
		
		return bFirstHit;
	}
	
	/// <summary>
	/// Collects hits along a ray sorted from near to far and keeps only the leading run that
	/// carries strTag: with hits tagged A, A, B, A and strTag A, the first two are returned.
	/// vOrigin is a Vector2, so the ray starts at z = 0 both for the cast and for the distance
	/// sort. The result is an ArrayList of boxed RaycastHit values, empty when nothing is hit or
	/// the nearest hit lacks the tag.
	/// </summary>
	public static ArrayList CheckAllHitsFromRay(Vector2 vOrigin, Vector3 vDirection, float fDistance, string strTag, int iLayerMask)
	{
		ArrayList alHitInfo = new ArrayList();
		// Physics.RaycastAll does not return hits in distance order, so they are sorted below.
		RaycastHit[] hits = Physics.RaycastAll(vOrigin, vDirection, fDistance, iLayerMask);
		
		// Bubble sort by distance from the origin: passes repeat until one makes no swap, so an
		// array that is already in order needs a single pass.
		bool bSwapped = true;
		while(bSwapped)
		{
			bSwapped = false;
			for( int i = 1; i < hits.Length ; ++i){
            	if (Vector3.Distance(vOrigin, hits[i].point) < Vector3.Distance(vOrigin, hits[i-1].point)){
                	RaycastHit hitSwitch;
                	hitSwitch = hits[i-1];
                	hits[i-1] = hits[i];
                	hits[i] = hitSwitch;
                	bSwapped = true;
	            }
        	}
		}

        for(int i = 0;i<hits.Length;++i){
            if (hits[i].collider.tag == strTag){
                alHitInfo.Add(hits[i]);
            }else{
                // The first hit without the tag ends the scan, so tagged colliders behind it are
                // left out.
                break;
            }
        }
        
        return alHitInfo;
	}
	
	/// <summary>
	/// Adds UV-offset curves for sprite-sheet playback to the object's Animation clips. It finds
	/// the named material on the first renderer in the hierarchy, then, for each entry in
	/// m_dictTexAnimaData whose key names a clip on rGameObject, adds X and Y offset curves. It
	/// returns false only when the material is missing; clips that are not found are skipped and
	/// the call still succeeds. rGameObject needs an Animation component for the clip lookup.
	/// </summary>
	public static bool CreateTextureAnimationCurves(GameObject rGameObject, string strMaterialName)
	{
		// check if required material exists; otherwise exit
		Renderer rRenderer = null;
		Material rMaterial = FindMaterialInChildren(rGameObject, strMaterialName, out rRenderer);
		if ( rMaterial == null )
		{
			// Only the message depends on a development build; false is returned in every build.
			if ( Debug.isDebugBuild )
			{
				Debug.Log("Il materiale " + strMaterialName + " non è stato trovato nell'oggetto " + rGameObject.name);
			}
			
			return false;
		}
	
		foreach (KeyValuePair<string, TextureAnimationData> kvp in m_dictTexAnimaData)
		{
			AnimationClip rAnimClip = rGameObject.animation.GetClip(kvp.Key);
			if ( rAnimClip != null )
			{
				AddAnimationCurve(rRenderer, rMaterial, rAnimClip, kvp.Value);
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Writes stepped curves for the material's main texture offset. The texture scale is set to
	/// one frame's size so that a single cell fills the surface, and each frame index becomes a
	/// column and a row on the sheet. With frame size (0.25, 0.5) there are 4 columns: frame 5 is
	/// column 1, row 1, offset (0.25, 0), and frame 0 is offset (0, 0.5), the top-left cell,
	/// because UV y grows upward from the bottom.
	/// </summary>
	private static void AddAnimationCurve(Renderer rRenderer, Material rMaterial, AnimationClip rAnimClip, TextureAnimationData rTexAnimData)
	{
		//set the size
		rMaterial.SetTextureScale(m_strMainTexName, rTexAnimData.m_vFrameSize);

		float fTimePoint = 0f;
	
		//Calculate the number of columns in the original sheet
		int iNumCols = (int) (1f / rTexAnimData.m_vFrameSize.x);
	
		// Create keyframes with correct mapping
		// Create animation curves using the keyframes
		Keyframe[] keyFramesX = new Keyframe[rTexAnimData.m_vFrames.Length + 1];
		// One extra slot per axis holds the closing keyframe; m_vFrames must hold at least one
		// entry, because that key copies the value of the entry before it.
		Keyframe[] keyFramesY = new Keyframe[rTexAnimData.m_vFrames.Length + 1];

		for (int iFrame = 0; iFrame < rTexAnimData.m_vFrames.Length; ++iFrame)
		{
			//Calculate the UV offset

			float fTexOffFrameX = (rTexAnimData.m_vFrames[iFrame] % iNumCols) * rTexAnimData.m_vFrameSize.x;
			// The row is the frame index divided by the column count, counted downward from the
			// top edge, which is why the value starts from 1 minus one frame height.
			float fTexOffFrameY = 1f - rTexAnimData.m_vFrameSize.y - (rTexAnimData.m_vFrames[iFrame] / iNumCols) * rTexAnimData.m_vFrameSize.y;

			keyFramesX[iFrame] = new Keyframe(fTimePoint, fTexOffFrameX);
			// An infinite in-tangent makes the curve jump to this value instead of easing in, so
			// the offset switches cleanly between cells without sliding between them.
			keyFramesX[iFrame].inTangent = Mathf.Infinity;
			
			keyFramesY[iFrame] = new Keyframe(fTimePoint, fTexOffFrameY);
			keyFramesY[iFrame].inTangent = Mathf.Infinity;
			
			// After the loop fTimePoint is the frame count times the frame time, e.g. 0.8 for 8
			// frames of 0.1, which is where the closing key goes.
			fTimePoint += rTexAnimData.m_fFrameTime;
		}

		// add a last frame for looping
		keyFramesX[rTexAnimData.m_vFrames.Length] = new Keyframe(fTimePoint, keyFramesX[rTexAnimData.m_vFrames.Length - 1].value);
		// The closing key repeats the last frame's value, so the last frame is held for a full
		// frame time like the others before the clip ends.
		keyFramesX[rTexAnimData.m_vFrames.Length].inTangent = Mathf.Infinity;
	
		keyFramesY[rTexAnimData.m_vFrames.Length] = new Keyframe(fTimePoint, keyFramesY[rTexAnimData.m_vFrames.Length - 1].value);
		keyFramesY[rTexAnimData.m_vFrames.Length].inTangent = Mathf.Infinity;
		
		// Create 2 animation curves containing UV offsets
		AnimationCurve curveX = new AnimationCurve(keyFramesX);
		AnimationCurve curveY = new AnimationCurve(keyFramesY);

		// The binding path is the renderer object's name, and the property is _MainTex.offset.x or
		// .y on its Material, so the clip drives that renderer's texture offset.
		rAnimClip.SetCurve(rRenderer.gameObject.name, typeof(Material), m_strMainTexName + ".offset.x", curveX);
		rAnimClip.SetCurve(rRenderer.gameObject.name, typeof(Material), m_strMainTexName + ".offset.y", curveY);
	}
	
	/// <summary>
	/// Same cell arithmetic as AddAnimationCurve, applied to one frame. With frame size (0.5, 0.5)
	/// there are 2 columns, so frame 3 is column 1, row 1, and the offset is (0.5, 0).
	/// </summary>
	public static Vector2 GetTextureOffset(Vector2 vFrameSize, int iFrameIndex)
	{
		Vector2 vTextureOffset = Vector2.zero;
		int iNumCols = (int)(1f / vFrameSize.x);
		vTextureOffset.x = (iFrameIndex % iNumCols) * vFrameSize.x;
		vTextureOffset.y = 1.0f - vFrameSize.y - (iFrameIndex / iNumCols) * vFrameSize.y;
		
		return vTextureOffset;
	}
	
	/// <summary>
	/// Square, not circular, neighbourhood test on x and y, bounds included; z is ignored. With
	/// centre (5, 5) and range 1, cells 4 to 6 pass on each axis, so the diagonal (6, 6) is inside
	/// while (7, 5) is not.
	/// </summary>
	public static bool IsIntoCellRange(Vector3 vCenterCell, Vector3 vTargetCell, int iCellRange)
	{
		bool bIntoRange = false;
		
		if ( vTargetCell.x >= vCenterCell.x - iCellRange &&
			 vTargetCell.x <= vCenterCell.x + iCellRange &&
			 vTargetCell.y >= vCenterCell.y - iCellRange &&
			 vTargetCell.y <= vCenterCell.y + iCellRange )
		{
			bIntoRange = true;
		}
		
		return bIntoRange;
	}
	
	// metodi di ricerca
	
	public static GameObject FindInChildren(GameObject rRootGameObject, string strChildName)
	{
		// Depth-first search below the root; the root itself is never matched. Each child's name
		// is checked before its subtree, and a child's whole subtree is searched before the next
		// sibling's name, so with several matches the first in that order wins. The loop condition
		// uses Unity's object-to-bool conversion to stop at the first match; null is returned when
		// nothing matches.
		GameObject rGameObject = null;
		
		Transform rRootTransform = rRootGameObject.transform;
		for( int iChildIndex = 0; iChildIndex < rRootTransform.GetChildCount() && !rGameObject; ++iChildIndex )
		{
			Transform rTempTransform = rRootTransform.GetChild(iChildIndex);
			if ( rTempTransform.name == strChildName )
			{
				rGameObject = rTempTransform.gameObject;
			}
			else
			{
				rGameObject = FindInChildren(rTempTransform.gameObject, strChildName);
			}
		}
		
		return rGameObject;
	}
	
	/// <summary>
	/// Returns the root's own renderer if it has one; otherwise it searches depth-first in the same
	/// order as FindInChildren and returns the first renderer found, or null.
	/// </summary>
	public static Renderer FindRendererInChildren(GameObject rRootGameObject)
	{
		Renderer rRenderer = null;
		
		if ( rRootGameObject.renderer != null )
		{
			rRenderer = rRootGameObject.renderer;
		}
		else
		{
			Transform rRootTransform = rRootGameObject.transform;
			for( int iChildIndex = 0; iChildIndex < rRootTransform.GetChildCount() && !rRenderer; ++iChildIndex )
			{
				Transform rTempTransform = rRootTransform.GetChild(iChildIndex);
				if ( rTempTransform.renderer != null )
				{
					rRenderer = rTempTransform.renderer;
				}
				else
				{
					rRenderer = FindRendererInChildren(rTempTransform.gameObject);
				}
			}
		}
		
		return rRenderer;
	}
	
	/// <summary>
	/// Looks only at the first renderer FindRendererInChildren reports, so a material on any other
	/// renderer is not found. Reading renderer.materials makes Unity hand out per-renderer
	/// instances whose names end in " (Instance)", which is why that suffix is added before
	/// comparing. On failure rRenderer is cleared too, so a null material always comes with a null
	/// renderer.
	/// </summary>
	public static Material FindMaterialInChildren(GameObject rRootGameObject, string strMaterialName, out Renderer rRenderer)
	{
		Material rMaterial = null;
		rRenderer = FindRendererInChildren(rRootGameObject);
		if ( rRenderer != null )
		{
			foreach( Material rMat in rRenderer.materials )
			{
				if ( rMat.name == strMaterialName + " (Instance)" )
				{
					rMaterial = rMat;
					break;
				}
			}
		}
		
		if ( rMaterial == null )
		{
			rRenderer = null;
		}
		
		return rMaterial;
	}
	
	/// <summary>
	/// Walks the Prev links from the given point back to the first one and sums the segment
	/// lengths. For points (0,0,0), (3,0,0) and (3,4,0), starting from the last, the total is 4 + 3
	/// = 7. A point with no Prev, or a null start, gives 0.
	/// </summary>
	public static float GetDistanceFromOrigin(CM_SmellPoint rStartSmellPoint)
	{
		float fDistance = 0.0f;
		for (CM_SmellPoint rSmell = rStartSmellPoint; rSmell != null; rSmell = rSmell.Prev)
		{
			if (rSmell.Prev != null)
			{
				CM_SmellPoint rPrevious = rSmell.Prev;
				fDistance += Vector3.Distance(rPrevious.Point, rSmell.Point);
			}
		}
		
		return fDistance;
	}
	
	/// <summary>
	/// Matches the screen's height-over-width ratio against four fixed ratios with
	/// Mathf.Approximately, which allows only tiny float error. Because ActualAspectRatio divides
	/// height by width, ASPECT_16_9 matches a screen 1080 wide and 1920 high. Any other shape, even
	/// a near miss such as 1080 by 1921, returns ASPECT_NONE.
	/// </summary>
	public static CM_Utils.AspectRatioType GetAspectRatioType()
	{
		CM_Utils.AspectRatioType eType = CM_Utils.AspectRatioType.ASPECT_NONE;
		
		if (Mathf.Approximately(ActualAspectRatio, 16 / 9.0f))
		{
			eType = CM_Utils.AspectRatioType.ASPECT_16_9;
		}
		else if (Mathf.Approximately(ActualAspectRatio, 16 / 10.0f))
		{
			eType = CM_Utils.AspectRatioType.ASPECT_16_10;
		}
		else if (Mathf.Approximately(ActualAspectRatio, 3.0f / 2.0f))
		{
			eType = CM_Utils.AspectRatioType.ASPECT_3_2;
		}
		else if (Mathf.Approximately(ActualAspectRatio, 4.0f / 3.0f))
		{
			eType = CM_Utils.AspectRatioType.ASPECT_4_3;
		}
		
		return eType;
	}
	
	/// <summary>
	/// Sorts the height-over-width ratio into three bands: at or above RefAspectRatio it is LARGE,
	/// from 1.4 up to just below RefAspectRatio it is MEDIUM, and below both it is SMALL. The
	/// MEDIUM start value stays only when the ratio fails every test, as a NaN would.
	/// </summary>
	public static CM_Utils.AspectRatioSize GetAspectRatioSize()
	{
		CM_Utils.AspectRatioSize eSizeType = CM_Utils.AspectRatioSize.SIZE_MEDIUM;
		
		if (ActualAspectRatio >= RefAspectRatio)
		{
			eSizeType = CM_Utils.AspectRatioSize.SIZE_LARGE;
		}
		else if (ActualAspectRatio < RefAspectRatio && ActualAspectRatio >= RefGameAreaAspectRatio)
		{
			eSizeType = CM_Utils.AspectRatioSize.SIZE_MEDIUM;
		}
		else if (ActualAspectRatio < RefGameAreaAspectRatio)
		{
			eSizeType = CM_Utils.AspectRatioSize.SIZE_SMALL;
		}
		
		return eSizeType;
	}
	
	/// <summary>
	/// Picks the bottom HUD reference size for the current band and stores it in the shared
	/// CM_GUILayouts.m_vBottomHUDRefSize, replacing the previous value. The screen size is read at
	/// call time, so the stored value matches the screen as it was at the last call.
	/// </summary>
	public static void InitializeScreenStuff()
	{				
		CM_Utils.AspectRatioSize eAspectRatioSize = GetAspectRatioSize();
		switch (eAspectRatioSize)
		{
			case CM_Utils.AspectRatioSize.SIZE_SMALL:
				CM_GUILayouts.m_vBottomHUDRefSize = CM_GUILayouts.m_vBottomHUDRefSize_Small;
				break;
			case CM_Utils.AspectRatioSize.SIZE_MEDIUM:
				CM_GUILayouts.m_vBottomHUDRefSize = CM_GUILayouts.m_vBottomHUDRefSize_Medium;
				break;
			case CM_Utils.AspectRatioSize.SIZE_LARGE:
				CM_GUILayouts.m_vBottomHUDRefSize = CM_GUILayouts.m_vBottomHUDRefSize_Large;
				break;
		}		
	}

	/// <summary>
	/// The screen size comes from CM_AndroidJNIBridge rather than Unity's Screen class and is read
	/// on every access; all the aspect-ratio helpers go through these two properties.
	/// </summary>
	public static int ScreenWidth
	{
		get { return CM_AndroidJNIBridge.Instance.ScreenWidth; }
	}

	public static int ScreenHeight
	{
		get { return CM_AndroidJNIBridge.Instance.ScreenHeight; }
	}
	
	public static Vector2 ScreenSize
	{
		get { return new Vector2(ScreenWidth, ScreenHeight); }
	}

	/// <summary>
	/// Height divided by width, so portrait screens give values above 1: 800 wide by 1280 high
	/// gives 1.6.
	/// </summary>
	public static float ActualAspectRatio
	{
		get { return (float)(CM_Utils.ScreenHeight) / (float)(CM_Utils.ScreenWidth); }
	}

	/// <summary>
	/// Same height-over-width orientation as ActualAspectRatio, taken from the CM_GUILayouts
	/// reference screen size, so the two can be compared directly.
	/// </summary>
	public static float RefAspectRatio
	{
		get { return CM_GUILayouts.m_vScreenSizeRef.y / CM_GUILayouts.m_vScreenSizeRef.x; }
	}
	
	/// <summary>
	/// Fixed lower bound of the MEDIUM band in GetAspectRatioSize.
	/// </summary>
	public static float RefGameAreaAspectRatio
	{
		get { return 1.4f; }
	}
	
	/// <summary>
	/// Combines the platform family with the current aspect band. SPEN maps SMALL and LARGE to its
	/// own versions and MEDIUM to VERSION_NATIVE; TOUCH and MOUSE_KEYBOARD both map onto the three
	/// TOUCH versions; FAMILY_NONE leaves VERSION_NONE. The band is recomputed on each read, so the
	/// result follows the screen size reported at that moment.
	/// </summary>
	public static CM_Utils.PlatformSpecific CurrentPlatformVersion
	{
		get
		{
			CM_Utils.PlatformSpecific eVersion = CM_Utils.PlatformSpecific.VERSION_NONE;
			
			CM_Utils.AspectRatioSize eSizeType = GetAspectRatioSize();
			if (m_ePlatformFamily == PlatformFamily.FAMILY_SPEN)
			{
				if (eSizeType == CM_Utils.AspectRatioSize.SIZE_SMALL)
				{
					eVersion = CM_Utils.PlatformSpecific.VERSION_SPEN_SMALL;
				}
				else if (eSizeType == CM_Utils.AspectRatioSize.SIZE_MEDIUM)
				{
					eVersion = CM_Utils.PlatformSpecific.VERSION_NATIVE;
				}
				else if (eSizeType == CM_Utils.AspectRatioSize.SIZE_LARGE)
				{
					eVersion = CM_Utils.PlatformSpecific.VERSION_SPEN_LARGE;
				}
			}
			else if (m_ePlatformFamily == PlatformFamily.FAMILY_TOUCH || m_ePlatformFamily == PlatformFamily.FAMILY_MOUSE_KEYBOARD)
			{
				if (eSizeType == CM_Utils.AspectRatioSize.SIZE_SMALL)
				{
					eVersion = CM_Utils.PlatformSpecific.VERSION_TOUCH_SMALL;
				}
				else if (eSizeType == CM_Utils.AspectRatioSize.SIZE_MEDIUM)
				{
					eVersion = CM_Utils.PlatformSpecific.VERSION_TOUCH_MEDIUM;
				}
				else if (eSizeType == CM_Utils.AspectRatioSize.SIZE_LARGE)
				{
					eVersion = CM_Utils.PlatformSpecific.VERSION_TOUCH_LARGE;
				}
			}
			
			return eVersion;
		}
	}

	/// <summary>
	/// Draws two debug lines of length fLength centred on vPoint, along world x and y, for one
	/// frame; they show in the Scene view, or in the Game view when gizmos are on.
	/// </summary>
	public static void DrawCross(Vector3 vPoint, float fLength, Color color)
    {
		float fHalfLength = fLength * 0.5f;
		Debug.DrawLine(vPoint - Vector3.right * fHalfLength, vPoint + Vector3.right * fHalfLength, color);
		Debug.DrawLine(vPoint - Vector3.up * fHalfLength, vPoint + Vector3.up * fHalfLength, color);
	}

	/// <summary>
	/// Joins the four corners in the order bottom, right side, top, left side, so the points may
	/// form any quad in 3D; the depth test stays at its default.
	/// </summary>
	public static void DrawRect(Vector3 vLeftBottom, Vector3 vRightBottom, Vector3 vLeftTop, Vector3 vRightTop, Color color)
	{
		Debug.DrawLine(vLeftBottom, vRightBottom, color, 0.0f);
		Debug.DrawLine(vRightBottom, vRightTop, color, 0.0f);
		Debug.DrawLine(vRightTop, vLeftTop, color, 0.0f);
		Debug.DrawLine(vLeftTop, vLeftBottom, color, 0.0f);
	}

	/// <summary>
	/// Flattens both corners to z = 0 and draws an axis-aligned rectangle with the depth test off,
	/// so it shows through geometry.
	/// </summary>
	public static void DrawRect(Vector3 vLeftBottom, Vector3 vRightTop, Color color)
	{
		Debug.DrawLine(new Vector3(vLeftBottom.x, vLeftBottom.y, 0.0f), new Vector3(vRightTop.x, vLeftBottom.y, 0.0f), color, 0.0f, false);
		Debug.DrawLine(new Vector3(vRightTop.x, vLeftBottom.y, 0.0f), new Vector3(vRightTop.x, vRightTop.y, 0.0f), color, 0.0f, false);
		Debug.DrawLine(new Vector3(vLeftBottom.x, vRightTop.y, 0.0f), new Vector3(vRightTop.x, vRightTop.y, 0.0f), color, 0.0f, false);
		Debug.DrawLine(new Vector3(vLeftBottom.x, vLeftBottom.y, 0.0f), new Vector3(vLeftBottom.x, vRightTop.y, 0.0f), color, 0.0f, false);
	}

	/// <summary>
	/// Rect form of the two-corner overload, treating yMin as the bottom edge.
	/// </summary>
	public static void DrawRect(Rect rect, Color color)
	{
		DrawRect(new Vector3(rect.xMin, rect.yMin, 0f), new Vector3(rect.xMax, rect.yMax, 0f), color);
	}

	/// <summary>
	/// Draws only L-shaped ticks at the four corners, each arm fCornerLength long. One direction
	/// from the bottom edge and one from the left edge are reused at every corner, so the four
	/// points should form a parallelogram for the ticks to lie along the edges. On a 4 by 2
	/// rectangle with length 1, this draws eight 1-unit arms, each pointing inward from its corner.
	/// </summary>
	public static void DrawCorners(Vector3 vLeftBottom, Vector3 vRightBottom, Vector3 vLeftTop, Vector3 vRightTop, float fCornerLength, Color color)
	{
		Vector3 vDirCorners = (vRightBottom - vLeftBottom).normalized * fCornerLength;
		Vector3 vLeftDir = (vLeftTop - vLeftBottom).normalized * fCornerLength;
		
		Debug.DrawLine(vLeftBottom, vLeftBottom + vDirCorners, color, 0.0f, false);
		Debug.DrawLine(vLeftBottom, vLeftBottom + vLeftDir, color, 0.0f, false);
		
		Debug.DrawLine(vRightBottom - vDirCorners, vRightBottom, color, 0.0f, false);
		Debug.DrawLine(vRightBottom, vRightBottom + vLeftDir, color, 0.0f, false);
		
		Debug.DrawLine(vLeftTop, vLeftTop + vDirCorners, color, 0.0f, false);
		Debug.DrawLine(vLeftTop - vLeftDir, vLeftTop, color, 0.0f, false);
		
		Debug.DrawLine(vRightTop - vDirCorners, vRightTop, color, 0.0f, false);
		Debug.DrawLine(vRightTop - vLeftDir, vRightTop, color, 0.0f, false);
	}
	
	/// <summary>
	/// Builds the corners of an axis-aligned box in the XY plane at vCenter's z, half the width and
	/// half the height from the centre, and draws their ticks.
	/// </summary>
	public static void DrawCorners(Vector3 vCenter, float fWidth, float fHeight, float fCornerLength, Color color)
	{
		float fHalfW = fWidth * 0.5f;
		float fHalfH = fHeight * 0.5f;
		
		Vector3 vLeftBottom = vCenter + new Vector3(-fHalfW, -fHalfH, 0.0f);
		Vector3 vRightBottom = vCenter + new Vector3(fHalfW, -fHalfH, 0.0f);
		Vector3 vLeftTop = vCenter + new Vector3(-fHalfW, fHalfH, 0.0f);
		Vector3 vRightTop = vCenter + new Vector3(fHalfW, fHalfH, 0.0f);
		
		DrawCorners(vLeftBottom, vRightBottom, vLeftTop, vRightTop, fCornerLength, color);
	}
}
