/*
 * Keeps a lazily created shared registry of UIPageBase pages keyed by PageID, together with the
 * current and previous page. Navigation looks the target up by ID, exits the page being left,
 * activates the target if needed, and then calls its OnEnter. Destroy clears the registry and
 * drops the shared instance, so the next GetInstance builds a fresh, empty one.
 */
using UI;
using System.Collections.Generic;
using System.Linq;

namespace UI
{
	public class UIPageHandler 
	{	
		private static UIPageHandler m_instance;
		
		private List<UIPageBase> 	m_pages;
		private UIPageBase 			m_currentPage;
		private UIPageBase 			m_previous;
		private List<UIConstants.ePageIDs> 		m_visiblePageStack;

		public UIPageHandler()
		{
			m_pages 			= new List<UIPageBase>();
			m_visiblePageStack 	= new List<UIConstants.ePageIDs>();
			m_currentPage 		= null;
			m_previous 			= null;
		}
		public static UIPageHandler GetInstance()
		{
			if(m_instance == null)
			{
				m_instance = new UIPageHandler();
			}
			return m_instance;
		}
		public void Destroy()
		{
			m_pages.Clear();
			m_instance = null;
			
		}
		
		public void RegisterPage(UIPageBase page)
		{
			// A page whose ID is already registered is logged and not added, so the first
			// registration keeps the ID.
			if(IsPageExitThere(page))
			{
				DebugUtility.Log(" page ID with" + page.PageID +"is alrady exit use some other page id to register");
				return;
			}
			m_pages.Add(page);
		}
		
		public bool IsPageExitThere(UIPageBase page)
		{
			for(int index = 0; index < m_pages.Count ; index ++)
			{
				if(m_pages[index].PageID == page.PageID)
				{
					return true;
				}
			}
			return false;
		}
		
		public UIPageBase GetCurrentPage()
		{
			return m_currentPage;
		}
        public void SetCurrentPage(UIPageBase page)
        {
            m_currentPage = page;
        }
		public UIPageBase GetPreviousPage()
		{
			return m_previous;
		}
		
		public UIPageBase GetPageWithPageID(UIConstants.ePageIDs pageId)
		{			
			// Registered IDs are unique, so at most one page matches, and the result is null when
			// none does.
			return m_pages.Where(item => item.PageID == pageId).SingleOrDefault();
		}
		
		public void GotoPageWithPageID(UIPageBase fromPage, UIConstants.ePageIDs pageId)
		{
			// The previous page is recorded even when the target lookup fails.
			m_previous = fromPage;
			
			UIPageBase toPage = GetPageWithPageID(pageId);
			if(toPage == null)
			{
				DebugUtility.Log("Failed GotoPageWithPageID from: "+ fromPage.PageID + " to " + pageId);
				return;
			}
			// Navigating to the same page skips OnExit, so the page is only re-entered.
			if(fromPage.PageID != pageId)
			{
				fromPage.OnExit();
			}
			// Activates the target before OnEnter, so OnEnter runs on an active object.
			if(!toPage.gameObject.activeSelf)
			{
				toPage.gameObject.SetActive(true);
			}
			m_currentPage = toPage;
			toPage.OnEnter();
		}
		
		public void GotoPageWithPageID(UIConstants.ePageIDs fromPageID, UIConstants.ePageIDs pageId)
		{
			// The page being left is found by ID here, and OnExit is called even when it is also
			// the target.
			m_previous = GetPageWithPageID(fromPageID);
			
			UIPageBase toPage = GetPageWithPageID(pageId);
			if(toPage == null)
			{
				DebugUtility.Log("Failed GotoPageWithPageID from: "+ m_previous.PageID + " to " + pageId);
				return;
			}
			m_previous.OnExit();
			
			if(!toPage.gameObject.activeSelf)
			{
				toPage.gameObject.SetActive(true);
			}
			m_currentPage = toPage;
			toPage.OnEnter();
			
		}
		
		/// <summary>
		/// True if any of the listed popups is showing, or if the current page is the navigation
		/// bar showing a leaderboard whose enter-name dialog is open.
		/// </summary>
		public bool IsShowingModalPage()
		{
			bool tTutorialPagePopup			= TutorialPage.instance.IsShowing();
			bool tCreditsPagePopup		= CreditsPage.instance.IsShowing();
			bool tDialogPagePopup		= PopupDialoguePage.instance.isShowing;
			bool tRoundToEndDialoguePage = RoundToEndDialogue.instance.isShowing;
            bool tPopUpTutorial         = PopupTutorialPage.instance.IsShowing();
            bool tIsHowToPlayPage       = HowToPlayPage.instance.IsShowing();
			bool tIsEnterNamePage	= false;
			GameLoopNavigationBar gln = m_currentPage as GameLoopNavigationBar;
			
			if(null != gln)
			{
				UIPageBase currenetPage	= gln.GetCurrentPage();
					
				LeaderBoardPage lp	= currenetPage as LeaderBoardPage;
				
				if(null != lp)
				{
					tIsEnterNamePage	= lp.IsShowingEnterNameDialog();
				}
			}
				
			return tTutorialPagePopup || tCreditsPagePopup || tDialogPagePopup || tIsEnterNamePage || tRoundToEndDialoguePage || tPopUpTutorial || tIsHowToPlayPage;
		}
	}
}
