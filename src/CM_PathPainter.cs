using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CM_PathPainter : CM_LevelObject {

	// - [inherit from CM_LevelObject]

	// - parameters for inspector
	// Tempo (in secondi) tra un'emissione di una particella e l'altra
	public float		m_fTimeBetweenParticles				= 1.0f;
	// Factor to define the velocity of the particle
	public float		m_fAverageSpeed						= 1.0f;
	// Factor to define the time the particle takes to change its smell color
	public float		m_fAverageColorFadeTimeLength		= 1.0f;
	// quanto è più grande la particella da stazionaria o che muore
	public float		m_fStrongScaleFactor				= 1.5f;
	// quanto si allarga e rimpiccolisce la particella mentre si muove linearmente
	public float 		m_fMaxShiftScale 					= 1.0f;
	// prefab della particella
	public GameObject	m_rParticlePrefab;
	// rotazione iniziale della particella da stazionaria
	public float 		m_fStartRotation; // angoli
	// velocità di rotazione della particella da stazionaria
	public float 		m_fRotationSpeed 					= 1.0f;

	// - gradient colour
	public Color		m_cStrongSmellColorStart;
	public Color		m_cStrongSmellColorEnd;
	public Color		m_cWeakSmellColorStart;
	public Color		m_cWeakSmellColorEnd;
	// - gradient parameters for the floating scale of the particle
	private float m_fPeriodScaleA = 1.0f;
	private float m_fPeriodScaleB = 1.0f;
	private float m_fAmplitudeScaleA = 1.0f;
	private float m_fAmplitudeScaleB = 1.0f;
	private float m_fPhaseSpeedScaleA = 1.0f;
	private float m_fPhaseSpeedScaleB = 1.0f;
	
	// Struttura dati in cui salgo le particelle da creare al Load
    private Stack   	m_sParticlesPool;
	// Lista delle particelle attive
    private ArrayList   m_vActiveParticles;
	// Quando è stata emessa l'ultima particella
	private float		m_fLastParticleTimestamp;
	// smell point che sta atraversando il path painter
	private CM_SmellPoint		m_rLastSmellPoint;
	// for smell particle
	private float		m_fPhaseScaleA;
	private float		m_fPhaseScaleB;
	private CM_DoubleSinInterpolator	m_FloatingScaleInterpolator;
	// toglie dalle particelle attive quelle che non lo sono
	private bool		m_bDirt;

	private enum States {
		STATE_NONE = -1,
		STATE_RUN,
	}

	// [inherit from CM_LevelObject]
	override public void Awake() {
		// Set before base.Awake() so the type is already in place while the base runs.
		m_eObjectType = Type.TYPE_PATH_PAINTER;
		base.Awake();

		// numero di particelle nel pool: floor(Total Smell Points / Normal Grade) * 2
		int numParticles = Mathf.FloorToInt(m_rGameLevel.PathManager.TotalSmellAmount / CM_SmellPoint.SmellGradeNormal) * 2;
		
		m_sParticlesPool = new Stack(numParticles);
		m_vActiveParticles = new ArrayList(numParticles);
		
		// This node parents every particle, and GetParticleFromPool finds it again by the same
		// label.
		GameObject smellParticlesNode = new GameObject(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SMELLPARTICLES_NODE]);
		for (int i = 0; i < numParticles; i++) {
			AddToPool(CreateNewParticle(smellParticlesNode.transform, i));
		}

		// inizializza l'interpolatore floating
		m_FloatingScaleInterpolator = new CM_DoubleSinInterpolator();
	}
	
	// [inherit from CM_LevelObject]
	override public void Start() {
		base.Start();

		// Si adatta al gridSize corrente
		m_fTimeBetweenParticles *= m_rGameLevel.WorldDescriptor.GetCurrentGridSizeRatio();
		m_fMaxShiftScale *= m_rGameLevel.WorldDescriptor.GetCurrentGridSizeRatio();
		m_FloatingScaleInterpolator.SetInterpolationValues(m_fMaxShiftScale, 
		                                                   m_fAmplitudeScaleA,
		                                                   m_fAmplitudeScaleB,
		                                                   m_fPeriodScaleA,
		                                                   m_fPeriodScaleB,
		                                                   m_fPhaseScaleA,
		                                                   m_fPhaseScaleB,
		                                                   m_fPhaseSpeedScaleA,
		                                                   m_fPhaseSpeedScaleB,
		                                                   false);

		// float.MinValue forces an emission on the first RUN frame.
		m_fLastParticleTimestamp = float.MinValue;

		// reinizializza gli smell particle
		foreach (CM_SmellParticle ptempParticle in m_sParticlesPool) {
			// Pool particles only get their follower list and POOL request here. Until their first
			// Update they are still in STATE_NONE.
			ptempParticle.InitializeCreation();
		}

		CurrentState = (int)States.STATE_RUN;
	}
	
	// [inherit from CM_LevelObject]
	override public void SaveCurrentState() {
		if (m_vChangeStateRequest.Count > 0) {
			// Only the last request made in a frame is applied. The others are dropped, with a
			// warning in debug builds.
			NextState = (int)m_vChangeStateRequest[m_vChangeStateRequest.Count - 1];
			if (Debug.isDebugBuild && m_vChangeStateRequest.Count > 1)
				Debug.LogWarning("ATTENZIONE " + this.name + " ha subito più di un cambio di stato nello stesso frame.");
			
			m_vChangeStateRequest.Clear();
			switch ((States)NextState) {
			case States.STATE_RUN:
				InitializeRunState();
				break;
			default:
				break;
			}
		}
		base.SaveCurrentState();
	}

	// [inherit from CM_LevelObject]
	override public void Update() {

		// toglie dalle particelle attive quelle non valide
		CleanActive();

		switch ((States)CurrentState) {
		case States.STATE_RUN:
			UpdateRunState();
			break;
		default:
			break;
		}

		// aggiorna le particelle del pool
		foreach (CM_SmellParticle ptempParticle in m_sParticlesPool) {
			ptempParticle.Update();
		}
		// aggiorna le particelle attive
		foreach (CM_SmellParticle ptempParticle in m_vActiveParticles) {
			ptempParticle.Update();
		}
		
		if (Input.GetKeyDown(KeyCode.F3)) {
			Debug.Log("Particles in pool: " + m_sParticlesPool.Count + " - Active particles: " + m_vActiveParticles.Count);
		}
		base.Update();
	}

	// Inizializza il RUN state
	private void InitializeRunState() {
		m_rLastSmellPoint = m_rGameLevel.PathManager.StartPoint;
	}
	// Aggiorna il RUN state
	private void UpdateRunState() {
		// - gestione emissione particelle
		CM_SmellPoint rCurrentSmellPoint = m_rGameLevel.PathManager.ConnectionPoint;
		if (rCurrentSmellPoint != m_rGameLevel.PathManager.StartPoint) {
			// Point identity is compared by hash code. When the connection point changed, walk
			// back from it through Prev looking for the last point.
			if (m_rLastSmellPoint.GetHashCode() != rCurrentSmellPoint.GetHashCode()) {
				// - E' cambiato lo smellpoint :: TORNABIELLA
				// caso di TORNABIELLA: mi sto muovendo all'indietro, per cui 
				// devo cercare il punto attuale e vedere se ho sorpassato
				// degli smellpoint, in caso affermativo li reistanzio 
				// correttamente.
				bool isTornabiella = false;
				CM_SmellPoint pointIterator = rCurrentSmellPoint;
				while (pointIterator != null && isTornabiella == false) {
					if (pointIterator.GetHashCode() == m_rLastSmellPoint.GetHashCode()) {
						isTornabiella = true;
					} else {
						pointIterator = pointIterator.Prev;
					}
				}
				// The last point was found behind the current one. Emit one particle on each point
				// from the current one back to, but not including, the last one. If it was not
				// found, nothing is emitted this frame.
				if (isTornabiella == true) {
					// Ho tornabiellato su dei punti, devo istanziare tutti i punti 
					// che ho ripercorso.
					for (CM_SmellPoint point = rCurrentSmellPoint; point != null && point != m_rLastSmellPoint; point = point.Prev) {
						// istanzio la nuova particella a questo indirizzo!
						EmitParticle(point);
						// e resetto il timestamp
						m_fLastParticleTimestamp = Time.time;
					}
				}
			} else if (Time.time >= m_fLastParticleTimestamp + m_fTimeBetweenParticles) {
				// - Non è cambiato lo smellpoint
				EmitParticle(rCurrentSmellPoint);
				m_fLastParticleTimestamp = Time.time;
			}
		} else {
			// Ho resettato la connessione, reinizializzo il time stamp per far emettere 
			// la particella subito.
			m_fLastParticleTimestamp = float.MinValue;
		}
		
		// Always updated, even at the start point, so the next frame compares against this frame's
		// point.
		m_rLastSmellPoint = rCurrentSmellPoint;
	}

	// Emette una nuova particella
	public void EmitParticle(CM_SmellPoint rStartPoint) {
		CM_SmellParticle newParticle = GetParticleFromPool();
		newParticle.InitializeParticle(rStartPoint, 
		                               m_fAverageSpeed, 
		                               m_fAverageColorFadeTimeLength,
		                               m_fStrongScaleFactor,
		                               m_fStartRotation,
		                               m_fRotationSpeed,
		                               m_FloatingScaleInterpolator,
		                               m_cStrongSmellColorStart,
		                               m_cStrongSmellColorEnd,
		                               m_cWeakSmellColorStart,
		                               m_cWeakSmellColorEnd);
		AddToActive(newParticle);
	}

	// Cerca una particella tra quelle disponibili, nel caso non la trova...
	// ne crea una nuova
	private CM_SmellParticle GetParticleFromPool() {
		CM_SmellParticle rParticle = null;
		if (m_sParticlesPool.Count > 0) {
			rParticle = m_sParticlesPool.Pop() as CM_SmellParticle;
		} else {
			// Looks the parent node up by the same label Awake used to create it.
			GameObject smellParticlesNode = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SMELLPARTICLES_NODE]);
			// The pool is empty here, so the index equals the active count and keeps new names
			// after the existing ones.
			rParticle = CreateNewParticle(smellParticlesNode.transform, m_sParticlesPool.Count + m_vActiveParticles.Count);
			// InitializeCreation fills the follower list and queues POOL. The caller's
			// InitializeParticle then queues FOLLOW, which replaces POOL before ChangeState ever
			// sees it.
			rParticle.InitializeCreation();
			if (Debug.isDebugBuild)
				Debug.LogWarning("CM_PathPainter.GetParticleFromPool: Non ci sono piu' SmellParticle nel pool, ne creo uno nuovo...");
		}
		return rParticle;
	}
	
	// aggiunge la particella data alla lista delle particelle attive
	private void AddToActive(CM_SmellParticle rSmellParticle) {
		m_vActiveParticles.Add(rSmellParticle);
	}
	
	// aggiunge la particella data al pool
	private void AddToPool(CM_SmellParticle rSmellParticle) {
		m_sParticlesPool.Push(rSmellParticle);
	}
	
	// toglie dalla particelle attive quelle non valide
	private void CleanActive() {
		if (m_bDirt) {
			ArrayList dirtyParticles = (ArrayList)m_vActiveParticles.Clone();
			m_vActiveParticles.Clear();
			foreach (CM_SmellParticle rSmellParticle in dirtyParticles) {
				if (rSmellParticle.CurrentState == CM_SmellParticle.States.STATE_FOLLOW
				    || rSmellParticle.CurrentState == CM_SmellParticle.States.STATE_FINALIZE) {
					AddToActive(rSmellParticle);
				}
				else {
					AddToPool(rSmellParticle);
				}
			}
			dirtyParticles.Clear();
			m_bDirt = false;
		}
	}
	
	// crea una nuova particella
	private CM_SmellParticle CreateNewParticle(Transform rParent, int iCounter) {
		GameObject rSpriteContainer = Instantiate(m_rParticlePrefab) as GameObject;
		rSpriteContainer.name = CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SMELLPARTICLE_NAME] + iCounter;
		rSpriteContainer.transform.parent = rParent;
		return new CM_SmellParticle(rSpriteContainer, m_rGameLevel);
	}

	/// <summary>
	/// Only raises a flag. It is called from a particle's Update while the painter is enumerating
	/// m_sParticlesPool or m_vActiveParticles, and moving the particle there would invalidate that
	/// enumerator. The move happens in CleanActive on the painter's next Update.
	/// </summary>
	public void MoveSmellParticleIntoPool() {
		m_bDirt = true;
	}
}

