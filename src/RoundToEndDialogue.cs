/*
 * Drives one shared modal message box that shows either a yes/no pair or a single ok button, with
 * every label upper-cased. A button press hides the holder through Exit and then runs the stored
 * callback. The stale callbacks and the showing flag are cleared on the next Update, unless a Show
 * call in the meantime has cancelled the pending exit.
 */
using UnityEngine;
using System;

public class RoundToEndDialogue : MonoBehaviour {

	/// <summary>
	/// Set in Start and cleared in OnDestroy, so it is null until Start has run.
	/// </summary>
	public static RoundToEndDialogue instance;
	public GameObject m_closeBtn, m_yesBtn, m_noBtn, m_okBtn, m_ignoreBtn;
	public UILabel m_title, m_text, m_yesBtnText, m_noBtnText;
	public GameObject m_holderGO;
	/// <summary>
	/// The yes and ok buttons share m_onPressingOkBtn; ShowOkDialogue sets the cancel callback to
	/// null.
	/// </summary>
	private Action m_onPressingOkBtn, m_onPressingCancelBtn;

	bool m_isShowing = false;
	/// <summary>
	/// True between Exit and the next Update; while it is true, Show calls are accepted even though
	/// m_isShowing is still set.
	/// </summary>
	bool m_isOnExitCountDown = false;
	float m_countDownStartTime = 30f;

	public bool isShowing {
		get { return m_isShowing;}
		set  { m_isShowing = value;}
	}

	// Use this for initialization
	void Start () {
		instance = this;
		RegisterButtons ();
	}

	private void RegisterButtons () {
		UIEventListener.Get(m_okBtn).onClick += OnOkBtnClicked;
		UIEventListener.Get(m_yesBtn).onClick += OnYesBtnClicked;
		UIEventListener.Get(m_noBtn).onClick += OnNoBtnClicked;
		UIEventListener.Get(m_ignoreBtn).onClick += OnIgnoreBtnClicked;
	}

	void OnDestroy () {
		UIEventListener.Get(m_yesBtn).onClick -= OnYesBtnClicked;
		UIEventListener.Get(m_noBtn).onClick -= OnNoBtnClicked;
		UIEventListener.Get(m_okBtn).onClick -= OnOkBtnClicked;
		UIEventListener.Get(m_ignoreBtn).onClick -= OnIgnoreBtnClicked;
		instance = null;
	}

	public void OnIgnoreBtnClicked(GameObject gameObj) {
		DebugUtility.Log("OnIgnoreBtnClicked");
	}
	
	// public events


	public void OnCloseBtnClick(GameObject gameObj) {
		Exit ();
	}

	public void OnYesBtnClicked(GameObject gameObj) {
		AutoSingletonManager<AudioManager>.Instance.PlayButtonSound();
		Exit(); // first, so the callback may show the next dialogue
		if (m_onPressingOkBtn != null) {
			m_onPressingOkBtn();
		}
	}
		
	public void OnNoBtnClicked(GameObject gameObj) {
		AutoSingletonManager<AudioManager>.Instance.PlayButtonSound();
		Exit();
		if (m_onPressingCancelBtn != null) {
			m_onPressingCancelBtn();
		}
	}

	public void OnOkBtnClicked(GameObject gameObj) {
		AutoSingletonManager<AudioManager>.Instance.PlayButtonSound();
		Exit();
		if (m_onPressingOkBtn != null) {
			m_onPressingOkBtn();
		}
	}

	public void ShowYesNoDialogue(string title, string message, string okBtnLabel, string noBtnLabel, Action onPressingOk = null, Action onPressingCancel = null) {
		// A second Show while a dialogue is up and no exit is pending is dropped; right after
		// Exit, it replaces the content instead.
		if (m_isShowing && !m_isOnExitCountDown) return;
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
		// Clearing the pending exit keeps the next Update from wiping the callbacks and the flag
		// that this call just set.
		m_isOnExitCountDown = false;
	}

	public void ShowOkDialogue(string title, string message, Action onPressingOk = null) {
		if (m_isShowing && !m_isOnExitCountDown) return;
		m_holderGO.SetActive(true);
		
		m_title.text = title.ToUpper();
		m_text.text = message.ToUpper();
		m_onPressingOkBtn = onPressingOk;
		m_onPressingCancelBtn = null;
		m_yesBtn.SetActive(false);
		m_noBtn.SetActive(false);
		m_okBtn.SetActive(true);

		m_isShowing = true;
		m_isOnExitCountDown = false;
	}

	public void UpdateMessage (string message) {
		// Unlike the Show methods, this text is not upper-cased.
		m_text.text = message;
	}

	void Update() {

		// Runs on the frame after Exit, so the reset comes after the button handler and its
		// callback have finished.
		if ( m_isOnExitCountDown) {
			MakeReadyForNextShow();
			m_isOnExitCountDown = false;
		} 
	}

	public void Exit () {
		m_countDownStartTime = Time.realtimeSinceStartup;
		m_isOnExitCountDown = true;
		m_holderGO.SetActive(false);
	}

	private void MakeReadyForNextShow () {
		m_onPressingOkBtn = null;
		m_onPressingCancelBtn = null;
		m_isShowing = false;
		m_isOnExitCountDown = false;
	}
}
