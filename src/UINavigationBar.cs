/*
 * Hosts a set of UIPageBase pages in a scroll grid and moves between them by dragging or with
 * next/previous buttons. Button navigation only asks UICenterOnChild to center the target page;
 * the current index, title and button visibility change later, in OnCenterCallback. Start sizes
 * the clip region and grid cells from the first UIRoot, and each title change is also logged as a
 * VisitedPage analytics event.
 */
using UnityEngine;

public class UINavigationBar : UI.UIPageBase 
{
	//pages to navigate between
	public UI.UIPageBase[] m_navigatePages;
	
	//navigation buttons
	public GameObject m_nextBtnGO;	
	public GameObject m_prevBtnGO;	
	
	//page title
	public UILabel m_pageTitleLabel;
	
	//the holder for all the pages
	public Transform m_scrollGridTrans;
	public GameObject m_TitleBarGO;
	
	public GameObject m_eventHandlerPanelGO;
	public GameObject m_grid;
	
	//the center on child component for the center
	private UICenterOnChild m_centerOnScroll;
	private UIScrollView m_scrollView;
	private bool m_isContentMoving;

	//we cache the indices of the current and previous page
	private int m_currentPageIndex;
	private int m_prevPageIndex;

	private enum eNavigationCurrentStatus
	{
		eNavigation_SinglePage,
		eNavigation_FirstPage,
		eNavigation_LastPage,
		eNavigation_BetweenPage,
	}

	public virtual void Awake () 
	{
		// Centering and drag-finish events from the grid drive OnCenterCallback and
		// OnDragFinished, and OnDestroy removes these same handlers.
		m_centerOnScroll = m_scrollGridTrans.GetComponent<UICenterOnChild>();
		if (null != m_centerOnScroll)
		{
			m_centerOnScroll.onCenter += OnCenterCallback;
			m_centerOnScroll.onFinished += OnDragFinished;
		}
		// The scroll view and the clip panel are looked up on the grid's parent, so
		// m_scrollGridTrans must be a direct child of them.
		m_scrollView = m_scrollGridTrans.parent.GetComponent<UIScrollView>();
		if (null != m_scrollView)
		{
			m_scrollView.onDragStarted += OnDragStarted;
		}
	}
	
	//unregister callbacks
	private void OnDestroy () 
	{
		if (null != m_centerOnScroll)
		{
			m_centerOnScroll.onCenter -= OnCenterCallback;
			m_centerOnScroll.onFinished -= OnDragFinished;
		}
		if (null != m_scrollView)
		{
			m_scrollView.onDragStarted -= OnDragStarted;
		}
	}


	public virtual void Start()
	{
		m_currentPageIndex = 0;
		m_prevPageIndex = 0;

		// When isStartPage is set, the pages are set up here; otherwise OnEnter sets them up.
		if (isStartPage)
		{
			InitPages();
		}

		UIRoot uiRoot = UIRoot.list[0];


		//set the width of the window
		UIPanel window = m_scrollGridTrans.parent.GetComponent<UIPanel>();
		if (null != window)
		{
			// The clip region takes the root's manual width and active height, so each page fills
			// one screen; e.g. a 640 by 1136 root gives a 640x1136 region centered at the origin.
			window.baseClipRegion = new Vector4(0, 0, uiRoot.manualWidth, uiRoot.activeHeight);
		}

		//set the cell height of the grid
		UIGrid grid = m_scrollGridTrans.GetComponent<UIGrid> ();
		if (null != grid)
		{
			// Cell height equals the screen height, so consecutive pages sit one screen apart in
			// the grid.
			grid.cellHeight = uiRoot.activeHeight;
		}

		m_isContentMoving = false;
	}
	
	protected override void RegisterButtons ()
	{
		UIEventListener.Get (m_nextBtnGO).onClick += onNextBtnClick;
		UIEventListener.Get (m_prevBtnGO).onClick += onPrevBtnClick;
	}
	
	//---------------------------------------------
	//UIPageBase overrides
	//---------------------------------------------
	public override void OnEnter()
	{
		// Resets to the first page and makes the panel fully opaque before the pages are set up.
		m_currentPageIndex = 0;
		m_uiPanel.alpha = 1.0f;
		Enable();
		//set up and enable the pages, then update the title and buttons
		InitPages();
	}

	public override void OnExit()
	{
		for (int i = 0; i < m_navigatePages.Length; i++)
		{
			m_navigatePages[i].Disable();
		}
		Disable();
	}



	public void ShowTitleBar(bool show)
	{
		m_TitleBarGO.SetActive (show);
	}
	
	public UI.UIPageBase GetCurrentPage()
	{
		return m_navigatePages [m_currentPageIndex];
	}
	
	public override void ActivateEventHandler(bool activate)
	{
		m_eventHandlerPanelGO.SetActive (activate);
		for(int i = 0; i < m_navigatePages.Length; i++)
		{
			m_navigatePages[i].ActivateEventHandler(activate);
		}
	}
	
	//-------------------------------------------
	protected void InitPages()
	{
		m_grid.SetActive(true);
		//initialize the UI pages and enable them
		for (int i = 0; i < m_navigatePages.Length; i++)
		{
			m_navigatePages[i].Prepare();
			m_navigatePages[i].Enable();
			// Reparenting under the grid transform puts each page into the scrolled content that
			// UICenterOnChild centers on.
			m_navigatePages[i].transform.parent = m_scrollGridTrans;
		}
		
		//set the page title of the first page
		SetPageTitle(m_navigatePages[0].PageTittle);
		
		UpdateButtons();
	}