public class CM_SmellParticle {
	
	public enum States {
		STATE_NONE = -1,
		STATE_POOL,
		STATE_FOLLOW,
		STATE_FINALIZE,
	}

	// current state
	private States		m_eCurrentState;
	// next state
	private States		m_eNextState;
	// reference al livello di gioco
	private CM_Level	m_rGameLevel;
	// colore di inizio e fine smell
	private Color		m_cStrongSmellColorStart;
	private Color		m_cStrongSmellColorEnd;
	private Color		m_cWeakSmellColorStart;
	private Color		m_cWeakSmellColorEnd;
	// smell point attuale
	private CM_SmellPoint m_rCurrentSmellPoint;
	// keep it sync with the current smelpoint
	private float	m_fCurrentSmellLevel;

	// position interpolator
	private Vector3		m_vPointToReach;
	private Vector3		m_vCurrentPointToReach;
	private CM_Vector3Interpolator	m_PositionInterpolator;	
	
	// color interpolator	
	private Vector3		m_vColorToReach;
	private Vector3		m_vCurrentColorToReach;
	private CM_Vector3Interpolator	m_ColorInterpolator;	

	// floating scale interpolator
	private CM_DoubleSinInterpolator	m_rScaleFloatingInterpolator;
	
	// rotation parameters
	private float		m_fRotationToReach;
	private float		m_fCurrentRotationToReach;
	private CM_FloatInterpolator m_RotationInterpolator;

