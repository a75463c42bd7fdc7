using UnityEngine;
using System.Collections;

/**
 * This class handles the message passing across registered handlers. When registering it provides an ID (address).
 * When sending a message it's possible to pass a message object.
 * Messages are asynchronous. First, they are queued and then dispatched during FixedUpdate cycle.
 * It's possible to inspect which messages have been dispatched.
 * Implements the singleon design pattern.
 *  */
public class CM_MessageDispatcher : MonoBehaviour
{
    // This struct contains information about a message that should be dispatched.
    private struct MessageInfo
    {
        public MessageInfo(CM_MessageHandler rTarget, CM_BaseMessage rMessage)
        {
            m_rTarget = rTarget;
            m_rMessage = rMessage;
		}
		
        public CM_MessageHandler m_rTarget;
        public CM_BaseMessage m_rMessage;
    }
	
    /// Used for registering the handlers. An address will be assigned per unique handler, which can then be used when sending the message.
    private uint m_uIdGenerator = 0;
    /// <summary>
    /// Starting capacities only; Queue and ArrayList grow past them as needed.
    /// </summary>
    private static readonly int m_iQueueCapacity = 30;
    private static readonly int m_iListCapacity = 200;
    private Queue m_vMessageQueue = null;
    private ArrayList m_vHandlers = null;

    private static CM_MessageDispatcher m_rInstance = null;

    /// Message dispatcher instantiation entry point.
    /// Message dispatcher is a singleton, therfore any calls to Instance will either
    /// instantiate a new object of retrieve the existing one.
    public static CM_MessageDispatcher Instance()
    {
        if (m_rInstance == null)
        {
            // Created lazily on first use, so the first message handler constructed brings the
            // dispatcher into existence.
            GameObject dispatcher = new GameObject();
            dispatcher.AddComponent<CM_MessageDispatcher>();
            dispatcher.name = "MessageDispatcher";
            // Keeps the dispatcher, its handler list and its ID counter alive across scene loads.
            DontDestroyOnLoad(dispatcher);
            // Unity runs Awake inside AddComponent, so the queue and handler list already exist
            // when the first AddListener arrives.
            m_rInstance = dispatcher.GetComponent<CM_MessageDispatcher>();
        }
        return m_rInstance;
    }
	
	// Use this for initialization.
    public void Awake()
    {
        m_vMessageQueue = new Queue(m_iQueueCapacity);
        m_vHandlers = new ArrayList(m_iListCapacity);
    }

    public void OnEnable()
    {
    }

    public void OnDestroy()
    {
        // The next Instance() call then builds a new dispatcher whose handler list is empty and
        // whose IDs restart at 0.
        m_rInstance = null;
    }
	
	// Called every fixed step - dispatch messages.
    public void FixedUpdate()
    {
        // Clean up not needed messages 
        foreach (CM_MessageHandler handler in m_vHandlers)
        {
			// Previous step's messages are cleared before new ones are delivered, so a delivered
			// message stays inspectable until the next FixedUpdate.
			handler.CleanMessages();
        }

		// Dispatch messages
        while (m_vMessageQueue.Count > 0)
        {
            MessageInfo messageInfo = (MessageInfo)m_vMessageQueue.Dequeue(); 
            if (messageInfo.m_rTarget == null)
            {
                // A null target means broadcast to everyone
                foreach (CM_MessageHandler handler in m_vHandlers)
                {
                    // The sender receives its own broadcast too.
                    handler.ReceiveMessage(messageInfo.m_rMessage);
                }
            }
            else
            {
                messageInfo.m_rTarget.ReceiveMessage(messageInfo.m_rMessage);
            }
        }

        m_vMessageQueue.Clear();
    }

    /// Adds a listener to the dispatcher. This method will assign an unique ID to the listener.
    public void AddListener(CM_MessageHandler rListener)
    {
        m_vHandlers.Add(rListener);
        // IDs are never reused after RemoveListener; the uint counter wraps to 0 after 2^32
        // registrations.
        rListener.Id = m_uIdGenerator;
        m_uIdGenerator++;
    }

    /// Removes a listener from the dispatcher.
    public void RemoveListener(CM_MessageHandler rListener)
    {
        // Removing a handler that is not registered does nothing.
        m_vHandlers.Remove(rListener);
    }

    /// Sends a message to the dispatcher for subsequent dispatching.
    public void RequestSendMessage(CM_MessageHandler rTarget, CM_BaseMessage rMessage)
    {
        // Not delivered until the next FixedUpdate; a null target broadcasts to every registered
        // handler.
        m_vMessageQueue.Enqueue(new MessageInfo(rTarget, rMessage));
    }
}
