/*
 * Abstract base for main menu pages. It holds the page id, a draw depth, the page's button list
 * and two message handlers: one created for each page to send from, and one supplied by the
 * manager to send to. Subclasses fill m_vPageButtons and draw in PageOnGUI, and
 * ClearForDestruction detaches the page's own handler.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Base class for main menu pages
/// </summary>
public abstract class CM_Page 
{
	public enum MenuPages
	{
		MENUPAGE_NONE	= -1,
		MENUPAGE_SPLASHSCREEN,
		MENUPAGE_MAIN,
		MENUPAGE_WORLDSELECTION,
		MENUPAGE_LEVELSELECTION,
		MENUPAGE_CREDITS,
		MENUPAGE_QUIT
	};
	
	protected CM_MainMenuHandler 	m_mainMenuhandler;
	private MenuPages 				m_ePageId;
	protected ArrayList				m_vPageButtons;
	protected int					m_pageDepth;
	protected CM_MessageHandler	 	m_myMessageHandler;
	protected CM_MessageHandler		m_managerMessageHandler;
	
	/// <summary>
	/// Constructor of the class
	/// </summary>
	public CM_Page(MenuPages ePageId, int pageDepth, CM_MessageHandler managerMessageHandler)
	{
		m_vPageButtons			= new ArrayList();
		m_ePageId 				= ePageId;
		m_pageDepth				= pageDepth;
		m_myMessageHandler		= new CM_MessageHandler();
		m_managerMessageHandler = managerMessageHandler;
		
		// GameObject.Find returns null when no object has the labelled name, so constructing a
		// page before that object exists throws here.
		m_mainMenuhandler = GameObject.Find(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_MAINMENUGUI]).GetComponent<CM_MainMenuHandler>();
	}

	public MenuPages PageId
	{
		get{return m_ePageId;}
	}
	
	public int Depth
	{
		get{return m_pageDepth;}
	}
	
	public virtual void Init()
	{
		
	}
	
	public abstract void PageOnGUI(float xPos);
	
	public void ClearForDestruction()
	{
		m_myMessageHandler.RemoveFromDispatcher();
		m_managerMessageHandler = null;
	}
}
