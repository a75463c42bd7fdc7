/*
 * CM_MainMenuHandler.cs
 * Gestore del menu
 */
using UnityEngine;
using System.Collections;

// Definizione della classe MainMenuHandler
public class CM_MainMenuHandler : MonoBehaviour 
{
	//--------------------------------------------
	// Type Definitions
	//--------------------------------------------
	
	// Definisce la struttura della mappa di transizione fra pagine
	// Dalla pagina x, dato il messaggio di ID tot, vado alla pagina y
	public struct PageTransitionMap
	{
		// La pagina corrente
		public CM_Page.MenuPages	eCurrentPage;
		
		// L'ID del messaggio che deve arrivare per fare la transizione
		public MessageID 			eKey;
		
		// La pagina in cui si va
		public CM_Page.MenuPages 	ePageToGo;
		
		// Costruttore
		public PageTransitionMap(CM_Page.MenuPages iCurrentPage, MessageID iMessageId, CM_Page.MenuPages iPageToGo)
		{
			eCurrentPage = iCurrentPage;
			eKey = iMessageId;
			ePageToGo = iPageToGo;
		}
	}	
	
	//--------------------------------------------
	// Members
	//--------------------------------------------
	
	// Variabili relative al messaggio
	protected CM_MessageHandler		m_myMessageHandler;

	// La lista delle pagine 
	private ArrayList				m_vListOfPages = new ArrayList();
	
	// La lista che mappa le transizioni delle pagine data la ricezione di un messaggio
	private ArrayList				m_vListOfPageTransitionMap = new ArrayList();
	
	// Variabile di stato della transizione
	private bool					m_bIsTransitioning = false;
	
	// Il tempo di transizione
	private readonly float 			m_fTransitionTime = 0.30f;
	
	// Le pagine da visualizzare, solo una alla volta
	private CM_Page					m_currentPage;
	/// <summary>
	/// This is non-null only while a transition runs, and it becomes the current page when the
	/// slide ends.
	/// </summary>
	private CM_Page					m_nextPage;
	
