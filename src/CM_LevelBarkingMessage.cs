using UnityEngine;

/**
 * This message is used to dispatch a message whenever the 
 * dog is barking.
 *  */
public class CM_LevelBarkingMessage : CM_LevelMessage
{
	/// The CM_LevelBarkingMessage constructor. The message sender, a level object and the hit information are required.
    public CM_LevelBarkingMessage(CM_MessageHandler rSender, CM_LevelObject rLevelObject, RaycastHit hitInfo) : base(MessageID.MSGID_DOG_IS_BARKING, rSender, rLevelObject)
	{
        // RaycastHit is a struct, so the hit is copied here; later raycasts into the caller's
        // variable leave this message unchanged.
        m_hitInfo = hitInfo;
	}

    /// This struct stores hit information about raycasting
    public RaycastHit m_hitInfo = new RaycastHit();
}
