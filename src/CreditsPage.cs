/*
 * Shows and hides the credits overlay by toggling its own GameObject rather than through page
 * navigation; the close button and the back button both play a button sound and then call
 * HideCredits.
 */
using UnityEngine;
using UI;

public class CreditsPage : UIPageBase
{



	public GameObject m_closeBtn;

	public static CreditsPage instance;

	public CreditsPage ()
	{
	}

	private void Awake ()
	{
		Init (UIConstants.ePageIDs.PID_CREDITS, "Credits");
		instance = this;
	}

	public override void Init (UIConstants.ePageIDs pageID, string pageTitle)
	{
		base.Init(pageID, pageTitle);
	}

	protected override void RegisterButtons ()
	{


		UIEventListener.Get (m_closeBtn).onClick += OnCloseBtnClick;
	}

	public void OnCloseBtnClick (GameObject go)
	{
		DebugUtility.Log("OnCloseBtnClick");
		AutoSingletonManager<AudioManager>.Instance.PlayButtonSound();
		HideCredits ();
	}

	public void ShowCredits(){
		gameObject.SetActive (true);
	}

	public void HideCredits(){
		gameObject.SetActive (false);
	}


	public bool IsShowing(){
		return gameObject.activeSelf;
	}

	public override void BackButtonHandler ()
	{
		// Passes null because the close handler never reads its sender.
		OnCloseBtnClick(null);
	}
}
