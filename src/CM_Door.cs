/*
 * Drives a door bound to a button channel through idle, open and closed states. Awake hides every
 * indicator LED and neon piece, then keeps the LED pair and shows the neon for the door's channel.
 * While idle, the door shows its initial pose and blinks its LED on draw-mode messages; when the
 * level enters play, it requests its initial state. In the open and closed states, each non-draw
 * channel message toggles the door, and every change updates the collider and notifies the path
 * manager. A level return to idle sends the door back to idle, and SaveCurrentState resolves
 * queued requests with idle taking priority.
 */
using UnityEngine;
using System.Collections;

public class CM_Door : CM_LevelObject
{
	public enum States{ STATE_NONE = -1, STATE_IDLE , STATE_OPEN , STATE_CLOSE };
	/// <summary>
	/// Must be STATE_OPEN or STATE_CLOSE, and debug builds log an error otherwise. UpdateIdleState
	/// casts this value straight into CurrentState.
	/// </summary>
	public States m_eInitState = States.STATE_NONE;
	
	public CM_Button.Channel m_eChannel = CM_Button.Channel.CHANNEL_NONE;
	
	// Container
	GameObject m_rDoorObject;
	GameObject m_rLedOnObject;
	GameObject m_rLedOffObject;
	
	/// <summary>
	/// Set by InitializeIdleState so that the first open or closed initializer after idle skips its
	/// transition animation, because the idle pose already shows the door in that position. Each of
	/// those initializers clears the flag.
	/// </summary>
	private bool m_bFromInit;
	
	private CM_FloatInterpolator m_rBlinkInterpolator;
	
	// Funzioni
	public override void Awake()
	{
		m_eObjectType = CM_LevelObject.Type.TYPE_DOOR;
		
		base.Awake();
		
		AddProperty( Property.PROP_SMELLRESIZER );
		
		m_rDoorObject = CM_Utils.FindInChildren( gameObject , CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_OBJ] );
		
