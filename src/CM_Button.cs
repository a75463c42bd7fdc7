/*
 * Runs a floor button bound to a colour channel. Awake builds the interaction mask, picks the
 * pressed and unpressed texture frames for the channel, and sizes an activation rectangle. Start
 * collects the objects that can press the button and requests the on state. SaveCurrentState
 * applies the latest state request and runs its initializer. Each physics step, FixedUpdate runs
 * the on-state logic, which tracks presence inside the rectangle through press, hold and release
 * phases and sends the channel message for phases in the mask. CheckSmellCreation sends a separate
 * draw-mode message for the same channel.
 */
using UnityEngine;
using System.Collections;

public class CM_Button : CM_LevelObject
{
	// FIELDS
	public Channel m_eChannel = Channel.CHANNEL_NONE;
	
	private ArrayList m_vGOToCheck;
	
	/// <summary>
	/// Interactions that trigger the channel message; Awake ORs them into m_uInteractionMask. With
	/// only PRESS listed the mask is 1, so a message goes out once per press rather than every step
	/// the button is held.
	/// </summary>
	private InteractionType[] m_vInteractions = new InteractionType[] { InteractionType.INTTYPE_PRESS };
	private uint m_uInteractionMask;
	
	// Stati e messaggi
	private InteractionType m_eCurrentInteraction;
	
	// GameObject
	private GameObject m_rPressedButton;
	private GameObject m_rUnpressedButton;
	
	private Material m_rPressedMaterial;
	private Material m_rUnpressedMaterial;
	private readonly string m_strMaterialName = "button";
	/// <summary>
	/// Each texture frame covers a third of the texture on both axes; GetFrameIndex picks which
	/// frame is shown.
	/// </summary>
	private readonly Vector2 m_vFrameSize = new Vector2(0.33f, 0.33f);

	private Rect m_rectActivationArea;
	
	private bool m_bDrawFeedbackActive = false;
	
	public enum Channel { CHANNEL_NONE = -1, CHANNEL_RED, CHANNEL_BLUE, CHANNEL_GREEN }
	public enum InteractionType { INTTYPE_NONE = 0, INTTYPE_PRESS = (1 << 0), INTTYPE_HOLD = (1 << 1), INTTYPE_RELEASE = (1 << 2) }
	private enum States { STATE_NONE = -1, STATE_OFF, STATE_ON }
	