	// L'interpolator del menu corrente
	private CM_FloatInterpolator 	m_currentMenuInterpolator = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_QUAD_EASE_IN);
	// L'interpolator del menu da visualizzare
	private CM_FloatInterpolator 	m_nextMenuInterpolator = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_QUAD_EASE_OUT);
	
	// I valori che tengono traccia del prossimo offset
	private float					m_fCurrentOffset;
	/// <summary>
	/// These are horizontal pixel offsets passed to PageOnGUI, and both are 0 when no transition
	/// runs.
	/// </summary>
	private float					m_fNextOffset;
	
	// Effetto dissolvenza
	private CM_FloatInterpolator 	m_currentMenuAlphaInterpolator = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_QUAD_EASE_IN);
	private CM_FloatInterpolator 	m_nextMenuAlphaInterpolator = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_QUAD_EASE_OUT);
	
	//--------------------------------------------
	// Debug
	//--------------------------------------------
	private CM_Page.MenuPages		m_eStartApplicationPage = CM_Page.MenuPages.MENUPAGE_MAIN;
	/// <summary>
	/// This is the page shown when coming back from a level with MSGID_SCENE_BACK.
	/// </summary>
	private CM_Page.MenuPages		m_eFromGamePage = CM_Page.MenuPages.MENUPAGE_LEVELSELECTION;

	//--------------------------------------------
	// Init/Destroy 
	//--------------------------------------------
	// Le funzioni di MonoBehaviour in alcuni casi non rispecchiano l'ordine di attivazione
	// mostrato sulle pagine di Intro alle Event Functions
	// In particolare Awake non la metto come protected perch la chiama solo Unity 
	public CM_MainMenuHandler()
	{

	}
	
	//--------------------------------------------
	// Access
	//--------------------------------------------
	
	// Variabile di stato della transizione
	public bool IsTransitioning { get {return m_bIsTransitioning; } }
	
	//--------------------------------------------
	// MonoDevelop Methods 
	//--------------------------------------------
	public void Awake()
	{
		// Inizializzo il gestore dei messaggi
		m_myMessageHandler = new CM_MessageHandler();
		
		//
		// Aggiungo le megatexture di sistema per il main menu
		//
		if (CM_Utils.m_ePlatformFamily == CM_Utils.PlatformFamily.FAMILY_SPEN)
			CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HUD_RGB_SPEN);
			
		// The RGBA HUD megatexture loads on every platform, and S Pen adds its RGB one.
		CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HUD_RGBA); // Indipendente dalla piattaforma
		CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_UI_1);		
		CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HQ_RGB);		
		CM_TextureManager.Instance.LoadTexture(CM_Utils.TextureId.TEXTUREID_MEGATEXTURE_HQ_RGBA);
		
		// Aggiungo le pagine
		m_vListOfPages.Add(new CM_MainPage(m_myMessageHandler));
		// Pages are found by PageId with the first match winning, so each MenuPages value should
		// appear only once.
		m_vListOfPages.Add(new CM_LevelSelectionPage(m_myMessageHandler));
		m_vListOfPages.Add(new CM_CreditsPage(m_myMessageHandler));
		m_vListOfPages.Add(new CM_QuitPage(m_myMessageHandler));
		
		// Aggiungo i codici per la transizione fra pagine
		m_vListOfPageTransitionMap.Add(new PageTransitionMap(	CM_Page.MenuPages.MENUPAGE_MAIN, 
																MessageID.MSGID_MAINMENU_PLAY, 
																CM_Page.MenuPages.MENUPAGE_LEVELSELECTION));
		
		// Transitions are looked up only for the page currently shown. A message that no entry
		// pairs with that page causes no change.
		m_vListOfPageTransitionMap.Add(new PageTransitionMap(	CM_Page.MenuPages.MENUPAGE_MAIN, 
																MessageID.MSGID_MAINMENU_CREDITS, 
																CM_Page.MenuPages.MENUPAGE_CREDITS));
		
		m_vListOfPageTransitionMap.Add(new PageTransitionMap(	CM_Page.MenuPages.MENUPAGE_CREDITS, 
																MessageID.MSGID_MAINMENU_MAIN, 
																CM_Page.MenuPages.MENUPAGE_MAIN));

		m_vListOfPageTransitionMap.Add(new PageTransitionMap(	CM_Page.MenuPages.MENUPAGE_WORLDSELECTION, 
																MessageID.MSGID_MAINMENU_MAIN, 
																CM_Page.MenuPages.MENUPAGE_MAIN));

		m_vListOfPageTransitionMap.Add(new PageTransitionMap(	CM_Page.MenuPages.MENUPAGE_WORLDSELECTION, 
															 	MessageID.MSGID_MAINMENU_WORLD_SELECTED, 
															 	CM_Page.MenuPages.MENUPAGE_LEVELSELECTION));
		
		m_vListOfPageTransitionMap.Add(new PageTransitionMap(	CM_Page.MenuPages.MENUPAGE_LEVELSELECTION, 
																MessageID.MSGID_MAINMENU_MAIN, 
																CM_Page.MenuPages.MENUPAGE_MAIN));
																
		m_vListOfPageTransitionMap.Add(new PageTransitionMap(	CM_Page.MenuPages.MENUPAGE_MAIN, 
																MessageID.MSGID_MAINMENU_QUIT, 
																CM_Page.MenuPages.MENUPAGE_QUIT));	
																
		m_vListOfPageTransitionMap.Add(new PageTransitionMap(	CM_Page.MenuPages.MENUPAGE_QUIT, 
																MessageID.MSGID_MAINMENU_MAIN, 
																CM_Page.MenuPages.MENUPAGE_MAIN));																
		// Pongo la pagina corrente a null
		m_currentPage = null;
	}
	
	// Start is called just before any of the Update methods is called the first time.
	public void Start () 
	{		
		//
		// Ricerca se ï¿½ stato ritornato da un livello di gioco
		//
		CM_Page.MenuPages startingPage = m_eStartApplicationPage;
		// Without the scene manager, the menu opens on the main page.
		GameObject sceneManagerGO = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SCENEMANAGER]);
		if(sceneManagerGO != null)
		{
			// Ho trovato il GameObject del CM_SceneManager controllo l'ultimo messaggio ricevuto
			CM_SceneManager sceneManager = sceneManagerGO.GetComponent<CM_SceneManager>();
			startingPage = sceneManager.LastMessage == MessageID.MSGID_SCENE_BACK ? m_eFromGamePage : startingPage; 
		}
		else if(Debug.isDebugBuild)
		{
			Debug.LogWarning ("CM_MainMenuHandler.Start: attenzione CM_SceneManager non trovato!");	
		}
		
		//----------------------------
		// Ricerca della pagina da visualizzare
		//----------------------------
		m_currentPage = null;
		// Cerco la pagina da visualizzare
		foreach (CM_Page rPage in m_vListOfPages) 
		{
			// Only the first page gets Init here. The others get it from RequestPageToShow each
			// time they are entered.
			if(rPage.PageId == startingPage)
			{
				// Trovata la pagina corretta la imposto come corrente 
				m_currentPage = rPage;
				m_currentPage.Init();
				break;
			}
		}
	}
	
	// Called when the object becomes enabled and active.
	public void OnEnable()
	{
		
	}
	
	// Called when the object is about to be destroyed.
	public void OnDestroy () 
	{
		// dealloco il "gestore dei messaggi"
		m_myMessageHandler.RemoveFromDispatcher();
		
		// Every page is cleared, not only the visible one.
		foreach (CM_Page rPage in m_vListOfPages) 
		{
			rPage.ClearForDestruction();
		}	
	}
	
	// Called by Unity every frame to allow for GUI rendering.
	public void OnGUI () 
	{
		// Il menu ï¿½ visualizzato in primo piano
		GUI.depth = (int)CM_Utils.GUIDepth.GUI_MAINMENUPAGE; // w numero ï¿½ quello consigliato in bibliografia
		
		// Alpha is stepped here with Time.time while slide offsets are stepped in FixedUpdate.
		// Both use the same start and end times.
		if(m_bIsTransitioning)
		{
			// Aggiorno lo stato dell'interpolator 
			m_currentMenuAlphaInterpolator.Update(Time.time);
			m_nextMenuAlphaInterpolator.Update(Time.time);
		}
		
		// visualizzo la pagina corrente
		if(m_currentPage != null)
		{
			// Cambio il colore della GUI se sono in una transizione
			if(m_bIsTransitioning)
			{
				// Cambio il valore alfa della GUI
				GUI.color = new Color(1f, 1f, 1f, m_currentMenuAlphaInterpolator.CurrentValue);
			}
			
			// Scrivo la pagina
			m_currentPage.PageOnGUI(m_fCurrentOffset);
			
			// Ripristino il colore della GUI
			if(m_bIsTransitioning)
			{
				// The color is reset so GUI drawn later is not faded.
				GUI.color = Color.white;
			}
			
		}
		
		// Visualizzo la pagina da visualizzare
		if(m_nextPage != null)
		{
			// Cambio il colore della GUI se sono in una transizione
			if(m_bIsTransitioning)
			{
				// Cambio il valore alfa della GUI
				GUI.color = new Color(1f, 1f, 1f, m_nextMenuAlphaInterpolator.CurrentValue);
			}
			
			// Visualizzo la prossima pagina
			m_nextPage.PageOnGUI(m_fNextOffset);
			
			// Ripristino il colore della GUI
			if(m_bIsTransitioning)
			{
				GUI.color = Color.white;
			}
			
		}
	}
	
	// Pay attention: FixedUpdate is often called more frequently than Update. 
	// It can be called multiple times per frame, if the frame rate is low and 
	// it may not be called between frames at all if the frame rate is high.
	public void FixedUpdate()
	{	
		// Controllo eventuali messaggi ricevuti
		if(m_myMessageHandler.HasMessages)
		{
			// Every matching entry is tested, so two entries for the same page and message would
			// each request a page.
			for(int i = 0; i< m_vListOfPageTransitionMap.Count ; i++)
			{
				// Trovo il corretto CM_Page.MenuPages da comparare col current
				if( ((PageTransitionMap)(m_vListOfPageTransitionMap[i])).eCurrentPage == m_currentPage.PageId)
				{
					if(m_myMessageHandler.ReceivedMessageWithID(((PageTransitionMap)(m_vListOfPageTransitionMap[i])).eKey) != null)
					{
						// Spingo il valore corretto della pagina da chiamare
						RequestPageToShow(((PageTransitionMap)(m_vListOfPageTransitionMap[i])).ePageToGo);
					}
				}
			}
		}
		
		// Nel caso in cui l'interpolator sia settato non a null
		if(m_nextPage != null && m_nextMenuInterpolator != null)
		{
			// The next page's interpolator ends last, so its end also closes the transition.
			if(!m_nextMenuInterpolator.Finished)
			{
				// Imposto l'interpolazione per l'animazione orizzontale
				m_currentMenuInterpolator.Update(Time.time);
				m_nextMenuInterpolator.Update(Time.time);
				
				// Applico le interpolazioni
				m_fCurrentOffset = m_currentMenuInterpolator.CurrentValue;
				m_fNextOffset = m_nextMenuInterpolator.CurrentValue;
			}
			else
			{
				// Termino la transizione
				m_bIsTransitioning = false;
				
				// Assegno il nuovo valore alla pagina corrente
				m_currentPage = m_nextPage;
				// This is cleared so FixedUpdate stops stepping interpolators and OnGUI draws a
				// single page.
				m_nextPage = null;
				
				// Assegno un valore di default alle current e next offset
				m_fCurrentOffset = 0;
				m_fNextOffset = 0;
			}
		}
	}
	
	/// <summary>
	/// Returns -1 and logs an error when the page is missing. RequestPageToShow indexes with the
	/// result, so a requested page must be in m_vListOfPages.
	/// </summary>
	private int GetIndexFromMenuPage(CM_Page.MenuPages iMenuPage)
	{
		int rVal = -1;
		for(int i = 0; i < m_vListOfPages.Count ; i++)
		{
			if((m_vListOfPages[i] as CM_Page).PageId == iMenuPage)
			{
				// Trovato
				rVal = i;
				break;
			}
		}
		
		if(rVal == -1)
		{
			Debug.LogError("GetPageMapFromMenuPage: valore nullo @ " + Time.time);
		}
			
		return rVal;
	}
	
	public void RequestPageToShow(CM_Page.MenuPages iPageToShowNext)
	{
		// Se la pagina richiesta ï¿½ uguale alla corrente esco senza fare nulla
		if(m_currentPage.PageId == iPageToShowNext)
		{
			Debug.LogWarning("RequestPageToShow: il menu richiesto Ã¨ uguale a quello correntemente visualizzato @ " + Time.time);
		}
		else
		{
			// Set flag transizione
			m_bIsTransitioning = true;
			
			// Cerco la pagina corrispondente nella lista delle pagine
			m_nextPage = m_vListOfPages[GetIndexFromMenuPage(iPageToShowNext)] as CM_Page;
			
			// Chiamo l'inizializzatore delle pagine
			m_nextPage.Init();
			
			// Recupero la profonditï¿½ delle pagine
			int iCurrentPageLayer = m_currentPage.Depth;
			int iNextPageLayer = m_nextPage.Depth;
			
			// Direzione dello scorrimento in base alla profondità
			float fValueToUse = (iNextPageLayer > iCurrentPageLayer) ? -1f : 1f;
			
			// I valori di riferimento temporale delle interpolazioni
			float middleTransitionTime = Time.time + m_fTransitionTime*0.5f;
			float finalTransitionTime = middleTransitionTime + m_fTransitionTime*0.5f;
			
			// Imposto l'interpolazione per l'animazione orizzontale
			m_currentMenuInterpolator.SetInterpolationValues(0.0f, CM_Utils.ScreenWidth * fValueToUse, Time.time, middleTransitionTime);
			m_nextMenuInterpolator.SetInterpolationValues(-CM_Utils.ScreenWidth * fValueToUse, 0.0f, middleTransitionTime, finalTransitionTime);
			
			// Imposto l'appanning
			m_currentMenuAlphaInterpolator.SetInterpolationValues(1f, 0.0f, Time.time, middleTransitionTime);
			m_nextMenuAlphaInterpolator.SetInterpolationValues(0.0f, 1f, middleTransitionTime, finalTransitionTime);
		}
	}
}
