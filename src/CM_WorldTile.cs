/*
 * Holds one grid tile's data: Awake marks left and top walls from tagged child objects, copies the
 * coordinate into an export struct, then disables the component.
 */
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
    /// <summary>
    /// The setter also writes the export copy, so ExportData stays in step only when the value is
    /// assigned through this property.
    /// </summary>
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
        string sWallEnableTag = CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_WALL_ENABLE];
        string sWallInvisibleTag = CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_WALL_INVISIBLE];

		/// left-wall
		GameObject oLeftWall;
		m_bLeftWall = false;
		oLeftWall = CM_Utils.FindInChildren( gameObject, "left-wall" );

		if( oLeftWall != null )
        {
            // Either tag counts as a wall, so invisible walls block like visible ones.
            if (oLeftWall.tag == sWallEnableTag || oLeftWall.tag == sWallInvisibleTag)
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
            if (oTopWall.tag == sWallEnableTag || oTopWall.tag == sWallInvisibleTag)
            {
                m_bTopWall = true;
            }
		}
		
        // Init export data
        m_exportData.m_expTileCoord = m_vTileCoord;
        // Disabling the component here leaves it working only as a data holder once setup is done.
        enabled = false;
	}
}
