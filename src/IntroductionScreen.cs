/*
 * Introduction page whose right button moves to the draft lobby; the left button only logs a
 * warning.
 */
using UnityEngine;
using UI;

public class IntroductionScreen : UIPageBase
{
	public GameObject m_leftButton;
	public GameObject m_rightButton;

	void Awake()
	{
		Init(UIConstants.ePageIDs.PID_INTRODUCTION, "Introduction");
	}

	public override void Init(UIConstants.ePageIDs pageID, string pageTitle)
	{
		base.Init(pageID, pageTitle);
	}

	protected override void RegisterButtons()
	{
		// Both handlers receive the clicked GameObject from UIEventListener. += adds to any
		// handlers already attached, so each call here adds another one.
		UIEventListener.Get(m_leftButton).onClick+=LeftButtonHandler;
		UIEventListener.Get(m_rightButton).onClick+=RightButtonHandler;
	}

	public override void OnEnter()
	{
		m_uiPanel.alpha=1.0f;
		Enable();
	}

	public override void OnExit()
	{
		Disable();
	}

	private void LeftButtonHandler(GameObject go)
	{
		Debug.LogWarning("Left Button Clicked");
	}

	private void RightButtonHandler(GameObject go)
	{
		UIPageHandler.GetInstance().GotoPageWithPageID(UIConstants.ePageIDs.PID_INTRODUCTION, UIConstants.ePageIDs.PID_DRAFTLOBBYPAGE);
	}

	

}
