/*
 * CM_LevelSelectionPage.cs
 * Presenta l'insieme dei pulsanti per il livello
 * E' indicizzata con il n del mondo.
 */
using UnityEngine;
using System.Collections;

public class CM_LevelSelectionPage : CM_Page
{
	//--------------------------------------------
	// Constants and Enumerators
	//--------------------------------------------
	public enum MenuButtonsName
	{
		NAME_NONE = CM_Utils.NONE,
		NAME_MENU,
		NAME_PREVPAGE,
		NAME_NEXTPAGE,
	}
	
	// I livelli per colonna
	private const int	m_iNumOfCols = 3;
	// I livelli per pagina
	private const int	m_iLevelsPerPage = 12;
	
	//--------------------------------------------
	// Members
	//--------------------------------------------
	
	// Il mondo da visualizzare
	private int m_iWorld;
	
	// La pagina da visualizzare
	private int m_iCurrentPageToShow;
	
	// Il numero di record totali
	private int m_iNumOfLevelsRecords = int.MinValue; 
	
	// Il numero di pagine totali
	private int m_iNumOfPages = int.MinValue;
		
	// I pulsanti dei livelli del mondo
	private ArrayList	m_vLevelButtons = new ArrayList();
	
	// Il font del conto delle stelle
	private GUIStyle 	m_totalStarCountFont;
	private GUIStyle	m_totalStarCountFontShadow;
	
	// Il rettangolo del font
	private Rect m_totalStarCountFontRect=new Rect(0,0,0,0);
	private Rect m_totalStarCountFontShadowRect=new Rect(0,0,0,0);
	
	// La texture dello sfondo
	private CM_GUITexture	m_rTotalStarCountTexture;
	private Vector2			m_vTotalStarCountTexturePos = Vector2.zero;

	//
	// Utilizzato per la transizione tra pagine
	//
	// La pagina da mostrare quando la transizione ï¿½ terminata
	private int			m_iNextPageToShow = int.MinValue;
	
	// Il tempo di transizione per lo slide orizzontale
	private readonly float	m_fTransitionTime = 0.25f;
	
	// Lo slide orizzontale e la sua variabile di stato
	private bool			m_bIsTransitioning = false;
	
	// Il tempo di transizione per la dissolvenza
	private readonly float	m_fAlphaFadeTime = 0.25f;
	
	// Le coordinate orizzontali di scorrimento
	private float			m_fCurrentPageActualXPos;
	private float			m_fNextPageActualXPos;
	
	// Gli interpolator per lo scorrimento orizzontale e la dissolvenza delle pagine
	private CM_FloatInterpolator m_CurrentPagePosInterpolator;
	private CM_FloatInterpolator m_NextPagePosInterpolator;
	private CM_FloatInterpolator m_CurrentPageAlphaInterpolator;
	private CM_FloatInterpolator m_NextPageAlphaInterpolator;
	
	// I livelli della pagina successiva
	private ArrayList m_vLevelButtonsInNextPage 	= new ArrayList();
	
	// Total score:
	// Point
	private CM_GUITexture		m_rTotalScoreTexture;
	// Font
	private Vector2				m_vTotalScoreTexturePos = Vector2.zero;
	private GUIStyle 			m_totalScoreFont;
	private GUIStyle			m_totalScoreFontShadow;
	private Rect				m_rectTotalScoreFont=new Rect(0,0,0,0);
	private Rect				m_rectTotalScoreFontShadow = new Rect(0,0,0,0);

