/*
 * Home screen that restores the mute setting from PlayerPrefs and sends returning visitors
 * straight to the launch page. It gates play behind connectivity and a server-reported version
 * value. On a first visit, Start shows the game introduction tutorial. It begins push setup only
 * when no tutorial ends up showing and the network is reachable. The other button handlers open
 * overlay pages and play the button sound.
 */
using UnityEngine;
using UI;

public class HomePage : UIPageBase
{

    public GameObject m_soundBtn;
    public GameObject m_tutorialBtn;
    public GameObject m_eventHandlerPanelGO;
    public UISprite m_soundBtnSprite;

    void Awake()
	{
		Init(UIConstants.ePageIDs.PID_HOMEPAGE, "HOME");
	}

	public override void Init(UIConstants.ePageIDs pageID, string pageTitle)
	{
		base.Init(pageID, pageTitle);

	}

	protected override void RegisterButtons()
	{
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

	public override void Prepare()
	{
	
	}

	public override void ActivateEventHandler(bool activate)
	{
		m_eventHandlerPanelGO.SetActive(activate);
	}

	void Start()
	{
		// A stored 0 or a missing key means sound on; any other stored value means muted.
		AutoSingletonManager<AudioManager>.Instance.muteAudio= PlayerPrefs.GetInt("muteaudio",0)==0?false:true;
		UpdateSoundBtnSprite();
		// The launch page sets hasBeenToHomeOnce. A later return to home therefore skips the
		// tutorial and push setup and jumps to the launch page.
		if(AutoSingletonManager<AppManager>.Instance.hasBeenToHomeOnce)
		{
			UIPageHandler.GetInstance().GotoPageWithPageID(UIConstants.ePageIDs.PID_HOMEPAGE,UIConstants.ePageIDs.PID_LAUNCHPAGE);
			return;
		}
		else
		{
       		PopupTutorialPage.instance.ShowTutorialPopUp(ePopupTutorialType.ePopupTutorialType_gameIntroduction);
		}
		// This is checked right after the tutorial request, so push setup starts only when that
		// request left no tutorial showing.
		if (!PopupTutorialPage.instance.IsShowing() && Application.internetReachability!= NetworkReachability.NotReachable)
		{
			Debug.Log("Init Push Notifications");
			AutoSingletonManager<OneSignalController>.Instance.Init();
			
		}

	}

	public void OnSoundBtnClick()
	{
		// Flips the flag, then refreshes the sprite to match the new value.
		AutoSingletonManager<AudioManager>.Instance.muteAudio=!AutoSingletonManager<AudioManager>.Instance.muteAudio;
		AutoSingletonManager<AudioManager>.Instance.PlayButtonSound();
		UpdateSoundBtnSprite();
	}

	public void OnHowtoPlayBtnClick()
	{
		HowToPlayPage.instance.ShowHowToPlay();
		AutoSingletonManager<AudioManager>.Instance.PlayButtonSound();
	}
	public void OnCreditsBtnClick()
	{
		CreditsPage.instance.ShowCredits();
		AutoSingletonManager<AudioManager>.Instance.PlayButtonSound();
	}

	public void OnPlayGameBtnClick()
	{
		if(Application.internetReachability== NetworkReachability.NotReachable)
		{
					PopupDialoguePage.instance.ShowOkDialogue("UNABLE TO CONNECT",
				"Please check your internet connection AND RELAUNCH THE APP",null);
				return;
		}
		
		// latestAndriodVersion gates play: below 0 ends the season and above 1.4 asks for an
		// update. For example, 1.5 shows the update dialogue, while 1.4 or 1.0 carries on.
		if(AutoSingletonManager<AppManager>.Instance.latestAndriodVersion<0f)
		{
			PopupDialoguePage.instance.ShowOkDialogue("Season ended!",
				"The ‘Game on Fantasy Football’ is now closed. Thank you for playing.",null);
			return;
		}
		else if(AutoSingletonManager<AppManager>.Instance.latestAndriodVersion>1.4f)
		
		{
			PopupDialoguePage.instance.ShowUpdateDialogue("Update is available!",
				"Good News! A new version of the game is available.","UPDATE",()=>{
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.ZENMETRO.GameOn");
			});
		    return;

		}

		// A first visit goes through AppManager.CheckReachablity; later visits go straight to the
		// launch page.
		if(!AutoSingletonManager<AppManager>.Instance.hasBeenToHomeOnce)
		{
			AutoSingletonManager<AppManager>.Instance.CheckReachablity();
		}
		else
		{
			UIPageHandler.GetInstance().GotoPageWithPageID(UIConstants.ePageIDs.PID_HOMEPAGE,UIConstants.ePageIDs.PID_LAUNCHPAGE);
		}
		AutoSingletonManager<AudioManager>.Instance.PlayButtonSound();

	}

		public void OnTodaysPrizeBtnClick()
	{
		TodaysPrizePage.instance.ShowPrizes();
		AutoSingletonManager<AudioManager>.Instance.PlayButtonSound();
	}

	void UpdateSoundBtnSprite()
	{
		if(!AutoSingletonManager<AudioManager>.Instance.muteAudio)
          {				
		    m_soundBtnSprite.spriteName="sound_on";
		  }
		  else
		  {
			 m_soundBtnSprite.spriteName="sound_off";
		  }
	}

}
