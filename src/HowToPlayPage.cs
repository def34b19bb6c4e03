/*
 * Overlay that shows a scrollable how-to-play panel inside the page. It tracks visibility with its
 * own flag rather than through page navigation.
 */
using UnityEngine;
using UI;

public class HowToPlayPage : UIPageBase
{
    public static HowToPlayPage instance;

    public GameObject m_ignoreBtn;

    public GameObject m_howtoPlayHolder;

    private bool m_isShowing;

    public UIScrollView m_scrollView;


    void Awake()
	{
		Init(UIConstants.ePageIDs.PID_HOWTOPLAYPAGE, "How To Play");
		instance=this;
		// Starts hidden, with the showing flag cleared.
		OnCloseBtnClick();
	}

	public override void Init(UIConstants.ePageIDs pageID, string pageTitle)
	{
		base.Init(pageID, pageTitle);

	}

	protected override void RegisterButtons()
	{

	}

    public void OnIgnoreBtnBtnClick()
	{
		DebugUtility.Log("OnIgnoreBtnBtnClick");
	}


      public void ShowHowToPlay()
	{
		m_howtoPlayHolder.SetActive(true);
		// Resetting the scroll view opens each viewing at its start.
		m_scrollView.ResetPosition();

		FlurryInterface.SharedInstance.LogEventWithEventName("Visited:HowToPlay");

		m_isShowing=true;
	}

		public void OnCloseBtnClick()
	{
		m_howtoPlayHolder.SetActive(false);

		m_isShowing=false;
	}

	public bool IsShowing()
	{
		return m_isShowing;
	}

	public override void BackButtonHandler()
	{
     	// Back closes the overlay instead of navigating away.
     	OnCloseBtnClick();
	}

}
