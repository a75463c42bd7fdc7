/*
 * Keeps a grass tile idle during editing and, during the run phase, lowers the tile property of
 * its own cell by m_fMalusGrade. FixedUpdate turns run-phase and edit-phase messages into
 * CurrentState assignments. SaveCurrentState reduces the pending requests to one NextState and
 * runs the matching Initialize method. Only entering on notifies the path manager; entering idle
 * does nothing.
 */
using System.Collections;
using UnityEngine;

public class CM_Grass : CM_TileModifier
{
    public enum States
    {
        STATE_NONE = -1,
        STATE_IDLE,
        STATE_ON,
    };

    /// <summary>
    /// Subtracted from the tile property of the grass's own cell while on.
    /// </summary>
    private readonly float m_fMalusGrade = 1;

    public override void Awake()
    {
        m_eObjectType = CM_LevelObject.Type.TYPE_GRASS;

        base.Awake();
    }

    public override void Start()
    {
        base.Start();

        // Starts idle; only the run-phase message moves it to on.
        CurrentState = (int)States.STATE_IDLE;
    }

    // --------------------------------------------------------
    // Apply Modifier
    // --------------------------------------------------------

    public override void ApplyModificator(ArrayList i_worldtile)
    {
        // Only the single cell under the grass is changed, and a negative index leaves the list
        // untouched.
        if (CurrentState == (int)States.STATE_ON)
        {
            Vector3 vSingleLevCell = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(this.transform.position);
            int index = m_rGameLevel.WorldDescriptor.CellToVectorIndex(vSingleLevCell);
            if (index >= 0)
            {
                // The entry is read, changed and stored back, so the change holds even if
                // ExportData is a value type boxed in the list.
                CM_WorldTile.ExportData l_worldtileData = (CM_WorldTile.ExportData)i_worldtile[index];
                l_worldtileData.m_expTileProperty -= m_fMalusGrade;
                i_worldtile[index] = l_worldtileData;
            }
        }
    }

    // --------------------------------------------------------
    // FixedUpdate
    // --------------------------------------------------------
    public override void FixedUpdate()
    {
        switch ((States)CurrentState)
        {
            case States.STATE_IDLE:
                UpdateIdleState();
                break;
            case States.STATE_ON:
                UpdateONState();
                break;
            default:
                break;
        }

        base.FixedUpdate();
    }

    // --------------------------------------------------------
    // SaveCurrentState
    // --------------------------------------------------------
    public override void SaveCurrentState()
    {
        if (m_vChangeStateRequest.Count > 0)
        {
            ArrayList vCopy = m_vChangeStateRequest.Clone() as ArrayList;

            m_vChangeStateRequest.Clear();

            // An idle request outranks every other, so [ON, IDLE] gives IDLE. Otherwise the last
            // request wins, and a debug build warns when there were several.
            bool bEdit = false;
            foreach (int i in vCopy)
            {
                if (i == (int)States.STATE_IDLE)
                {
                    bEdit = true;
                }
            }

            if (bEdit)
            {
                NextState = (int)States.STATE_IDLE;
            }
            else
            {
                NextState = (int)vCopy[vCopy.Count - 1];

                if (Debug.isDebugBuild && vCopy.Count > 1)
                {
                    Debug.LogWarning("ATTENZIONE " + name + " ha subito piÃ¹ di un cambio di stato nello stesso frame.");
                }
            }

            switch ((States)NextState)
            {
                case States.STATE_IDLE:
                    InitializeIdleState();
                    break;
                case States.STATE_ON:
                    InitializeONState();
                    break;

                default:
                    break;
            }
        }

        base.SaveCurrentState();
    }

    // --------------------------------------------------------
    // IDLE
    // --------------------------------------------------------
    void InitializeIdleState()
    {

    }

    void UpdateIdleState()
    {
        if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_RUN_PHASE) != null)
        {
            CurrentState = (int)States.STATE_ON;
        }
    }

    // --------------------------------------------------------
    // ON
    // --------------------------------------------------------
    void InitializeONState()
    {
        // The path manager is notified only on entering on; returning to idle sends nothing from
        // this class.
        MessageHandler.SendMessage(m_rGameLevel.PathManager.MessageHandler, new CM_LevelMessage(MessageID.MSGID_TILEMODIFIER_CHANGESTATE, MessageHandler, this));
    }

    void UpdateONState()
    {
        if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_EDIT_PHASE) != null)
        {
            CurrentState = (int)States.STATE_IDLE;
        }
    }
}
