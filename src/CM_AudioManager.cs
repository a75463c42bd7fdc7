/*
 * Keeps one shared audio manager that loads every sound effect clip once, maps named groups to
 * fixed lists of variant ids, and plays clips at world positions. The constructor, reached only
 * through Instance, first applies the saved on/off state from the app data and then loads each
 * clip by its resource name into m_dictAudioClips. The play methods only read that dictionary.
 * Global muting goes through AudioListener.volume, which AudioEnabled, ToggleAudio and the
 * disable/restore pair all write, and the device ringer check can force it to zero.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class CM_AudioManager
{
	//###### ENUMERATIONS ######
	public enum AudioGroups
	{
		GROUP_NONE	= -1,
		
		GROUP_SMELLSTRONG,
		GROUP_SMELLWEAK,
		GROUP_SMELLFAST,
		GROUP_VACUUM,

		GROUP_MOUSE_SQUIT,
		GROUP_MOUSE_WALK_STEP,
		GROUP_MOUSE_RUN_STEP,

		GROUP_RAT_WALK_STEP,
		GROUP_RAT_RUN_STEP,
		
		GROUP_DOG_BARK
	}
	
	public enum AudioPrefs	//player preferences saved on file
	{
		AUDIO_NONE	=	0,
		AUDIO_ON	=	1,
		AUDIO_OFF	=	2
	}
	
	//###### MEMBERS ######
	
	//.......... singleton
	public static  CM_AudioManager  Instance
	{
		// Creates the single instance on first access; the constructor is private, so every caller
		// shares this object and its loaded clips.
		get { if (m_rSingleton == null) m_rSingleton = new CM_AudioManager(); return m_rSingleton; }
	}
	private static CM_AudioManager 	m_rSingleton = null;

	//.......... sound
	public float	SoundFXVolume
	{
		set { m_fSoundFxVolume = value; }
		get { return m_fSoundFxVolume; }
	}
	/// <summary>
	/// Multiplier applied to every per-call volume in PlaySoundAtPoint; at 1.0 the caller's volume
	/// passes through unchanged.
	/// </summary>
	private float	m_fSoundFxVolume = 1.0f;
	
	public bool		NoRinger
	{
		get
		{
			// True only on the FAMILY_SPEN platform family in non-debug builds when the Android
			// bridge reports the ringer is not in normal mode; otherwise false, so debug builds
			// never mute because of the ringer.
			bool bNoRinger = false;
			// solo su android
			if (CM_Utils.m_ePlatformFamily == CM_Utils.PlatformFamily.FAMILY_SPEN && !Debug.isDebugBuild)
			{
				bNoRinger = !CM_AndroidJNIBridge.Instance.isRingerModeNormal;
			}
			return bNoRinger;
		}
	}
	
	public bool		AudioEnabled
	{
		get { return m_bAudioEnabled; }
		set
		{
			// The stored flag is the request ANDed with the ringer check, so asking to enable
			// while NoRinger is true stores false and the listener goes to volume 0.
			m_bAudioEnabled = !NoRinger && value;
			AudioListener.volume = (m_bAudioEnabled ? 1 : 0);
		}
	}
	private bool	m_bAudioEnabled;

	//.......... sfx
	private Dictionary<CM_Utils.SFXId, AudioClip>	m_dictAudioClips;
	
	//.......... random clips group........
	private static readonly CM_Utils.SFXId[] m_svRandom_Strong_DrawingSounds =
	{
		CM_Utils.SFXId.SFX_DRAWING_SMELLSTRONG_TOUCH_VAR0,
		CM_Utils.SFXId.SFX_DRAWING_SMELLSTRONG_TOUCH_VAR1,
		CM_Utils.SFXId.SFX_DRAWING_SMELLSTRONG_TOUCH_VAR2,
		CM_Utils.SFXId.SFX_DRAWING_SMELLSTRONG_TOUCH_VAR3,
		CM_Utils.SFXId.SFX_DRAWING_SMELLSTRONG_TOUCH_VAR4
	};
	
	private static readonly CM_Utils.SFXId[] m_svRandom_Weak_DrawingSounds =
	{
		CM_Utils.SFXId.SFX_DRAWING_SMELLWEAK_TOUCH_VAR0,
		CM_Utils.SFXId.SFX_DRAWING_SMELLWEAK_TOUCH_VAR1,
		CM_Utils.SFXId.SFX_DRAWING_SMELLWEAK_TOUCH_VAR2,
		CM_Utils.SFXId.SFX_DRAWING_SMELLWEAK_TOUCH_VAR3,
		CM_Utils.SFXId.SFX_DRAWING_SMELLWEAK_TOUCH_VAR4
	};
	
	private static readonly CM_Utils.SFXId[] m_svRandom_Fast_DrawingSounds =
	{
		CM_Utils.SFXId.SFX_DRAWING_SMELLFAST_TOUCH_VAR0,
		CM_Utils.SFXId.SFX_DRAWING_SMELLFAST_TOUCH_VAR1,
		CM_Utils.SFXId.SFX_DRAWING_SMELLFAST_TOUCH_VAR2,
		CM_Utils.SFXId.SFX_DRAWING_SMELLFAST_TOUCH_VAR3,
		CM_Utils.SFXId.SFX_DRAWING_SMELLFAST_TOUCH_VAR4
	};
	
	private static readonly CM_Utils.SFXId[] m_svRandom_VacuumSounds =
	{
		CM_Utils.SFXId.SFX_VACUUM_VAR0,
		CM_Utils.SFXId.SFX_VACUUM_VAR1,
		CM_Utils.SFXId.SFX_VACUUM_VAR2,
		CM_Utils.SFXId.SFX_VACUUM_VAR3,
		CM_Utils.SFXId.SFX_VACUUM_VAR4
	};
	
	private static readonly CM_Utils.SFXId[] m_svRandom_Mouse_Squit =
	{
		CM_Utils.SFXId.SFX_MOUSE_SQUIT_VAR0,
		CM_Utils.SFXId.SFX_MOUSE_SQUIT_VAR1,
		CM_Utils.SFXId.SFX_MOUSE_SQUIT_VAR2,
		CM_Utils.SFXId.SFX_MOUSE_SQUIT_VAR3,
		CM_Utils.SFXId.SFX_MOUSE_SQUIT_VAR4
	};
	
	private static readonly CM_Utils.SFXId[] m_svRandom_Mouse_Walk_Step =
	{
		CM_Utils.SFXId.SFX_MOUSE_WALK_STEP_VAR0,
		CM_Utils.SFXId.SFX_MOUSE_WALK_STEP_VAR1,
		CM_Utils.SFXId.SFX_MOUSE_WALK_STEP_VAR2,
		CM_Utils.SFXId.SFX_MOUSE_WALK_STEP_VAR3,
		CM_Utils.SFXId.SFX_MOUSE_WALK_STEP_VAR4
	};
	
	private static readonly CM_Utils.SFXId[] m_svRandom_Mouse_Run_Step =
	{
		CM_Utils.SFXId.SFX_MOUSE_RUN_STEP_VAR0,
		CM_Utils.SFXId.SFX_MOUSE_RUN_STEP_VAR1,
		CM_Utils.SFXId.SFX_MOUSE_RUN_STEP_VAR2,
		CM_Utils.SFXId.SFX_MOUSE_RUN_STEP_VAR3,
		CM_Utils.SFXId.SFX_MOUSE_RUN_STEP_VAR4
	};
	
	private static readonly CM_Utils.SFXId[] m_svRandom_Rat_Walk_Step =
	{
		CM_Utils.SFXId.SFX_RAT_WALK_STEP_VAR0,
		CM_Utils.SFXId.SFX_RAT_WALK_STEP_VAR1,
		CM_Utils.SFXId.SFX_RAT_WALK_STEP_VAR2,
		CM_Utils.SFXId.SFX_RAT_WALK_STEP_VAR3,
		CM_Utils.SFXId.SFX_RAT_WALK_STEP_VAR4
	};	
	
	private static readonly CM_Utils.SFXId[] m_svRandom_Rat_Run_Step =
	{
		CM_Utils.SFXId.SFX_RAT_RUN_STEP_VAR0,
		CM_Utils.SFXId.SFX_RAT_RUN_STEP_VAR1,
		CM_Utils.SFXId.SFX_RAT_RUN_STEP_VAR2,
		CM_Utils.SFXId.SFX_RAT_RUN_STEP_VAR3,
		CM_Utils.SFXId.SFX_RAT_RUN_STEP_VAR4
	};
	
	private static readonly CM_Utils.SFXId[] m_svRandom_Dog_Bark =
	{
		CM_Utils.SFXId.SFX_DOG_BARK_VAR0,
		CM_Utils.SFXId.SFX_DOG_BARK_VAR1,
		CM_Utils.SFXId.SFX_DOG_BARK_VAR2
	};
	
	/// <summary>
	/// Maps every group except GROUP_NONE to its variant array; looking up GROUP_NONE throws
	/// KeyNotFoundException.
	/// </summary>
	private Dictionary<AudioGroups, CM_Utils.SFXId[]>	m_dictRandomAudioGroups;

	//###### INIT ######

	private CM_AudioManager()
	{
		//create dict
		m_dictAudioClips = new Dictionary<CM_Utils.SFXId, AudioClip>();
		
		//init dict random groups
		m_dictRandomAudioGroups = new Dictionary<AudioGroups, CM_Utils.SFXId[]>();
		m_dictRandomAudioGroups.Add(AudioGroups.GROUP_SMELLSTRONG, m_svRandom_Strong_DrawingSounds);
		m_dictRandomAudioGroups.Add(AudioGroups.GROUP_SMELLWEAK, m_svRandom_Weak_DrawingSounds);
		m_dictRandomAudioGroups.Add(AudioGroups.GROUP_SMELLFAST, m_svRandom_Fast_DrawingSounds);
		m_dictRandomAudioGroups.Add(AudioGroups.GROUP_VACUUM, m_svRandom_VacuumSounds);
		m_dictRandomAudioGroups.Add(AudioGroups.GROUP_MOUSE_SQUIT, m_svRandom_Mouse_Squit);
		m_dictRandomAudioGroups.Add(AudioGroups.GROUP_MOUSE_WALK_STEP, m_svRandom_Mouse_Walk_Step);
		m_dictRandomAudioGroups.Add(AudioGroups.GROUP_MOUSE_RUN_STEP, m_svRandom_Mouse_Run_Step);
		m_dictRandomAudioGroups.Add(AudioGroups.GROUP_RAT_WALK_STEP, m_svRandom_Rat_Walk_Step);
		m_dictRandomAudioGroups.Add(AudioGroups.GROUP_RAT_RUN_STEP, m_svRandom_Rat_Run_Step);
		m_dictRandomAudioGroups.Add(AudioGroups.GROUP_DOG_BARK, m_svRandom_Dog_Bark);

		// legge lo stato dell'audio dal file
		AudioEnabled = CM_AppDataManager.Instance().SoundStatus_OnFile;
		
		//caricamento clips unity in base ai nomi di file
		for (CM_Utils.SFXId eId = CM_Utils.SFXId.SFX_LEVEL_BEGIN; eId < CM_Utils.SFXId.SOUNDID_COUNT; ++eId)
		{
			// Runs for each id from SFX_LEVEL_BEGIN up to but excluding SOUNDID_COUNT; each id
			// needs a name in m_sdictSoundNames or this indexer throws, and the saved audio state
			// is already applied before the first load.
			string clipFilename = CM_Utils.m_sdictSoundNames[eId];
			
			AudioClip pClip = Resources.Load(clipFilename) as AudioClip;
			// A failed load only logs a warning; the null clip is still registered below, and
			// PlaySoundAtPoint skips null entries.
			if (pClip == null)
				Debug.LogWarning("Impossibile caricare la clip audio con id: " + eId);
			
			//registrazione dell'id e del risultato nel dictionary
			m_dictAudioClips.Add(eId, pClip);
		}
	}
	
	//###### INTERFACE ######
	
	public void ToggleAudio()
	{
		// Writes the inverted state to file before flipping the in-memory flag, so the file keeps
		// the request even when NoRinger turns the in-memory value into false.
		CM_AppDataManager.Instance().SoundStatus_OnFile = !m_bAudioEnabled;
		
		AudioEnabled = !m_bAudioEnabled;
		
		// Recomputes the listener volume from the ringer check and the new flag.
		AudioListener.volume = (!NoRinger && m_bAudioEnabled ? 1 : 0);
	}
	
	public void DisableAudioStatus()
	{		
		// Mutes only the listener and leaves m_bAudioEnabled untouched, so RestoreAudioStatus can
		// bring the previous state back.
		AudioListener.volume = 0;
	}
	
	public void RestoreAudioStatus()
	{
		// Reassigning runs the setter again: it re-checks NoRinger and rewrites
		// AudioListener.volume; if the ringer left normal mode meanwhile, the flag itself becomes
		// false.
		AudioEnabled = AudioEnabled;
	}

	/// <summary>
	/// Drops the sound while timeScale is above 1; at exactly 1 or below it still plays.
	/// </summary>
	public void PlaySoundAtPoint(CM_Utils.SFXId eSFXId, Vector3 vPosition, float fVolume)
	{
		// non faccio play se il tempo e' accelerato
		if (Time.timeScale > 1.0f)
			return;
		
		// TryGetValue covers ids never registered and the null check covers clips that failed to
		// load; final volume is the product, e.g. 0.5 with SoundFXVolume 0.8 plays at 0.4.
		AudioClip pClip;
		
		//ricerca del clip nel dictionary
		if (m_dictAudioClips.TryGetValue(eSFXId, out pClip) && pClip != null)
			// si fa il play
			AudioSource.PlayClipAtPoint(pClip, vPosition, fVolume * m_fSoundFxVolume);
	}
	
	public void PlaySoundAtPoint(CM_Utils.SFXId eSFXId, Vector3 vPosition)
	{
		PlaySoundAtPoint(eSFXId, vPosition, 1.0f);
	}
	
	public void PlaySoundAtPointFromRandomGroup(AudioGroups eAudioGroup, Vector3 vPosition)
	{
		//prendi un elemento a caso del gruppo e fallo suonare
		Instance.PlaySoundAtPoint(m_dictRandomAudioGroups[eAudioGroup][UnityEngine.Random.Range(0, m_dictRandomAudioGroups[eAudioGroup].Length)], vPosition, 1.0f);
	}
}
