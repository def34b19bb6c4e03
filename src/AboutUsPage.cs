/*
 * Shows the About page. Start registers it under PID_ABOUTUS with its title, entering or leaving
 * the page enables or disables it, and the close button hands navigation to the page handler.
 */
using UI;
using UnityEngine;

public class AboutUsPage : UIPageBase
{
	public GameObject m_closeBtn;
	public GameObject m_ignoreBtn;
	
	// Use this for initialization
	void Start () 
	{
		this.Init(UIConstants.ePageIDs.PID_ABOUTUS, "About Us");
	}
	
	protected override void RegisterButtons ()
	{
	}
	
	private void OnIgnoreBtnClick(GameObject gameObj)
	{
	}
	
	public void OncloseBtnClick(GameObject gameObj) 
	{
		UI.UIPageHandler.GetInstance().GotoPageWithPageID(this, UIConstants.ePageIDs.PID_ABOUTUS);
	}
	
	public override void OnEnter ()
	{
		this.Enable();
	}
	
	public override void OnExit()
	{
		this.Disable();
	}
}
