using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Owns the smell trail. The trail is a doubly linked list of CM_SmellPoint anchored at the goal
/// (m_rFirstSmellPoint). Points outside the trail wait in m_SmellPointsRepository and are recycled
/// as the trail grows and shrinks.
/// </summary>
public class CM_PathManager : CM_LevelObject
{
	#region Editor Properties

	public GameObject			m_rSmellPointPrefab;

	#endregion

	#region States

	public enum States
	{
		STATE_NONE = -1,
		STATE_PLAY,
		STATE_DRAWING,
		STATE_COUNT
	};

	public enum TouchMode
	{
		MODE_NONE = -1,
		MODE_NOTOUCH,			   // toccato vuoto
		MODE_DRAWING_RIGHT,		   // disegnato nuovo con barra piena
		MODE_DRAWING_WRONG,		   // disegnato non continuativo
		MODE_TRACING_RIGHT,		   // tracciato tutto con barra piena
		MODE_TRACING_WRONG,		   // tracciato non continuativo
		MODE_TRACING_EMPTY,		   // tracciato tutto con barra vuota
		MODE_DRAWING_EMPTY,		   // disegnato tutto nuovo con barra vuota (l'origine si sposta sull'ultimo punto disegnato)
	}

	private enum DrawSmellPointsResults
	{
		RES_NONE = -1,
		RES_DRAWING = 0,			// disegnato barra piena
		RES_START_TRACING,			// non disegnato barra piena
		RES_EMPTY_SMELLBAR,			// disegnato barra vuota (l'origine si sposta sull'ultimo punto disegnato)
	}
	#endregion
	
	/// <summary>
	/// Remaining smell captured when play starts. ActualSmellAmount returns it for as long as the
	/// play state lasts.
	/// </summary>
	float	m_fSmellSavedQuantity;

	public float	m_fSamplingDistance = 1.0f;
	public float	m_fConnectionDistance = 1.0f;
	public float	m_fErasingSize = 1.0f;
	public float	m_fEmphatizeSize = 0.5f;
    
    /// <summary>
    /// Share of the consumed smell that UpdateDrawingState keeps confirmed. The setter clamps it to
    /// [0, 1], so 1.4 becomes 1. Every drawing step resets it to 1.
    /// </summary>
    private float   m_fComsumedSmellActualRatio = 1.0f;

	// Variabili di comodo per ottimizzare i controlli
	private Vector3	m_vRepositoryPosition = new Vector3(20.0f, 0.0f, CM_Utils.m_fSmellPointZPos);
	private Vector3	m_vLastTouchPosition = Vector3.zero;
	private Vector3	m_vLastTouchPosition_2D = Vector3.zero;
	
	/// <summary>
	/// Pool of unused points. Every point is meant to be either linked into the trail or parked
	/// here.
	/// </summary>
	private Stack		m_SmellPointsRepository;
	private CM_SmellPoint	m_rFirstSmellPoint;

	// Variabili di comodo
	private bool		m_bFirstPointToDraw;
	private bool		m_bConnected = false;
	private TouchMode	m_eTouchState = TouchMode.MODE_NONE;

	private Plane		m_rTouchPlane;
	private bool		m_bTraceLine;
	private bool		m_bWantUseBold;

	private ArrayList	m_vTileModifiers;
	
	private ArrayList	m_vCreationFeedbackObjects;
	
	private CM_SmellPoint		m_rDrawnOnWallSmellPoint;
	private CM_FeedbackObject	m_rDrawOnWallFeedback;
	
	private	AudioSource			m_rDrawWrongAudioSource;

    // ottieni lo SmellPoint di partenza (in pratica il traguardo)
    public CM_SmellPoint     StartPoint
    {
        get { return m_rFirstSmellPoint;}
    }

	/// <summary>
	/// Last point of the confirmed run that starts at the goal, or the goal itself if no confirmed
	/// point follows it. This requires Awake to have created the goal.
	/// </summary>
	public CM_SmellPoint ConnectionPoint
	{
		get
		{
			CM_SmellPoint rSmellPoint = m_rFirstSmellPoint;

		    while (rSmellPoint.Next != null && rSmellPoint.Next.IsConfirmed)
            {
                rSmellPoint = rSmellPoint.Next;
            }

            return rSmellPoint;
		}
	}

	/// <summary>
	/// Counts only the confirmed run from the goal and stops at the first unconfirmed point.
	/// </summary>
	public int PointsCount
	{
		get
		{
			int iCount = 0;

			CM_SmellPoint rSmellPoint = m_rFirstSmellPoint;

			while (rSmellPoint != null && rSmellPoint.IsConfirmed)
			{
				++iCount;
				
				rSmellPoint = rSmellPoint.Next;
			}

			return iCount;
		}
	}

    // ottieni le coordinate di schermo dell'ultimo tocco effettuato
	public Vector3 LastTouchPosition
	{
		get { return m_vLastTouchPosition; }
	}

	public Vector3 LastTouchPosition_2D
	{
		get { return m_vLastTouchPosition_2D; }
	}

	// ottieni la qunatità di fumo attuale (rimanente)
	public float ActualSmellAmount
	{
		get
		{
			float fActualSmellAmount = 0.0f;

			// During drawing, every point after the goal is subtracted, confirmed or not. Example:
			// total 10 and three following points of grade 1 give 7.
			if (CurrentState == (int)States.STATE_PLAY)
			{
				fActualSmellAmount = m_fSmellSavedQuantity;
			}
			else
			{
				fActualSmellAmount = TotalSmellAmount;

				CM_SmellPoint rSmellPoint = m_rFirstSmellPoint.Next;

				while (rSmellPoint != null)
				{
                    fActualSmellAmount -= rSmellPoint.SmellGrade;
                    rSmellPoint = rSmellPoint.Next;
				}
			}

			return fActualSmellAmount;
		}
	}

	// ottieni la qunatità di fumo attuale (rimanente) normalizzata
	public float NormalizedActualSmellAmount
	{
		get
		{
			float fActualSmellAmount = 0.0f;

			// A zero total yields 0 instead of dividing by zero.
			if (TotalSmellAmount > 0)
			{
				fActualSmellAmount = ActualSmellAmount / TotalSmellAmount;
			}

			return fActualSmellAmount;
		}
	}

    // Ottieni o imposta la quantità di puff residui
    public float SelectedSmellAmount
    {
        // Unlike ActualSmellAmount, drawing subtracts only the confirmed run, so unconfirmed
        // points count as still available here.
        get
        {
            float fSelectedSmellAmount = 0.0f;

            if (CurrentState == (int)States.STATE_PLAY)
            {
                fSelectedSmellAmount = ActualSmellAmount;
            }
            else
            {
                fSelectedSmellAmount = TotalSmellAmount;

                CM_SmellPoint rSmellPoint = m_rFirstSmellPoint.Next;

                while (rSmellPoint != null && rSmellPoint.IsConfirmed)
                {
                    fSelectedSmellAmount -= rSmellPoint.SmellGrade;
                    rSmellPoint = rSmellPoint.Next;
                }
            }

            return fSelectedSmellAmount;
        }
        set
        {
            // The setter does not change the selected amount. It stores the consumed-smell ratio
            // clamped to [0, 1].
            if (value < 0.0f)
            {
                m_fComsumedSmellActualRatio = 0.0f;
            }
            else if (value > 1.0f)
            {
                m_fComsumedSmellActualRatio = 1.0f;
            }
            else
            {
                m_fComsumedSmellActualRatio = value;
            }
        }
    }

    // Ottieni la quantita normalizza dei puff previsti
    public float NormalizedSelectedSmellAmount
    {
        get
        {
            float fSelectedSmellAmount = 0.0f;

            if (TotalSmellAmount > 0)
            {
                fSelectedSmellAmount = SelectedSmellAmount / TotalSmellAmount;
            }

            return fSelectedSmellAmount;
        }
    }
	
	// ottieni la qunatità totale di fumo
	public float TotalSmellAmount
	{
        get
        {
            return CM_AppDataManager.Instance().GetCurrentLevelSmellQuantity();
        }
	}

    // ottieni se il tocco attuale ha tracciato o disegnato i punti
    public TouchMode TouchState
    {
        get { return m_eTouchState; }
    }

