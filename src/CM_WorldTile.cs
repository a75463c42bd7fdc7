using UnityEngine;

public class CM_WorldTile : MonoBehaviour
{
    public struct ExportData
    {
        public Vector2 	m_expTileCoord;	// tile (x,y) coordinates
        public float 	m_expTileProperty;	// tile property
    };
    public ExportData 	m_exportData;

	public Vector2 m_vTileCoord;
	private bool   m_bLeftWall;
	private bool   m_bTopWall;

    private float m_fTileProperty;
    public float TileProperty
    {
        get { return m_fTileProperty; }
        set
        {
            m_fTileProperty = value;
            m_exportData.m_expTileProperty = value;
        }
    }

    public bool HasLeftWall
    {
        get { return m_bLeftWall; }
        set { m_bLeftWall = value; }
    }
    public bool HasTopWall
    {
        get { return m_bTopWall; }
        set { m_bTopWall = value; }
    }

    public void OnEnable()
	{
	}

	public void Awake()
	{
        string sWall0 = CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_WALL_ENABLE];
        string sWall1 = CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_WALL_INVISIBLE];

		/// left-wall
		GameObject oLeftWall;
		m_bLeftWall = false;
		oLeftWall = CM_Utils.FindInChildren( gameObject, "left-wall" );

		if( oLeftWall != null )
        {
            if (oLeftWall.tag == sWall0 || oLeftWall.tag == sWall1)
            {
                m_bLeftWall = true;
            }
		}
		
        /// top-wall
		GameObject oTopWall;
		m_bTopWall = false;
		oTopWall = CM_Utils.FindInChildren( gameObject, "top-wall" );

		if( oTopWall != null )
		{
            if (oTopWall.tag == sWall0 || oTopWall.tag == sWall1)
            {
                m_bTopWall = true;
            }
		}
		
        // Init export data
        m_exportData.m_expTileCoord = m_vTileCoord;
        enabled = false;
	}
}
