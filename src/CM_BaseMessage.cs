/**
 * A base message class that represents a generic message. 
 * This base class can be specialised for more specific message types.
 *  */
public class CM_BaseMessage
{
	/// <summary>
	/// A broadcast hands this same instance to every handler, so a change made by one receiver is
	/// seen by all.
	/// </summary>
	public CM_BaseMessage(MessageID eMessageID, CM_MessageHandler rSender)
	{
		m_eMessageID = eMessageID;
		m_rSender = rSender;
	}
	
    /// The message id of this instance.
    public MessageID m_eMessageID = MessageID.MSGID_NONE;
        
    /// The sender of this message.
    public CM_MessageHandler m_rSender = null;
}
