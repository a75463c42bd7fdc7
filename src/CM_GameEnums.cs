/// Predefined light-scheme indices

/// \brief Ambient light-schemes assigned at design-time
public enum BakeAmbientLights
{
    BAKELIGHTS_NONE = -1,	// null light profile

    /// <summary>
    /// Values run 0 to 3, and the runtime schemes below give the same four names the same integers,
    /// so casting one of these between the two enums lands on the matching name.
    /// </summary>
    BAKELIGHTS_DAY = 0,
    BAKELIGHTS_NIGHT = 1,
    BAKELIGHTS_COLDHOT = 2,
    BAKELIGHTS_HOTCOLD = 3
};

/// \brief Ambient light-schemes managed at run-time
public enum RuntimeAmbientLights
{
    RUNLIGHTS_NONE = -1,	// null light profile

    RUNLIGHTS_DAY = 0,
    RUNLIGHTS_NIGHT = 1,
    RUNLIGHTS_COLDHOT = 2,
    RUNLIGHTS_HOTCOLD = 3,
    /// <summary>
    /// MAZE (4) has no baked counterpart, so casting it to BakeAmbientLights gives an unnamed
    /// value.
    /// </summary>
    RUNLIGHTS_MAZE = 4,
};

// Level names
public enum LevelName
{
    LEVEL_NONE = -1,

    /// <summary>
    /// The first level after LEVEL_NONE (-1) gets 0 and each following one counts up by one in
    /// declaration order, so inserting or reordering entries changes the integer of every later
    /// level.
    /// </summary>
    world_0_tut_traccia,
    world_0_tut_muri,
    world_0_percorso_muri,
    world_0_bottone_porta,
    world_0_due_bottoni_una_porta,
    world_0_due_bottoni_due_porte,
    world_0_gatto,
    world_0_gatto_muro,
    world_0_gatto_bottone_porta,
    world_0_ratto_wandering,
    world_0_ratto_traccia,
    world_0_ratto_traccia_scansa,
    world_0_ratto_traccia_gatto,
    world_0_tut_odore_forte,
    world_0_odore_forte_ratto,
    world_0_odore_forte_ratto_porta,
    world_0_due_gatti_odore_normale,
    world_0_cane,
    world_0_cane_porta,
    world_0_cane_porta_ratto,
    world_0_aspirapolvere_gittata,
    world_0_aspirapolvere_porta,
    world_0_aspirapolvere_bottone_scansa,
    world_0_aspirapolvere_ratto_bottone,
    world_0_tempismo_ratto_porte,
    world_0_ratto_aspirapolveri,
    world_0_ratto_adesca_gatto,
    world_0_gatto_cane_lontani,
    world_0_puzzle_bottoni_porte,
    world_0_puzzle_bottoni_porte_ratto,
    world_0_doppio_accesso,
    world_0_tempismo_due_gatti_ratto,
    world_0_due_gatti_traccia_a_S,
    world_0_gatto_con_ratto_dispari,
    world_0_cane_gatto_ratto_cunicolo,
    world_0_gatto_insegue,
    world_0_gatto_scansa,
    world_0_gatti_inseguono,
    world_0_sacrificio_ratto,
    world_0_sacrificio_ratto_tempismo,
    world_0_sacrificio_ratto_su_bottone,
    world_0_maze_introduttivo,
    world_0_maze_topo_asx_cheese_bdx,
    world_0_maze_topo_c_cheese_c,
    world_0_maze_topo_csx_cheese_csx,
    world_0_maze_topo_adx_cheese_c,
    world_0_maze_topo_csx_cheese_cdx,
    world_0_final,

    /// <summary>
    /// Takes the value 48, the number of levels declared above, and keeps matching that number as
    /// entries are added before it.
    /// </summary>
    LEVELS_COUNT
}

public enum TutorialName
{
    TUTORIAL_BASE = -1,	// no tutorial

    /// <summary>
    /// DRAW, UNDO and TRACE get 0, 1 and 2.
    /// </summary>
    TUTORIAL_DRAW = 0,
    TUTORIAL_UNDO,
    TUTORIAL_TRACE,
};