	// Factor to define the velocity of the particle
	private float		m_fLinearSpeed;
	// Factor to define the time the particle takes to change its smell color
	private float		m_fFadeInOutTimeLength;

	// quanto si ingrandisce e quando la particella si vuole fermare o se muore
	private float		m_fCurrentScaleFactor		= 1.0f;
	private float		m_fStrongScaleFactor		= 1.0f;
	// Com'è la particella rispetto agli altri oggetti della pagina
	private float		m_fMasterScaleFactor 		= 1.5f;
	// rotazione iniziale e velocità di rotazione
	private float		m_fStartRotation;
	private float		m_fRotationSpeed;

	// distanza dall'origine
	private float		m_fCurrentDistanceFromOrigin;
	
	// list of level objects witch smell emission change the sized of the particle
	private ArrayList	m_vFollowerList;
	// distanza massima entro cui un level object riduce la particella
	private	const float m_fFollowerMaxDistance = 3.0f;
	// distanza minima considerata per la riduzione
	private const float m_fFollowerMinDistance = 1.5f;

	private Vector3 m_vNullPoint = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
	// punto in cui metto le particelle nel pool
	private static readonly Vector3 m_vPoolPoint = new Vector3(20.0f, 10.0f, CM_Utils.m_fSmellPointZPos);