	public override void Awake()
	{
		m_eObjectType = Type.TYPE_BUTTON;
		
		base.Awake();
		AddProperty( Property.PROP_SMELLRESIZER );
		AddProperty( Property.PROP_SMELL_CREATION );
		
		m_uInteractionMask = 0x00;
		// The flag values are distinct bits (1, 2, 4), so OR-ing them loses nothing; for example,
		// PRESS and RELEASE together would give 5.
		for ( int i = 0; i < m_vInteractions.Length; i++ )
		{
			m_uInteractionMask |= (uint)m_vInteractions[i];
		}
		
		m_rPressedButton = CM_Utils.FindInChildren( gameObject , CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_BUTTON_PRESSED_OBJ] );
		m_rUnpressedButton = CM_Utils.FindInChildren( gameObject , CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_BUTTON_UNPRESSED_OBJ] );
		
		Renderer renderer = null;
		m_rPressedMaterial = CM_Utils.FindMaterialInChildren( m_rPressedButton , m_strMaterialName , out renderer );
		m_rUnpressedMaterial = CM_Utils.FindMaterialInChildren( m_rUnpressedButton , m_strMaterialName , out renderer );
		
		m_rPressedMaterial.SetTextureScale( CM_Utils.m_strMainTexName, m_vFrameSize );
		m_rUnpressedMaterial.SetTextureScale( CM_Utils.m_strMainTexName, m_vFrameSize );
		
		// The unpressed look uses the channel's frame index and the pressed look uses the next
		// one: red 0 and 1, green 2 and 3, blue 4 and 5.
		m_rUnpressedMaterial.SetTextureOffset( CM_Utils.m_strMainTexName, CM_Utils.GetTextureOffset( m_vFrameSize, GetFrameIndex( m_eChannel ) ) );
		m_rPressedMaterial.SetTextureOffset( CM_Utils.m_strMainTexName , CM_Utils.GetTextureOffset( m_vFrameSize, GetFrameIndex( m_eChannel ) + 1 ) );
		
		m_rectActivationArea = new Rect( 0.0f , 0.0f , 0.0f , 0.0f );
		// The area is 70% of a cell on each axis, centred on the button's x and y. The z
		// coordinate is ignored here and in both Contains tests below.
		m_rectActivationArea.width = CM_WorldDescriptor.CellSize.x * 0.7f;
		m_rectActivationArea.height = CM_WorldDescriptor.CellSize.y * 0.7f;
		m_rectActivationArea.center = new Vector2( transform.position.x , transform.position.y );

	}
	
	// Use this for initialization
	public override void Start()
	{
		base.Start();
		
		// Only level objects with PROP_CAN_USE_BUTTONS are tested against the activation area.
		m_vGOToCheck = m_rGameLevel.GetLevelObjectsWithProperty( Property.PROP_CAN_USE_BUTTONS );
		CurrentState = (int)States.STATE_ON;
	}

	private void InitializeOffState()
	{
		m_rPressedButton.SetActiveRecursively( false );
		m_rUnpressedButton.SetActiveRecursively( false );
	}
	
	private void UpdateOffState()
	{
		
	}

	private void InitializeOnState()
	{
		m_eCurrentInteraction = InteractionType.INTTYPE_NONE;
		m_rPressedButton.SetActiveRecursively( false );
		m_rUnpressedButton.SetActiveRecursively( true );
	}

	private void UpdateOnState()
	{
		// The button counts as pressed when at least one active object from the list has its x and
		// y inside the area; the loop stops at the first match.
		bool bPressed = false;
		foreach ( CM_LevelObject go in m_vGOToCheck )
			if ( m_rectActivationArea.Contains( new Vector2( go.transform.position.x , go.transform.position.y ) ) && go.LevelObjectActive )
			{
				bPressed = true;
				break;
			}
		
		if ( bPressed ) 
		{
			m_rPressedButton.SetActiveRecursively( true );
			m_rUnpressedButton.SetActiveRecursively( false );	
		}
		else
		{
			m_rPressedButton.SetActiveRecursively( false );
			m_rUnpressedButton.SetActiveRecursively( true );			
		}
			
		// Advances the interaction phase once per step. NONE or RELEASE while pressed gives PRESS
		// and plays a sound; PRESS while still pressed gives HOLD; HOLD or PRESS once released
		// gives RELEASE; RELEASE while still released returns to NONE. HOLD while pressed matches
		// no branch and stays HOLD. Example: three pressed steps then two released steps give
		// PRESS, HOLD, HOLD, RELEASE, NONE.
		if ( bPressed && ( m_eCurrentInteraction == InteractionType.INTTYPE_NONE || m_eCurrentInteraction == InteractionType.INTTYPE_RELEASE ) )
		{
			m_eCurrentInteraction = InteractionType.INTTYPE_PRESS;
			CM_AudioManager.Instance.PlaySoundAtPoint( CM_Utils.SFXId.SFX_BUTTON_PRESSED , transform.position );
		}
		else if ( bPressed && m_eCurrentInteraction == InteractionType.INTTYPE_PRESS ) {
			m_eCurrentInteraction = InteractionType.INTTYPE_HOLD;
		}
		else if ( !bPressed && ( m_eCurrentInteraction == InteractionType.INTTYPE_HOLD || m_eCurrentInteraction == InteractionType.INTTYPE_PRESS ) ) {

			m_eCurrentInteraction = InteractionType.INTTYPE_RELEASE;
		}
		else if ( !bPressed && m_eCurrentInteraction == InteractionType.INTTYPE_RELEASE ) {
			m_eCurrentInteraction = InteractionType.INTTYPE_NONE;
		}
			
		
		// Sends the non-draw channel message only when the current phase is in the mask. With the
		// default mask that is only the step on which the phase becomes PRESS.
		if ( HasInteraction( m_eCurrentInteraction ) )
		{
			m_rMessageHandler.SendMessage( null , new CM_BaseMessage( GetMessageId( m_eChannel , false ) , m_rMessageHandler ) );
		}
	}
	
	private bool HasInteraction( InteractionType eInteractionType )
	{
		return (m_uInteractionMask & (uint)eInteractionType) != 0x00;
	}
	
	/// <summary>
	/// Maps a channel to its message id, choosing the draw-mode variant when bDrawMode is true;
	/// CHANNEL_NONE and any other value give MSGID_NONE. Doors call this too, so buttons and doors
	/// agree on ids.
	/// </summary>
	public static MessageID GetMessageId( Channel eChannel , bool bDrawMode )
	{
		MessageID eOut = MessageID.MSGID_NONE;
		switch ( eChannel )
		{
		case Channel.CHANNEL_RED:
			eOut = bDrawMode ? MessageID.MSGID_DRAW_CHANNEL_RED : MessageID.MSGID_CHANNEL_RED;
			break;
			
		case Channel.CHANNEL_BLUE:
			eOut = bDrawMode ? MessageID.MSGID_DRAW_CHANNEL_BLUE : MessageID.MSGID_CHANNEL_BLUE;
			break;

		case Channel.CHANNEL_GREEN:
			eOut = bDrawMode ? MessageID.MSGID_DRAW_CHANNEL_GREEN : MessageID.MSGID_CHANNEL_GREEN;
			break;
		default:
			break;
		}
		return eOut;
	}
	
	/// <summary>
	/// Returns the first of the channel's two frames; the pressed frame is this value plus one. Any
	/// other channel gives -1.
	/// </summary>
	private int GetFrameIndex( Channel eChannel )
	{
		int iOut = -1;
		switch ( eChannel )
		{
		case Channel.CHANNEL_RED:
			iOut = 0;
			break;
		case Channel.CHANNEL_GREEN:
			iOut = 2;
			break;
		case Channel.CHANNEL_BLUE:
			iOut = 4;
			break;
		default:
			break;
		}
		return iOut;
	}
	
	/// <summary>
	/// Sends the draw-mode message and plays the drawing sound once when a position enters the
	/// area. The flag blocks repeats until a position outside the area resets it.
	/// </summary>
	public override void CheckSmellCreation (Vector3 vPosition)
	{
		if ( m_rectActivationArea.Contains( new Vector2( vPosition.x , vPosition.y ) ) )
		{
			
			if ( !m_bDrawFeedbackActive )
			{
				m_rMessageHandler.SendMessage( null , new CM_BaseMessage( GetMessageId( m_eChannel , true ) , m_rMessageHandler ) );
				CM_AudioManager.Instance.PlaySoundAtPoint( CM_Utils.SFXId.SFX_BUTTON_DRAWING , transform.position );
				m_bDrawFeedbackActive = true;
			}	
		
		}
		else
		{
			m_bDrawFeedbackActive = false;
		}
	}
	
	// Update is called once per frame
	public override void Update ()
	{
		if ( Debug.isDebugBuild )
		{
			// Debug-only shortcut: pressing F2 sends the channel message while the button is on,
			// even with nothing on the button.
			if ( CurrentState == (int)States.STATE_ON && Input.GetKeyDown( KeyCode.F2 ) )
			{
				m_rMessageHandler.SendMessage( null , new CM_BaseMessage( GetMessageId( m_eChannel , false ), m_rMessageHandler ) );
			}
		}
		
		base.Update ();
	}
	
	public override void FixedUpdate()
	{
		// Only the on and off states have update logic; any other state value skips straight to
		// the base update.
		switch ( (States)CurrentState )
		{
			case States.STATE_OFF:
				UpdateOffState();	
			break;
			case States.STATE_ON:
				UpdateOnState();
			break;
		}
		
		base.FixedUpdate();
	}
	
	public override void SaveCurrentState()
	{
		// When several state requests are queued, only the last one is applied. Its initializer
		// runs before the base class saves the state.
		if ( m_vChangeStateRequest.Count > 0 )
		{
			NextState = (int)m_vChangeStateRequest[m_vChangeStateRequest.Count-1];
			m_vChangeStateRequest.Clear();
			
			switch ( (States)NextState )
			{
				case States.STATE_OFF:
					InitializeOffState();
				break;
				case States.STATE_ON:
					InitializeOnState();
				break;
			}
		}
		
		base.SaveCurrentState ();
	}
	
	
}
