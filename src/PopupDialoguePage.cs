/*
 * Drives one reusable popup that shows either a yes/no pair or a single OK button, with the title
 * and message upper-cased and up to two callbacks. Button handlers play a sound, call Exit, then
 * run the stored callback. Exit only hides the panel and marks a pending reset, which the next
 * Update carries out by clearing the callbacks and isShowing. Because every show method also
 * clears that mark, a callback that opens a new dialog keeps that dialog's state.
 */
using System;
using UnityEngine;

public class PopupDialoguePage : MonoBehaviour
{
    /// <summary>
    /// Set in Start and cleared in OnDestroy, so it is null before the first frame and after
    /// destruction.
    /// </summary>
    public static PopupDialoguePage instance;
	public GameObject 	m_closeBtn;
    public GameObject 	m_yesBtn;
    public GameObject 	m_noBtn;
	public GameObject 	m_okBtn;
    public GameObject 	m_ignoreBtn;
	public UILabel 		m_title;
    public UILabel 		m_text;
    public UILabel 		m_yesBtnText;
    public UILabel 		m_noBtnText;
	public UILabel 		m_okBtnText;
    public GameObject 	m_holderGO;

    private Action m_onPressingOkBtn;
    private Action m_onPressingCancelBtn;
	private bool m_isShowing;

    /// <summary>
    /// True from Exit until the next Update; while it is true, the OK and update dialogs may
    /// replace the current one.
    /// </summary>
    private bool m_isOnExitCountDown = false;
    private float m_countDownStartTime = 30.0f;

	public bool isShowing
	{
		get {return m_isShowing;}
		set {m_isShowing = value;}
	}
    void Start()
    {
		instance = this;
		RegisterButtons();
    }

	private void RegisterButtons()
	{
		UIEventListener.Get(m_okBtn).onClick += OnOkBtnClicked;
		UIEventListener.Get(m_yesBtn).onClick += OnYesBtnClicked;
		UIEventListener.Get(m_noBtn).onClick += OnNoBtnClicked;
        UIEventListener.Get(m_ignoreBtn).onClick += OnIgnoreBtnClicked;
	}

	void OnDestroy()
	{
		UIEventListener.Get(m_yesBtn).onClick -= OnYesBtnClicked;
		UIEventListener.Get(m_noBtn).onClick -= OnNoBtnClicked;
		UIEventListener.Get(m_okBtn).onClick -= OnOkBtnClicked;
        UIEventListener.Get(m_ignoreBtn).onClick -= OnIgnoreBtnClicked;

		instance = null;
	}

    public void OnIgnoreBtnClicked(GameObject gameObj)
    {
        DebugUtility.Log("OnIgnoreBtnClicked");
    }

    public void OnCloseBtnClick(GameObject gameObj)
	{
		Exit();
	}
		
	public void OnYesBtnClicked(GameObject gameObj)
	{
		AutoSingletonManager<AudioManager>.Instance.PlayButtonSound();
		Exit(); // first, so the callback may show the next dialog
		if (m_onPressingOkBtn != null)
		{
			m_onPressingOkBtn();
		}
	}

	public void OnNoBtnClicked(GameObject gameObj)
	{
		AutoSingletonManager<AudioManager>.Instance.PlayButtonSound();
		Exit();
        if (m_onPressingCancelBtn != null)
		{
			m_onPressingCancelBtn();
		}
	}

	public void OnOkBtnClicked(GameObject gameObj)
	{
		AutoSingletonManager<AudioManager>.Instance.PlayButtonSound();
		Exit();
		if(null != m_onPressingOkBtn)
		{
			m_onPressingOkBtn();
		}
	}

    /// <summary>
    /// Unlike the OK variants this has no isShowing guard, so it replaces any dialog on screen
    /// along with its callbacks; onPressingOk runs from both the Yes and the OK button handlers.
    /// </summary>
    public void ShowYesNoDialogue(string title, string message, string okBtnLabel, string noBtnLabel, Action onPressingOk = null, Action onPressingCancel = null)
    {
        m_holderGO.SetActive(true);
		m_title.text = title.ToUpper();
        m_text.text = message.ToUpper();
        m_onPressingOkBtn = onPressingOk;
        m_onPressingCancelBtn = onPressingCancel;
		m_yesBtn.SetActive(true);
		m_noBtn.SetActive(true);
		m_okBtn.SetActive(false);
        m_yesBtnText.text = okBtnLabel.ToUpper();
        m_noBtnText.text = noBtnLabel.ToUpper();
		m_isShowing = true;
		m_isOnExitCountDown = false;
    }

    public void ShowOkDialogue(string title, string message, Action onPressingOk = null)
    {

        // While another dialog is visible and not exiting, the request is dropped: the first
        // dialog stays, and the new callback is never run.
        if(m_isShowing && !m_isOnExitCountDown)
        {
            return;
        }
        

        m_holderGO.SetActive(true);
		m_title.text = title.ToUpper();
        m_text.text = message.ToUpper();
        // The label is fixed here, whereas ShowUpdateDialogue takes it as an argument.
        m_okBtnText.text = "OK";
        m_onPressingOkBtn = onPressingOk;
        m_onPressingCancelBtn = null;
		m_yesBtn.SetActive(false);
		m_noBtn.SetActive(false);
		m_okBtn.SetActive(true);

		m_isShowing = true;
		m_isOnExitCountDown = false;
    }

    public void ShowUpdateDialogue(string title, string message, string okBtnLabel, Action onPressingOk = null)
    {

        if (m_isShowing && !m_isOnExitCountDown)
        {
            return;
        }


        m_holderGO.SetActive(true);
        m_title.text = title.ToUpper();
        m_text.text = message.ToUpper();
        m_okBtnText.text = okBtnLabel.ToUpper();
        m_onPressingOkBtn = onPressingOk;
        m_onPressingCancelBtn = null;
        m_yesBtn.SetActive(false);
        m_noBtn.SetActive(false);
        m_okBtn.SetActive(true);

        m_isShowing = true;
        m_isOnExitCountDown = false;
    }

    public void UpdateMessage(string message)
    {
        // The text is not upper-cased, unlike the text set by the show methods.
        m_text.text = message;
    }
	void Update()
	{
		// Runs one frame after Exit at the earliest; by then, any dialog opened by a callback has
		// already cleared the flag.
		if( true == m_isOnExitCountDown)
		{
            MakeReadyForNextShow();
            m_isOnExitCountDown = false;
		}
	}

    public void Exit()
    {
        m_countDownStartTime = Time.realtimeSinceStartup;
        m_isOnExitCountDown = true;
        m_holderGO.SetActive(false);
    }

    private void MakeReadyForNextShow()
    {
        m_onPressingOkBtn = null;
        m_onPressingCancelBtn = null;
        m_isShowing = false;
        m_isOnExitCountDown = false;
    }

	/// <summary>
	/// Yes/no mode is detected from the OK button being hidden: Back then acts as No, otherwise as
	/// OK. The null argument is fine because both handlers ignore it.
	/// </summary>
	public void BackButtonHandler()
	{
		if(!m_okBtn.activeSelf)
		{
			OnNoBtnClicked(null);
		}
		else
		{
			OnOkBtnClicked(null);
		}
	}
}