public enum MessageID
{
    MSGID_NONE = -1,
    /// <summary>
    /// Values start at 0 here and rise by one per entry straight through the blank-line groups
    /// below, which do not affect the numbering.
    /// </summary>
    MSGID_MOUSE_WIN,
    MSGID_DOG_IS_BARKING,
    MSGID_CAT_BRAWL,
    MSGID_CAT_IS_ATTACKING,
    MSGID_RODENT_END_INTRO_STATE,
    MSGID_RODENT_FINAL_STATE,
    MSGID_RODENT_BRAWL_MASTER,
    MSGID_RODENT_BRAWL_SLAVE,
    MSGID_SLOWDOWN,
    MSGID_TILEMODIFIER_CHANGESTATE,

    MSGID_GAME_START_INTRO_PHASE,
    MSGID_GAME_START_EDIT_PHASE,
    MSGID_GAME_START_RUN_PHASE,
    MSGID_GAME_FINAL_PHASE,

    MSGID_SPECIAL_EVENT_SIMPLE,
    MSGID_SPECIAL_EVENT_TIMELAPSE,

    MSGID_SCENE_COMPLETE,
    MSGID_SCENE_COMPLETE_PRELEVEL,
    MSGID_SCENE_BACK,
    MSGID_SCENE_LEVEL_SELECTED,
    MSGID_SCENE_NEXTLEVEL,
    MSGID_SCENE_REPEATLEVEL,
    MSGID_SCENE_TO_LEVEL_SELECTION,

    MSGID_PAUSE_RESUME,
    MSGID_PAUSE_SKIPLEVEL,
    MSGID_PAUSE_HELP,
    MSGID_PAUSE_HELP_BACK,
    MSGID_PAUSE_HELP_PREV,
    MSGID_PAUSE_HELP_NEXT,

    MSGID_HUD_PLAY,
    MSGID_HUD_STOP,
    MSGID_HUD_INGAMEMENU,
    MSGID_HUD_SNAPSHOT,
    MSGID_HUD_CAMERA,
    MSGID_HUD_FASTFORWARD,
    MSGID_HUD_SMELLSHIFT,

    MSGID_MAINMENU_PLAY,
    MSGID_MAINMENU_AUDIO,
    MSGID_MAINMENU_CREDITS,
    MSGID_MAINMENU_GAMECENTER,
    MSGID_MAINMENU_QUIT,
    MSGID_MAINMENU_MAIN,
    MSGID_MAINMENU_NEXTPAGE,
    MSGID_MAINMENU_PREVPAGE,
    MSGID_MAINMENU_WORLDSELECTION,
    MSGID_MAINMENU_WORLD_SELECTED,

    MSGID_CHANNEL_RED,
    MSGID_CHANNEL_BLUE,
    MSGID_CHANNEL_GREEN,
    MSGID_DRAW_CHANNEL_RED,
    MSGID_DRAW_CHANNEL_BLUE,
    MSGID_DRAW_CHANNEL_GREEN,

    MSGID_TO_NEXT_CAMERA,

    /// <summary>
    /// Equals 53, the number of real message IDs; MSGID_NONE is not counted because it sits at -1.
    /// </summary>
    MSGID_COUNT
};

// Level types
public enum LevelType
{
    TYPE_NONE = -1,

    /// <summary>
    /// BASIC, MAZE, SPECIAL and INVISIBLE are 0 to 3, with TYPE_NONE marking no type.
    /// </summary>
    TYPE_BASIC,
    TYPE_MAZE,
    TYPE_SPECIAL,
    TYPE_INVISIBLE
};

public enum FeatureCut
{
    FEATURECUT_NONE = -1,

    /// <summary>
    /// Entries are numbered 0 to 4, with FEATURECUT_NONE at -1 standing for no cut.
    /// </summary>
    scene_featurecut_door,
    scene_featurecut_rat,
    scene_featurecut_cat,
    scene_featurecut_dog,
    scene_featurecut_fan
};