	// visual property
	private GameObject m_rSpriteContainer;

	// current sprite between the sprite array
	private GameObject m_rCurrentSprite;
	private GameObject m_rSpriteWeak;
	private GameObject m_rSpriteStrong;
	
	/// <summary>
	/// Shows or hides the whole sprite hierarchy at once.
	/// </summary>
	private bool		Enable {
		set {
			m_rSpriteContainer.SetActiveRecursively(value);
		}
		get {
			return m_rSpriteContainer.active;
		}
	}
	public States		CurrentState {
		// The setter only queues the state. ChangeState applies it at the start of the next
		// Update, and only the last request before then counts.
		set {
			m_eNextState = value;
		}
		get {
			return m_eCurrentState;
		}
	}
	public string		Name {
		get {
			return m_rSpriteContainer.name;
		}
	}
	
	// inizializzatore
	public CM_SmellParticle(GameObject rSpriteContainer, CM_Level rGameLevel) {
		m_rCurrentSprite = null;
		
		m_rSpriteContainer = rSpriteContainer;
		
		m_rSpriteWeak = CM_Utils.FindInChildren(m_rSpriteContainer,
		                                        CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SMELLPARTICLE_SPRITE_WEAK]);
		m_rSpriteStrong = CM_Utils.FindInChildren(m_rSpriteContainer,
		                                          CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SMELLPARTICLE_SPRITE_STRONG]);
		
		// The null point marks "no target yet". Position and colour interpolation skip while a
		// target holds it.
		m_vPointToReach = m_vCurrentPointToReach = m_vNullPoint;
		m_PositionInterpolator = new CM_Vector3Interpolator(CM_IntMethod.InterpolatorType.IT_LINEAR);
		
		m_vColorToReach = m_vCurrentColorToReach = m_vNullPoint;
		m_ColorInterpolator = new CM_Vector3Interpolator(CM_IntMethod.InterpolatorType.IT_LINEAR);
		
		m_fRotationToReach = m_fCurrentRotationToReach = float.MaxValue;
		m_RotationInterpolator = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_LINEAR);
		
		m_rGameLevel = rGameLevel;
		m_eCurrentState = States.STATE_NONE;
	}

	public void InitializeCreation() {
		m_vFollowerList = m_rGameLevel.GetLevelObjectsWithProperty(CM_LevelObject.Property.PROP_SMELLRESIZER);
		CurrentState = States.STATE_POOL;
	}
	
	// inizializza una nuova particella
	public void InitializeParticle(CM_SmellPoint rStartSmellPoint, 
	                               float fLinearSpeed, 
	                               float fFadeInOutTimeLength,
	                               float fStrongScaleFactor,
	                               float fStartRotation,
	                               float fRotationSpeed,
	                               CM_DoubleSinInterpolator rScaleFloatingInterpolator,
	                               Color cStrongSmellColorStart,
	                               Color cStrongSmellColorEnd,
	                               Color cWeakSmellColorStart,
	                               Color cWeakSmellColorEnd) {
		// the current smell point is the start point
		m_rCurrentSmellPoint = rStartSmellPoint;
		// Negative speeds and fade times become 0. A non-positive strong factor becomes 1, which
		// means no enlargement.
		m_fLinearSpeed = fLinearSpeed > 0.0f ? fLinearSpeed : 0.0f;
		m_fFadeInOutTimeLength = fFadeInOutTimeLength > 0.0f ? fFadeInOutTimeLength : 0.0f;
		m_fStrongScaleFactor = fStrongScaleFactor > 0.0f ? fStrongScaleFactor : 1.0f;
		
		// -- rotation parameters
		m_fStartRotation = fStartRotation;
		m_fRotationSpeed = fRotationSpeed > 0.0f ? fRotationSpeed : 0.0f;
		m_rScaleFloatingInterpolator = rScaleFloatingInterpolator;
		
		// -- color parameters
		m_cStrongSmellColorStart = cStrongSmellColorStart;
		m_cStrongSmellColorEnd = cStrongSmellColorEnd;
		m_cWeakSmellColorStart = cWeakSmellColorStart;
		m_cWeakSmellColorEnd = cWeakSmellColorEnd;
		
		CurrentState = States.STATE_FOLLOW;
	}
	
	// inizializza la particella POOL state
	private void	InitializePoolState() {
		m_rCurrentSprite = null;
		
		// NON DISEGNABILE
		m_rSpriteContainer.transform.position = m_vPoolPoint;

		// reset dei parametri di interpolazione
		m_vPointToReach = m_vCurrentPointToReach = m_vNullPoint;
		m_PositionInterpolator.SetInterpolationValues(m_vNullPoint, m_vNullPoint, 0.0f, 0.0f, CM_IntMethod.Options.OPT_NONE);
		
		m_vColorToReach = m_vCurrentColorToReach = m_vNullPoint;
		m_ColorInterpolator.SetInterpolationValues(m_vNullPoint, m_vNullPoint, 0.0f, 0.0f, CM_IntMethod.Options.OPT_NONE);
		
		m_fRotationToReach = m_fCurrentRotationToReach = float.MaxValue;
		m_RotationInterpolator.SetInterpolationValues(0.0f, 0.0f, 0.0f, 0.0f, CM_IntMethod.Options.OPT_NONE);
		
		// The call is saved to the list of active particles on the parent 
		m_rGameLevel.PathPainter.MoveSmellParticleIntoPool();
	
		Enable = false;
	}
	
	// aggiorna la particella POOL state
	private void	UpdatePoolState() {
	}
	
	// inizializza la particella FOLLOW state
	private void	InitializeFollowState() {
		if (m_rCurrentSmellPoint != null) {
			m_rSpriteContainer.transform.position = m_rCurrentSmellPoint.Point;
			
			// Starts from zero scale so the spring in UpdateInterpolations grows the particle in.
			m_rSpriteContainer.transform.localScale = Vector3.zero;
			
			Color colour = Color.black;
			if (m_rCurrentSmellPoint.SmellGrade == CM_SmellPoint.SmellGradeHigh) {
				// il punto attuale è strong
				// λ colore
				colour = GetColorFromRange(m_cStrongSmellColorStart,
				 				           m_cStrongSmellColorEnd);
				// λ sprite
				m_rSpriteWeak.SetActiveRecursively(false);
				m_rSpriteStrong.SetActiveRecursively(true);
				m_rCurrentSprite = m_rSpriteStrong;
				// λ scala
				m_fCurrentScaleFactor = m_fStrongScaleFactor;
			} else {
				// il punto attuale è normal
				// λ colore
				colour = GetColorFromRange(m_cWeakSmellColorStart,
				                           m_cWeakSmellColorEnd);
				// λ sprite
				m_rSpriteWeak.SetActiveRecursively(true);
				m_rSpriteStrong.SetActiveRecursively(false);
				m_rCurrentSprite = m_rSpriteWeak;
				// λ scala
				m_fCurrentScaleFactor = 1.0f;
			}
			// The starting colour is set directly. m_vColorToReach stays at the null point, so no
			// colour fade runs until the point or grade changes.
			m_rCurrentSprite.transform.renderer.material.color = colour;
			
			// CM_PathPainter invariant tornabiella
			m_fCurrentSmellLevel = m_rCurrentSmellPoint.SmellGrade;
			// CM_SmellParticle invariant
			m_fRotationToReach = 0.0f;

			Enable = true;
		} else if (Debug.isDebugBuild) {
			Debug.LogError(Name + " non ha uno smellpoint di partenza!");
		}
	}
	
	// aggiorna la particella FOLLOW state
	private void	UpdateFollowState() {
		// salvo l'ultimo punto raggiunto
		CM_SmellPoint rlastSmellPoint = m_rCurrentSmellPoint;

		// se l'interpolazione è finita e non c'è un nuovo punto da raggiungere
		if (m_PositionInterpolator != null
		    && m_PositionInterpolator.Finished
		    && ReachNewSmellPoint() == false) {
			// muore
			CurrentState = States.STATE_POOL;
		}
		
		if (m_rCurrentSmellPoint != null) {
			// cambiamento dello smell point attuale
			if (rlastSmellPoint.Id != m_rCurrentSmellPoint.Id
			    // cambiamento dello smell level corrente	
			    || m_fCurrentSmellLevel != m_rCurrentSmellPoint.SmellGrade) {
				
				// λ colore
				// λ sprite
				Color colour = Color.black;
				GameObject lastSprite = m_rCurrentSprite;
				if (m_rCurrentSmellPoint.SmellGrade == CM_SmellPoint.SmellGradeHigh) {
					// il punto attuale è Strong
					// λ colore
					colour = GetColorFromRange(m_cStrongSmellColorStart,
					                   	       m_cStrongSmellColorEnd);
					// λ sprite
					m_rSpriteWeak.SetActiveRecursively(false);
					m_rSpriteStrong.SetActiveRecursively(true);
					m_rCurrentSprite = m_rSpriteStrong;
					// λ scala
					m_fCurrentScaleFactor = m_fStrongScaleFactor;
				} else {
					// il punto attuale è Normal
					// λ colore
					colour = GetColorFromRange(m_cWeakSmellColorStart,
					                           m_cWeakSmellColorEnd);
					// λ sprite
					m_rSpriteWeak.SetActiveRecursively(true);
					m_rSpriteStrong.SetActiveRecursively(false);
					m_rCurrentSprite = m_rSpriteWeak;
					// λ scala
					m_fCurrentScaleFactor = 1.0f;
				}
				m_vColorToReach = new Vector3(colour.r, colour.g, colour.b);
				
				// The sprite switched, so the new sprite takes the old sprite's colour. The fade
				// toward m_vColorToReach then starts from there instead of jumping.
				if (lastSprite.GetInstanceID() != m_rCurrentSprite.GetInstanceID()) {
					m_rCurrentSprite.transform.renderer.material.color = lastSprite.transform.renderer.material.color;
				}
				
				// CM_PathPainter invariant tornabiella
				m_fCurrentSmellLevel = m_rCurrentSmellPoint.SmellGrade;
			}
		}
		
		if (m_rCurrentSmellPoint != null
		    && m_rCurrentSmellPoint.Next != null) {
			// diminuzione della scala
			if (m_rCurrentSmellPoint.Next.SmellGrade > m_rCurrentSmellPoint.SmellGrade 
			    || m_rCurrentSmellPoint.Next.SmellGrade < m_rCurrentSmellPoint.SmellGrade) {
				// The particle moves toward m_rCurrentSmellPoint and comes from Next. The factor
				// shrinks linearly from the strong factor at Next down to 1 at the current point.
				// For example, strong 1.5 and 1 unit left of a 4-unit segment give 1 + 0.5 * 0.25
				// = 1.125.
				m_fCurrentScaleFactor = 1 + (m_fStrongScaleFactor - 1) * (Vector3.Distance(m_rCurrentSprite.transform.position, m_rCurrentSmellPoint.Point) / Vector3.Distance(m_rCurrentSmellPoint.Next.Point, m_rCurrentSmellPoint.Point));
			}
		}
		
		// diminuzione della scala della particella se si sovrappone a un llevelobject
		m_fMasterScaleFactor = 1.0f;
		float calculatedMasterScale = float.MaxValue;
		foreach (CM_LevelObject rlo in m_vFollowerList) {
			if (rlo.LevelObjectActive == true) {
				float currentDistance;
				// Distance is measured in the XY plane only, because the object's z is replaced by
				// the sprite's z.
				currentDistance = Vector3.Distance(new Vector3(rlo.gameObject.transform.position.x, 
				                                               rlo.gameObject.transform.position.y,
				                                               m_rSpriteContainer.transform.position.z), 
				                                   m_rSpriteContainer.transform.position);
				if (currentDistance < m_fFollowerMaxDistance) {
					// Closer than 1.5 counts as 1.5, so the factor stays in [0.5, 1). For example,
					// a distance of 2.25 gives 0.75. The nearest object wins.
					if (currentDistance < m_fFollowerMinDistance) {
						currentDistance = m_fFollowerMinDistance;
					}
					float scaleFactor = currentDistance / m_fFollowerMaxDistance;
					if (scaleFactor < calculatedMasterScale) {
						calculatedMasterScale = scaleFactor;
					}
				}
			}
		}
		// float.MaxValue means no active object was within range, so the factor stays 1.
		if (calculatedMasterScale != float.MaxValue) {
			m_fMasterScaleFactor = calculatedMasterScale;
		}
		
		// se lo smell point non è più valido la particella va in finalizzazione
		if (m_rCurrentSmellPoint != null) {
			// The point was stored, deleted or unconfirmed. The particle shrinks away in FINALIZE
			// instead of jumping straight to the pool.
			if (m_rCurrentSmellPoint.CurrentState == CM_SmellPoint.States.STATE_INREPOSITORY
			    || m_rCurrentSmellPoint.CurrentState == CM_SmellPoint.States.STATE_DELETABLE
			    || m_rCurrentSmellPoint.IsConfirmed == false) {
				CurrentState = States.STATE_FINALIZE;
			}
		}
	}
	
	private void	InitializeFinalizeState() {
		// livellare la scala
		m_rScaleFloatingInterpolator = null;
	}
	
	private void	UpdateFinalizeState() {
		// muore
		if (Mathf.Approximately(m_rSpriteContainer.transform.localScale.x, 0.0f)) {
			CurrentState = States.STATE_POOL;
		}
	}
	
	// passa allo smell point precedente del path
	private bool	ReachNewSmellPoint() {
		bool reached = false;
		
		// check for previous node
		if (m_rCurrentSmellPoint.Prev != null) {
			// we can go on
			m_rCurrentSmellPoint = m_rCurrentSmellPoint.Prev;
			
			m_fCurrentDistanceFromOrigin = CM_Utils.GetDistanceFromOrigin(m_rCurrentSmellPoint);
			m_vPointToReach = m_rCurrentSmellPoint.Point;
			
			// Permanent points drop the floating wobble, and the base scale of 0.4 remains.
			if (m_rCurrentSmellPoint.IsPermanent) {
				m_rScaleFloatingInterpolator = null;
			}
			
			reached = true;
		} else {
			// this is the end of the path
			m_rCurrentSmellPoint = null;
		}
		return reached;
	}
	
	// ritorna un'interpolazione di colore
	private Color	GetColorFromRange(Color cRangeStart, Color cRangeEnd) {
		
		Vector3 vStartColor = new Vector3(cRangeStart.r, cRangeStart.g, cRangeStart.b);
		Vector3 vEndColor = new Vector3(cRangeEnd.r, cRangeEnd.g, cRangeEnd.b);
		Vector3 vDistance = vEndColor - vStartColor;
		float randomDistance = UnityEngine.Random.Range(0.0f, vDistance.magnitude);
		Vector3 vRandomColor = vStartColor + randomDistance * vDistance.normalized;
		
		return new Color(vRandomColor.x, vRandomColor.y, vRandomColor.z, 1.0f);
	}
	
	// aggiorna la particella
	public void	Update() {
		ChangeState();
		// Reset every frame. Only UpdateFollowState lowers it, so in other states no shrink from
		// nearby objects applies.
		m_fMasterScaleFactor = 1.0f;
		switch (CurrentState) {
		case States.STATE_POOL:
			UpdatePoolState();
			break;
		case States.STATE_FOLLOW:
			UpdateFollowState();
			UpdateInterpolations();
			break;
		case States.STATE_FINALIZE:
			UpdateFinalizeState();
			UpdateInterpolations();
			break;
		default:
			break;
		}
	}
	
	// aggiorna gli interpolatori di scala
	private void	UpdateInterpolations() {
		// distanza dall'origine (distanza dall'origine dell'ultimo + distanza attuale)
		float distanceFromOrigin = 0.0f;					// λ
		
		// λ position interpolation
		{
			if (m_vPointToReach	!= m_vNullPoint) {
				// The position interpolation restarts only when the target moved more than 0.1
				// from the target already in use.
				if (!CM_Utils.PointsAreClose(m_vPointToReach, m_vCurrentPointToReach, 0.1f))
				{
					m_vCurrentPointToReach = m_vPointToReach;
					CM_Utils.StartVector3Interpolation(m_rSpriteContainer.transform.position,
					                                   m_vCurrentPointToReach,
					                                   m_fLinearSpeed,
					                                   Time.time,
					                                   m_PositionInterpolator);
				}
				
				// update dell'interpolazione
				if (m_PositionInterpolator.Finished == false) {
					m_PositionInterpolator.Update(Time.time);
					m_rSpriteContainer.transform.position = m_PositionInterpolator.CurrentValue;
					
					// distanza dal'origine (λ)
					distanceFromOrigin = m_fCurrentDistanceFromOrigin + Vector3.Distance(m_vPointToReach, m_rSpriteContainer.transform.position);
				}
			}
		}
		
		{
		Camera mainCamera = m_rGameLevel.CameraManager.MainCamera;
		if (mainCamera != null) {
			Quaternion newRotation = CM_Utils.LookAtRotationQuaternion(-m_rSpriteContainer.transform.forward,
			 	                                                        m_rSpriteContainer.transform.up,
			 	                                                        mainCamera.transform.position - m_rSpriteContainer.transform.position,
			 	                                                        Vector3.up);
		
			// Billboards toward the camera. The z angle set below then replaces the z rotation
			// this produces.
			m_rSpriteContainer.transform.rotation = newRotation * m_rSpriteContainer.transform.rotation;
		} else if (Debug.isDebugBuild) {
			Debug.LogError(Name + " - CM_SmellParticle.UpdateInterpolations: Non riesco a trovare la MainCamera!");
		}
		}
		
		// λ color interpolation
		{
			if (m_vColorToReach != m_vNullPoint) {
				if (!CM_Utils.PointsAreClose(m_vColorToReach, m_vCurrentColorToReach, 0.1f))
				{
					m_vCurrentColorToReach = m_vColorToReach;
					Vector3 currentColor = new Vector3(m_rCurrentSprite.transform.renderer.material.color.r,
					                                   m_rCurrentSprite.transform.renderer.material.color.g,
					                                   m_rCurrentSprite.transform.renderer.material.color.b);
					CM_Utils.StartVector3Interpolation(currentColor,
						                               m_vCurrentColorToReach,
						                               m_fFadeInOutTimeLength,
						                               Time.time,
						                               m_ColorInterpolator);
				}
				
				// update dell'interpolazione
				if (m_ColorInterpolator.Finished == false) {
					m_ColorInterpolator.Update(Time.time);
					Color color = new Color(m_ColorInterpolator.CurrentValue.x,
					                        m_ColorInterpolator.CurrentValue.y,
					                        m_ColorInterpolator.CurrentValue.z,
											m_rCurrentSprite.transform.renderer.material.color.a);
					m_rCurrentSprite.transform.renderer.material.color = color;
				}
			}
		}
		
		// λ scale interpolation
		float newScale = 0.4f; // valore di scaling di default, riccorre per il punto di partenza e stazionarietà
		// The scale goes to zero on the first point of the path (no Prev) and while finalizing.
		if ((m_rCurrentSmellPoint != null && m_rCurrentSmellPoint.Prev == null) || CurrentState == States.STATE_FINALIZE) {
			// a inizio path o in finalizzazione la scala tende a zero
			newScale = 0.0f;
		} else if (m_rScaleFloatingInterpolator != null) {
			m_rScaleFloatingInterpolator.Update(distanceFromOrigin, false);
			newScale += m_rScaleFloatingInterpolator.CurrentValue;
		}
		// Multipliers are skipped when the target is 0, and the nearby-object factor applies only
		// when it shrinks. For example, 0.4 + 0.1 floating = 0.5, times 0.75 and then 1.5, gives
		// 0.5625.
		if (newScale > 0.0f) {
			if (m_fMasterScaleFactor < 1.0f) {
				newScale *= m_fMasterScaleFactor;
			}
			newScale *= m_fCurrentScaleFactor;
		}

		// Scale is uniform, so the x component stands for the current scale.
		m_rSpriteContainer.transform.localScale = Vector3.one * 
			CM_Utils.SpringInterpolationFloat(m_rSpriteContainer.transform.localScale.x, 
   			                                  newScale, 
			                                  0.2f, 
			                                  Time.deltaTime);
		
		// λ rotation
		if (m_fRotationToReach < float.MaxValue) {
			if (m_fRotationToReach != m_fCurrentRotationToReach) {
				m_fCurrentRotationToReach = m_fRotationToReach;
				
				float angleOfRotation = 360.0f;
				// One full 360° turn takes 360 / speed seconds and loops. Speed 90 gives 4 s per
				// turn.
				float endTime = Time.time + angleOfRotation / m_fRotationSpeed;
			
				m_RotationInterpolator.SetInterpolationValues(m_fStartRotation, 
			                                                  m_fStartRotation + angleOfRotation, 
			                                                  Time.time, 
			                                                  endTime, 
			                                                  CM_IntMethod.Options.OPT_LOOP);
			}
			m_RotationInterpolator.Update(Time.time);
			Vector3 rotation = m_rSpriteContainer.transform.localRotation.eulerAngles;
			rotation.z = m_RotationInterpolator.CurrentValue;
			m_rSpriteContainer.transform.localRotation = Quaternion.Euler(rotation);
		}
	}

	// invoca il metodo relatico al cambiamento di stato
	public void		ChangeState() {
		// m_eNextState is cleared before the initializer runs, so a state requested inside an
		// initializer is kept for the next Update instead of being wiped.
		if (m_eNextState != States.STATE_NONE) {
			m_eCurrentState = m_eNextState;
			m_eNextState = States.STATE_NONE;
			switch (m_eCurrentState) {
			case States.STATE_POOL:
				InitializePoolState();
				break;
			case States.STATE_FOLLOW:
				InitializeFollowState();
				break;
			case States.STATE_FINALIZE:
				InitializeFinalizeState();
				break;
			default:
				break;
			}
		}
	}
}