	//--------------------------------------------
	// Init/Destroy
	//--------------------------------------------
	public CM_LevelSelectionPage(CM_MessageHandler managerMessageHandler) : base(MenuPages.MENUPAGE_LEVELSELECTION, 2, managerMessageHandler)
	{
		// Pages round up, e.g. 13 levels at 12 per page give ceil(1.08) = 2 pages, the second
		// holding one level. With 0 levels there are 0 pages and no buttons.
		m_iWorld = CM_AppDataManager.Instance().CurrentWorld;
		// Il numero di livelli registrati in questo mondo
		m_iNumOfLevelsRecords = CM_AppDataManager.Instance().GetLevelsCount(m_iWorld);
		// Il numero di pagine disponibili
		m_iNumOfPages = (int)Mathf.Ceil(m_iNumOfLevelsRecords / (float)m_iLevelsPerPage);
		
		// Il sistema a coordinate scalate dal centro dello schermo 
		Vector2	componentCenter = new Vector2(0.0f,-450.0f * CM_GUILayouts.ScaleFactor);
		
		// La larghezza della griglia
		float fGridWidth = CM_Utils.ScreenWidth * 0.75f;
		// The grid spans 75% of the screen width, centred on x = 0. E.g. a 1280 width gives a 960
		// grid, 320 columns and 288 buttons, with column centres at -320, 0 and 320.
		float fColWidth = fGridWidth / m_iNumOfCols;
		float levelButtonPageSize = fColWidth * 0.9f;
		
		m_totalStarCountFont = CM_FontManager.Instance().GetFont(CM_FontManager.Fonts.FONT_MAINMENU_STARCOUNT,CM_FontManager.FontColor.FONTCOLOR_WHITE,TextAnchor.MiddleCenter);
		m_totalStarCountFontShadow = CM_FontManager.Instance().GetFont(CM_FontManager.Fonts.FONT_MAINMENU_STARCOUNT,CM_FontManager.FontColor.FONTCOLOR_DARKBLUE,TextAnchor.MiddleCenter);
		m_totalStarCountFontRect = CM_GUILayouts.GetGUILabelRect(CM_GUILayouts.GUILabelNames.LABEL_WORLDSPAGE_TOTALSTARCOUNT);
		m_totalStarCountFontShadowRect = CM_GUILayouts.GetGUILabelRect(CM_GUILayouts.GUILabelNames.LABEL_WORLDSPAGE_TOTALSTARCOUNT_SHADOW);
	
		m_totalScoreFont = CM_FontManager.Instance().GetFont(CM_FontManager.Fonts.FONT_MAINMENU_STARCOUNT,CM_FontManager.FontColor.FONTCOLOR_WHITE,TextAnchor.MiddleCenter);
		m_totalScoreFontShadow = CM_FontManager.Instance().GetFont(CM_FontManager.Fonts.FONT_MAINMENU_STARCOUNT,CM_FontManager.FontColor.FONTCOLOR_DARKBLUE,TextAnchor.MiddleCenter);		
		m_rectTotalScoreFont = CM_GUILayouts.GetGUILabelRect(CM_GUILayouts.GUILabelNames.LABEL_LEVELSPAGE_TOTALSCORE);
		m_rectTotalScoreFontShadow = CM_GUILayouts.GetGUILabelRect(CM_GUILayouts.GUILabelNames.LABEL_LEVELSPAGE_TOTALSCORE_SHADOW);
		
		// Partendo dall'angolo in alto a sinistra della griglia aggiungo i pulsanti in ordine per riga
		int iLevelCounter = 0;
		int iRealLevel = 0;
		 
        for (int k=0; k<m_iNumOfPages; k++) 
		{
        	for (int i=0; i<m_iLevelsPerPage && iLevelCounter<m_iNumOfLevelsRecords; iLevelCounter++, i++) 
			{
				// Buttons fill row by row, 3 per row, so a full page is 4 rows.
				int 	iCurRow = i/m_iNumOfCols;
				int 	iCurCol = i%m_iNumOfCols; 
				
				// Le coordinate del buttone
				float 	fXPos = -fGridWidth * 0.5f + fColWidth * 0.5f + iCurCol*fColWidth;
				// Rows are spaced by the button size, not the column width, so each button cell is
				// square.
				float 	fYPos = componentCenter.y + levelButtonPageSize * 0.5f + iCurRow * levelButtonPageSize;
				Vector2 componentPos = new Vector2(fXPos, fYPos);
				
				// Buttons are stored flat in level order, so page p owns indices p*12 to p*12+11.
				// The draw loops index this list directly.
				m_vLevelButtons.Add(new CM_LevelButton(CM_SceneData.m_WorldsData[m_iWorld][iLevelCounter].m_LevelType, 
		        												   m_iWorld, 
															iLevelCounter, 
															iRealLevel, 
															componentPos));
				
				// The incoming page gets its own button instances during a slide, so the two
				// pages' buttons never share state while both are drawn.
				m_vLevelButtonsInNextPage.Add(new CM_LevelButton(CM_SceneData.m_WorldsData[m_iWorld][iLevelCounter].m_LevelType, 
				                                  		  			   m_iWorld, 
															 		iLevelCounter, 
															 		iRealLevel, 
															 		componentPos));
				
				// Only visible entries advance the real level number. A TYPE_INVISIBLE or
				// TYPE_NONE entry takes the current number without consuming it, so visible levels
				// are numbered without gaps.
				if(CM_SceneData.m_WorldsData[m_iWorld][iLevelCounter].m_LevelType != LevelType.TYPE_INVISIBLE &&
				   CM_SceneData.m_WorldsData[m_iWorld][iLevelCounter].m_LevelType != LevelType.TYPE_NONE)
				{
					// Incremento i livelli solo se visibili
					iRealLevel++;
				}
			}			
		}
		
		//
		// Configurazione dei pulsanti
		//
		// Parametri: (	int nName, Type nType, [Optional] int nMessageID,[Optional int nSFX,[Optional] 
		//				string sHelpLayoutName, [Optional] string sTriggerName, [Optional] string textureName)
		//
		m_vPageButtons.Add(new CM_GUIButton((int)MenuButtonsName.NAME_MENU,
											CM_GUIButton.Type.TYPE_ONRELEASE,
											(int)MessageID.MSGID_MAINMENU_MAIN,CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,
	                                        CM_GUILayouts.GUIComponentNames.NAME_MAINMENU_BACK,
	                                        CM_GUILayouts.GUITriggerNames.TRIGGER_LEVELSELECTION_BACK,
	                                        CM_Utils.TextureId.TEXTUREID_LEVELS_MENU
	                                        )); 
        
        // Prev Page Button
        m_vPageButtons.Add(new CM_GUIButton((int)MenuButtonsName.NAME_PREVPAGE,
        									CM_GUIButton.Type.TYPE_ONRELEASE,
        										CM_Utils.NONE,
				                                   	 		CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,
				                                   	 		CM_GUILayouts.GUIComponentNames.NAME_LEVELSELECTION_PREVPAGE,
				                                   	 		CM_GUILayouts.GUITriggerNames.TRIGGER_LEVELSELECTION_PREVPAGE,
				                                   	 		CM_Utils.TextureId.TEXTUREID_LEVELS_PREVPAGE
                                                    		)); 
        
        // Next Page Button
        m_vPageButtons.Add(new CM_GUIButton((int)MenuButtonsName.NAME_NEXTPAGE,
        									CM_GUIButton.Type.TYPE_ONRELEASE,
        										CM_Utils.NONE,
				                                 CM_Utils.SFXId.SFX_HUD_BUTTON_PRESSED,
				                                 CM_GUILayouts.GUIComponentNames.NAME_LEVELSELECTION_NEXTPAGE,
				                                 CM_GUILayouts.GUITriggerNames.TRIGGER_LEVELSELECTION_NEXTPAGE,
				                                 CM_Utils.TextureId.TEXTUREID_LEVELS_NEXTPAGE
				                                 )); 
		
		// Texture
		m_rTotalStarCountTexture =
		        new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_UI_TOTALSTARCOUNT]);
		m_vTotalStarCountTexturePos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_MAINMENU_TOTALSTARCOUNT);
		
		//
		// Parte relativa al total score
		//
		m_rTotalScoreTexture = new CM_GUITexture(CM_Utils.m_sdictTextureNames[CM_Utils.TextureId.TEXTUREID_RESULTS_SCORE_BACKGROUND]);
		m_vTotalScoreTexturePos = CM_GUILayouts.GetScaledComponentPosition(CM_GUILayouts.GUIComponentNames.NAME_LEVELSELECTION_TOTALPOINTS);
		
		// Interpolator per il cambio pagina
		m_CurrentPagePosInterpolator = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_QUAD_EASE_OUT);
		m_NextPagePosInterpolator = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_QUAD_EASE_OUT);
		// Interpolator per le dissolvenze in cambio pagina
		m_CurrentPageAlphaInterpolator = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_QUAD_EASE_OUT);
		m_NextPageAlphaInterpolator = new CM_FloatInterpolator(CM_IntMethod.InterpolatorType.IT_QUAD_EASE_OUT);		
	}

	public int PageToShow
	{
		get { return m_iCurrentPageToShow; }
		set { m_iCurrentPageToShow = value; }
	}
	
	public override void Init ()
	{
		// Opens on the page holding the current level, e.g. level 14 is on page 1.
		base.Init ();
		
		// Seleziono la pagina del livello corrente
		m_iCurrentPageToShow = CM_AppDataManager.Instance().CurrentLevel / m_iLevelsPerPage;
	}

	/// <summary>
	/// fActualXPos shifts the whole page for menu-level slides. The page-to-page slide below is a
	/// nested group inside it.
	/// </summary>
	public override void PageOnGUI(float fActualXPos)
	{		
		// Begin Page
		GUI.BeginGroup(new Rect(fActualXPos, 0.0f, CM_Utils.ScreenWidth, CM_Utils.ScreenHeight));
		
		if(m_bIsTransitioning)
		{
			// Aggiorna le interpolazioni di transizione della pagina
			m_CurrentPagePosInterpolator.Update(Time.time);
			m_NextPagePosInterpolator.Update(Time.time);
			// Aggiorna le interpolazioni per le dissolvenze
			m_CurrentPageAlphaInterpolator.Update(Time.time);
			m_NextPageAlphaInterpolator.Update(Time.time);
			
			// Controllo se la transizione di pagina ï¿½ terminata
			if(m_CurrentPagePosInterpolator.Finished && m_NextPagePosInterpolator.Finished)
			{
				// When both slides finish, the next page becomes current in the same frame, and
				// its X is forced to 0 so it draws at rest immediately.
				m_bIsTransitioning = false;
				m_iCurrentPageToShow = m_iNextPageToShow;
				m_iNextPageToShow = -1;
			}
			
			// Applico le interpolazioni
			m_fCurrentPageActualXPos = m_bIsTransitioning ? m_CurrentPagePosInterpolator.CurrentValue : 0f;
			// While the slide runs, each page reads its interpolated X. Both pages move by one
			// screen width over 0.25 s, and their alpha cross-fades over the same 0.25 s.
			m_fNextPageActualXPos = m_NextPagePosInterpolator.CurrentValue;
		}
		else
		{
			// Metto in posizione normale la pagina corrente, e quella successiva la mando da parte
			m_fCurrentPageActualXPos = 0f;
			// Only read while transitioning, so this value is never drawn.
			m_fNextPageActualXPos = float.MinValue;
			
		}
		
		// Visualizzo la pagina corrente
		GUI.BeginGroup(new Rect(m_fCurrentPageActualXPos, 0.0f, CM_Utils.ScreenWidth, CM_Utils.ScreenHeight));
		
		// Cambio il colore della GUI se sono in una transizione
		if(m_bIsTransitioning)
		{
			// Cambio il valore alfa della GUI
			GUI.color = new Color(1f, 1f, 1f, m_CurrentPageAlphaInterpolator.CurrentValue);
		}
		
		//=======================================
		
		
		// Calcolo gli indici da usare per visualizzare i pulsanti della pagina corrente
		int startIndex = m_iCurrentPageToShow * m_iLevelsPerPage;
        // The stop index is clamped to the record count, so a partial last page stops at its last
        // level.
        for (int i=startIndex, stopIndex = Mathf.Min((m_iCurrentPageToShow+1) * m_iLevelsPerPage, m_iNumOfLevelsRecords); i<stopIndex; i = i+1) 
		{
			// Only for current page:
			CM_LevelButton currLevelButton = (CM_LevelButton)m_vLevelButtons[i];
		
			// Aggiorno e visualizzo il componente
			currLevelButton.LevelButtonOnGUI();
		
			// Se ï¿½ stato premuto un pulsante di livello carico il livello corrispondente
			if(currLevelButton.CurrentValue == CM_GUIComponent.Values.VALUE_ACTIVE && !m_bIsTransitioning)
			{
				// Imposto il livello selezionato come corrente nei dati dell'applicazione
				GameObject sceneManager = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SCENEMANAGER]);
				// The selection is stored before the message is sent, so the scene manager reads
				// the new world and level when it handles MSGID_SCENE_LEVEL_SELECTED.
				// LevelEntryNumber is the raw entry index, invisible entries included.
				if(sceneManager != null)
				{
					// Salvo l'id del livello appena selezionato, identificato dalla sua pagina e dalla sua posizione nella pagina stessa
					CM_AppDataManager.Instance().SetCurrentWorldAndLevel(currLevelButton.WorldNumber, currLevelButton.LevelEntryNumber);
				
					// Invio messaggio
					CM_MessageHandler sceneMessageHandler = sceneManager.GetComponent<CM_SceneManager>().MessageHandler;
					m_myMessageHandler.SendMessage(sceneMessageHandler, new CM_BaseMessage(MessageID.MSGID_SCENE_LEVEL_SELECTED, m_myMessageHandler));
				}
				else if(Debug.isDebugBuild)
				{
					Debug.LogWarning ("CM_LevelSelectionPage.Start: attenzione CM_SceneManager non trovato!");	
				}
			}
        }
		
		// ï¿½ stato completato il rendering della pagina corrente
		if(m_bIsTransitioning)
		{
			// Ripristino il colore della GUI
			GUI.color = Color.white;
		}
		
		// Chiudo il gruppo di rendering della pagina corrente
		GUI.EndGroup();
		
		// Controllo se ï¿½ una transizione tra pagine, quindi visualizzo anche la pagina successiva
		if(m_bIsTransitioning)
		{
			// Visualizzo la pagina successiva
			GUI.BeginGroup(new Rect(m_fNextPageActualXPos, 0.0f, CM_Utils.ScreenWidth, CM_Utils.ScreenHeight));
			// Cambio il valore alfa della GUI
			GUI.color = new Color(1f, 1f, 1f, m_NextPageAlphaInterpolator.CurrentValue);
			
			//=======================================
			
			// Calcolo gli indici da usare per visualizzare i pulsanti della pagina successiva
			startIndex = m_iNextPageToShow * m_iLevelsPerPage;
	        // Incoming-page buttons are only drawn. Their values are never checked, so they cannot
	        // start a level mid-slide.
	        for (int i=startIndex, stopIndex = Mathf.Min((m_iNextPageToShow+1) * m_iLevelsPerPage, m_iNumOfLevelsRecords); i<stopIndex; i = i+1) 
			{
				// Recupero il componente
				CM_LevelButton nextLevelButton = (CM_LevelButton)m_vLevelButtonsInNextPage[i];
				
				// Aggiorno e visualizzo il componente
				nextLevelButton.LevelButtonOnGUI();
	        }
			
			//=======================================
			
			// Ho finito di renderizzare la pagina successiva
			GUI.color = Color.white;
			// Termino il rendering
			GUI.EndGroup();
		}
		
		//=======================================
		
		
		// SOTTOPAGINA con pulsanti di navigazione con controllo tasto back android
		foreach(CM_GUIComponent currComp in m_vPageButtons)
		{
			// Impostazione delle texture dello stato dei pulsanti prev/next page
			if( (currComp.Name == (int)MenuButtonsName.NAME_PREVPAGE && m_iCurrentPageToShow == 0)
			 || (currComp.Name == (int)MenuButtonsName.NAME_NEXTPAGE && m_iCurrentPageToShow == m_iNumOfPages-1))
			{
				// Pagina corrente non selezionabile
				currComp.CurrentState = CM_GUIComponent.States.STATE_DISABLED;
			}
			else
			{
				// De-blocco lo stato del componente 
				currComp.CurrentState = CM_GUIComponent.States.STATE_ON;
			}
			
			// Aggiornamento della componente
			currComp.UpdateValue();
			
			// Controllo se il pulsante ï¿½ stato attivato
			if(currComp.CurrentValue == CM_GUIComponent.Values.VALUE_ACTIVE && !m_bIsTransitioning)
			{
				// Activations are ignored while a page slide runs, so a new slide cannot start on
				// top of one already running.
				switch(currComp.Name)
				{
					case (int)MenuButtonsName.NAME_MENU:				// Pulsante per tornare al menu principale
						// Controllo se c'ï¿½ una transizione tra pagina menu in corso
						if(!m_mainMenuhandler.IsTransitioning)
						{
							// Invio messaggio
							m_myMessageHandler.SendMessage(m_managerMessageHandler, 
															new CM_BaseMessage((MessageID)currComp.MessageId, 
															m_myMessageHandler));
						}
						break;
					
					case (int)MenuButtonsName.NAME_PREVPAGE:
						// Mirrors the DISABLED state set above at the first page. The current page
						// leaves to the right and the previous one enters from the left.
						if(m_iCurrentPageToShow > 0)
						{
							// Imposto la pagina da visualizzare alla fine della transizione
							m_iNextPageToShow = m_iCurrentPageToShow - 1;
							
							// Set Transition ON
							m_bIsTransitioning = true;
							
							// Imposto l'interpolazione per l'animazione orizzontale
							m_CurrentPagePosInterpolator.SetInterpolationValues(0.0f, CM_Utils.ScreenWidth, Time.time, Time.time + m_fTransitionTime);
							m_NextPagePosInterpolator.SetInterpolationValues(-CM_Utils.ScreenWidth, 0.0f, Time.time, Time.time + m_fTransitionTime);
							// Imposto l'appanning
							m_CurrentPageAlphaInterpolator.SetInterpolationValues(1f, 0.0f, Time.time, Time.time + m_fAlphaFadeTime);
							m_NextPageAlphaInterpolator.SetInterpolationValues(0.0f, 1f, Time.time, Time.time + m_fAlphaFadeTime);
						}
						break;
						
					case (int)MenuButtonsName.NAME_NEXTPAGE:
						// Mirrors the DISABLED state at the last page. The current page leaves to
						// the left and the next one enters from the right.
						if(m_iCurrentPageToShow < m_iNumOfPages-1)
						{
							// Imposto la pagina da visualizzare alla fine della transizione
							m_iNextPageToShow = m_iCurrentPageToShow + 1;
							
							// Set Transition ON
							m_bIsTransitioning = true;
							
							// Imposto l'interpolazione per l'animazione orizzontale
							m_CurrentPagePosInterpolator.SetInterpolationValues(0.0f, -CM_Utils.ScreenWidth, Time.time, Time.time + m_fTransitionTime);
							m_NextPagePosInterpolator.SetInterpolationValues(CM_Utils.ScreenWidth, 0.0f, Time.time, Time.time + m_fTransitionTime);
							// Imposto l'appanning
							m_CurrentPageAlphaInterpolator.SetInterpolationValues(1f, 0.0f, Time.time, Time.time + m_fAlphaFadeTime);
							m_NextPageAlphaInterpolator.SetInterpolationValues(0.0f, 1f, Time.time, Time.time + m_fAlphaFadeTime);
						}
						break;
						
					default:
						break;
				}
			}
		}
		
		// Transizione back Android System
		if(Input.GetKeyDown(KeyCode.Escape) && !m_mainMenuhandler.IsTransitioning)
		{
			// Invio messaggio alla pagina del menu
			m_myMessageHandler.SendMessage(m_managerMessageHandler, 
							new CM_BaseMessage(MessageID.MSGID_MAINMENU_MAIN,
													m_myMessageHandler));
		}

		// 
		// Total Star Count
		//
		m_rTotalStarCountTexture.UpdateAndDraw(m_vTotalStarCountTexturePos,false,true);
		int iConteggioStarCount = CM_AppDataManager.Instance().GetTotalEarnedStars();
		// The shadow is drawn first so the white label lands on top of it.
		GUI.Label(m_totalStarCountFontShadowRect,iConteggioStarCount.ToString(),m_totalStarCountFontShadow);
		GUI.Label(m_totalStarCountFontRect,iConteggioStarCount.ToString(),m_totalStarCountFont);
		
		// 
		// Total Score
		//
		// Disegno la label contenitore punteggio
		m_rTotalScoreTexture.UpdateAndDraw(m_vTotalScoreTexturePos,false,true);			
		
		// Controllo che il punteggio non superi il limite previsto di 999999
		float fTotalPoints = CM_AppDataManager.Instance().GetTotalPoints();
		// The total is capped at 999999 so the label never shows more than six digits.
		if(fTotalPoints > 999999f)
		{
			fTotalPoints = 999999.00f;
		}
		
		// Disegno i descrittori
		string sPoints = fTotalPoints.ToString("C0", System.Globalization.CultureInfo.InvariantCulture);
		// "C0" in the invariant culture gives the generic currency sign, no decimals and comma
		// grouping. The sign is dropped and commas become dots, e.g. 1234567 is capped to 999999
		// and then shown as "999.999".
		sPoints = sPoints.Substring(1);
		sPoints = sPoints.Replace(",",".");
		GUI.Label(m_rectTotalScoreFontShadow,sPoints,m_totalScoreFontShadow);
		GUI.Label(m_rectTotalScoreFont,sPoints,m_totalScoreFont);
											   		
		// Termino il gruppo della pagina
		GUI.EndGroup ();
	}
}
