/*
 * Base component for objects in a level: Awake finds the level node, registers the object with
 * CM_Level and creates a message handler, which OnDestroy unregisters. Setting CurrentState only
 * queues a request in m_vChangeStateRequest; subclasses process the queue, set NextState and call
 * SaveCurrentState to commit it. Properties are a bit mask built from the Property flags.
 */
using System.Collections;
using UnityEngine;

public class CM_LevelObject : MonoBehaviour 
{
	/// <summary>
	/// Each value is a single bit so several can be OR-ed into m_uObjectProperties.
	/// </summary>
	public enum Property 
	{
		PROP_NONE					= 0,
		PROP_CAN_USE_BUTTONS		= 1,
		PROP_CAT_TARGET				= 2,
		PROP_RODENT_TARGET			= 4,
		PROP_DOG_TARGET				= 8,
		PROP_TILE_MODIFIER			= 16,
		PROP_SMELL_CREATION			= 32,
		PROP_SMELLRESIZER			= 64
	}

	public enum Type 
	{
		TYPE_NONE = -1,
		TYPE_LEVEL_MANAGER,
		TYPE_PATH_MANAGER,
		TYPE_CAMERA_MANAGER,
		TYPE_PATH_PAINTER,
		TYPE_WORLD_DESCRIPTOR,
		TYPE_SMELL_PARTICLE,
		TYPE_FEEDBACK_OBJECT,
		TYPE_CAT,
		TYPE_MOUSE,
		TYPE_RAT,
		TYPE_DOG,
		TYPE_BUTTON,
		TYPE_DOOR,
		TYPE_GRASS,
		TYPE_FAN,
		TYPE_TOUCH_FEEDBACK,
		TYPE_COUNT
	}

	protected	CM_MessageHandler			m_rMessageHandler;
	protected	CM_Level					m_rGameLevel;
	
	private		uint						m_uObjectProperties		= 0;

	protected	Type						m_eObjectType			= Type.TYPE_NONE;

	/// <summary>
	/// int.MinValue marks that there is no state yet, or no pending next state.
	/// </summary>
	private		int							m_iLevelObjectState		= int.MinValue;
	private		int							m_iLevelObjectNextState	= int.MinValue;
	
	/// <summary>
	/// The static capacity is initialized before any instance initializer runs, so this list starts
	/// with capacity 5 even though the field is declared below.
	/// </summary>
	protected	ArrayList					m_vChangeStateRequest	= new ArrayList(m_siBaseCapacity);
	
	private static readonly int				m_siBaseCapacity		= 5;
	
	protected	ArrayList 					m_aKeyActions			= new ArrayList();
	
	// Rat & Dog data
	protected	float						m_fAnimationSpeedRatio	= 1.0f;
	
	// LOD data
	protected	CM_Utils.MotionSetId		m_eLastMotionSet		= CM_Utils.MotionSetId.MSID_NONE;
	
	// => Interface
	
	public int CurrentState 
	{
		get { return m_iLevelObjectState; }
		// The setter doesn't change the state; it only queues the value for the subclass to
		// process.
		set { m_vChangeStateRequest.Add(value); }
	}
	
	protected int NextState 
	{
		get { return m_iLevelObjectNextState; }
		set { m_iLevelObjectNextState = value; }
	}

	public Type	ObjectType 
	{
		get { return m_eObjectType; }
	}
	
	public CM_MessageHandler MessageHandler 
	{
		get { return m_rMessageHandler; }
	}

	// Child classes should override this method to return true when they are active.
	public virtual bool LevelObjectActive
	{
		get { return true; }		
	}
					
	// => MonoBehaviour
	
	public virtual void Awake()
	{
		m_rGameLevel	= GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_LEVEL_NODE]).GetComponent<CM_Level>();
		
		m_rGameLevel.RegisterLevelObject(this);
		
		m_rMessageHandler = new CM_MessageHandler();		
	}
	
	public virtual void OnEnable()
	{		
	}
	
	public virtual void OnDestroy()
	{
		m_rMessageHandler.RemoveFromDispatcher();
	}
	
	public virtual void Start()
	{		
	}
		
	public virtual void Update()
	{		
	}
	
	public virtual void FixedUpdate()
	{		
	}

	// Base objects should call this method after process state request to save current state
	public virtual void SaveCurrentState()
	{
		// The state is committed only when a next state is pending, and that pending state is then
		// cleared, so a second call does nothing.
		if (m_iLevelObjectNextState != int.MinValue) 
		{
			m_iLevelObjectState 		= m_iLevelObjectNextState;
			m_iLevelObjectNextState		= int.MinValue;			
		}		
	}
	
	// Values of the list of attributes stored in this class should be set in child classes (in order to be consulted according to Props)
	public void AddProperty(Property eAttribute) 
	{
		m_uObjectProperties |= (uint) eAttribute;
	}
	
	public bool HasProperty(Property eProperty) 
	{
		bool bHasProperty = false;
		// Any shared bit counts, so a combined mask such as CAT_TARGET|DOG_TARGET tests true when
		// only DOG_TARGET was added.
		if ((m_uObjectProperties & (uint) eProperty) > 0) 
		{
			bHasProperty = true;
		}
		return bHasProperty;
	}

	public virtual void CheckSmellCreation(Vector3 vPosition) 
	{		
	}
	
	// => Protected methods
	
	protected float GetFixedTime() 
	{
		// The ratio scales animation time; with a ratio of 0.5, a fixedTime of 10 gives 5.
		return Time.fixedTime*m_fAnimationSpeedRatio;
	}
}
