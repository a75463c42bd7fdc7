using UnityEngine;

// Tutorial director of a level: the plain one lets the player do everything; the lessons derive from it
public class CM_BaseLevelTutorial
{
	protected CM_Level						m_rGameLevel				= null;
	protected CM_HintMenu					m_rHintMenu					= null;
	protected CM_MessageHandler				m_rMessageHandler			= null;
	// [tutorial state, CM_LevelHUD.NameComponents]: forced HUD states
	protected CM_GUIComponent.States[,]		m_mHUDComponentsStatus		= null;

	private int								m_iCurrentState				= -1;
	private int								m_iNextState				= -1;

	public CM_BaseLevelTutorial(CM_Level rGameLevel)
	{
		m_rGameLevel = rGameLevel;
	}

	public int CurrentState
	{
		get { return m_iCurrentState; }
	}

	public int NextState
	{
		get { return m_iNextState; }
		set { m_iNextState = value; }
	}

	public CM_MessageHandler MessageHandler
	{
		get { return m_rMessageHandler; }
	}

	public virtual bool CanDraw
	{
		get { return true; }
	}

	public virtual bool CanUndo
	{
		get { return true; }
	}

	public virtual bool CanTrace
	{
		get { return true; }
	}

	public virtual bool CanShowDeletedPoints
	{
		get { return true; }
	}

	public virtual bool ScreeenshotUsed
	{
		get { return false; }
	}

	public virtual bool CanShowPlayBlink()
	{
		return true;
	}

	public virtual void FixedUpdate()
	{
		ChangeState();
	}

	public virtual void Update()
	{
	}

	public virtual void OnGUI()
	{
	}

	public virtual void ChangeState()
	{
		if (m_iNextState != -1)
		{
			m_iCurrentState = m_iNextState;
			m_iNextState = -1;
			InitializeState();
		}
	}

	// Sets up the state just entered: a lesson logs it and starts its hints there
	protected virtual void InitializeState()
	{
	}

	// Called by the level when it saves the trail at the end cut: nothing more to keep outside a lesson
	public void ForceSaveTrail()
	{
	}

	// Plays a lesson's hint animation while bShow holds (with its sound when it starts) and draws it at v2Pos
	protected static void ShowHintAnimation(CM_GUITexture rTexture, bool bShow, CM_Utils.SFXId eSound, Vector2 v2Pos, bool bFlipX)
	{
		if (bShow && !rTexture.IsPlaying)
		{
			rTexture.Play();
			CM_AudioManager.Instance.PlaySoundAtPoint(eSound, Vector3.zero);
		}
		else if (!bShow && rTexture.IsPlaying)
		{
			rTexture.Stop();
		}

		if (rTexture.IsPlaying)
		{
			rTexture.UpdateAndDraw(v2Pos, bFlipX, false);
		}
	}

	public CM_GUIComponent.States GetGUIComponentState(CM_LevelHUD.NameComponents eComponentName)
	{
		CM_GUIComponent.States eState = CM_GUIComponent.States.STATE_NONE;

		if (m_mHUDComponentsStatus != null && m_iCurrentState >= 0)
		{
			eState = m_mHUDComponentsStatus[m_iCurrentState, (int)eComponentName];
		}

		return eState;
	}
}
