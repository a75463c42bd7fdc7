/*
 * Keeps per-level progress for a game split into worlds and levels, and derives stars, cups,
 * points and unlock state from it by comparing it with the static level table
 * CM_SceneData.m_WorldsData. Saved records are loaded from PlayerPrefs into a flat list of
 * LevelData. A level's slot in that list is the sum of the level counts of all earlier worlds plus
 * its level index, so the list order built by LoadData must match the table. Results of a finished
 * run go through SetCurrentLevelConsumedSmellAndTime, which keeps the best values in memory; level
 * records reach storage only when SaveData is called. A single instance is created on the first
 * call to Instance(). Its constructor loads the saved data and selects world 0, level 0. Settings
 * such as sound, camera, screenshot and zoom flags are read and written directly in PlayerPrefs,
 * and a default is written the first time a missing key is read.
 */
using UnityEngine;
using System.Collections;

public class CM_AppDataManager
{
	/// <summary>
	/// One record per level. World and level ids let SaveData rebuild the PlayerPrefs keys.
	/// Consumed smell and personal time hold the best (lowest) values seen so far.
	/// </summary>
	public class LevelData
	{
		public bool m_bPlayed;
		public int m_iWorldId; 
	    public int m_iLevelId;
		public float m_fConsumedSmell;
		public float m_fPersonalTime;
	}
	
	/// <summary>
	/// RESTART_NONE is restored whenever SetCurrentWorldAndLevel succeeds; other values are set
	/// only through RestartLevel.
	/// </summary>
	public enum RestartType
	{
		RESTART_NONE = -1,
		RESTART_FROM_REPLAY = 0,
		RESTART_FROM_LOSE
	}
	
	// attributi del singleton
	private int m_iCurrentLevel;
	private int m_iCurrentWorld;	
	/// <summary>
	/// Flat list of LevelData in world-major order (all levels of world 0, then world 1, ...). When
	/// it is empty, IsLevelPlayed reports every valid level as played.
	/// </summary>
	private ArrayList m_vLoadedLevelsData;
	
	// assets info
	public static readonly int m_iStarsPerLevel = 3;
	public static readonly int m_iCupsPerLevel = 1;
	
	private RestartType m_eRestartLevel = RestartType.RESTART_NONE;

	/// <summary>
	/// Values of the latest run, stored by SetConsumedSmellAndTime only when bSaveCurrent is true;
	/// all stay at their defaults until the first such call.
	/// </summary>
	private float m_fCurrentConsumedSmell;
	private float m_fCurrentTime;
	/// <summary>
	/// The best time saved before the latest run, captured before that run could overwrite it.
	/// </summary>
	private float m_fCurrentBeatenTime;
	/// <summary>
	/// True when the latest run was strictly faster than the previous best time.
	/// </summary>
	private bool m_bCurrentCup;
	
	/// <summary>
	/// Points for 1, 2 or 3 stars, used by GetStarPoints; zero stars earn nothing.
	/// </summary>
	public static readonly float m_fOneStarPoints = 100;
	public static readonly float m_fTwoStarPoints = 200;
	public static readonly float m_fThreeStarPoints = 500;
		
	/// <summary>
	/// Time bonus: each full 0.1 s under the level's time to beat is worth 10 points, e.g. 1.25 s
	/// under gives floor(12.5) = 12 units, so 120 points.
	/// </summary>
	private readonly float m_fTimeDivider = 0.1f;
	private readonly float m_fTimeUnitPoints = 10;
		
	/// <summary>
	/// Set by SetConsumedSmellAndTime, true only when the current run lowered the saved consumed
	/// smell or the saved time.
	/// </summary>
	private bool m_bStarScoreImproved = false;
	
	private bool m_bScreenshotUsed = false;
	private bool m_bZoomUsed = false;
	/// <summary>
	/// Marks whether the cached flag above was already read from PlayerPrefs, so the file is read
	/// at most once per flag.
	/// </summary>
	private bool m_bScreenshotUsed_loaded = false;
	private bool m_bZoomUsed_loaded = false;
	
    public int CurrentLevel 
	{
		get { return m_iCurrentLevel; }
	}
	
	public int CurrentWorld 
	{
		get { return m_iCurrentWorld; }
	}
	
	public int WorldsCount
	{
		// The table is indexed as [world][level], so its first dimension is the number of worlds.
		get { return CM_SceneData.m_WorldsData.GetLength(0); }
	}
	
	public bool StarScoreImproved
	{
		get { return m_bStarScoreImproved; }
	}
	
