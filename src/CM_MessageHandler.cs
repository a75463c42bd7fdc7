using UnityEngine;
using System.Collections;

/**
 * Every object capable of receiving and sending messages must have its 
 * own CM_MessageHandler. By design these instances are automatically
 * created and registered to the message dispatcher.
 *  */
public class CM_MessageHandler
{
    /// Every handler has an ID (adderss), which is automatically assigned 
    /// by CM_MessageDispatcher upon registration. Do not give a MessageHandler an id yourself.
    private uint m_uId = 0;
    private bool m_bEnable = true;
    private static readonly int m_siBaseCapacity = 5;

    /// A reference to a message dispatcher.
    private CM_MessageDispatcher m_rMessageDispatcher = null;

    // Returns the internal handler adddress.
    public uint Id
    {
        get { return m_uId; }
        set { m_uId = value; }
    }

    /// This property will enable / disable the handler from processing a message.
    public bool Enable
    {
        get { return m_bEnable; }
        set { m_bEnable = value; }
    }

    /// <summary>
    /// True only between delivery in FixedUpdate and the cleanup at the start of the next one.
    /// </summary>
    public bool HasMessages
    {
        get { return m_qReceivedMessages.Count > 0; }
    }
	
    // Constructor
    public CM_MessageHandler()
    {
        m_uId = 0;
        m_bEnable = true;
        // Must exist before AddToDispatcher, since from then on the dispatcher may call
        // CleanMessages and ReceiveMessage.
        m_qReceivedMessages = new Queue(m_siBaseCapacity);
        // Creates the dispatcher GameObject if none exists yet.
        m_rMessageDispatcher = CM_MessageDispatcher.Instance();
        AddToDispatcher();
    }

    /// Adds a message handler to global dispatcher
    public void AddToDispatcher() 
    {
		// Calling this twice adds a second entry with a new Id, and broadcasts then arrive twice.
		m_rMessageDispatcher.AddListener(this);
    }
	
	/// Removes a message handler from the global dispatcher.
    public void RemoveFromDispatcher()
    {
        m_rMessageDispatcher.RemoveListener(this);
    }

    /// Enqueues messages sent to the dispatcher for later inspection.
    public void ReceiveMessage(CM_BaseMessage rMessage)
    {
        // Only queued, never processed here; the Enable flag is not checked.
        m_qReceivedMessages.Enqueue(rMessage);
    }

    /// Send a message to the dispatcher
    public void SendMessage(CM_MessageHandler rTarget, CM_BaseMessage rMessage)
    {
        // A null target broadcasts to all handlers, including this one.
        m_rMessageDispatcher.RequestSendMessage(rTarget, rMessage);
    }
	
	/// Cleans the queue of all messages.
	public void CleanMessages()
	{
		m_qReceivedMessages.Clear();
	}

    /// Inspects the message queue for a specific message id, and returns it if found. 
    /// Returns null if no message with that id has been received.
    public CM_BaseMessage ReceivedMessageWithID(MessageID eMessageID)
    {
        CM_BaseMessage rMessage = null;
        // Returns the oldest match, since the queue keeps arrival order.
        foreach (CM_BaseMessage currentMessage in m_qReceivedMessages)
        {
            if (currentMessage.m_eMessageID == eMessageID)
            {
                rMessage = currentMessage;
                break;
            }
        }
        return rMessage;
    }

	/// <summary>
	/// Returns a new list in arrival order; it is empty, never null, when nothing matches.
	/// </summary>
	public ArrayList ReceivedMessagesWithID(MessageID eMessageID)
	{
		ArrayList messages = new ArrayList();
		foreach(CM_BaseMessage currentMessage in m_qReceivedMessages)
		{
			if (currentMessage.m_eMessageID == eMessageID)
			{
				messages.Add(currentMessage);
			}
		}
		return messages;
		
	}
	
	// A queue of received messages
    protected Queue m_qReceivedMessages = null;
}
