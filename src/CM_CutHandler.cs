/*
 * Holds a cut scene for a fixed time, then tells the scene manager it is complete. Awake stamps
 * the start time and creates the handler, and Start finds the scene manager through its labelled
 * object. FixedUpdate waits four seconds from Awake, then sends one completion message and
 * disables itself.
 */
using UnityEngine;

public class CM_CutHandler : MonoBehaviour {

	private float				m_animTimeLength 			= 4.0f;
	private float				m_fAnimStartTime;
	
	protected CM_MessageHandler	m_myMessageHandler;
	private CM_SceneManager 	m_rSceneManager;
	
	//
	// ---------------- Metodi pubblici ----------------
	//
	
	/// <summary>
	///  Contructor
	/// </summary>
	public CM_CutHandler()
	{

	}
	
	public void Awake()
	{
		m_myMessageHandler  = new CM_MessageHandler();
		m_fAnimStartTime 	= Time.time;
	}
	
	public void Start()
	{
		
		GameObject 	managersGameObject = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SCENEMANAGER]);
		
		if ( managersGameObject != null ) {
			m_rSceneManager = managersGameObject.GetComponent<CM_SceneManager>();
		} else {
			if ( Debug.isDebugBuild ) {
				Debug.LogWarning("CM_CutHandler.Start: attenzione CM_SceneManager non trovato!");
			}
		}
		
	}
	
	public void OnEnable()
	{
	
		
	}
	
	public void OnDestroy()
	{
		m_myMessageHandler.RemoveFromDispatcher();
	}
	
	public void FixedUpdate()
	{
		
		// If no scene manager was found in Start, this condition never holds and the scene is
		// never reported complete.
		if ( Time.time >= m_fAnimStartTime + m_animTimeLength && m_rSceneManager != null ) {
			
			m_myMessageHandler.SendMessage(m_rSceneManager.MessageHandler, new CM_BaseMessage(MessageID.MSGID_SCENE_COMPLETE, m_myMessageHandler));
			// Disabling the component stops FixedUpdate, so the message is sent once.
			enabled = false;
			
		}
		
		
	}
}