	// ottieni lo stato della traccia: GROSSA o FINE
	public bool BoldLine
	{
		// Bold needs the bold request or the HUD shift, and the level must allow tracing as well.
		get { return (m_bWantUseBold || m_rGameLevel.LevelHUD.SmellShiftPressed) && m_rGameLevel.CanTrace; }
	}

	public bool CanUndo
	{
		get { return m_rGameLevel.CanUndo; }
	}

	public bool IsPathValid
	{
		get { return PathUpdate(); }
	}

    public bool CanDoGestures
    {
        // Gestures are blocked while the current touch is actively drawing or tracing.
        get { return (m_eTouchState != TouchMode.MODE_DRAWING_RIGHT && m_eTouchState != TouchMode.MODE_TRACING_RIGHT); }
    }

	public override void Awake()
	{
		// Set before base.Awake so the type is already in place while the base initialises.
		m_eObjectType = Type.TYPE_PATH_MANAGER;

		base.Awake();
		
		// crea e imposta il piano sul quale disegnare (serve per rilevare il tocco su dispositivi touch)
		m_rTouchPlane = new Plane(Vector3.forward, Vector3.zero);

		// calcolo il numero massimo di SmellPoint
		int iMaxSmellPoint = Mathf.FloorToInt(TotalSmellAmount / CM_SmellPoint.SmellGradeNormal);

		// inizializzazione puntatori
		m_SmellPointsRepository = new Stack(iMaxSmellPoint);
		m_rFirstSmellPoint = null;

		// preallocazione di tutti gli SmellPoint necessari
		for (int i = 0; i < iMaxSmellPoint; ++i)
		{
			// The pool holds floor(total / normal grade) points. Example: a total of 10 with a
			// normal grade of 0.5 gives 20. The goal is taken from this same pool.
			m_SmellPointsRepository.Push(CreateSmellPoint(i));
		}
		
		// crea il primo punto
		m_rFirstSmellPoint = GetSmellPointFromRepository();
		
		// posiziona il punto sul target
		m_rFirstSmellPoint.Point = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_GOAL]).transform.position;
		// The goal is permanent and confirmed. PathAdjust, ApplyTilesPropertiesToSmellPoints and
		// RestoreSavedSmellPoints skip permanent points, and every walk over the trail starts
		// here.
		m_rFirstSmellPoint.CurrentState = CM_SmellPoint.States.STATE_REACHABLE;
		m_rFirstSmellPoint.SmellGrade = CM_SmellPoint.SmellGradeNormal;
		m_rFirstSmellPoint.IsConfirmed = true;
		m_rFirstSmellPoint.IsPermanent = true;
		
		// If no source plays the wrong-drawing clip, the field stays null and that sound is simply
		// never played.
		AudioSource[] vAudioSources = GetComponents<AudioSource> ();
		
		for (int i = 0; i < vAudioSources.Length; ++i)
		{
			if (vAudioSources[i].clip.name == CM_Utils.m_sdictSoundNames[CM_Utils.SFXId.SFX_DRAWING_WRONG_TOUCH])
			{
				m_rDrawWrongAudioSource = vAudioSources[i];
			}
		}
	}
	
	public override void Start()
	{
		base.Start();
		
		m_vTileModifiers = m_rGameLevel.GetLevelObjectsWithProperty(CM_LevelObject.Property.PROP_TILE_MODIFIER);
		m_vCreationFeedbackObjects = m_rGameLevel.GetLevelObjectsWithProperty(CM_LevelObject.Property.PROP_SMELL_CREATION);

        if (CM_AppDataManager.Instance().RestartLevel != CM_AppDataManager.RestartType.RESTART_NONE ||
            GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SCENEMANAGER]) == null)
        {
            // A stored trail is reloaded only when restarting after a loss. Other restarts begin
            // from the goal alone.
            if (CM_AppDataManager.Instance().RestartLevel == CM_AppDataManager.RestartType.RESTART_FROM_LOSE)
            {
                LoadTrail();
            }
        }

        // Cominciamo sempre dalla modalità semplificata
        CurrentState = (int)States.STATE_DRAWING;
	}
	
	// Inizializzazione dello stato di disegno
	private void InitializeDrawingState()
	{
		ResetTouchState();
	}

	// Update dello stato di disegno
	private void UpdateDrawingState()
	{
        // Controllo di messaggi
		if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_RUN_PHASE) != null)
		{
			CurrentState = (int)States.STATE_PLAY;
		}

		// Rivaluto lo stato degli smellpoint in caso di modifiche sul fumo consumato
		float fTotalConsumedSmell = (TotalSmellAmount - ActualSmellAmount) * m_fComsumedSmellActualRatio;

        bool bSmellPointVacuum = false;
        bool bSmellPointsCreated = false;

		// The consumed smell, scaled by the ratio, is spent again from the goal outward. Points it
		// still covers are confirmed and the rest are not. Example: consumed 4 with ratio 0.5
		// leaves 2, so with grade-1 points only the first two stay confirmed.
		for (CM_SmellPoint rSmellPoint = m_rFirstSmellPoint.Next; rSmellPoint != null; rSmellPoint = rSmellPoint.Next)
		{
			if (fTotalConsumedSmell >= rSmellPoint.SmellGrade)
            {
                // Each flag pair records only the latest change in the walk, so a mixed pass plays
                // the sound of whichever kind came last.
                if (!rSmellPoint.IsConfirmed) { bSmellPointsCreated = true; bSmellPointVacuum = false; }

				rSmellPoint.IsConfirmed = true;
				fTotalConsumedSmell -= rSmellPoint.SmellGrade;
            }
            else
            {
                if (rSmellPoint.IsConfirmed) { bSmellPointVacuum = true; bSmellPointsCreated = false; }

                rSmellPoint.IsConfirmed = false;
            }
		}
		
		if (bSmellPointVacuum)
		{
			CM_AudioManager.Instance.PlaySoundAtPointFromRandomGroup(CM_AudioManager.AudioGroups.GROUP_VACUUM, Vector3.zero);
		}
		else if (bSmellPointsCreated)
		{
			CM_AudioManager.Instance.PlaySoundAtPointFromRandomGroup(CM_AudioManager.AudioGroups.GROUP_SMELLFAST, Vector3.zero);
		}
		
		bool bWrongGestureDetected = false;
		
		// Controllo se e' stato toccato un punto da cui iniziare il recupero
        if (DrawingPoint(ref m_vLastTouchPosition_2D, ref m_vLastTouchPosition, out m_bWantUseBold))
		{
			// Controllo se e' avvenuta la prima connessione con la scia odorosa e calcolo una serie di parametri utili
			ArrayList vCloseSmellPoints;

			CM_SmellPoint currentSmellPoint;
			
			// The connection point is the end of the confirmed run, not necessarily the point
			// nearest the touch.
			FindClosePoints(m_vLastTouchPosition, out vCloseSmellPoints, out currentSmellPoint);

			// An unconnected touch that lands away from the connection point switches to tracing.
			// The switch lasts until release, because m_bTraceLine is cleared only there or on a
			// state reset.
			if (!m_bConnected && !CM_Utils.PointsAreClose(currentSmellPoint.Point, m_vLastTouchPosition, m_fConnectionDistance) && m_bWantUseBold ||
				!m_bConnected && !CM_Utils.PointsAreClose(currentSmellPoint.Point, m_vLastTouchPosition, m_fConnectionDistance))
			{
				m_bTraceLine = true;
			}

            m_eTouchState = TouchMode.MODE_NONE;
			
			bool bResetConsumedSmell = false;
			
			// Drawing continues while connected. A new drag starts only for a fine touch near the
			// connection point, and not while tracing.
			if (m_bConnected || (!m_bTraceLine && !m_bWantUseBold && CM_Utils.PointsAreClose(currentSmellPoint.Point, m_vLastTouchPosition, m_fConnectionDistance)))
			{
				// Caso in cui inizio a trascinare la connessione verso la posizione del tocco
				if (!m_bConnected)
				{
					m_bFirstPointToDraw = true;
	
	                // controlla se forzare lo stato a deletable per il punto successivvo (max 1 al momento)
					if (currentSmellPoint.Next != null)
					{
						// Starting a new drag drops every unconfirmed point after the connection
						// point, together with anything linked after them.
						currentSmellPoint.Next.CurrentState = CM_SmellPoint.States.STATE_DELETABLE;
						RemoveDeletable();
					}
				}
				
                // Drawing keeps all consumed smell confirmed again.
                m_fComsumedSmellActualRatio = 1.0f;

				DrawSmellPointsResults eDrawSmellPointsResult = DrawSmellPoints(currentSmellPoint, m_vLastTouchPosition, false);
				
				if (eDrawSmellPointsResult == DrawSmellPointsResults.RES_DRAWING)
				{
					m_eTouchState = TouchMode.MODE_DRAWING_RIGHT;
					m_bConnected = true;
				}
				else if (eDrawSmellPointsResult == DrawSmellPointsResults.RES_EMPTY_SMELLBAR)
				{
					m_eTouchState = TouchMode.MODE_DRAWING_EMPTY;
					m_bConnected = true;
				}
				else if (eDrawSmellPointsResult == DrawSmellPointsResults.RES_START_TRACING)
				{
					// The first step landed on a bold point, so the touch becomes tracing and the
					// connection is released.
					m_eTouchState = TouchMode.MODE_TRACING_RIGHT;
					m_bTraceLine = true;
					
					bResetConsumedSmell = true;
					
					m_bConnected = false;
				}
			}
			
			bool bGestureDetectedAndDrawn = false;
			
			// Se la connessione e' avvenuta comincio a vedere quali gesture mi appartengono
			if (m_bTraceLine && vCloseSmellPoints.Count > 0 && m_rGameLevel.CanTrace)
			{
				// Reached only while tracing, with at least one confirmed point within
				// m_fEmphatizeSize of the touch, and only if the level allows tracing.
				bool bDrawingDone = false;
						
				// SMELLPOINT CONNESSO =======================================
				if (m_bFirstPointToDraw && m_bWantUseBold && currentSmellPoint.Next != null)
				{
					// A bold trace drops the unconfirmed tail once per touch, the same way a new
					// drag does.
					currentSmellPoint.Next.CurrentState = CM_SmellPoint.States.STATE_DELETABLE;
					RemoveDeletable();

					m_bFirstPointToDraw = false;

				    m_fComsumedSmellActualRatio = 1.0f;
				}

				// AGGIUNGO GLI SMELLPOINT IN CASO DI SPOSTAMENTO IN PIENO SMELL
				if (bResetConsumedSmell)
				{
					// Walks back from the connection point toward the last close point, which is
					// excluded because it is already listed. Points are matched by hash code. If
					// the end point is never met, the walk stops after the goal.
					for (CM_SmellPoint rEndPoint = vCloseSmellPoints[vCloseSmellPoints.Count - 1] as CM_SmellPoint, rStartPoint = currentSmellPoint; 
						 rStartPoint != null && rStartPoint.GetHashCode() != rEndPoint.GetHashCode(); 
						 rStartPoint = rStartPoint.Prev)
					{
						vCloseSmellPoints.Add(rStartPoint);
					}
				}

				// FINE SMELLPOINT CONNESSO ==================================

				foreach (CM_SmellPoint rSmellPoint in vCloseSmellPoints)
				{
					// Upgrading to the high grade costs the difference and needs enough remaining
					// smell. Downgrading is always allowed and frees smell. Example: with grades 2
					// and 1, a remaining 0.5 blocks the upgrade and gives MODE_TRACING_EMPTY.
					float fFinalSmell = m_bWantUseBold ? CM_SmellPoint.SmellGradeHigh : CM_SmellPoint.SmellGradeNormal;
					float fOriginalSmell = rSmellPoint.SmellGrade;

					// Tracciata - SmellGrade aumentato
					if (fFinalSmell > fOriginalSmell)
					{
					    // Read again for each point, because earlier upgrades in this loop lower
					    // it.
					    float fActualSmellAmount = ActualSmellAmount;

                        // Se il fumo è sufficiente a incrementare il segmento esegue il trascinamento dello stesso
						if (fActualSmellAmount >= (fFinalSmell - fOriginalSmell))
						{
							m_eTouchState = TouchMode.MODE_TRACING_RIGHT;
							rSmellPoint.SmellGrade = fFinalSmell;
							
							bDrawingDone = true;
						}
						else
						{
							m_eTouchState = TouchMode.MODE_TRACING_EMPTY;
						}
					}
					// Tracciata - SmellGrade ridotto
					else if (fFinalSmell < fOriginalSmell)
					{
						m_eTouchState = TouchMode.MODE_TRACING_RIGHT;
						rSmellPoint.SmellGrade = fFinalSmell;
						
						bDrawingDone = true;
					}
					else
					{
						m_eTouchState = TouchMode.MODE_TRACING_RIGHT;
					}
					
					bGestureDetectedAndDrawn = true;
				}
				
				// ho cambiato tutti i gradi dei segmenti dst;
				if (bDrawingDone)
				{
					CM_AudioManager.AudioGroups eSoundGroup = CM_AudioManager.AudioGroups.GROUP_NONE;
					
					if (m_bWantUseBold)
					{
						eSoundGroup = CM_AudioManager.AudioGroups.GROUP_SMELLSTRONG;
					}
					else
					{
						eSoundGroup = CM_AudioManager.AudioGroups.GROUP_SMELLWEAK;
					}
					
					CM_AudioManager.Instance.PlaySoundAtPointFromRandomGroup(eSoundGroup, Vector3.zero);
				}
			}
			
			// Errori nel tocco, se non passa per almeno uno dei rami sopra
			if (!m_bConnected && !bGestureDetectedAndDrawn)
			{
				// The wrong-drawing sound keeps playing while this state holds and stops on the
				// first frame without it.
				m_eTouchState = TouchMode.MODE_DRAWING_WRONG;
				bWrongGestureDetected = true;
			}

			if (Debug.isDebugBuild)
			{
				if (m_eTouchState == TouchMode.MODE_NONE)
				{
                    Debug.LogError("CM_PathManager.UpdateDrawingState: TouchState non rilevato!");
				}
			}
		}
		// l'utente ha smesso di toccarmi o ha toccato fuori di me
		else
		{
            m_eTouchState = TouchMode.MODE_NOTOUCH;

			// Se l'ultimo punto della connessione non Ã¨ arrivato alla posizione del dito me lo faccio arrivare anche se non ottengo un increment di fumo a livello
			if (m_bConnected)
			{
				DrawSmellPoints(ConnectionPoint, m_vLastTouchPosition, true);
			}

			// Release resets the per-touch flags, so the next touch starts unconnected and not
			// tracing.
			m_bFirstPointToDraw = true;
			m_bConnected = false;
			m_bTraceLine = false;
		}
		
		if (bWrongGestureDetected)
		{
			if (m_rDrawWrongAudioSource != null && !m_rDrawWrongAudioSource.isPlaying)
			{
				m_rDrawWrongAudioSource.Play();
			}
		}
		else if (m_rDrawWrongAudioSource != null && m_rDrawWrongAudioSource.isPlaying)
		{
			m_rDrawWrongAudioSource.Stop();
		}
	}

	// Inizializzazione dello stato di esecuzione percorso
	private void InitializePlayState()
	{
		ResetTouchState();

        // Deletable points are removed and the path validated before the backup, so the backup
        // holds the trail exactly as it enters play.
        PathUpdate();

		// Memorizza gli smell point dello stato attuale
		for (CM_SmellPoint rSmellPoint = m_rFirstSmellPoint; rSmellPoint != null; rSmellPoint = rSmellPoint.Next)
		{
			rSmellPoint.SaveBackupData();
		}
		
		m_fSmellSavedQuantity = ActualSmellAmount;
		
		// elimina i backups appesi
		foreach (CM_SmellPoint rSmellPoint in m_SmellPointsRepository)
		{
			// Pooled points lose their old backups, so only points that are in the trail now carry
			// backup data.
			rSmellPoint.CleanBackupData();
		}
	}
	
	// Update dello stato di esecuzione percorso
	private void UpdatePlayState()
	{
		if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_GAME_START_EDIT_PHASE) != null)
		{
			CurrentState = (int)States.STATE_DRAWING;

			// Returning to edit restores the trail as it was when play began.
			RestoreSavedSmellPoints();
		}
	}
	
	/// <summary>
	/// The order matters: deletable points go first, so adjustment and validation see only the
	/// remaining trail. IsPathValid runs this too, so reading it changes the trail.
	/// </summary>
	private bool PathUpdate()
	{
        // prepara i punti per l'invalidazione
		RemoveDeletable();

        // elabora le posizioni da assumere in caso di wrapping
		PathAdjust();

        // valida il tragitto controllando le eventuali collisioni
		return PathValidation();
	}

	// calcola la posizione da assumere in caso di wrapping dello smellpoint
	public Vector3 GetAdjustedPoint(CM_SmellPoint rSmellPoint)
	{
		// Clamps the point into the available area of its cell. A null point gives Vector3.zero. A
		// point whose cell is off the grid (index < 0) is returned unchanged.
		Vector3 vAdjustedPoint = Vector3.zero;
		
		if (rSmellPoint != null)
		{
            vAdjustedPoint = rSmellPoint.Point;

			// Ottengo la posizione generica della cella
			Vector3 vGridPosition = m_rGameLevel.WorldDescriptor.FromWorldToGridPosition(rSmellPoint.Point);
			
			Vector3 vCell = m_rGameLevel.WorldDescriptor.GetCellFromGridPosition(vGridPosition);
			
			// Se la cella non è valida come in caso di disegnatura su muri torno la posizione originale
			if (m_rGameLevel.WorldDescriptor.CellToVectorIndex(vCell) >= 0)
			{
				Vector3 vNodeGridPosition = m_rGameLevel.WorldDescriptor.GetCellGridPosition(vCell);
				
				Rect rAvailableArea = m_rGameLevel.WorldDescriptor.GetAvaiableArea((int)vCell.y, (int)vCell.x);
				Vector3 vOffset = new Vector3(rAvailableArea.x, rAvailableArea.y, CM_Utils.m_fSmellPointZPos);
				
				Vector3 vAdjustedWorldPosition = m_rGameLevel.WorldDescriptor.FromGridToWorldPosition(vNodeGridPosition + vOffset);
				
				// Determino in quale area sono andato a finire
				Vector3 vCurrentPosition = vGridPosition - (vNodeGridPosition + vOffset);
				
				Vector3 vWorldResult = new Vector3(rSmellPoint.Point.x, rSmellPoint.Point.y, rSmellPoint.Point.z);

				// Example: an area starting at offset x 0.2 with width 0.6 moves a point at offset
				// x 0.1 onto the left edge and one at 0.9 onto the right edge.
				if (vCurrentPosition.x < 0)
				{
					vWorldResult.x = vAdjustedWorldPosition.x;
				}
				else if (vCurrentPosition.x > rAvailableArea.width)
				{
					vWorldResult.x = vAdjustedWorldPosition.x + rAvailableArea.width;
				}
				
				// In grid space the area extends downward from its origin. Offsets above 0 snap to
				// the top edge and offsets below -height snap to the bottom edge.
				if (vCurrentPosition.y > 0)
				{
					vWorldResult.y = vAdjustedWorldPosition.y;
				}
				else if (vCurrentPosition.y < -rAvailableArea.height)
				{
					vWorldResult.y = vAdjustedWorldPosition.y - rAvailableArea.height;
				}
				
				vAdjustedPoint = vWorldResult;
			}
		}

		return vAdjustedPoint;
	}

    // Effettua la scalatura e modifica le posizioni dei punti se richiesto
	private void PathAdjust()
    {
        // The goal's AdjustedPoint is never written here.
        for (CM_SmellPoint rSmellPoint = m_rFirstSmellPoint; rSmellPoint != null; rSmellPoint = rSmellPoint.Next)
        {
            if (!rSmellPoint.IsPermanent)
            {
                rSmellPoint.AdjustedPoint = GetAdjustedPoint(rSmellPoint);
            }
        }
    }

    // Effettua un controllo attraverso raycast per verificare la realizzabilità del tragitto
	private bool PathValidation()
	{
		// Walks from the connection point back to the goal and checks every segment without
		// stopping at the first failure, so every blocked earlier point gets marked.
		bool bResult = true;
		
		// Controllo se tra i punti e' presente un wall di tipo muro opaco
		CM_SmellPoint rCurrentPoint = ConnectionPoint;
		
		while (rCurrentPoint.Prev != null)
		{
			CM_SmellPoint rPrevPoint = rCurrentPoint.Prev;

            Vector3 vCurrentPosition = rCurrentPoint.AdjustedPoint;
			// Both ends are raycast at a fixed z of -0.25.
			vCurrentPosition.z = -0.25f;
			
			Vector3 vPreviousPosition = rPrevPoint.AdjustedPoint;
			vPreviousPosition.z = -0.25f;
	
			int iLayerMask = CM_Utils.GetLayerMaskFromLayerName(CM_Utils.HitLayer.LAYER_OBSTACLE);

			// A segment fails if it hits an enabled wall on the obstacle layer or if its earlier
			// point lies off the grid.
			if (CM_Utils.CheckFirstHitFromPoints(vCurrentPosition, vPreviousPosition, CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_WALL_ENABLE], iLayerMask) ||
                m_rGameLevel.WorldDescriptor.CellToVectorIndex(m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(vPreviousPosition)) < 0)
			{
                rPrevPoint.CurrentState = CM_SmellPoint.States.STATE_NOT_REACHABLE;
				bResult = false;
			}
			
			rCurrentPoint = rPrevPoint;
		}
		
		return bResult;
	}

	// Disegna o rinfresca i tragitti immagazzinati tenendo conto del fumo consumato
	private DrawSmellPointsResults DrawSmellPoints(CM_SmellPoint rLastSmellPoint, Vector3 vTo, bool bSkipDistanceCheck)
	{
		DrawSmellPointsResults eResult = DrawSmellPointsResults.RES_NONE;

		CM_SmellPoint rCurrentSmellPoint = rLastSmellPoint;
		// Points are laid in steps of m_fSamplingDistance from rLastSmellPoint toward vTo, and a
		// remainder shorter than one step is not drawn. Example: distance 3.7 with step 1 places
		// points at 1, 2 and 3.
		Vector3 vDrawPoint = vTo - rCurrentSmellPoint.Point;
		
		float fDistance = m_fSamplingDistance;
		
		if (bSkipDistanceCheck)
		{
			fDistance = vDrawPoint.magnitude;
		}

		// With bSkipDistanceCheck the step is the whole distance, so at most one point is placed,
		// on vTo.
		int iDivisor = (int)(vDrawPoint.magnitude / fDistance);
		
		float fConnectionDistance = vDrawPoint.magnitude;

		vDrawPoint.Normalize();
		
		bool bSoundPlayed = false;
		
		for (int i = 0; i < iDivisor && eResult != DrawSmellPointsResults.RES_START_TRACING && eResult != DrawSmellPointsResults.RES_EMPTY_SMELLBAR; ++i)
		{
			float fCurrentSmellLevel = ActualSmellAmount;

			// Each point costs one normal grade. Once less than that remains, the loop ends with
			// RES_EMPTY_SMELLBAR.
			if ((fCurrentSmellLevel >= CM_SmellPoint.SmellGradeNormal))
			{
				Vector3 vCurrentPoint = rCurrentSmellPoint.Point + (fDistance * vDrawPoint);

				// Se Ã¨ se Ã¨ la prima connessione nella edit dello stato del tragitto controllo se Ã¨ andato a finire su uno smellopint
				if (m_bFirstPointToDraw)
				{
					// Only the first step of a touch checks for a bold point within 0.9, walking
					// back from the connection point. Hitting one turns the touch into tracing and
					// draws nothing.
					CM_SmellPoint rTempSmellPoint = ConnectionPoint;

					while (rTempSmellPoint != null && eResult != DrawSmellPointsResults.RES_START_TRACING)
					{
						if (CM_Utils.PointsAreClose(vCurrentPoint, rTempSmellPoint.Point, 0.9f) && rTempSmellPoint.SmellGrade == CM_SmellPoint.SmellGradeHigh)
							eResult = DrawSmellPointsResults.RES_START_TRACING;
						
						rTempSmellPoint = rTempSmellPoint.Prev;
					}
					
					m_bFirstPointToDraw = false;
				}
				
				if (eResult != DrawSmellPointsResults.RES_START_TRACING)
				{
					if (!bSoundPlayed) bSoundPlayed = true;
					rCurrentSmellPoint = InitializeSmellPoint(rCurrentSmellPoint, vCurrentPoint, fCurrentSmellLevel, CM_SmellPoint.SmellGradeNormal);

					eResult = DrawSmellPointsResults.RES_DRAWING;
				}
			}
			else
			{
				if (eResult == DrawSmellPointsResults.RES_NONE)
				{
					eResult = DrawSmellPointsResults.RES_EMPTY_SMELLBAR;
				}
			}
		}
		
		// Even a move shorter than one step reports an empty bar when less than one normal grade
		// remains.
		if (iDivisor == 0 && ActualSmellAmount < CM_SmellPoint.SmellGradeNormal)
		{
			eResult = DrawSmellPointsResults.RES_EMPTY_SMELLBAR;
		}
		
		if (bSoundPlayed)
		{
			CM_AudioManager.AudioGroups eSoundGroup = CM_AudioManager.AudioGroups.GROUP_NONE;
			
			// A jump longer than 1.1 steps plays the fast sound. Otherwise the strong sound plays
			// while tracing and the weak one plays in all other cases.
			if (fConnectionDistance > m_fSamplingDistance * 1.1f)
			{
				eSoundGroup = CM_AudioManager.AudioGroups.GROUP_SMELLFAST;
			}
			else if (m_bTraceLine)
			{
				eSoundGroup = CM_AudioManager.AudioGroups.GROUP_SMELLSTRONG;
			}
			else
			{
				eSoundGroup = CM_AudioManager.AudioGroups.GROUP_SMELLWEAK;
			}
			
			CM_AudioManager.Instance.PlaySoundAtPointFromRandomGroup(eSoundGroup, Vector3.zero);
		}

		// When no step was taken, the result counts as drawing, so the caller stays connected.
		return (eResult == DrawSmellPointsResults.RES_NONE ? DrawSmellPointsResults.RES_DRAWING : eResult);
	}
	
	private CM_SmellPoint CreateSmellPoint(int iCount)
	{
        return new CM_SmellPoint(m_vRepositoryPosition,
									CM_SmellPoint.States.STATE_INREPOSITORY,
									CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SMELLPOINTS_NAME] + iCount,
									null,
									null,
									CM_SmellPoint.SmellGradeNormal);
	}
	
	private CM_SmellPoint GetSmellPointFromRepository()
	{
		CM_SmellPoint returnPoint = null;
		
		if (m_SmellPointsRepository.Count > 0)
		{
			returnPoint = m_SmellPointsRepository.Pop() as CM_SmellPoint;
		}
        else
        {
			// When the pool is empty, a new point is created. Every such point gets the same
			// numbered name.
			returnPoint = CreateSmellPoint(9999);
			
			if (Debug.isDebugBuild)
			{
                Debug.LogWarning("CM_PathManager.GetSmellPointFromRepository: Non ci sono piu' SmellPoint nel repository, ne creo uno nuovo...");
			}
        }
		
		return returnPoint;
	}
	
	private void SmellPointCreationFeedback(CM_SmellPoint rSmellPoint)
	{
		// Notifica la creazione di uno SmellPoint a tutti gli interessati
		foreach (CM_LevelObject rObject in m_vCreationFeedbackObjects)
		{
			rObject.CheckSmellCreation(rSmellPoint.Point);
		}
		
		// Controlla se lo SmellPoint e' andato a finire su un'obstacle
		// A questi livelli possiamo fare la richiesta anche al tratto precedente visto che le verifiche vogliamo
		// farle solo su tratti ammissibili quindi reachable
		Vector3 vPointAPosition = GetAdjustedPoint(rSmellPoint.Prev);
		vPointAPosition.z = -0.25f;

		Vector3 vPointBPosition = GetAdjustedPoint(rSmellPoint);
		vPointBPosition.z = -0.25f;

		// Only one wall warning exists at a time. It is shown only if the new segment hits an
		// enabled wall or an obstacle and the new point is on the grid.
		if (m_rDrawOnWallFeedback == null)
		{
            RaycastHit hitWall;

            int iLayerMask = CM_Utils.GetLayerMaskFromLayerName(CM_Utils.HitLayer.LAYER_OBSTACLE);

		    if (CM_Utils.CheckFirstHitFromPoints(vPointAPosition, vPointBPosition, 
                    CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_WALL_ENABLE], iLayerMask, out hitWall) ||

                CM_Utils.CheckFirstHitFromPoints(vPointAPosition, vPointBPosition, 
                    CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_TAG_OBSTACLE], iLayerMask, out hitWall))
		    {
		        // controlla se la posizione non è fuori dalla mappa
		        if (m_rGameLevel.WorldDescriptor.CellToVectorIndex(m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(vPointBPosition)) >= 0)
		        {
		            m_rDrawOnWallFeedback =
		                m_rGameLevel.FeedbackGenerator.RunFeedback(CM_FeedbackGenerator.FeedbackName.FEED_WARNING, null);
    		        
                    m_rDrawnOnWallSmellPoint = rSmellPoint;
    		        
		            Vector3 vImpactPosition = hitWall.point;
		            // The warning sits 0.2 below the collider's minimum z, capped at smell-point z
		            // minus 0.2. Example: centre 1 and extent 0.5 give 0.3, but a smell z of 0
		            // caps it at -0.2.
		            float fZ = hitWall.collider.bounds.center.z - hitWall.collider.bounds.extents.z - 0.2f;
		        
		            if (fZ > CM_Utils.m_fSmellPointZPos - 0.2f) fZ = CM_Utils.m_fSmellPointZPos - 0.2f;
		        
		            vImpactPosition.z = fZ;
		        
                    m_rDrawOnWallFeedback.transform.position = vImpactPosition;
		        
                    CM_AudioManager.Instance.PlaySoundAtPoint(CM_Utils.SFXId.SFX_HUD_TUTORIAL_RESULT_WRONG, Vector3.zero, 0.5f);
		        }
		    }
		}
	}

	// Re-inizializza la traccia da un punto di partenza ad uno di destinazione
	private CM_SmellPoint InitializeSmellPoint(CM_SmellPoint rPrevSmellPoint, Vector3 vPosition, float fTotalSmellLevel, float fSmellLevel)
	{
		// se il repository e' vuoto ottengo il rSmellPoint da quello generale (caso non dovrebbe succedere mai)
		CM_SmellPoint rCurrentSmellPoint = GetSmellPointFromRepository();
		
		// inizializzazione variabili
		rPrevSmellPoint.Next = rCurrentSmellPoint;
		// The new point becomes the confirmed, reachable tail after rPrevSmellPoint.
		rCurrentSmellPoint.Next = null;
		rCurrentSmellPoint.Prev = rPrevSmellPoint;
		rCurrentSmellPoint.Point = vPosition;
		rCurrentSmellPoint.CurrentState = CM_SmellPoint.States.STATE_REACHABLE;
		rCurrentSmellPoint.IsConfirmed = true;
		
		// The grade is capped by the remaining smell. Callers that load saved trails pass
		// float.MaxValue so saved grades stay as they are.
		if (fTotalSmellLevel < fSmellLevel)
		{
			if (Debug.isDebugBuild && fTotalSmellLevel != CM_SmellPoint.SmellGradeNormal)
			{
                Debug.LogError("CM_PathManager.InitializeSmellPoint: L'odore rimanente non Ã¨ coerente!");
			}
			
			fSmellLevel = fTotalSmellLevel;
		}

		rCurrentSmellPoint.SmellGrade = fSmellLevel;
		
		// Invoca il check di creazione dello smell point
		SmellPointCreationFeedback(rCurrentSmellPoint);
		
		return rCurrentSmellPoint;
	}

	private void RestoreSavedSmellPoints()
	{
		// Every point except the goal goes back to the pool first. Backups are then restored from
		// the pool contents.
		CM_SmellPoint rSmellPoint = m_rFirstSmellPoint;

		while (rSmellPoint != null)
		{
			CM_SmellPoint rTempPoint = rSmellPoint;
			rSmellPoint = rSmellPoint.Next;

			if (!rTempPoint.IsPermanent)
			{
				PushPointInRepository(rTempPoint);
			}
		}
		
		// The copy exists because the stack cannot be modified while it is being enumerated.
		ArrayList vInvalidPoints = new ArrayList(m_SmellPointsRepository.Count);
		
		// ripristina lo stato di ciascun SmellPoint
		// Se il punto non era salvato lo metto nella lista dei punti invalidi, da riassegnare in fondo
		foreach (CM_SmellPoint rCurrentSmellPoint in m_SmellPointsRepository)
		{
			if (rCurrentSmellPoint.SavedForRestore)
			{
				rCurrentSmellPoint.RestoreBackupData();
				rCurrentSmellPoint.CurrentState = CM_SmellPoint.States.STATE_REACHABLE;
			}
			
			vInvalidPoints.Add(rCurrentSmellPoint);
		}
		
		m_SmellPointsRepository.Clear();
		
		// riassegno i punti invalidati sopra al repository assicurandomi che lo stiano effettivamente
		foreach (CM_SmellPoint rInvalidPoint in vInvalidPoints)
		{
			// Restored points are now STATE_REACHABLE, so they leave the pool. Only points still
			// in STATE_INREPOSITORY are pushed back.
			if (rInvalidPoint.CurrentState == CM_SmellPoint.States.STATE_INREPOSITORY)
			{
				m_SmellPointsRepository.Push(rInvalidPoint);
			}
		}
	}

	// rileva i punti vicini al tocco passato
	private void FindClosePoints(Vector3 vTouchPoint, out ArrayList vClosePoints, out CM_SmellPoint rConnectionPoint)
	{
		// The goal is always confirmed, so rConnectionPoint is always set. vClosePoints is in
		// trail order, starting from the goal.
		rConnectionPoint = null;
		vClosePoints = new ArrayList();
		
		CM_SmellPoint rSmellPointToCheck = StartPoint;
		
		while (rSmellPointToCheck != null && rSmellPointToCheck.IsConfirmed)
		{
			if (CM_Utils.PointsAreClose(vTouchPoint, rSmellPointToCheck.Point, m_fEmphatizeSize))
            {
                vClosePoints.Add(rSmellPointToCheck);
            }

			if (rSmellPointToCheck.Next == null || !rSmellPointToCheck.Next.IsConfirmed)
            {
                rConnectionPoint = rSmellPointToCheck;
            }
			
			rSmellPointToCheck = rSmellPointToCheck.Next;
		}
	}

    public float GetRequiredSmell(Vector3 vFromPoint, Vector3 vToPoint)
	{
		float fRequiredSmell = 0.0f;

		float fDistance = Vector3.Distance(vToPoint, vFromPoint);

		if (fDistance >= m_fSamplingDistance)
        {
			// Only whole steps count. Example: a distance of 2.5 with step 1 costs two normal
			// grades, and anything under one step costs nothing.
			fRequiredSmell = (int)(fDistance / m_fSamplingDistance) * CM_SmellPoint.SmellGradeNormal;
        }

		return fRequiredSmell;
	}

    // Controlla se esiste il primo deletable nella traccia e nel caso rimuove lui e i successivi
	private void RemoveDeletable()
	{
        // Controlla se esiste il primo deletable
		bool bDeletablePointFound = false;

		// The first deletable point and everything after it go back to the pool, with links cut on
		// both sides. Points before it are untouched.
		for (CM_SmellPoint rSmellPoint = m_rFirstSmellPoint; rSmellPoint != null;)
		{
			if(!bDeletablePointFound && rSmellPoint.CurrentState == CM_SmellPoint.States.STATE_DELETABLE)
			{
				bDeletablePointFound = true;
            }

            // se il punto è deletable rimuovi i suoi riferimenti
            if (bDeletablePointFound)
            {
                CM_SmellPoint rTempPoint = rSmellPoint;
                rSmellPoint = rSmellPoint.Next;

                if (rTempPoint.Prev != null)
                {
                    rTempPoint.Prev.Next = null;
                }

                if (rTempPoint.Next != null)
                {
                    rTempPoint.Next.Prev = null;
                }

                PushPointInRepository(rTempPoint);
            }
            else
            {
			    rSmellPoint = rSmellPoint.Next;
            }
        }
    }
	
	// Aggiunta dello SmellPoint nel repository
	private void PushPointInRepository(CM_SmellPoint rSmellPoint)
	{
		// Pooled points are confirmed, unlinked and parked at m_vRepositoryPosition.
		rSmellPoint.CurrentState = CM_SmellPoint.States.STATE_INREPOSITORY;
		rSmellPoint.Point = m_vRepositoryPosition;
		rSmellPoint.IsConfirmed = true;
		rSmellPoint.Prev = null;
		rSmellPoint.Next = null;

		m_SmellPointsRepository.Push(rSmellPoint);
	}
	
	private void UpdateTileProperties()
	{
		// Modifiers are applied to vWorldTiles, grades are recomputed from it, and PathUpdate then
		// removes whatever was marked deletable.
		ArrayList vWorldTiles = m_rGameLevel.WorldDescriptor.CopyWorldTiles;
		
		// Applica le modifiche agli elementi del mondo
		foreach (CM_TileModifier rOwnedTileModifier in m_vTileModifiers)
		{
			rOwnedTileModifier.ApplyModificator(vWorldTiles);
		}
		
		// Applica le modifiche al tracciato
		ApplyTilesPropertiesToSmellPoints(vWorldTiles);
		PathUpdate();
	}
	
	// Applicazione dei vettori dei modificatori sul path di odore
	// La logica e' di verificare prima se l'odore si trova su una tile modificata in nessun caso vado a toccare la cell.enableInPlay che va lasciata come
	// punto di ultimo calcolo reso possibile
	private void ApplyTilesPropertiesToSmellPoints(ArrayList vWorldTiles)
	{
		bool bVacummingDetected = false;

		for (CM_SmellPoint rCurrentPoint = m_rFirstSmellPoint; rCurrentPoint != null; rCurrentPoint = rCurrentPoint.Next)
		{
			if (!rCurrentPoint.IsPermanent)
			{
				Vector3 vTileVector = m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(rCurrentPoint.Point);
				int iWorldVectorIndex = m_rGameLevel.WorldDescriptor.CellToVectorIndex(vTileVector);
				
				if (iWorldVectorIndex >= 0)
				{
					CM_WorldTile.ExportData data = (CM_WorldTile.ExportData) vWorldTiles[iWorldVectorIndex];
					// The grade is rebuilt from OriginalSmellGrade each time, so repeated modifier
					// changes do not accumulate. Example: original 1 with property -0.5 gives 0.5.
					// Points off the grid keep their current grade.
					rCurrentPoint.SmellGrade = rCurrentPoint.OriginalSmellGrade + data.m_expTileProperty;
				}
				
				// Controlla così a posteriori se i tratti devono essere eliminati
				if (rCurrentPoint.SmellGrade < CM_SmellPoint.SmellGradeNormal)
				{
					rCurrentPoint.CurrentState = CM_SmellPoint.States.STATE_DELETABLE;
					bVacummingDetected = true;
				}
			}
		}
		
		if (bVacummingDetected)
		{
			CM_AudioManager.Instance.PlaySoundAtPointFromRandomGroup(CM_AudioManager.AudioGroups.GROUP_VACUUM, Vector3.zero);
		}
	}

	#region Base override

	public override void SaveCurrentState()
	{
        // Only the last request of the frame is applied. Its Initialize runs before the base saves
        // the state.
        if (m_vChangeStateRequest.Count > 0)
        {
            ArrayList vStatesToProcess= (ArrayList) m_vChangeStateRequest.Clone();
            m_vChangeStateRequest.Clear();

            NextState = (int)vStatesToProcess[vStatesToProcess.Count - 1];

            if (Debug.isDebugBuild && vStatesToProcess.Count > 1)
            {
                Debug.LogWarning("ATTENZIONE " + name + " ha subito piÃ¹ di un cambio di stato nello stesso frame.");
            }

            switch ((States) NextState)
            {
            case States.STATE_PLAY:
                InitializePlayState();
                break;
            case States.STATE_DRAWING:
                InitializeDrawingState();
                break;
            }
        }
		
		base.SaveCurrentState();
	}
	
	public override void Update()
	{
		if (Debug.isDebugBuild)
		{
			if (Input.GetKeyDown(KeyCode.F1))
			{
                Debug_PrintSmellPointsStatistics();
			}
			
			if (Input.GetKeyDown(KeyCode.F11))
			{
                SaveToFile();
			}
			
			if (CurrentState == (int)States.STATE_DRAWING)
			{
				if (Input.GetKeyDown(KeyCode.F10))
				{
					LoadFromFile();
                }
			}
		}
		
		// The wall warning is released as soon as its point is neither NOT_REACHABLE nor
		// DELETABLE.
		if (CurrentState == (int)States.STATE_DRAWING && m_rDrawnOnWallSmellPoint != null &&
			m_rDrawnOnWallSmellPoint.CurrentState != CM_SmellPoint.States.STATE_NOT_REACHABLE &&
			m_rDrawnOnWallSmellPoint.CurrentState != CM_SmellPoint.States.STATE_DELETABLE)
		{
			m_rDrawnOnWallSmellPoint = null;
			m_rDrawOnWallFeedback = null;
        }

		// Applica la correzione del feedback per la distanza
		if (m_rDrawOnWallFeedback != null)
		{
			// The warning scales with the camera's orthographic size. Example: twice the reference
			// size doubles its scale.
			float fScaleDifference = m_rGameLevel.CameraManager.MainCamera.orthographicSize / CM_CameraManager.EditCameraReferenceSize;
			
			m_rDrawOnWallFeedback.PlaneLocalScale = m_rDrawOnWallFeedback.OriginalScale * fScaleDifference;

            m_rDrawOnWallFeedback.Active = true;
            m_rDrawOnWallFeedback.Visible = m_rDrawnOnWallSmellPoint.IsConfirmed && CurrentState == (int)States.STATE_DRAWING;

			m_rDrawOnWallFeedback.KeepAlive();
		}
	}
	
	public override void FixedUpdate()
	{
		// Tile changes are applied before this fixed step's state update sees the trail.
		if (MessageHandler.ReceivedMessageWithID(MessageID.MSGID_TILEMODIFIER_CHANGESTATE) != null)
		{
			UpdateTileProperties();
		}
		
        switch ((States)CurrentState)
        {
        case States.STATE_PLAY:
            UpdatePlayState();
            break;
        case States.STATE_DRAWING:
            UpdateDrawingState();
            break;
        }

		base.FixedUpdate();
	}

	#endregion
	
	public void Reset()
	{
		// forza solo il primo elemento del percorso eliminabile
		if (m_rFirstSmellPoint.Next != null)
		{
			// Only the point after the goal is marked. RemoveDeletable then removes it and
			// everything after it, and leaves the goal alone.
			m_rFirstSmellPoint.Next.CurrentState = CM_SmellPoint.States.STATE_DELETABLE;
		}

		// rimuovi i punti eliminabili e i successivi ad esso
		RemoveDeletable();

		m_rFirstSmellPoint.CleanBackupData();

        // elimina i backups appesi
        foreach (CM_SmellPoint rSmellPoint in m_SmellPointsRepository)
        {
            rSmellPoint.CleanBackupData();
        }

        CurrentState = (int)States.STATE_DRAWING;
	}
	
	private void ResetTouchState()
	{
		m_bConnected = false;
		m_bTraceLine = false;
		m_bWantUseBold = false;
		
		m_eTouchState = TouchMode.MODE_NOTOUCH;
	}

	// Cerca un punto da cui iniziare a disegnare.
	private bool DrawingPoint(ref Vector3 vTouchPoint, ref Vector3 vDrawingPoint, out bool bWantUseBold)
	{
		bool bResult = false;
		bWantUseBold = false;
		
		if (m_rGameLevel.CanDraw)
		{			
			CM_PointerInfo[] vPointers = CM_InputManager.GetPointers();

			if (vPointers != null)
			{
				// The first pointer that is inside the viewport and lands on a valid cell wins.
				for (int i = 0; i < vPointers.Length && !bResult; ++i)
				{
					if (m_rGameLevel.CameraManager.IsPointIntoCameraViewport(vPointers[i].m_vPosition))
					{
						Vector3 vDrawingWorldPosition = Vector3.zero;
	
						Ray ray = m_rGameLevel.CameraManager.MainCamera.ScreenPointToRay(vPointers[i].m_vPosition);
						vDrawingWorldPosition = CM_Utils.RayPlaneIntersection(m_rTouchPlane, ray.origin, ray.direction);
						// The hit on the z = 0 plane is moved to the goal's z.
						vDrawingWorldPosition.z = m_rFirstSmellPoint.Point.z;
									
						// controlla se il punto è valido
						if (m_rGameLevel.WorldDescriptor.CellToVectorIndex(m_rGameLevel.WorldDescriptor.GetCellFromWorldPosition(vDrawingWorldPosition)) >= 0)
						{
							vTouchPoint = vPointers[i].m_vPosition;
							vDrawingPoint = vDrawingWorldPosition;
							// Uso della traccia grossa o fine indistintamente da come viene usato il tasto
							bWantUseBold = vPointers[i].m_eSource == CM_PointerInfo.PointerSource.SOURCE_STYLUS || m_rGameLevel.LevelHUD.SmellShiftPressed;

							bResult = true;
						}
					}
				}
			}
		}

		return bResult;
	}
	
	#region Replay

	private struct ReplayData
	{
		public Vector3	m_vPoint;
		public float	m_fSmellLevel;
	}

	/// <summary>
	/// Static, so it outlives the level instance and LoadTrail can use it after a restart from a
	/// loss.
	/// </summary>
	private static ArrayList	m_vReplayData = null;

	#endregion
	
	private enum FileLabel
	{
		FILE_POINTS_COUNT = 0,
		FILE_POINT_X,
		FILE_POINT_Y,
		FILE_POINT_Z,
		FILE_POINT_SMELL,
		FILE_TILE_X,
		FILE_TILE_Y,
	}

	private	string[]	m_vFileLabelString = {
		"Points_Count",
		"Point_X",
		"Point_Y",
		"Point_Z",
		"Point_Smell",
		"Tile_X",
		"Tile_Y"
	};
	
	/// <summary>
	/// Every point gets the normal grade. Index 0 should be the goal, because LoadTrail skips it.
	/// </summary>
	public void SaveTrail(Vector3[] vPoints)
	{
		m_vReplayData = new ArrayList();
		
		for (int i = 0; i < vPoints.Length; ++i)
		{
			ReplayData rdata = new ReplayData();
			rdata.m_vPoint = vPoints[i];
			rdata.m_fSmellLevel = CM_SmellPoint.SmellGradeNormal;
			m_vReplayData.Add(rdata);
		}
	}
	
	public void SaveTrail()
	{
		m_vReplayData = new ArrayList();
		
		// The goal is stored at index 0.
		for (CM_SmellPoint rCurrentPoint = m_rFirstSmellPoint; rCurrentPoint != null; rCurrentPoint = rCurrentPoint.Next)
		{
			ReplayData rdata = new ReplayData();
			rdata.m_vPoint = rCurrentPoint.Point;
			rdata.m_fSmellLevel = rCurrentPoint.SmellGrade;
			m_vReplayData.Add(rdata);
		}
	}
	
	public void LoadTrail()
	{
		// forza solo il primo elemento del percorso eliminabile
		if (m_rFirstSmellPoint.Next != null)
		{
			m_rFirstSmellPoint.Next.CurrentState = CM_SmellPoint.States.STATE_DELETABLE;
		}

		// rimuovi i punti eliminabili e i successivi ad esso
		RemoveDeletable();

        m_rFirstSmellPoint.CleanBackupData();

        // elimina i backups appesi
        foreach (CM_SmellPoint rSmellPoint in m_SmellPointsRepository)
        {
            rSmellPoint.CleanBackupData();
        }

		CM_SmellPoint rLastSmellPoint = m_rFirstSmellPoint;

		if (m_vReplayData != null)
		{
			// vado da 1 perche' 0 e' il goal che e' gia ok
			for (int i = 1; i < m_vReplayData.Count; ++i)
			{
				ReplayData data = (ReplayData)m_vReplayData[i];
				// float.MaxValue disables the grade cap in InitializeSmellPoint.
				rLastSmellPoint = InitializeSmellPoint(rLastSmellPoint, data.m_vPoint, float.MaxValue, data.m_fSmellLevel);
			}
		}
	}
	
	private void SaveToFile()
	{
		// The count entry is written before the per-point entries. LoadFromFile reads it from
		// position 0.
		CM_FileManager.Instance().WriteFile(CM_FileManager.FileId.FILEID_TRAIL, 
													m_vFileLabelString[(int)FileLabel.FILE_POINTS_COUNT],
													PointsCount,
													false);
		
		CM_FileManager.Instance().WriteFile(CM_FileManager.FileId.FILEID_TUTORIAL_TRAIL,
													m_vFileLabelString[(int)FileLabel.FILE_POINTS_COUNT],
													PointsCount,
													false);
		
		for (CM_SmellPoint rCurrentPoint = m_rFirstSmellPoint; rCurrentPoint != null; rCurrentPoint = rCurrentPoint.Next)
		{
			CM_FileManager.Instance().WriteFile(CM_FileManager.FileId.FILEID_TRAIL, 
														rCurrentPoint.Id + "_" + m_vFileLabelString[(int)FileLabel.FILE_POINT_X], 
														rCurrentPoint.Point.x,
														true);
			
			CM_FileManager.Instance().WriteFile(CM_FileManager.FileId.FILEID_TRAIL, 
														rCurrentPoint.Id + "_" + m_vFileLabelString[(int)FileLabel.FILE_POINT_Y], 
														rCurrentPoint.Point.y,
														true);
	
			CM_FileManager.Instance().WriteFile(CM_FileManager.FileId.FILEID_TRAIL, 
														rCurrentPoint.Id + "_" + m_vFileLabelString[(int)FileLabel.FILE_POINT_Z], 
														rCurrentPoint.Point.z,
														true);

			CM_FileManager.Instance().WriteFile(CM_FileManager.FileId.FILEID_TRAIL, 
														rCurrentPoint.Id + "_" + m_vFileLabelString[(int)FileLabel.FILE_POINT_SMELL], 
														rCurrentPoint.SmellGrade,
														true);
			
            // Write also SmellPoints as Tutorial Points
            CM_FileManager.Instance().WriteTutorialFile(rCurrentPoint.Point.x, 
                                                        rCurrentPoint.Point.y, 
                                                        -0.05f, 
                                                        true);
        }
	}
	
	private void LoadFromFile()
	{
		// forza solo il primo elemento del percorso eliminabile
		if (m_rFirstSmellPoint.Next != null)
		{
			m_rFirstSmellPoint.Next.CurrentState = CM_SmellPoint.States.STATE_DELETABLE;
		}

		// rimuovi i punti eliminabili e i successivi ad esso
		RemoveDeletable();

		m_rFirstSmellPoint.CleanBackupData();

        // elimina i backups appesi
        foreach (CM_SmellPoint rSmellPoint in m_SmellPointsRepository)
        {
            rSmellPoint.CleanBackupData();
        }
		
		ArrayList vFileContent = CM_FileManager.Instance().ReadFile(CM_FileManager.FileId.FILEID_TRAIL);

		if (vFileContent.Count > 0)
		{
			int iCounter = 0;

			// lettura del numero di punti
			if ((vFileContent[iCounter] as CM_FileManager.KeyValuePair).m_strKey == m_vFileLabelString[(int)FileLabel.FILE_POINTS_COUNT])
			{
				// If the first key is not the count label, iCounter stays 0 and nothing is loaded.
				iCounter = (int)(vFileContent[iCounter] as CM_FileManager.KeyValuePair).m_fValue;
			}
			
			// Layout: entry 0 is the count, then four entries per point (X, Y, Z, Smell). Offset 5
			// skips the count and the goal's four entries. Example: the next point's X is at 5,
			// its Smell at 8, and the following point's X at 9.
			int iOffset = 5;
			
			CM_SmellPoint rSmellPoint = ConnectionPoint;
			
			// The loop starts at 1 because the goal already exists.
			for (int i = 1; i < iCounter; ++i)
			{
				CM_FileManager.KeyValuePair valueX = vFileContent[iOffset + ((int)FileLabel.FILE_POINT_X - 1)] as CM_FileManager.KeyValuePair;
				CM_FileManager.KeyValuePair valueY = vFileContent[iOffset + ((int)FileLabel.FILE_POINT_X - 1) + 1] as CM_FileManager.KeyValuePair;
				CM_FileManager.KeyValuePair valueZ = vFileContent[iOffset + ((int)FileLabel.FILE_POINT_X - 1) + 2] as CM_FileManager.KeyValuePair;
				CM_FileManager.KeyValuePair valueSmell = vFileContent[iOffset + ((int)FileLabel.FILE_POINT_X - 1) + 3] as CM_FileManager.KeyValuePair;
				
				Vector3 vPosition = new Vector3(valueX.m_fValue, valueY.m_fValue, valueZ.m_fValue);
				
				rSmellPoint = InitializeSmellPoint(rSmellPoint, vPosition, float.MaxValue, valueSmell.m_fValue);
				
				iOffset += 4;
			}
		
		}
	}
	
	private	void	Debug_PrintSmellPointsStatistics()
	{
		Debug.Log("-------------------------- ACTIVE SMELLPOINTS --------------------------");

		int iCount = 0;
		
		CM_SmellPoint rSmellPoint = m_rFirstSmellPoint;
		
		while (rSmellPoint != null)
		{
			CM_SmellPoint rPrevSmellPoint = rSmellPoint.Prev;
			CM_SmellPoint rNextSmellPoint = rSmellPoint.Next;

			string sCurrentId = rSmellPoint.Id;

			if (rPrevSmellPoint != null && rNextSmellPoint != null)
			{
				Debug.Log("[ " + rPrevSmellPoint.Id + " ] <- [ " + sCurrentId + " ] -> [ " + rNextSmellPoint.Id + " ] State: [ " 
					+ rSmellPoint.CurrentState + " ] SmellGrade: "
					+ rSmellPoint.SmellGrade + " Confirmed: " + rSmellPoint.IsConfirmed);
			}
			else if (rPrevSmellPoint == null && rNextSmellPoint != null)
			{
				Debug.Log("[ " + "NOTHING" + " ] <- [ " + sCurrentId + " ] -> [ " + rNextSmellPoint.Id + " ] State: [ "
					+ rSmellPoint.CurrentState + " ] SmellGrade: "
					+ rSmellPoint.SmellGrade + " Confirmed: " + rSmellPoint.IsConfirmed);
			}
			else if (rPrevSmellPoint != null && rNextSmellPoint == null)
			{
				Debug.Log("[ " + rPrevSmellPoint.Id + " ] <- [ " + sCurrentId + " ] -> [ " + "NOTHING" + " ] State: [ "
					+ rSmellPoint.CurrentState + " ] SmellGrade: "
					+ rSmellPoint.SmellGrade + " Confirmed: " + rSmellPoint.IsConfirmed);
			}
			else if (rPrevSmellPoint == null && rNextSmellPoint == null)
			{
				Debug.Log("[ " + "NOTHING" + " ] <- [ " + sCurrentId + " ] -> [ " + "NOTHING" + " ] State: [ " 
					+ rSmellPoint.CurrentState + " ] SmellGrade: "
					+ rSmellPoint.SmellGrade + " Confirmed: " + rSmellPoint.IsConfirmed);
			}

			++iCount;
			rSmellPoint = rNextSmellPoint;
		}
		
		Debug.Log("Count = " + iCount);
		Debug.Log("\n\n");
		
		Debug.Log("-------------------------- REPOSITORY --------------------------");
		Debug.Log("Count = " + m_SmellPointsRepository.Count);

		foreach (CM_SmellPoint rCurSmellPoint in m_SmellPointsRepository)
			Debug.Log(rCurSmellPoint.Id);
	}
}
