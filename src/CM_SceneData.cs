using UnityEngine;
public class CM_SceneData {
	//////////////////////////////////////////////////////////////////////////////////////////
	// MEMBERS
	//////////////////////////////////////////////////////////////////////////////////////////
	public static LevelStaticData[][] m_WorldsData = { 
		new LevelStaticData [] {
			// numero di mappa /
			new LevelStaticData (
				LevelName.world_0_tut_traccia,					// nome del livello
				0.0f,												// world cost in cheese
				50.0f, 												// underground width
				0.0f,												// higher height
				15.0f, 												// ideal time
				30.0f, 												// best time
				4.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_DAY,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_DRAW							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_tut_muri,					// nome del livello
				1.0f,												// world cost in cheese
				75.0f, 												// underground width
				0.0f,												// higher height
				15.0f, 												// ideal time
				35.0f, 												// best time
				8.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_DAY,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_UNDO							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_percorso_muri,					// nome del livello
				4.0f,												// world cost in cheese
				75.0f, 												// underground width
				0.0f,												// higher height
				15.0f, 												// ideal time
				30.0f, 												// best time
				8.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_DAY,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),

			new LevelStaticData (
				LevelName.world_0_bottone_porta,					// nome del livello
				8.0f,												// world cost in cheese
				50.0f, 												// underground width
				0.0f,												// higher height
				12.0f, 												// ideal time
				23.0f, 												// best time
				6.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_DAY,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.scene_featurecut_door,					// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_due_bottoni_due_porte,			// nome del livello
				8.0f,												// world cost in cheese
				75.0f, 												// underground width
				0.0f,												// higher height
				20.0f, 												// ideal time
				35.0f, 												// best time
				7.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_DAY,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_due_bottoni_una_porta,			// nome del livello
				8.0f,												// world cost in cheese
				50.0f, 												// underground width
				0.0f,												// higher height
				20.0f, 												// ideal time
				30.0f, 												// best time
				4.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_DAY,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),

			new LevelStaticData (
				LevelName.world_0_gatto,							// nome del livello
				14.0f,												// world cost in cheese
				50.0f, 												// underground width
				0.0f,												// higher height
				10.0f, 												// ideal time
				20.0f, 												// best time
				5.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_HOTCOLD,  			// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.scene_featurecut_cat,					// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_gatto_muro,						// nome del livello
				14.0f,												// world cost in cheese
				50.0f, 												// underground width
				0.0f,												// higher height
				12.0f, 												// ideal time
				23.0f, 												// best time
				6.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_DAY,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_gatto_bottone_porta,				// nome del livello
				14.0f,												// world cost in cheese
				75.0f, 												// underground width
				0.0f,												// higher height
				20.0f, 												// ideal time
				36.0f, 												// best time
				8.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_DAY,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),

			new LevelStaticData (
				LevelName.world_0_gatto_insegue,					// nome del livello
				14.0f,												// world cost in cheese
				50.0f, 												// underground width
				0.0f,												// higher height
				8.0f, 												// ideal time
				25.0f, 												// best time
				5.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_HOTCOLD,  			// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_gatto_scansa,					// nome del livello
				22.0f,												// world cost in cheese
				75.0f, 												// underground width
				0.0f,												// higher height
				20.0f, 												// ideal time
				30.0f, 												// best time
				9.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_DAY,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_maze_introduttivo,				// nome del livello
				22.0f,												// world cost in cheese
				150.0f, 											// underground width
				0.0f,												// higher height
				30.0f, 												// ideal time
				55.0f, 												// best time
				20.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_MAZE,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_MAZE,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_ratto_wandering,				// nome del livello
				22.0f,												// world cost in cheese
				50.0f, 												// underground width
				0.0f,												// higher height
				23.0f, 												// ideal time
				38.0f, 												// best time
				3.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_NIGHT,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.scene_featurecut_rat, 					// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_ratto_traccia,					// nome del livello
				22.0f,												// world cost in cheese
				75.0f, 												// underground width
				0.0f,												// higher height
				15.0f, 												// ideal time
				35.0f, 												// best time
				8.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_DAY,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_ratto_traccia_scansa,				// nome del livello
				22.0f,												// world cost in cheese
				75.0f, 												// underground width
				0.0f,												// higher height
				20.0f, 												// ideal time
				42.0f, 												// best time
				4.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_NIGHT,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_ratto_traccia_gatto,				// nome del livello
				22.0f,												// world cost in cheese
				50.0f, 												// underground width
				0.0f,												// higher height
				8.0f, 												// ideal time
				22.0f, 												// best time
				7.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_DAY,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_due_gatti_odore_normale,			// nome del livello
				32.0f,												// world cost in cheese
				75.0f, 												// underground width
				0.0f,												// higher height
				22.0f, 												// ideal time
				44.0f, 												// best time
				7.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_DAY,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_maze_topo_asx_cheese_bdx,			// nome del livello
				32.0f,												// world cost in cheese
				150.0f, 											// underground width
				0.0f,												// higher height
				15.0f, 												// ideal time
				55.0f, 												// best time
				18.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_MAZE,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_MAZE,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_tut_odore_forte,					// nome del livello
				32.0f,												// world cost in cheese
				50.0f, 												// underground width
				0.0f,												// higher height
				7.0f, 												// ideal time
				12.0f, 												// best time
				3.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_DAY,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_TRACE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_odore_forte_ratto,				// nome del livello
				32.0f,												// world cost in cheese
				100.0f, 											// underground width
				0.0f,												// higher height
				36.0f, 												// ideal time
				58.0f, 												// best time
				6.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_DAY,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_odore_forte_ratto_porta,			// nome del livello
				32.0f,												// world cost in cheese
				50.0f, 												// underground width
				0.0f,												// higher height
				12.0f, 												// ideal time
				22.0f, 												// best time
				4.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_NIGHT,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_cane,								// nome del livello
				42.0f,												// world cost in cheese
				75.0f, 												// underground width
				0.0f,												// higher height
				17.0f, 												// ideal time
				32.0f, 												// best time
				6.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_DAY,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.scene_featurecut_dog,					// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_cane_porta,						// nome del livello
				42.0f,												// world cost in cheese
				100.0f, 											// underground width
				0.0f,												// higher height
				20.0f, 												// ideal time
				38.0f, 												// best time
				8.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_DAY,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_maze_topo_c_cheese_c,				// nome del livello
				42.0f,												// world cost in cheese
				150.0f, 											// underground width
				0.0f,												// higher height
				30.0f, 												// ideal time
				60.0f, 												// best time
				13.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_MAZE,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_MAZE,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_aspirapolvere_gittata,			// nome del livello
				42.0f,												// world cost in cheese
				50.0f, 												// underground width
				0.0f,												// higher height
				15.0f, 												// ideal time
				24.0f, 												// best time
				4.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_DAY,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.scene_featurecut_fan,					// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_aspirapolvere_porta,				// nome del livello
				54.0f,												// world cost in cheese
				75.0f, 												// underground width
				0.0f,												// higher height
				30.0f, 												// ideal time
				48.0f, 												// best time
				4.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_DAY,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_aspirapolvere_bottone_scansa,		// nome del livello
				54.0f,												// world cost in cheese
				75.0f, 												// underground width
				0.0f,												// higher height
				20.0f, 												// ideal time
				32.0f, 												// best time
				7.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_DAY,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_cane_porta_ratto,					// nome del livello
				54.0f,												// world cost in cheese
				75.0f, 												// underground width
				0.0f,												// higher height
				12.0f, 												// ideal time
				26.0f, 												// best time
				9.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_COLDHOT,  			// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_aspirapolvere_ratto_bottone,		// nome del livello
				54.0f,												// world cost in cheese
				100.0f, 											// underground width
				0.0f,												// higher height
				40.0f, 												// ideal time
				66.0f, 												// best time
				4.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_NIGHT,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_maze_topo_csx_cheese_csx,			// nome del livello
				62.0f,												// world cost in cheese
				150.0f, 											// underground width
				0.0f,												// higher height
				25.0f, 												// ideal time
				55.0f, 												// best time
				14.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_MAZE,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_MAZE,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_gatti_inseguono,					// nome del livello
				62.0f,												// world cost in cheese
				150.0f, 											// underground width
				0.0f,												// higher height
				40.0f, 												// ideal time
				75.0f, 												// best time
				9.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_HOTCOLD,  			// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_tempismo_ratto_porte,				// nome del livello
				62.0f,												// world cost in cheese
				50.0f, 												// underground width
				0.0f,												// higher height
				18.0f, 												// ideal time
				25.0f, 												// best time
				4.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_NIGHT,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_ratto_adesca_gatto,				// nome del livello
				62.0f,												// world cost in cheese
				150.0f, 											// underground width
				0.0f,												// higher height
				60.0f, 												// ideal time
				110.0f, 											// best time
				5.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_DAY,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_ratto_aspirapolveri,				// nome del livello
				62.0f,												// world cost in cheese
				100.0f, 											// underground width
				0.0f,												// higher height
				14.0f, 												// ideal time
				50.0f, 												// best time
				6.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_NIGHT,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_gatto_cane_lontani,				// nome del livello
				74.0f,												// world cost in cheese
				100.0f, 											// underground width
				0.0f,												// higher height
				35.0f, 												// ideal time
				52.0f, 												// best time
				7.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_COLDHOT,  			// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_maze_topo_adx_cheese_c,			// nome del livello
				74.0f,												// world cost in cheese
				150.0f, 											// underground width
				0.0f,												// higher height
				25.0f, 												// ideal time
				55.0f, 												// best time
				13.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_MAZE,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_MAZE,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_puzzle_bottoni_porte,				// nome del livello
				74.0f,												// world cost in cheese
				75.0f, 												// underground width
				0.0f,												// higher height
				12.0f, 												// ideal time
				25.0f, 												// best time
				9.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_HOTCOLD,  			// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_puzzle_bottoni_porte_ratto,		// nome del livello
				74.0f,												// world cost in cheese
				100.0f, 											// underground width
				0.0f,												// higher height
				15.0f, 												// ideal time
				54.0f, 												// best time
				6.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_NIGHT,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_sacrificio_ratto,					// nome del livello
				74.0f,												// world cost in cheese
				100.0f, 											// underground width
				0.0f,												// higher height
				30.0f, 												// ideal time
				50.0f, 												// best time
				9.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_DAY,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_sacrificio_ratto_tempismo,		// nome del livello
				74.0f,												// world cost in cheese
				100.0f, 											// underground width
				0.0f,												// higher height
				30.0f, 												// ideal time
				50.0f, 												// best time
				6.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_NIGHT,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_sacrificio_ratto_su_bottone,		// nome del livello
				74.0f,												// world cost in cheese
				100.0f, 											// underground width
				0.0f,												// higher height
				25.0f, 												// ideal time
				40.0f, 												// best time
				14.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_HOTCOLD,  			// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_maze_topo_csx_cheese_cdx,			// nome del livello
				88.0f,												// world cost in cheese
				150.0f, 											// underground width
				0.0f,												// higher height
				15.0f, 												// ideal time
				25.0f, 												// best time
				24.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_MAZE,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_MAZE,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_doppio_accesso,					// nome del livello
				88.0f,												// world cost in cheese
				100.0f, 											// underground width
				0.0f,												// higher height
				28.0f, 												// ideal time
				46.0f, 												// best time
				8.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_COLDHOT,  			// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_tempismo_due_gatti_ratto,			// nome del livello
				88.0f,												// world cost in cheese
				150.0f, 											// underground width
				0.0f,												// higher height
				20.0f, 												// ideal time
				45.0f, 												// best time
				13.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_HOTCOLD,  			// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_due_gatti_traccia_a_S,			// nome del livello
				88.0f,												// world cost in cheese
				100.0f, 											// underground width
				0.0f,												// higher height
				28.0f, 												// ideal time
				62.0f, 												// best time
				7.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_NIGHT,  				// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),

			new LevelStaticData (
				LevelName.world_0_gatto_con_ratto_dispari,			// nome del livello
				88.0f,												// world cost in cheese
				150.0f, 											// underground width
				0.0f,												// higher height
				35.0f, 												// ideal time
				76.0f, 												// best time
				11.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_HOTCOLD,  			// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),

			new LevelStaticData (
				LevelName.world_0_cane_gatto_ratto_cunicolo,		// nome del livello
				88.0f,												// world cost in cheese
				150.0f, 											// underground width
				0.0f,												// higher height
				30.0f, 												// ideal time
				70.0f, 												// best time
				10.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_HOTCOLD,  			// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_BASIC,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			),
			new LevelStaticData (
				LevelName.world_0_final,							// nome del livello
				111.0f,												// world cost in cheese
				150.0f, 											// underground width
				0.0f,												// higher height
				35.0f, 												// ideal time
				70.0f, 												// best time
				6.0f,												// minimum cheese
				RuntimeAmbientLights.RUNLIGHTS_HOTCOLD,  			// Luce da runtime
				BakeAmbientLights.BAKELIGHTS_NONE,					// Luce da mappa
				LevelType.TYPE_SPECIAL,								// tipo di livello
				FeatureCut.FEATURECUT_NONE,							// cut pre-livello
				TutorialName.TUTORIAL_BASE							// cut tutorial
			)
		},
	};
	//////////////////////////////////////////////////////////////////////////////////////////
	// END
	//////////////////////////////////////////////////////////////////////////////////////////
}
