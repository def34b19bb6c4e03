/*
 * A full-screen tutorial page that hides itself on Awake. ShowTutorial(true) opens it with its
 * scroll view reset to the start, and OnCloseBtnClick plays the shared button sound before
 * deactivating the GameObject.
 */
using UnityEngine;

public class TutorialPage : UI.UIPageBase
{
	public GameObject[] m_closeBtns;
	public GameObject m_ignoreBtn;

	public UIScrollView m_scorllView;

	public static TutorialPage instance;

	void Awake()
	{
		Init(UI.UIConstants.ePageIDs.PID_TUTORIALPAGE, "Tutorial");
		instance = this;
		ShowTutorial(false);
	}

	public override void Init (UI.UIConstants.ePageIDs pageID, string pageTitle)
	{
		base.Init(pageID, pageTitle);
	}	
	
	protected override void RegisterButtons ()
	{
		UIEventListener.Get(m_ignoreBtn).onClick += OnIgnoreBtnBtnClick;
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	public void OnCloseBtnClick(GameObject go)
	{
		DebugUtility.Log("OnCloseBtnClick");
		AutoSingletonManager<AudioManager>.Instance.PlayButtonSound();
		gameObject.SetActive(false);	
	}
	
	public void OnIgnoreBtnBtnClick(GameObject go)
	{
		DebugUtility.Log("OnIgnoreBtnBtnClick");		
	}	
		
	public void ShowTutorial(bool show)
	{
		if (show)
		{
			gameObject.SetActive(true);
			m_scorllView.ResetPosition();
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
	
	public bool IsShowing()
	{
		return gameObject.activeSelf;
	}

	public override void BackButtonHandler()
	{
		// The back button closes the page only while the first close button is visible, so
		// m_closeBtns must hold at least one entry.
		if (m_closeBtns[0].activeSelf)
		{
			OnCloseBtnClick(null);
		}
	}
}