	public void onNextBtnClick(GameObject buttonObject)
	{
		// Clicks are ignored while the event-handler panel is inactive, as set by
		// ActivateEventHandler.
		if (m_eventHandlerPanelGO.activeSelf)
		{
			int newPageNumber = m_currentPageIndex;
			newPageNumber++;
			// Clamps to the last page; e.g. with 3 pages, index 2 stays 2, and NavigateToPage then
			// does nothing because the index is unchanged.
			if (newPageNumber > m_navigatePages.Length - 1) { newPageNumber = m_navigatePages.Length - 1; }
			NavigateToPage(newPageNumber);
		}
	}

	void onPrevBtnClick(GameObject buttonObject)
	{
		if (m_eventHandlerPanelGO.activeSelf)
		{
			int newPageNumber = m_currentPageIndex;
			newPageNumber--;
			if (newPageNumber < 0) { newPageNumber = 0; }
			NavigateToPage(newPageNumber);
		}
	}
	
	
	private UI.UIPageBase GetNavigationPage(int pageIndex)
	{
		UI.UIPageBase page = null;
		if (null != m_navigatePages && m_navigatePages.Length > 0 && 
			pageIndex >= 0 && pageIndex < m_navigatePages.Length) { page = m_navigatePages[pageIndex]; }
		return page;
	}

	private void UpdateButtons()
	{
		eNavigationCurrentStatus status = GetNavigationCurrentStatus();
		
		if (status == eNavigationCurrentStatus.eNavigation_SinglePage)
		{
			if (m_nextBtnGO.activeSelf) m_nextBtnGO.SetActive (false);
			if (m_prevBtnGO.activeSelf) m_prevBtnGO.SetActive (false);
		}
		if (status == eNavigationCurrentStatus.eNavigation_FirstPage)
		{
			if (!m_nextBtnGO.activeSelf) m_nextBtnGO.SetActive (true);
			if (m_prevBtnGO.activeSelf) m_prevBtnGO.SetActive (false);
		}
		if (status == eNavigationCurrentStatus.eNavigation_LastPage)
		{
			if (m_nextBtnGO.activeSelf) m_nextBtnGO.SetActive (false);
			if (!m_prevBtnGO.activeSelf) m_prevBtnGO.SetActive (true);
		}
		if (status == eNavigationCurrentStatus.eNavigation_BetweenPage)
		{
			if (!m_nextBtnGO.activeSelf) m_nextBtnGO.SetActive (true);
			if (!m_prevBtnGO.activeSelf) m_prevBtnGO.SetActive (true);
		}
	}

	private eNavigationCurrentStatus GetNavigationCurrentStatus()
	{
		eNavigationCurrentStatus result = eNavigationCurrentStatus.eNavigation_SinglePage;
		
		// Fewer than two pages, including zero, count as a single page and hide both buttons; with
		// 3 pages, index 0 is first, 2 is last and 1 is between.
		if (m_navigatePages.Length > 1)
		{
			if (m_currentPageIndex == 0)
			{
				result = eNavigationCurrentStatus.eNavigation_FirstPage;
			}
			else if (m_currentPageIndex == m_navigatePages.Length - 1)
			{
				result = eNavigationCurrentStatus.eNavigation_LastPage;
			}
			else
			{
				result = eNavigationCurrentStatus.eNavigation_BetweenPage;
			}
		}

		
		return result;
	}

	private void NavigateToPage(int pageIndex)
	{
		// This only starts the centering motion, and m_currentPageIndex changes later in
		// OnCenterCallback, so repeated clicks before that target the same page.
		if (m_navigatePages.Length > 0 && m_currentPageIndex != pageIndex)
		{
			AutoSingletonManager<AudioManager>.Instance.PlayButtonSound();
			m_centerOnScroll.CenterOn(m_navigatePages[pageIndex].transform);
		}
	}

	private void SetPageTitle(string title)
	{
		m_pageTitleLabel.text = title.ToUpper();

		// The shared dictionary is cleared first so that no parameters from an earlier event are
		// sent with this one.
		FlurryInterface.FlurryDict.Clear();
		FlurryInterface.FlurryDict["PageName"] = title;
		FlurryInterface.SharedInstance.LogEventWithParameters("VisitedPage", FlurryInterface.FlurryDict);
	}
	
	//------------------------------------------------------
	//Callbacks for UI scroll view
	//------------------------------------------------------
	private void OnCenterCallback(GameObject centeredObject)
	{
		//find the current page
		UI.UIPageBase centerPage = centeredObject.GetComponent<UI.UIPageBase>();
		int newPageIndex = System.Array.IndexOf(m_navigatePages, centerPage);
		if (-1 != newPageIndex)
		{
			m_prevPageIndex = m_currentPageIndex;
			m_currentPageIndex = newPageIndex;
			
			OnPageSwitch ();
		}
	}
	
	private void OnDragStarted()
	{
		m_isContentMoving = true;
	}
	
	private void OnDragFinished()
	{
		m_isContentMoving = false;
	}
	
	//update the page title
	private void OnPageSwitch()
	{
		// The title is read from the centered object's UIPageBase, and UpdateButtons then uses the
		// index set just before.
		UI.UIPageBase newCenterPage = m_centerOnScroll.centeredObject.gameObject.GetComponent<UI.UIPageBase>();
		if (null != newCenterPage)
		{
			SetPageTitle(newCenterPage.PageTittle);
		}

		UpdateButtons();
	}
	
	
	//---------------api-------------
	public bool IsNavigatingBetweenPages()
	{
		bool isMoving = false;
		if (m_scrollView)
		{
			// Reports only an active drag, whereas IsContentMoving stays true from drag start
			// until centering finishes.
			isMoving = m_scrollView.isDragging;
		}
		return isMoving;
	}

	public bool IsContentMoving()
	{
		return m_isContentMoving;
	}
	
}
