/*
 * Runs a pre-level cut scene. On start it finds the scene manager and the first cut-scene object
 * that exists. Once that object's default clip has run its full length, or the player touches the
 * screen, it sends a single scene-complete message to the scene manager. The message handler
 * created in Awake is removed from the dispatcher when the object is destroyed.
 */
using UnityEngine;

public class CM_FeatureCut : MonoBehaviour
{
	// ---------------------------------------------
	// private members
	// ---------------------------------------------
    // Message Handler for this object
    CM_MessageHandler m_myMessageHandler = null;
	// riferimento al gestore della scena
	CM_SceneManager m_rSceneManager = null;
	
	GameObject m_rAnimationObject = null;
	
	bool m_bClosing = false;
	
	float m_fEndTimeStamp = 0.0f;
	
	CM_Utils.StringLabel[] m_aFeatureCutsLabels = new CM_Utils.StringLabel[] {
      CM_Utils.StringLabel.LABEL_OBJECT_FEATURECUT_CAT,
      CM_Utils.StringLabel.LABEL_OBJECT_FEATURECUT_DOG,
      CM_Utils.StringLabel.LABEL_OBJECT_FEATURECUT_DOOR,
      CM_Utils.StringLabel.LABEL_OBJECT_FEATURECUT_FAN,
      CM_Utils.StringLabel.LABEL_OBJECT_FEATURECUT_RAT};
	
	
	public void Awake()
	{
        m_myMessageHandler = new CM_MessageHandler();
	}
	
	public void OnEnable()
	{
        
	}
    
    public void OnDestroy() 
    {
        m_myMessageHandler.RemoveFromDispatcher();
    }
	
	public void Start()
	{
		GameObject sceneManager = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SCENEMANAGER]);
		if (sceneManager != null)
		{
			m_rSceneManager = sceneManager.GetComponent<CM_SceneManager>();
		}
		else
		{
			if (Debug.isDebugBuild)
				Debug.LogWarning("CM_FeatureCut.Start: attenzione CM_SceneManager non trovato!");
		}
		
		
		
		// Labels are tried in array order and the first object found is used, so only one cut
		// scene is timed even if several are present.
		foreach (CM_Utils.StringLabel eLabel in m_aFeatureCutsLabels)
		{
			GameObject featureCut = GameObject.Find(CM_Utils.m_sdictLabels[eLabel]);
			if (featureCut != null)
			{
				m_rAnimationObject = featureCut;
				break;
			}
		}

		if (m_rAnimationObject != null)
		{
			// The end time is the start time plus the clip length. If no object is found it stays
			// 0, so Update ends the scene on its first frame.
			m_fEndTimeStamp = Time.time + m_rAnimationObject.animation[m_rAnimationObject.animation.clip.name].length;
		}
		else
		{
			Debug.LogWarning("CM_FeatureCut.Start: attenzione FeatureCut non trovata!");
		}
	}
	
	public void Update()
	{
		if (!m_bClosing)
		{
			if (Time.time >= m_fEndTimeStamp || CM_InputManager.IsTouching)
			{
				if (m_rSceneManager != null)
				{
                   m_myMessageHandler.SendMessage(m_rSceneManager.MessageHandler, new CM_BaseMessage(MessageID.MSGID_SCENE_COMPLETE_PRELEVEL, m_myMessageHandler));
				}
				// This is set even when there is no scene manager, so the completion check and
				// message happen at most once.
				m_bClosing = true;
			}
		}
	}
	
}
