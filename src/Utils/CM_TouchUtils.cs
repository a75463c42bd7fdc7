using UnityEngine;

/// \brief Cross-platform touch management
public struct CM_PointerInfo
{
    public enum PointerSource
    {
        SOURCE_NONE = -1,

        SOURCE_FINGER = 0,
        SOURCE_STYLUS = 1
    };

    public int m_iFingerIndex;			// UNITY_ANDROID, IOS: Touch-screen finger index
    /// <summary>
    /// A default-constructed value has SOURCE_FINGER (0) here, not SOURCE_NONE.
    /// </summary>
    public PointerSource m_eSource;
    public Vector3 m_vPosition;			// Pointer starting position
};
