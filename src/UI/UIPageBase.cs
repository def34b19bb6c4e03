using UnityEngine;

namespace UI
{
public class UIPageBase : MonoBehaviour
{
	public UIConstants.ePageIDs PageID
	{
		get
		{
			return m_pageID;
		}
	}
	
	public string PageTittle
	{
		get{
			return m_pageTitle;
		}
	}
	
	protected GameObject				m_cachedGameObject;
	protected Transform					m_cachedtransForm;
	
	private UIConstants.ePageIDs		m_pageID;
	private string						m_pageTitle;
	
	public bool							isStartPage = false;
	protected UIPanel					m_uiPanel;
	protected UIButton[]				m_pageBtns;
	public virtual void Init(UIConstants.ePageIDs pageID, string pageTitle)
	{
		m_cachedGameObject = gameObject;
		m_cachedtransForm = transform;
		
		m_pageID = pageID;
		m_pageTitle = pageTitle;
		m_uiPanel = m_cachedGameObject.GetComponent<UIPanel>();
		UIPageHandler.GetInstance().RegisterPage(this);
		
		RegisterButtons();
		m_pageBtns = m_cachedGameObject.GetComponentsInChildren<UIButton>();
		
		if(!isStartPage)
		{
			Disable();
		}
		else
		{
			UIPageHandler.GetInstance().SetCurrentPage(this);
		}
	}
	
	protected virtual void RegisterButtons()
	{
		
	}
	
	public void Enable()
	{
		// if the gameObject is not assigned, then the gameObject is attached to current script
		// the script could have inherited , so check the Gameobject base behaviours property for the active state
		if (m_cachedGameObject == null)
		{
			if(! base.gameObject.activeSelf)
			{
				base.gameObject.SetActive(true);
			}
		}
		//otherwise assume the game object is there and directly enable now
		else if(! m_cachedGameObject.activeSelf)
		{
			m_cachedGameObject.SetActive(true);
		}
	}
	
	public void Disable()
	{
		// if the gameObject is not assigned, then the gameObject is attached to current script
		// the script could have inherited , so check the Gameobject base behaviours property for the active state
		if (m_cachedGameObject == null)
		{
			if(base.gameObject.activeSelf)
			{
				base.gameObject.SetActive(false);
			}
		}
		//otherwise assume the game object is there and directly disable now
		else if(m_cachedGameObject.activeSelf)
		{
			m_cachedGameObject.SetActive(false);
		}
	}
	
	public virtual void OnEnter()
	{
	}
	
	public virtual void OnExit()
	{
	}

	public virtual void Prepare()
	{
		
	}

	public virtual void ActivateEventHandler(bool activate)
	{

	}
	
	public virtual void BackButtonHandler()
	{
		PopupDialoguePage.instance.ShowYesNoDialogue("EXIT GAME", "Are you sure you want to exit game?", "Yes", "No", delegate {
			Application.Quit();
		}, null);
	}
}
}
