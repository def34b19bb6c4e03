/*
 * Host page for the navigation bar: entering shows the bar and enters it along with the page, and
 * exiting hides the bar and exits it before the page itself is disabled.
 */
using UnityEngine;
using UI;

public class NavigationMasterPage : UIPageBase {

    public UINavigationBar m_navigationPage;

	// Use this for initialization
	void Start () {
        Init(UIConstants.ePageIDs.PID_NAVIGATIONMASTERPAGE, "Navigation Master Page");
	}

    protected override void RegisterButtons()
    {
    }

    public override void OnEnter()
    {
        m_uiPanel.alpha = 1;
        m_navigationPage.gameObject.SetActive(true);
        m_navigationPage.OnEnter();
        Enable();
    }

    public override void OnExit()
    {
        // The bar is deactivated before its OnExit runs, the reverse of OnEnter, where it is
        // activated first.
        m_navigationPage.gameObject.SetActive(false);
        m_navigationPage.OnExit();
        Disable();
    }

    public void OnLoginBtnClick(GameObject gameObj)
    {
    }

    public void OnPlayAsGuestBtnClick(GameObject gameObj)
    {
    }

    public void OnPlayBtnClick(GameObject gameObj)
    {
    }

    public void OnManageAccountBtnClick(GameObject gameObj)
    {
    }

    

}
