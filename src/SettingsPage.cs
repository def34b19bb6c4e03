/*
 * A settings and home page with a sound toggle and buttons that open the how-to-play, credits and
 * today's-prizes overlays, or advance the game loop. Each button also plays the click sound. The
 * sound button sprite is refreshed in Init, Prepare and after every toggle, so it follows
 * AudioManager's mute flag.
 */
using UI;
using UnityEngine;



public class SettingsPage : UIPageBase {

    public GameObject m_soundBtn;
    public GameObject m_tutorialBtn;
    public GameObject m_eventHandlerPanelGO;
    public UISprite m_soundBtnSprite;
	public GameObject m_tuitorialCloseButton;
    //-------------------------------------------------------------------------
    // Start of monobehaviour functions
    //-------------------------------------------------------------------------

    private void Awake()
    {
        Init(UIConstants.ePageIDs.PID_SETTINGSPAGE, "HOME");
    }

    public override void Init(UIConstants.ePageIDs pageID, string pageTitle)
    {
        base.Init(pageID, pageTitle);
        UpdateSoundBtnSprite();
    }

    protected override void RegisterButtons()
    {}

    public override void OnEnter()
    {
        m_uiPanel.alpha = 1.0f;
        Enable();
    }
    
    public override void OnExit()
    {
        Disable();
    }

    public override void Prepare()
    {
        UpdateSoundBtnSprite();
    }

    public override void ActivateEventHandler(bool activate)
    {
        m_eventHandlerPanelGO.SetActive(activate);
    }

    public void OnSoundBtnClick()
    {
        // The mute flag is flipped first, then the click is played and the sprite refreshed to the
        // new state.
        AudioManager.Instance.muteAudio = !AudioManager.Instance.muteAudio;
        AudioManager.Instance.PlayButtonSound();
        UpdateSoundBtnSprite();
    }

    public void OnHowtoPlayBtnClick()
    {
        HowToPlayPage.instance.ShowHowToPlay();
        AudioManager.Instance.PlayButtonSound();
		// The tutorial close button is activated together with the how-to-play overlay.
		m_tuitorialCloseButton.SetActive(true);
    }

    public void OnCreditsBtnClick()
    {
        CreditsPage.instance.ShowCredits();
        AudioManager.Instance.PlayButtonSound();
    }

	public void OnPlayGameBtnClick()
    {
		// Same path as the navigation bar's next button, with null passed as the sender.
		GameLoopNavigationBar.instance.onNextBtnClick(null);
        AudioManager.Instance.PlayButtonSound();
    }

    public void OnTodaysPrizeBtnClick()
    {
        TodaysPrizePage.instance.ShowPrizes();
        AudioManager.Instance.PlayButtonSound();
    }

    void UpdateSoundBtnSprite()
    {
        // "sound_on" when not muted, "sound_off" when muted.
        if (!AudioManager.Instance.muteAudio)
        {
            m_soundBtnSprite.spriteName = "sound_on";
        }
        else
        {
            m_soundBtnSprite.spriteName = "sound_off";
        }
    }
}
