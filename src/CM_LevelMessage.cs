using UnityEngine;

/**
 * This message is used to dispatch a message regarding to a level object.
 * It can be a deadly element, so we will pass it if needed.
 *  */
public class CM_LevelMessage : CM_BaseMessage
{
	/// The CM_LevelMessage constructor. The message ID, the message sender and a level object are required.
    public CM_LevelMessage(MessageID eMessageID, CM_MessageHandler rSender, CM_LevelObject rLevelObject) : base(eMessageID, rSender)
	{
		// Nothing here checks for null, so receivers should test the level object before use.
		m_rLevelObject = rLevelObject;
	}
	
    /// The CM_LevelObject reference
	public CM_LevelObject m_rLevelObject = null;
}
