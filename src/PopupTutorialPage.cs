/*
 * Shows each popup tutorial only until it is dismissed, recording completion in PlayerPrefs under
 * the tutorial type's enum name. ShowTutorialPopUp turns on the holder, title, page-dot set and
 * popup for the type. The type's integer value is used as the index into the titles, popups and
 * navigation handlers, so all three must follow the enum order. The left and right buttons forward
 * to the current popup's handler. OnContinueBtnClick, also used for Back, hides everything,
 * records completion and raises OnTutorialClose.
 */
using UI;
using UnityEngine;

public class PopupTutorialPage : UIPageBase {

    static public PopupTutorialPage instance;
    public GameObject m_ignoreBtn;
    public UILabel m_title;
    public GameObject m_popupTutotialHolder;
    public GameObject m_5PageDotsGO;
    public GameObject m_8PageDotsGO;
    public GameObject[] m_popupTutotials;
    public delegate void OnTutorialCloseAction();
    /// <summary>
    /// Static callback raised with no arguments each time a tutorial is closed, if any subscriber
    /// is set.
    /// </summary>
    static public OnTutorialCloseAction OnTutorialClose;
    /// <summary>
    /// Indexed by the tutorial type's integer value, so only types with values 0 to 3 have a title.
    /// </summary>
    private string[] m_tutoTitles = new string[]
    {
        "INTRODUCTION TO GAME",
        "DRAFTING",
        "SCORING AND CAPTAIN STARS",
        "APP OVERVIEW",
    };

    private PopupTutorialNavHandler[] m_navHandlers;
    private bool m_isShowingPopupTut;
    private int m_currentTutIndex;
    private ePopupTutorialType m_currentTutType;
    

    public ePopupTutorialType currentTutType { get { return m_currentTutType; } }

    //-------------------------------------------------------------------------
    // Start of monobehaviour functions
    //-------------------------------------------------------------------------

    void Awake()
    {
        // Init runs before the static instance is set. InitHandlers reads the popups assigned in
        // the inspector.
        Init(UIConstants.ePageIDs.PID_POPUPTUTORIALPAGE, "Popup Tutorial");
        instance = this;
        InitHandlers();
    }

    public override void Init(UIConstants.ePageIDs pageID, string pageTitle)
    {
        base.Init(pageID, pageTitle);
    }

    protected override void RegisterButtons()
    {
        UIEventListener.Get(m_ignoreBtn).onClick += OnIgnoreBtnBtnClick;
    }

    public void OnContinueBtnClick()
    {
        AudioManager.Instance.PlayButtonSound();
        m_isShowingPopupTut = false;
        HideAllPopup();

        // Stores 1 under the enum name. ShowTutorialPopUp and IsDoneWithCaptainStarTutorial read
        // the same key, so this tutorial will not show again.
        PlayerPrefs.SetInt(m_currentTutType.ToString(), 1);

        if (m_currentTutType == ePopupTutorialType.ePopupTutorialType_appIntroduction)
        {
            // Re-enables the navigation bar's event handling that ShowTutorialPopUp turned off for
            // the app introduction.
            GameLoopNavigationBar.instance.ActivateEventHandler(true);
        }

        if(OnTutorialClose != null)
        {
            OnTutorialClose();
        }

        // Push notifications are initialised only after the game introduction closes while some
        // network is reachable.
        if(m_currentTutType == ePopupTutorialType.ePopupTutorialType_gameIntroduction && Application.internetReachability != NetworkReachability.NotReachable)
        {
            Debug.Log("Init Push Notifications");
            OneSignalController.Instance.Init();
        }
	}

    public void OnIgnoreBtnBtnClick(GameObject go)
    {
        DebugUtility.Log("OnIgnoreBtnBtnClick");
    }

    public bool ShowTutorialPopUp(ePopupTutorialType tutType)
    {
        // A missing key reads as 0, meaning not yet shown. In that case the popup is shown and
        // true is returned.
        int isCurrentTutAlreadyTriggered = PlayerPrefs.GetInt(tutType.ToString(), 0);

        if (isCurrentTutAlreadyTriggered == 1) // Already watch the tutorial
        {
            return false;
        }

        if (tutType == ePopupTutorialType.ePopupTutorialType_appIntroduction)
        {
            GameLoopNavigationBar.instance.ActivateEventHandler(false);
        }

        m_popupTutotialHolder.SetActive(true);
        m_currentTutType = tutType;
        m_currentTutIndex = (int)(m_currentTutType);
        m_title.text = m_tutoTitles[m_currentTutIndex];

        // The app introduction uses the eight-dot page indicator; every other type uses the
        // five-dot one.
        if (tutType == ePopupTutorialType.ePopupTutorialType_appIntroduction)
        {
            m_5PageDotsGO.SetActive(false);
            m_8PageDotsGO.SetActive(true);
        }
        else
        {
            m_8PageDotsGO.SetActive(false);
            m_5PageDotsGO.SetActive(true);
        }

        m_popupTutotials[m_currentTutIndex].SetActive(true);
        m_isShowingPopupTut = true;
        return true;
    }

    private void InitHandlers()
    {
        // A parallel array to m_popupTutotials. An entry is null when its popup has no
        // PopupTutorialNavHandler.
        m_navHandlers = new PopupTutorialNavHandler[m_popupTutotials.Length];
        for(int i = 0; i < m_popupTutotials.Length; i++)
        {
            m_navHandlers[i] = m_popupTutotials[i].GetComponent<PopupTutorialNavHandler>();
        }
    }

    /// <summary>
    /// Activates only the popup at index and deactivates the rest, toggling only objects whose
    /// state actually differs.
    /// </summary>
    private void PopUp(int index)
    {
        for (int i = 0; i < m_popupTutotials.Length; i++)
        {
            if (i == index)
            {
                if (!m_popupTutotials[i].activeSelf)
                {
                    m_popupTutotials[i].SetActive(true);
                }
            }
            else
            {
                if (m_popupTutotials[i].activeSelf)
                {
                    m_popupTutotials[i].SetActive(false);
                }
            }
        }
    }

    public void HideAllPopup()
    {
        for (int i = 0; i < m_popupTutotials.Length; i++)
        {
            if (m_popupTutotials[i].activeSelf)
            {
                m_popupTutotials[i].SetActive(false);
            }
        }

        m_popupTutotialHolder.SetActive(false);
    }

    public bool IsShowing()
    {
        return m_isShowingPopupTut;
    }

    /// <summary>
    /// Back is handled as Continue, so dismissing with Back also marks the tutorial as done.
    /// </summary>
    public override void BackButtonHandler()
    {
        OnContinueBtnClick();
    }

    /// <summary>
    /// Forwarded to the navigation handler of the popup opened by the last ShowTutorialPopUp.
    /// </summary>
    public void OnLeftNavBtnClick()
    {
        m_navHandlers[m_currentTutIndex].OnLeftButtonClick();
    }

    public void OnRightNavBtnClick()
    {
        m_navHandlers[m_currentTutIndex].OnRightButtonClick();
    }

    // This funcition return ture if player already complete the captains stars tutorial
    public bool IsDoneWithCaptainStarTutorial()
    {
        // Reads the same PlayerPrefs key that OnContinueBtnClick writes for the score-and-stars
        // tutorial.
        ePopupTutorialType type = ePopupTutorialType.ePopupTutorialType_scoreNStars;
        int isTypeAlreadyTriggered = PlayerPrefs.GetInt(type.ToString(), 0);

        if (isTypeAlreadyTriggered == 1) // Already watch the tutorial
        {
            return true;
        }

        return false;
    }
}
