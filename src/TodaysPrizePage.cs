/*
 * A prize overlay shown and hidden by activating or deactivating its own GameObject. Awake sets
 * the static instance and hides the page at once, so it starts hidden until SettingsPage calls
 * instance.ShowPrizes.
 */
using UI;
using UnityEngine;



public class TodaysPrizePage : UIPageBase
{
    public GameObject m_closeBtn;

    public static TodaysPrizePage instance;
    //-------------------------------------------------------------------------
    // Start of monobehaviour functions
    //-------------------------------------------------------------------------

    private void Awake()
    {
        Init(UIConstants.ePageIDs.PID_TODAYPRIZES, "Credits");
        // The instance is set before hiding, so other pages can reach the page even while it is
        // inactive.
        instance = this;
        HidePrizes();
    }

    public override void Init(UIConstants.ePageIDs pageID, string pageTitle)
    {
        base.Init(pageID, pageTitle);
    }

    protected override void RegisterButtons()
    {
    }

    // Use this for initialization
    void Start()
    {

    }

    #region Methods called from GameObjects/UIEvents

    public void OnCloseBtnClick()
    {
        DebugUtility.Log("OnCloseBtnClick");
        AudioManager.Instance.PlayButtonSound();
        HidePrizes();
    }

    public void ShowPrizes()
    {
        gameObject.SetActive(true);
    }

    public void HidePrizes()
    {
        gameObject.SetActive(false);
    }
    
    public bool IsShowing()
    {
        // Reads activeSelf, so it reports the page's own flag regardless of whether its parents
        // are active.
        return gameObject.activeSelf;
    }

    public override void BackButtonHandler()
    {
        // Back closes the overlay the same way as the close button, click sound included.
        OnCloseBtnClick();
    }

    #endregion
}