		CM_Utils.FindInChildren( gameObject , CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_LED1_ON_OBJ] ).SetActiveRecursively( false );
		CM_Utils.FindInChildren( gameObject , CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_LED1_OFF_OBJ] ).SetActiveRecursively( false );
		CM_Utils.FindInChildren( gameObject , CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_LED2_ON_OBJ] ).SetActiveRecursively( false );
		CM_Utils.FindInChildren( gameObject , CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_LED2_OFF_OBJ] ).SetActiveRecursively( false );
		CM_Utils.FindInChildren( gameObject , CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_LED3_ON_OBJ] ).SetActiveRecursively( false );
		CM_Utils.FindInChildren( gameObject , CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_LED3_OFF_OBJ] ).SetActiveRecursively( false );

		CM_Utils.FindInChildren( gameObject , CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_NEON_OBJ] + "1" ).SetActiveRecursively( false );
		CM_Utils.FindInChildren( gameObject , CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_NEON_OBJ] + "2" ).SetActiveRecursively( false );
		CM_Utils.FindInChildren( gameObject , CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_NEON_OBJ] + "3" ).SetActiveRecursively( false );
		
		// Red maps to LED pair and neon 1, green to 2, and blue to 3. CHANNEL_NONE leaves the LED
		// references unset, which is why the LED code in UpdateIdleState and Update checks the
		// channel first.
		switch( m_eChannel )
		{
		case CM_Button.Channel.CHANNEL_RED:
			m_rLedOnObject = CM_Utils.FindInChildren( gameObject , CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_LED1_ON_OBJ] );
			m_rLedOffObject = CM_Utils.FindInChildren( gameObject , CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_LED1_OFF_OBJ] );
			CM_Utils.FindInChildren( gameObject , CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_NEON_OBJ] + "1" ).SetActiveRecursively( true );
			break;
		case CM_Button.Channel.CHANNEL_GREEN:
			m_rLedOnObject = CM_Utils.FindInChildren( gameObject , CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_LED2_ON_OBJ] );
			m_rLedOffObject = CM_Utils.FindInChildren( gameObject , CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_LED2_OFF_OBJ] );
			CM_Utils.FindInChildren( gameObject , CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_NEON_OBJ] + "2" ).SetActiveRecursively( true );
			break;
		case CM_Button.Channel.CHANNEL_BLUE:
			m_rLedOnObject = CM_Utils.FindInChildren( gameObject , CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_LED3_ON_OBJ] );
			m_rLedOffObject = CM_Utils.FindInChildren( gameObject , CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_LED3_OFF_OBJ] );
			CM_Utils.FindInChildren( gameObject , CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_DOOR_NEON_OBJ] + "3" ).SetActiveRecursively( true );
			break;
		default:
			break;
		}
		
		m_rBlinkInterpolator = new CM_FloatInterpolator( CM_IntMethod.InterpolatorType.IT_BLINK_AND_PAUSE );
	}
	
	public override void Start()
	{
		base.Start();
		
		if ( Debug.isDebugBuild )
		{
			if ( m_eInitState != States.STATE_CLOSE && m_eInitState != States.STATE_OPEN )
			{
				Debug.LogError( "Door.Start: stato iniziale non valido!" );
			}
		}
		
		m_bFromInit = false;
		// The door starts idle; the initial pose is applied when SaveCurrentState runs
		// InitializeIdleState.
		CurrentState = (int) States.STATE_IDLE;
	}

	private void InitializeIdleState()
	{
		// Plays the static closed or opened pose that matches the initial state, not the
		// transition animation.
		if( m_eInitState == States.STATE_CLOSE ){
			m_rDoorObject.animation.Play( CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_DOOR_CLOSED] );
		}else if ( m_eInitState == States.STATE_OPEN ){
			m_rDoorObject.animation.Play( CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_DOOR_OPENED] );
		}
		
		m_bFromInit = true;
	}
	
	private void UpdateIdleState()
	{
		// When the level enters play, the door hands over to its initial state.
		if( m_rGameLevel.CurrentState == (int)CM_Level.States.STATE_PLAY ){
			CurrentState = (int)m_eInitState;
		}
		else if ( m_rMessageHandler.ReceivedMessageWithID( CM_Button.GetMessageId( m_eChannel , true ) ) != null )
		{
			// A draw-mode message for this channel restarts the blink, interpolating from 0 to 1
			// over 0.75 seconds of fixed time.
			m_rBlinkInterpolator.SetInterpolationValues( 0.0f , 1.0f , Time.fixedTime , Time.fixedTime + 0.75f , CM_IntMethod.Options.OPT_NONE );
		}
		
		if ( m_eChannel != CM_Button.Channel.CHANNEL_NONE && m_rBlinkInterpolator != null )
		{
			if ( !m_rBlinkInterpolator.Finished )
				m_rBlinkInterpolator.Update( Time.fixedTime );
			// The LED is switched on at 1 and off at 0, and values in between leave it unchanged.
			// The active flags are checked first so SetActiveRecursively runs only when something
			// changes.
			if ( m_rBlinkInterpolator.CurrentValue >= 1.0f )
			{
				if ( !m_rLedOnObject.active )
				m_rLedOnObject.SetActiveRecursively( true );
				if ( m_rLedOffObject.active )
				m_rLedOffObject.SetActiveRecursively( false );
			}
			else if ( m_rBlinkInterpolator.CurrentValue <= 0.0f )
			{
				if ( !m_rLedOffObject.active )
				m_rLedOffObject.SetActiveRecursively( true );
				if ( m_rLedOnObject.active )
				m_rLedOnObject.SetActiveRecursively( false );
			}
		}
	}
	
	private void InitializeClosedState()
	{
		// A closed door blocks movement through its collider; the open state disables the
		// collider.
		collider.enabled = true;
		
		if ( !m_bFromInit ){
			m_rDoorObject.animation.Play( CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_DOOR_CLOSE] );
		}
		m_bFromInit = false;
		
		// Tells the path manager that this tile modifier changed state, with the door attached to
		// the message.
		MessageHandler.SendMessage( m_rGameLevel.PathManager.MessageHandler , new CM_LevelMessage( MessageID.MSGID_TILEMODIFIER_CHANGESTATE , MessageHandler , this ) );
	}
	
	private void UpdateCloseState()
	{
		// A non-draw channel message switches the door to open. The level-idle check runs
		// afterwards, so both can queue requests in one step, and SaveCurrentState then gives idle
		// priority.
		if ( m_rMessageHandler.ReceivedMessageWithID( CM_Button.GetMessageId( m_eChannel , false ) ) != null )
		{
			CurrentState = (int)States.STATE_OPEN;
		}
		
		if( m_rGameLevel.CurrentState == (int)CM_Level.States.STATE_IDLE ){
			CurrentState = (int)States.STATE_IDLE;
		}
	}
	
	private void InitializeOpenState()
	{
		
		// An open door no longer blocks movement, and the path manager is told below so it can
		// account for the change.
		collider.enabled = false;
		if ( !m_bFromInit ){
			m_rDoorObject.animation.Play( CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_DOOR_OPEN] );
			
		}
		m_bFromInit = false;
		
		// Segnalo al path manager la rimozione dell'ostacolo
		MessageHandler.SendMessage( m_rGameLevel.PathManager.MessageHandler , new CM_LevelMessage( MessageID.MSGID_TILEMODIFIER_CHANGESTATE , MessageHandler , this ) );
	}
	
	private void UpdateOpenState()
	{
		// The same channel message that opens a closed door closes an open one.
		if ( m_rMessageHandler.ReceivedMessageWithID( CM_Button.GetMessageId( m_eChannel , false ) ) != null )
		{
			CurrentState = (int)States.STATE_CLOSE;
		}
		
		if( m_rGameLevel.CurrentState == (int)CM_Level.States.STATE_IDLE ){
			CurrentState = (int)States.STATE_IDLE;
		}
	}
	
	public override void FixedUpdate()
	{
		switch ( (States)CurrentState )
		{
			case States.STATE_IDLE:
				UpdateIdleState();
			break;
			case States.STATE_OPEN:
				UpdateOpenState();
			break;
			case States.STATE_CLOSE:
				UpdateCloseState();
			break;
			default:
			break;
		}
		
		base.FixedUpdate();
	}
	
	public override void Update()
	{
		// Outside idle, the channel LED is lit while the open or close animation plays and turned
		// off once it ends.
		if ( (States)CurrentState != States.STATE_IDLE && m_eChannel != CM_Button.Channel.CHANNEL_NONE )
		{
			if ( m_rDoorObject.animation.IsPlaying( CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_DOOR_CLOSE] ) ||
				 m_rDoorObject.animation.IsPlaying( CM_Utils.m_sdictMotionSetNames[CM_Utils.MotionSetId.MSID_DOOR_OPEN] ) )
			{
				if ( !m_rLedOnObject.active )
					m_rLedOnObject.SetActiveRecursively( true );
				if ( m_rLedOffObject.active )
					m_rLedOffObject.SetActiveRecursively( false );
			}
			else
			{
				if ( m_rLedOnObject.active )
					m_rLedOnObject.SetActiveRecursively( false );
				if ( !m_rLedOffObject.active )
					m_rLedOffObject.SetActiveRecursively( true );
			}
			
		}

		base.Update();
	}
	
	public override void SaveCurrentState()
	{
		if ( m_vChangeStateRequest.Count > 0 )
		{
			// Works on a copy so the queue can be cleared before the requests are examined.
			ArrayList vChanges = ( ArrayList ) m_vChangeStateRequest.Clone();
			
			m_vChangeStateRequest.Clear();
			
			// Verifico se c'è la Chiusura Forzata
			bool bForcedClose = false;
			// Any idle request forces idle, whatever else arrived; for example, both [OPEN, IDLE]
			// and [IDLE, CLOSE] yield IDLE.
			foreach ( int state in vChanges )
			{
				if ( state == (int)States.STATE_IDLE )
				{
					bForcedClose = true;
				}
			}
			
			if ( bForcedClose )
				NextState = (int)States.STATE_IDLE;
			else
			{
				// Otherwise the last request wins: [OPEN, CLOSE] yields CLOSE and logs a warning
				// in debug builds.
				NextState = (int)vChanges[ vChanges.Count - 1 ];	// Prendo l'ultimo elemento dell'array di indici
				if ( Debug.isDebugBuild && vChanges.Count > 1 )
				{
					Debug.LogWarning( "ATTENZIONE " + name + " ha subito più di un cambio di stato nello stesso frame." );
				}
			}
		
			// The chosen state's initializer runs before the base class saves the state.
			switch ( (States)NextState )
			{
				case States.STATE_IDLE:
					InitializeIdleState();
				break;
				case States.STATE_OPEN:
					InitializeOpenState();
				break;
				case States.STATE_CLOSE:
					InitializeClosedState();
				break;
			}
		}

		base.SaveCurrentState();
	}
	
	/// <summary>
	/// Same frame mapping as the button's: red gives 0, green 2, blue 4, and anything else -1.
	/// </summary>
	private int GetFrameIndex( CM_Button.Channel eChannel )
	{
		int iOut = -1;
		switch ( eChannel )
		{
		case CM_Button.Channel.CHANNEL_RED:
			iOut = 0;
			break;
		case CM_Button.Channel.CHANNEL_GREEN:
			iOut = 2;
			break;
		case CM_Button.Channel.CHANNEL_BLUE:
			iOut = 4;
			break;
		default:
			break;
		}
		return iOut;
	}
}
