/*
 * Login screen page: it initialises itself in Start, wires its four buttons to click handlers when
 * UIPageBase asks for registration, and shows or hides its panel on enter and exit through the
 * base Enable and Disable.
 */
using UnityEngine;
using UI;

public class LoginPage : UIPageBase {

    public GameObject m_loginBtn;
    public GameObject m_playAsGuestBtn;
    public GameObject m_playBtn;
    public GameObject m_manageAccountBtn;

    void Start () {
        Init(UIConstants.ePageIDs.PID_LOGINSCREEN,"Login");
    }

    protected override void RegisterButtons()
    {
        UIEventListener.Get(m_loginBtn).onClick += OnLoginBtnClick;
        UIEventListener.Get(m_playAsGuestBtn).onClick += OnPlayAsGuestBtnClick;
        UIEventListener.Get(m_playBtn).onClick += OnPlayBtnClick;
        UIEventListener.Get(m_manageAccountBtn).onClick += OnManageAccountBtnClick;
    }

    public override void OnEnter()
    {
       
        // Alpha is set to 1 before Enable, so the page appears fully opaque.
        m_uiPanel.alpha = 1;
        Enable();
    }

    public override void OnExit()
    {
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
