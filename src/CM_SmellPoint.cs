/*
 * Represents one point in a doubly linked chain reached through Next and Prev. It carries a
 * reachability state, flags, a smell grade and a position that may be adjusted apart from its base
 * point. A snapshot of the base position, both links and the grade can be saved, restored and
 * cleared; state, flags and adjustments are not part of it. The constructor clears the snapshot,
 * so SavedForRestore is false and OriginalSmellGrade is SmellGradeNormal until SaveBackupData
 * runs.
 */
using UnityEngine;

public class CM_SmellPoint
{
    //Members
    public enum States
    {
        STATE_REACHABLE,
        STATE_NOT_REACHABLE,
        STATE_DELETABLE,
        STATE_INREPOSITORY
    };

    /// <summary>
    /// Reference grades; a cleared snapshot reports SmellGradeNormal.
    /// </summary>
    public static readonly float SmellGradeNothing = 0.0f;
    public static readonly float SmellGradeNormal = 1.0f;
    public static readonly float SmellGradeHigh = 2.0f;

    private States m_eCurrentState;
    private SaveData m_savedData;
    private bool m_bIsPermanentPoint;
    private bool m_bConfirmed = true;

    private Vector3 m_vPoint;
	private Vector3 m_vAdjustedPoint;
    private string m_strName;

	private CM_SmellPoint m_rNextSmellPoint;
	private CM_SmellPoint m_rPrevSmellPoint;

    private float m_fSmellGrade;

    private struct SaveData
    {
        public Vector3 m_v3OriginalPoint;
        public bool m_bSavedForRestore;
        public CM_SmellPoint m_spNext;
        public CM_SmellPoint m_spPrev;
        public float m_fSmellGrade;
        public SaveData(Vector3 v3OriginalPoint, bool bSavedForRestore,
            CM_SmellPoint spNext, CM_SmellPoint spPrev, float fSmellGrade)
        {
            this.m_v3OriginalPoint = v3OriginalPoint;
            this.m_bSavedForRestore = bSavedForRestore;
            this.m_spNext = spNext;
            this.m_spPrev = spPrev;
            this.m_fSmellGrade = fSmellGrade;
        }
    }

    //Properties
    public bool IsConfirmed
    {
        get
        {
            return m_bConfirmed;
        }
        set
        {
            m_bConfirmed = value;
        }
    }

    public CM_SmellPoint.States CurrentState
    {
        get
        {
            return this.m_eCurrentState;
        }
        set
        {
            this.m_eCurrentState = value;
        }
    }

	public Vector3 Point
	{
		get
		{
			return this.m_vPoint;
		}
		set
		{
			this.m_vPoint=value;
            this.m_vPoint.z = CM_Utils.m_fSmellPointZPos;
			// Setting the base point forces z to the shared smell-point depth and discards any
			// adjustment, so IsAdjusted turns false.
			this.m_vAdjustedPoint=this.m_vPoint;
		}
	}

	public bool IsAdjusted
	{
		get
		{
			return this.m_vPoint!=this.m_vAdjustedPoint;
		}
	}

    public bool IsPermanent
    {
        get
        {
            return this.m_bIsPermanentPoint;
        }
        set
        {
            this.m_bIsPermanentPoint = value;
        }
    }

	/// <summary>
	/// When the two points compare equal the base point is returned; the setter keeps the given z,
	/// so an adjustment that differs only in z still makes IsAdjusted true.
	/// </summary>
	public Vector3 AdjustedPoint
	{
		get
		{
			if(!this.IsAdjusted)
			{
				return this.m_vPoint;
			}

			return this.m_vAdjustedPoint;
		}
		set
		{
			this.m_vAdjustedPoint=value;
		}
	}

    public bool SavedForRestore
    {
        get
        {
            return this.m_savedData.m_bSavedForRestore;
        }
    }

	public string Id
	{
		get
		{
			return this.m_strName;
		}
	}

	public CM_SmellPoint Next
	{
		get
		{
			return this.m_rNextSmellPoint;
		}
		set
		{
			this.m_rNextSmellPoint=value;
		}
	}

	public CM_SmellPoint Prev
	{
		get
		{
			return this.m_rPrevSmellPoint;
		}
		set
		{
			this.m_rPrevSmellPoint=value;
		}
	}

    public float SmellGrade
    {
        get
        {
            return this.m_fSmellGrade;
        }
        set
        {
            this.m_fSmellGrade = value;
        }
    }

    public float OriginalSmellGrade
    {
        get
        {
            return this.m_savedData.m_fSmellGrade;
        }
    }

	public CM_SmellPoint(Vector3 vPosition, States eInitState, string strName,
		CM_SmellPoint rPrevSmellPoint, CM_SmellPoint rNextSmellPoint, float fGrade)
	{
        this.m_bConfirmed = true;

		this.m_strName = strName;
		this.Point=vPosition;
		this.CurrentState=eInitState;
		this.m_rPrevSmellPoint = rPrevSmellPoint;

		this.m_rNextSmellPoint = rNextSmellPoint;
		this.m_vAdjustedPoint = this.m_vPoint;
        this.m_fSmellGrade = fGrade;
        CleanBackupData();
    }

    public void SaveBackupData()
    {
        // Links are stored as references, so restoring brings back the same neighbour objects in
        // whatever state they are then.
        m_savedData.m_bSavedForRestore = true;
        m_savedData.m_v3OriginalPoint = this.Point;
        m_savedData.m_spNext = this.Next;
        m_savedData.m_spPrev = this.Prev;
        m_savedData.m_fSmellGrade = this.m_fSmellGrade;
    }

    public void RestoreBackupData()
    {
        // Marks the snapshot as saved even after it was cleared; in that case the point goes to
        // the origin at smell-point depth, both links become null and the grade becomes 1.
        m_savedData.m_bSavedForRestore = true;
        // Going through Point reapplies the z depth and drops any adjustment.
        this.Point = m_savedData.m_v3OriginalPoint;
        this.Next = m_savedData.m_spNext;
        this.Prev = m_savedData.m_spPrev;
        this.m_fSmellGrade = m_savedData.m_fSmellGrade;
    }

    public void CleanBackupData()
    {
        m_savedData.m_bSavedForRestore = false;
        m_savedData.m_v3OriginalPoint = Vector3.zero;
        m_savedData.m_spNext = null;
        m_savedData.m_spPrev = null;
        m_savedData.m_fSmellGrade = SmellGradeNormal;
    }
}