	/// <summary>
	/// Defaults to sound on; when the key is missing, 1 is written so later reads find it. Neither
	/// accessor calls PlayerPrefs.Save; the values are flushed when SaveData runs.
	/// </summary>
	public bool SoundStatus_OnFile
	{
		get 
		{
			bool bSound = true;
			if (PlayerPrefs.HasKey(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_AUDIO_STATUS]))
			{
				bSound = (PlayerPrefs.GetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_AUDIO_STATUS]) > 0);
			}
			else
			{
				PlayerPrefs.SetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_AUDIO_STATUS], 1);
			}
		
			if (Debug.isDebugBuild)
			{
				Debug.Log("LoadedSoundStatus: " + bSound);
			}
		
			return bSound;
		} 
		set 
		{ 
			PlayerPrefs.SetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_AUDIO_STATUS], (value) ? 1 : 0);
				
			if (Debug.isDebugBuild)
			{
				Debug.Log("SavedSoundStatus: " + value);
			}
		}
	}
	
	/// <summary>
	/// Defaults to the TV camera state, which is also written when the key is missing. The value is
	/// stored as the integer of a CM_CameraManager.States member.
	/// </summary>
	public int ChosenCamera_OnFile
	{
		get 
		{
			int iChosenCamera = (int)CM_CameraManager.States.STATE_TV_CAMERA;
			if (PlayerPrefs.HasKey(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_CHOSENCAMERA]))
			{
				iChosenCamera = PlayerPrefs.GetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_CHOSENCAMERA]);
			}
			else
			{
				PlayerPrefs.SetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_CHOSENCAMERA], iChosenCamera);
			}
		
			if (Debug.isDebugBuild)
			{
				Debug.Log("LoadedChosenCamera: " + iChosenCamera);
			}
		
			return iChosenCamera;
		} 
		set 
		{ 
			PlayerPrefs.SetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_CHOSENCAMERA], value);
				
			if (Debug.isDebugBuild)
			{
				Debug.Log("SavedChosenCamera: " + value);
			}
		}
	}
	
	/// <summary>
	/// Stored only on the mouse/keyboard platform family. On any other family the getter returns
	/// true and the setter writes nothing.
	/// </summary>
	private bool ScreenshotUsed_OnFile
	{
		get 
		{
			bool bScreenshotUsed = false;
			
			if (CM_Utils.m_ePlatformFamily == CM_Utils.PlatformFamily.FAMILY_MOUSE_KEYBOARD)
			{
				if (PlayerPrefs.HasKey(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_SCREENSHOTUSED]))
				{
					bScreenshotUsed = (PlayerPrefs.GetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_SCREENSHOTUSED]) > 0);
				}
				else
				{
					PlayerPrefs.SetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_SCREENSHOTUSED], 0);
				}
			}
			else
			{
				bScreenshotUsed = true;	// in centrifuga è usata
			}
						
			return bScreenshotUsed;
		} 
		
		set 
		{ 
			if (CM_Utils.m_ePlatformFamily == CM_Utils.PlatformFamily.FAMILY_MOUSE_KEYBOARD) 
			{
				PlayerPrefs.SetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_SCREENSHOTUSED], (value) ? 1 : 0);
			}
		}
	}
	
	/// <summary>
	/// Mirror of ScreenshotUsed_OnFile, but stored only on the touch platform family.
	/// </summary>
	private bool ZoomUsed_OnFile
	{
		get 
		{
			bool bZoomUsed = false;
			
			if (CM_Utils.m_ePlatformFamily == CM_Utils.PlatformFamily.FAMILY_TOUCH)
			{
				if (PlayerPrefs.HasKey(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_ZOOMUSED]))
				{
					bZoomUsed = (PlayerPrefs.GetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_ZOOMUSED]) > 0);
				}
				else
				{
					PlayerPrefs.SetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_ZOOMUSED], 0);
				}
			}
			else
			{
				bZoomUsed = true;	// in centrifuga è usata
			}
						
			return bZoomUsed;
		} 
		
		set 
		{ 
			if (CM_Utils.m_ePlatformFamily == CM_Utils.PlatformFamily.FAMILY_TOUCH) 
			{
				PlayerPrefs.SetInt(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_ZOOMUSED], (value) ? 1 : 0);
			}
		}
	}
	
	/// <summary>
	/// Cached view of ScreenshotUsed_OnFile. The first get on mouse/keyboard reads the file and
	/// sets the loaded flag. The setter updates the cache and the file but not the flag; a later
	/// first get still agrees, because it reads back the value just written.
	/// </summary>
	public bool ScreeenshotUsed
	{
		get 
		{ 
			bool bScreenshotUsed = false;
			
			if (CM_Utils.m_ePlatformFamily == CM_Utils.PlatformFamily.FAMILY_MOUSE_KEYBOARD)
			{
				if (m_bScreenshotUsed_loaded)
				{
					bScreenshotUsed = m_bScreenshotUsed;
				}
				else
				{
					bScreenshotUsed = m_bScreenshotUsed = ScreenshotUsed_OnFile;
					m_bScreenshotUsed_loaded = true;					
				}
			}
			else
			{
				bScreenshotUsed = true;	// in centrifuga è usata
			}
						
			return bScreenshotUsed;
		}
		set 
		{ 
			ScreenshotUsed_OnFile = m_bScreenshotUsed = value;
		}
	}
	
	/// <summary>
	/// Cached view of ZoomUsed_OnFile with the same rules as ScreeenshotUsed, applied on the touch
	/// family.
	/// </summary>
	public bool ZoomUsed
	{
		get 
		{ 
			bool bZoomUsed = false;
			
			if (CM_Utils.m_ePlatformFamily == CM_Utils.PlatformFamily.FAMILY_TOUCH)
			{
				if (m_bZoomUsed_loaded)
				{
					bZoomUsed = m_bZoomUsed;
				}
				else
				{
					bZoomUsed = m_bZoomUsed = ZoomUsed_OnFile;
					m_bZoomUsed_loaded = true;					
				}
			}
			else
			{
				bZoomUsed = true;	// in centrifuga è usata
			}
						
			return bZoomUsed;
		}
		set 
		{ 
			ZoomUsed_OnFile = m_bZoomUsed = value;
		}
	}
	
	public RestartType RestartLevel
	{
		get { return m_eRestartLevel; }
		set { m_eRestartLevel = value; }
	}
	
    /// <summary>
    /// The list must exist before LoadData fills it. Selecting (0, 0) afterwards also resets the
    /// restart state; if world 0 had no levels, this would log an error in debug builds.
    /// </summary>
    private CM_AppDataManager()
   	{
   		m_vLoadedLevelsData = new ArrayList();
   		
		// leggo i dati da file
	  	LoadData();
		
		// inizializza il primo mondo e il primo livello
		SetCurrentWorldAndLevel(0, 0);
   	}
	
	/////////////////////////////////////
	
	// passare mondo e numero livello
	
	public int GetStarsCountToUnlockLevel(int iWorld, int iLevel)
	{
		// A bad world yields a level count of 0, so any level fails the range check. Debug builds
		// then log an error and call Debug.Break to pause the editor; the method returns 0.
		int iStars = 0;
		int iLevelsCount = GetLevelsCount(iWorld);
		
		if (iLevel >= 0 && iLevel < iLevelsCount)
		{
			iStars = (int)CM_SceneData.m_WorldsData[iWorld][iLevel].m_StarsToUnlock;
		}
		else if (Debug.isDebugBuild)
		{
			Debug.LogError("CM_AppDataManager.LevelStarsToUnlock: numero livello o mondo non valido!");
			Debug.Break();
		}
		
		return iStars;
	}
	
	public bool IsNextLevelUnlocked()
	{
		// False when GetNextLevel finds no following level. Otherwise it compares the saved star
		// total with that level's unlock threshold.
		bool bNextLevelUnlocked = false;
		int iNextWorld = CurrentWorld;
		int iNextLevel = CurrentLevel;
		
		if (GetNextLevel(ref iNextWorld, ref iNextLevel))
		{
			bNextLevelUnlocked = IsLevelUnlocked(iNextWorld, iNextLevel, GetTotalEarnedStars());
		}
			
		return bNextLevelUnlocked;
	}
	
	public bool IsLevelUnlocked(int iWorld, int iLevel, int iTotalEarnedStars)
	{
		bool bLevelUnlocked = false;
		int iLevelsCount = GetLevelsCount(iWorld);
		
		if (iLevel >= 0 && iLevel < iLevelsCount)
		{
			// Unlocking depends only on the star total passed in, not on whether earlier levels
			// were played.
			bLevelUnlocked = (iTotalEarnedStars >= CM_SceneData.m_WorldsData[iWorld][iLevel].m_StarsToUnlock);
		}
		else if (Debug.isDebugBuild)
		{
			Debug.LogError("CM_AppDataManager.IsLevelUnlocked: numero livello o mondo non valido!");
			Debug.Break();
		}
		
		return bLevelUnlocked;
	}
	
	public bool IsLevelPlayed(int iWorld, int iLevel)
	{
		bool bPlayed = false;
		int iLevelsCount = GetLevelsCount(iWorld);
		
		if (iLevel >= 0 && iLevel < iLevelsCount)
		{
			// Flat index example: with worlds of 5 and 8 levels, world 1 level 2 maps to 5 + 2 =
			// 7.
			int iDataPosition = 0;
			for (int iWorldIndex = 0; iWorldIndex < iWorld; ++iWorldIndex)
			{
				iDataPosition += CM_SceneData.m_WorldsData[iWorldIndex].Length;
			}
			iDataPosition += iLevel;
			
			// quando non c'è il salvataggio vuol dire che siamo in editor e quindi setto i dati per fare le prove
			if (m_vLoadedLevelsData.Count > 0)
			{
				bPlayed = ((LevelData)(m_vLoadedLevelsData[iDataPosition])).m_bPlayed;
			}
			else
			{
				bPlayed = true;
			}
		}
		else if (Debug.isDebugBuild)
		{
			Debug.LogError("CM_AppDataManager.IsLevelPlayed: numero livello o mondo non valido!");
			Debug.Break();
		}
		
		return bPlayed;
	}
	
	public int GetLevelsCount(int iWorld)
	{
		int iLevelsCount = 0;
		
		// Returning 0 for an out-of-range world is what lets every caller reject a bad world
		// through its level range check.
		if (iWorld >= 0 && iWorld < WorldsCount)
		{
			iLevelsCount = CM_SceneData.m_WorldsData[iWorld].Length;
		}
		
		return iLevelsCount;
	}
	
	public bool SkipToNextLevel()
	{
		// Moves to the next visible level, if there is one; otherwise the current world and level
		// stay as they are.
		bool bSkipped = false;
		
		int iNextWorld = CurrentWorld;
		int iNextLevel = CurrentLevel;
		
		if (GetNextLevel(ref iNextWorld, ref iNextLevel))
		{
			SetCurrentWorldAndLevel(iNextWorld, iNextLevel);
			bSkipped = true;
		}
		
		return bSkipped;
	}
	
	public bool SetCurrentWorldAndLevel(int iWorld, int iLevel)
	{		
		bool bSetLevel = false;
		
		int iLevelsCount = GetLevelsCount(iWorld);
		// On invalid input the current world, level and restart state are left unchanged.
		if (iLevel >= 0 && iLevel < iLevelsCount)
		{
			m_eRestartLevel = RestartType.RESTART_NONE;
			
			m_iCurrentWorld = iWorld;
			m_iCurrentLevel = iLevel;
			
			bSetLevel = true;
		}
		else if (Debug.isDebugBuild)
		{
			Debug.LogError("CM_AppDataManager.SetCurrentWorldAndLevel: numero livello o mondo non valido!");
			Debug.Break();
		}
		
		return bSetLevel;
	}
	
	public void SetCurrentLevelPlayed()
	{
		// Marks the record in memory only; SaveData must run for the flag to persist.
		SetLevelPlayed(CurrentWorld, CurrentLevel);
	}
	
	/////////////////////////////////////
	
	private bool GetNextLevel(ref int iWorld, ref int iLevel)
	{
		// Steps forward past levels typed TYPE_INVISIBLE and rolls over to the first visible level
		// of the next world. Example: world 0 has 3 levels and level 2 is invisible; from (0,1)
		// the first loop visits 2 and stops at 3, so the search moves to world 1 and returns (1,0)
		// if that level is visible. The ref arguments change only when a level is found.
		bool bLevelFound = true;
		
		int iNextLevel = iLevel;
		int iNextWorld = iWorld;
		
		do 
		{
			++iNextLevel;
			
		} while ((iNextLevel < GetLevelsCount(iNextWorld)) && (CM_SceneData.m_WorldsData[iNextWorld][iNextLevel].m_LevelType == LevelType.TYPE_INVISIBLE));
		
		// se sono fuori dal numero dei livelli passo al mondo successivo
		if (iNextLevel >= GetLevelsCount(iNextWorld))
		{
			// passo al mondo successivo
			++iNextWorld;
			// GetLevelsCount returns 0 past the last world (or for an empty world), which ends the
			// search with false.
			if (GetLevelsCount(iNextWorld) == 0)	
			{
				iNextLevel = 0;
				bLevelFound = false;
			}
			else
			{
				// azzero l'indice livello
				iNextLevel = -1;
				// trovo il primo livello non invisibile del nuovo mondo
				do 
				{
					// Starts from -1 so the first increment checks level 0 of the new world.
					++iNextLevel;
					
				} while ((iNextLevel < GetLevelsCount(iNextWorld)) && (CM_SceneData.m_WorldsData[iNextWorld][iNextLevel].m_LevelType == LevelType.TYPE_INVISIBLE));
			}
		}
		
		if (bLevelFound)
		{
			iWorld = iNextWorld;
			iLevel = iNextLevel;
		}
		
		return bLevelFound;
	}
	
	private void SetLevelPlayed(int iWorld, int iLevel)
	{
		// Uses the same flat-index arithmetic as IsLevelPlayed; with an empty list this indexing
		// would fail even for a valid level.
		int iLevelsCount = GetLevelsCount(iWorld);
		if (iLevel >= 0 && iLevel < iLevelsCount)
		{
			int iDataPosition = 0;
			for (int iWorldIndex = 0; iWorldIndex < iWorld; ++iWorldIndex)
			{
				iDataPosition += CM_SceneData.m_WorldsData[iWorldIndex].Length;
			}
			iDataPosition += iLevel;
			
			((LevelData)(m_vLoadedLevelsData[iDataPosition])).m_bPlayed = true;
		}
		else if (Debug.isDebugBuild)
		{
			Debug.LogError("CM_AppDataManager.SetLevelPlayed: numero livello o mondo non valido!");
			Debug.Break();
		}
	}
	
	public float GetCurrentLevelTime()
	{
		// Time of the latest run, 0 until SetCurrentLevelConsumedSmellAndTime has been called.
		return m_fCurrentTime;
	}
	
	public float GetCurrentLevelBeatenTime()
	{
		return m_fCurrentBeatenTime;
	}
	
	public bool HasCup(int iWorld, int iLevel, bool bSavedScore)
	{
		// A saved cup needs a personal time strictly below the level's time to beat. LoadData
		// defaults a missing time to exactly that value, so levels with no saved time have no cup.
		// With bSavedScore false, the method returns the latest run's cup flag for any valid
		// level.
		bool bHasCup = false;
		int iLevelsCount = GetLevelsCount(iWorld);
		
		if (iLevel >= 0 && iLevel < iLevelsCount)
		{
			if (bSavedScore)
			{
				int iDataPosition = 0;
				for (int iWorldIndex = 0; iWorldIndex < iWorld; ++iWorldIndex)
				{
					iDataPosition += CM_SceneData.m_WorldsData[iWorldIndex].Length;
				}
				iDataPosition += iLevel;
				
				bHasCup = (((LevelData)(m_vLoadedLevelsData[iDataPosition])).m_fPersonalTime < CM_SceneData.m_WorldsData[iWorld][iLevel].m_TimeToBeat);
			}
			else
			{
				bHasCup = m_bCurrentCup;
			}
		}
		else if (Debug.isDebugBuild)
		{
			Debug.LogError("CM_AppDataManager.HasCup: numero livello o mondo non valido!");
			Debug.Break();
		}
		
		return bHasCup;
	}
	
	public int GetEarnedCupsPerWorld(int iWorld)
	{
		int iCups = 0;
		int iLevelsCount = GetLevelsCount(iWorld);
		
		for (int iLevelIndex = 0; iLevelIndex < iLevelsCount; ++iLevelIndex)
		{
			// Passing true means saved results are counted, not the latest run.
			iCups += HasCup(iWorld, iLevelIndex, true) ? 1 : 0;
		}
		
		return iCups;
	}
	
	public int GetWorldAvailableCups(int iWorld)
	{
		int iLevelsCount = GetLevelsCount(iWorld);
		
		// One cup per level (m_iCupsPerLevel), invisible levels included.
		return iLevelsCount * m_iCupsPerLevel;
	}
	
	public int GetLevelEarnedStars(int iWorld, int iLevel, bool bSavedScore)
	{
		// Returns -1 for a bad world or level, and 0 or more otherwise.
		int iEarnedStars = -1;
		int iLevelsCount = GetLevelsCount(iWorld);
		
		if (iLevel >= 0 && iLevel < iLevelsCount)
		{
			iEarnedStars = 0;
			
			int iDataPosition = 0;
			for (int iWorldIndex = 0; iWorldIndex < iWorld; ++iWorldIndex)
			{
				iDataPosition += CM_SceneData.m_WorldsData[iWorldIndex].Length;
			}
			iDataPosition += iLevel;
			
			// With bSavedScore false, the latest run's consumed smell is used whatever world and
			// level are passed.
			float fConsumedQuantity = bSavedScore ? ((LevelData)(m_vLoadedLevelsData[iDataPosition])).m_fConsumedSmell : m_fCurrentConsumedSmell;;
			// Stars are earned by smell left uncollected-into-consumption: e.g. a level quantity
			// of 100 with 30 consumed gives 70, which against thresholds 50/70/90 earns 2 stars. A
			// missing saved value (float.MaxValue) makes the total hugely negative, so such a
			// level earns 0 stars.
			float fCollectedQuantity = CM_SceneData.m_WorldsData[iWorld][iLevel].m_SmellQuantity - fConsumedQuantity;
			
			if (fCollectedQuantity >= CM_SceneData.m_WorldsData[iWorld][iLevel].m_ThirdStarQuantity)
			{
				iEarnedStars = 3;
			}
			else if (fCollectedQuantity >= CM_SceneData.m_WorldsData[iWorld][iLevel].m_SecondStarQuantity)
			{
				iEarnedStars = 2;
			}
			else if (fCollectedQuantity >= CM_SceneData.m_WorldsData[iWorld][iLevel].m_FirstStarQuantity)
			{
				iEarnedStars = 1;
			}
		}
		else if (Debug.isDebugBuild)
		{
			Debug.LogError("CM_AppDataManager.GetLevelEarnedStars: numero livello o mondo non valido!");
			Debug.Break();
		}
		
		return iEarnedStars;
	}
		
	public int GetTotalEarnedStars()
	{
		// Sums saved stars over every level of every world; the loops stay in range, so the -1
		// error value never enters the sum.
		int iEarnedStars = 0;
		
		for (int iWorldIndex = 0; iWorldIndex < WorldsCount; ++iWorldIndex)
		{
			int iLevelsCount = GetLevelsCount(iWorldIndex);
			
			for (int iLevelIndex = 0; iLevelIndex < iLevelsCount; ++iLevelIndex)
			{
				iEarnedStars += GetLevelEarnedStars(iWorldIndex, iLevelIndex, true);
			}
		}
		
		return iEarnedStars;
	}
	
	public int GetEarnedStarsPerWorld(int iWorld)
	{
		int iEarnedStars = 0;
		int iLevelsCount = GetLevelsCount(iWorld);
		
		for (int iLevelIndex = 0; iLevelIndex < iLevelsCount; ++iLevelIndex)
		{
			iEarnedStars += GetLevelEarnedStars(iWorld, iLevelIndex, true);
		}
		
		return iEarnedStars;
	}
	
	public int GetWorldAvailableStars(int iWorld)
	{
		int iLevelsCount = GetLevelsCount(iWorld);
		
		// Three stars per level, counting every level in the world.
		return iLevelsCount * m_iStarsPerLevel;
	}
	
	public float GetCurrentLevelStarQuantity(int iStar)
	{
		// iStar must be 1, 2 or 3; any other value, or an invalid current level, returns -1.
		float fQuantity = -1.0f;
		int iLevelsCount = GetLevelsCount(CurrentWorld);
		
		if (CurrentLevel >= 0 && CurrentLevel < iLevelsCount)
		{
			switch (iStar)
			{
				case 1:
					fQuantity = CM_SceneData.m_WorldsData[CurrentWorld][CurrentLevel].m_FirstStarQuantity;
					break;
				case 2:
					fQuantity = CM_SceneData.m_WorldsData[CurrentWorld][CurrentLevel].m_SecondStarQuantity;
					break;
				case 3:
					fQuantity = CM_SceneData.m_WorldsData[CurrentWorld][CurrentLevel].m_ThirdStarQuantity;
					break;
				default:
					break;
			}
		}
		else if (Debug.isDebugBuild)
		{
			Debug.LogError("CM_AppDataManager.GetCurrentLevelSmellQuantity: numero livello o mondo non valido!");
			Debug.Break();
		}
		
		return fQuantity;
	}
	
	public float GetCurrentLevelSmellQuantity()
	{
		float fQuantity = -1.0f;
		int iLevelsCount = GetLevelsCount(CurrentWorld);
		
		if (CurrentLevel >= 0 && CurrentLevel < iLevelsCount)
		{	
			// Total smell of the current level, the amount from which consumed smell is subtracted
			// when stars are computed.
			fQuantity = CM_SceneData.m_WorldsData[CurrentWorld][CurrentLevel].m_SmellQuantity;
		}
		else if (Debug.isDebugBuild)
		{
			Debug.LogError("CM_AppDataManager.GetCurrentLevelSmellQuantity: numero livello o mondo non valido!");
			Debug.Break();
		}
		
		return fQuantity;
	}
	
	public float GetCurrentLevelTimeToBeat()
	{
		float fTime = -1.0f;
		int iLevelsCount = GetLevelsCount(CurrentWorld);
		
		if (CurrentLevel >= 0 && CurrentLevel < iLevelsCount)
		{	
			int iDataPosition = 0;
			for (int iWorldIndex = 0; iWorldIndex < CurrentWorld; ++iWorldIndex)
			{
				iDataPosition += CM_SceneData.m_WorldsData[iWorldIndex].Length;
			}
			iDataPosition += CurrentLevel;
			
			// Returns the saved personal time, which LoadData sets to the level's m_TimeToBeat
			// when none was stored.
			fTime = ((LevelData)(m_vLoadedLevelsData[iDataPosition])).m_fPersonalTime;
		}
		else if (Debug.isDebugBuild)
		{
			Debug.LogError("CM_AppDataManager.GetCurrentLevelTimeToBeat: numero livello o mondo non valido!");
			Debug.Break();
		}
		
		return fTime;
	}
	
	public void SetCurrentLevelConsumedSmellAndTime(float fConsumedSmell, float fPersonalTime)
	{
		// true marks this as the current run, so the run values and improvement flags are updated
		// as well as the saved bests.
		SetConsumedSmellAndTime(CurrentWorld, CurrentLevel, fConsumedSmell, fPersonalTime, true);
	}
	
	///////////////////////////////////////
	
	public float GetTotalPoints()
	{
		// Adds star points and time bonus for every level, using saved results only.
		float fPoints = 0.0f;
		
		for (int iWorldIndex = 0; iWorldIndex < WorldsCount; ++iWorldIndex)
		{
			int iLevelsCount = GetLevelsCount(iWorldIndex);
			
			for (int iLevelIndex = 0; iLevelIndex < iLevelsCount; ++iLevelIndex)
			{
				fPoints += GetLevelPoints(iWorldIndex, iLevelIndex);
			}
		}
		
		return fPoints;
	}
	
	public float GetLevelPoints(int iWorld, int iLevel)
	{
		float fPoints = 0.0f;
		
		// The star part, e.g. 2 stars gives 200 points.
		int iStars = GetLevelEarnedStars(iWorld, iLevel, true);
		
		if (iStars >= 0)
		{			
			fPoints += GetStarPoints(iStars);
		}
		else if (Debug.isDebugBuild)
		{
			Debug.LogError("CM_AppDataManager.GetLevelPoints: numero livello o mondo non valido!");
			Debug.Break();
		}
		
		int iLevelsCount = GetLevelsCount(iWorld);
		
		if (iLevel >= 0 && iLevel < iLevelsCount)
		{
			int iDataPosition = 0;
			for (int iWorldIndex = 0; iWorldIndex < iWorld; ++iWorldIndex)
			{
				iDataPosition += CM_SceneData.m_WorldsData[iWorldIndex].Length;
			}
			iDataPosition += iLevel;
			
			// A negative delta means the saved time beats the target. E.g. a 10.0 s target with a
			// 9.5 s best gives -0.5, so 5 units and 50 points, for 250 in total with 2 stars.
			float fDeltaTime = ((LevelData)(m_vLoadedLevelsData[iDataPosition])).m_fPersonalTime - CM_SceneData.m_WorldsData[iWorld][iLevel].m_TimeToBeat;
			fPoints += GetTimePoints(fDeltaTime);
		}
		else if (Debug.isDebugBuild)
		{
			Debug.LogError("CM_AppDataManager.ComputeLevelPoints  : numero livello o mondo non valido!");
			Debug.Break();	
		}
		
		return fPoints;
	}
	
	////////////////////////////////////
	
	private void SetConsumedSmellAndTime(int iWorld, int iLevel, float fConsumedSmell, float fPersonalTime, bool bSaveCurrent)
	{
		// bUpdated and bNotUpdated are OR-ed in, so the improvement flag, cleared below, ends true
		// only if smell or time improved. Lower values count as better for both; ties do not
		// replace the saved value.
		bool bUpdated = true;
		bool bNotUpdated = false;
		int iLevelsCount = GetLevelsCount(iWorld);
		
		if (iLevel >= 0 && iLevel < iLevelsCount)
		{
			int iDataPosition = 0;
			for (int iWorldIndex = 0; iWorldIndex < iWorld; ++iWorldIndex)
			{
				iDataPosition += CM_SceneData.m_WorldsData[iWorldIndex].Length;
			}
			iDataPosition += iLevel;
			
			
			// controllo la quantità di smell consumato
			float fSmell = ((LevelData)(m_vLoadedLevelsData[iDataPosition])).m_fConsumedSmell;
			
			// azzero il flag che mi dice se ho fatto migliorie
			m_bStarScoreImproved = false;
			
			// e quella attuale
			if (fConsumedSmell < fSmell)
			{
				// aggiorno il valore salvato
				((LevelData)(m_vLoadedLevelsData[iDataPosition])).m_fConsumedSmell = fConsumedSmell;
				
				// se sono nel punteggio attuale aggiorno lo stato degli upgrades
				if (bSaveCurrent)
				{
					// Only the current run can raise the flag; calls with bSaveCurrent false still
					// clear it above.
					m_bStarScoreImproved |= bUpdated;
				}
			}
			else
			{
				if (bSaveCurrent)
				{
					m_bStarScoreImproved |= bNotUpdated;
				}
			}
			
			// se devo salvare i valori attuali li salvo
			if (bSaveCurrent)
			{
				m_fCurrentConsumedSmell = fConsumedSmell;
			}
			
			
			// controllo il tempo impiegato
			float fTime = ((LevelData)(m_vLoadedLevelsData[iDataPosition])).m_fPersonalTime;
			
			if (bSaveCurrent)
			{
				m_fCurrentTime = fPersonalTime;
				m_fCurrentBeatenTime = fTime;
				m_bCurrentCup = (fPersonalTime < fTime);
			}
						
			// e quello attuale
			if (fPersonalTime < fTime)
			{
				// aggiorno il valore salvato
				((LevelData)(m_vLoadedLevelsData[iDataPosition])).m_fPersonalTime = fPersonalTime;
				
				// se sono nel punteggio attuale aggiorno lo stato degli upgrades
				if (bSaveCurrent)
				{
					m_bStarScoreImproved |= bUpdated;
				}
			}
			else
			{
				if (bSaveCurrent)
				{
					m_bStarScoreImproved |= bNotUpdated;
				}
			}
		}
		else if (Debug.isDebugBuild)
		{
			Debug.LogError("CM_AppDataManager.GetLevelData: numero livello o mondo non valido!");
			Debug.Break();
		}
	}
	
	private float GetStarPoints(int iStarsCount)
	{
		float fPoints = 0.0f;
		
		// Any count outside 1 to 3, including 0, earns no points.
		switch (iStarsCount)
		{
			case 1:
				fPoints = m_fOneStarPoints;
				break;
			case 2:
				fPoints = m_fTwoStarPoints;
				break;
			case 3:
				fPoints = m_fThreeStarPoints;
				break;
			default:
				break;
		}
		
		return fPoints;
	}
	
	private float GetTimePoints(float fDeltaTime)
	{
		float fPoints = 0.0f;
		
		// Only runs faster than the time to beat earn a bonus; equal or slower times give 0.
		if (fDeltaTime < 0.0f)
		{
			fDeltaTime = Mathf.Abs(fDeltaTime);
			// Counts full 0.1 s steps; partial steps are dropped by the floor.
			int iIterations = Mathf.FloorToInt(fDeltaTime / m_fTimeDivider);
			fPoints = iIterations * m_fTimeUnitPoints;
		}
		
		return fPoints;
	}
	
	/////////////////////////////////////
	
	public void LoadData() 
	{	
		// Each key is the level's m_eLevelName text followed by a label suffix, so renaming a
		// level's enum member orphans its saved data.
		if (Debug.isDebugBuild)
		{
			Debug.Log("####################   START LOADING FILE   ########################");
		}
		
		// Cleared first, so calling LoadData again rebuilds the list rather than appending
		// duplicates.
		m_vLoadedLevelsData.Clear();
		
		for (int iWorld = 0; iWorld < WorldsCount; ++iWorld) 
		{
			int iLevelsCount = GetLevelsCount(iWorld);
			
			for (int iLevel = 0; iLevel < iLevelsCount; ++iLevel)
			{
				bool bPlayed = false;
				string sPlayedKey = CM_SceneData.m_WorldsData[iWorld][iLevel].m_eLevelName.ToString() + CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_PLAYED];
				if (PlayerPrefs.HasKey(sPlayedKey))
				{
					bPlayed = (PlayerPrefs.GetInt(sPlayedKey) > 0);
				}
				
				// float.MaxValue means no saved result, so the first real run always counts as an
				// improvement.
				float fConsumedSmell = float.MaxValue;
				string sConsumedQuantityKey = CM_SceneData.m_WorldsData[iWorld][iLevel].m_eLevelName.ToString() + CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_CONSUMEDSMELL];
				if (PlayerPrefs.HasKey(sConsumedQuantityKey))
				{
					fConsumedSmell = PlayerPrefs.GetFloat(sConsumedQuantityKey);
				}
				
				float fPersonalTime = float.MaxValue;
				string sPersonalTimeKey = CM_SceneData.m_WorldsData[iWorld][iLevel].m_eLevelName.ToString() + CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_PERSONALTIME];
				if (PlayerPrefs.HasKey(sPersonalTimeKey))
				{
					fPersonalTime = PlayerPrefs.GetFloat(sPersonalTimeKey);
				}
				else 
				{
					// Without a saved time the target time is used, so only a strictly faster run
					// sets a new best or earns a cup.
					fPersonalTime = CM_SceneData.m_WorldsData[iWorld][iLevel].m_TimeToBeat;
				}
				
				LevelData levelData = new LevelData();
				
				levelData.m_bPlayed = bPlayed;
				levelData.m_iWorldId = iWorld;
				levelData.m_iLevelId = iLevel;
				levelData.m_fConsumedSmell = fConsumedSmell;
				levelData.m_fPersonalTime = fPersonalTime;
				
				m_vLoadedLevelsData.Add(levelData);
				
				if (Debug.isDebugBuild)
				{
					Debug.Log("m_bPlayed: " + levelData.m_bPlayed + " - level name: " + CM_SceneData.m_WorldsData[iWorld][iLevel].m_eLevelName.ToString() + " - m_fConsumedSmell: " + levelData.m_fConsumedSmell + " - m_fPersonalTime: " + levelData.m_fPersonalTime);
				}
			}
		}
	
		if (Debug.isDebugBuild)
		{
			Debug.Log("####################   END LOADING FILE   ########################");
		}
	}
	
	public void SaveData()
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("####################   START SAVING FILE   ########################");
		}
		
		// Writes every record, including untouched ones, so the float.MaxValue placeholders are
		// stored too and come back unchanged on the next LoadData.
		for (int iIndex = 0; iIndex < m_vLoadedLevelsData.Count; ++iIndex)
		{
			LevelData levelData = (LevelData)(m_vLoadedLevelsData[iIndex]);
			
			string sPlayedKey = CM_SceneData.m_WorldsData[((LevelData)(m_vLoadedLevelsData[iIndex])).m_iWorldId][((LevelData)(m_vLoadedLevelsData[iIndex])).m_iLevelId].m_eLevelName.ToString() + CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_PLAYED];
			PlayerPrefs.SetInt(sPlayedKey, (levelData.m_bPlayed) ? 1 : 0);
			
			string sConsumedQuantityKey = CM_SceneData.m_WorldsData[((LevelData)(m_vLoadedLevelsData[iIndex])).m_iWorldId][((LevelData)(m_vLoadedLevelsData[iIndex])).m_iLevelId].m_eLevelName.ToString() + CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_CONSUMEDSMELL];
			PlayerPrefs.SetFloat(sConsumedQuantityKey, levelData.m_fConsumedSmell);
			
			string sPersonalTimeKey = CM_SceneData.m_WorldsData[((LevelData)(m_vLoadedLevelsData[iIndex])).m_iWorldId][((LevelData)(m_vLoadedLevelsData[iIndex])).m_iLevelId].m_eLevelName.ToString() + CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_FILE_PERSONALTIME];
			PlayerPrefs.SetFloat(sPersonalTimeKey, levelData.m_fPersonalTime);
			
			if (Debug.isDebugBuild)
			{
				Debug.Log("m_bPlayed: " + levelData.m_bPlayed + " - level name: " + CM_SceneData.m_WorldsData[((LevelData)(m_vLoadedLevelsData[iIndex])).m_iWorldId][((LevelData)(m_vLoadedLevelsData[iIndex])).m_iLevelId].m_eLevelName.ToString() + " - m_fConsumedSmell: " + levelData.m_fConsumedSmell + " - m_fPersonalTime: " + levelData.m_fPersonalTime);
			}
		}
		
		if (Debug.isDebugBuild)
		{
			Debug.Log("####################   END SAVING FILE   ########################");
		}
		
		// Flushes to disk everything written to PlayerPrefs, including settings set through the
		// properties above.
		PlayerPrefs.Save();
	}
	
	/////////////////////////////////
	
    public static CM_AppDataManager Instance()
    {
        // Created on the first call; later calls return the same object, so its constructor's load
        // happens once.
        if (m_rSingleton == null)
        {
            m_rSingleton = new CM_AppDataManager();
        }
        return m_rSingleton;
    }

    private static CM_AppDataManager m_rSingleton;
}
