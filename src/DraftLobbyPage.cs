/*
 * Runs the lobby between rounds. On entry it shows a welcome or the last game summary, offers the
 * redeem button while a won prize is unredeemed, and listens for app state changes until exit.
 * Those state changes move the player on automatically, either into play with an auto-drafted team
 * or back to drafting for restored data, unless the device is offline or a prize still waits. Both
 * draft buttons check in the same order before touching draft state: closed session, then
 * connectivity, then location.
 */
using UnityEngine;
using UI;


public class DraftLobbyPage : UIPageBase
{


	public UILabel m_summaryText;

	public GameObject m_draftNewTeam;
	public GameObject m_keepOldTeam;
	public UILabel m_remaingTime;
	public UILabel m_summeryHeader;
	public GameObject m_welcomeText;
	public UILabel m_errorText;
    public GameObject m_nextRoundInText;
    public GameObject m_redeemBtn;
    public GameObject m_logoGO;

    void Awake()
    {
        Init(UIConstants.ePageIDs.PID_DRAFTLOBBYPAGE, "Draft Lobby");
    }

    void Start()
    {

    }

    void Update()
    {
        int remainingTimeInSecs = AutoSingletonManager<AppManager>.Instance.remainingTimeInSecs;
        // Counts down only while players are being drafted; in other states the label keeps its
        // last text.
        if (remainingTimeInSecs >= 0 && AutoSingletonManager<AppManager>.Instance.appState == eAppState.eAppState_draftPlayers)
        {
            m_remaingTime.text = AutoSingletonManager<AppManager>.Instance.GetRemainingTimeAsString();
        }
    }

	public override void Init (UIConstants.ePageIDs pageID, string pageTitle)
	{
		base.Init(pageID, pageTitle);
	}

	protected override void RegisterButtons ()
	{

    }

	public override void OnEnter ()
	{
        FlurryInterface.SharedInstance.LogEventWithEventName("Visited:DraftLobby");
		m_uiPanel.alpha = 1f;
		Enable ();

		// Paired with the removal in OnExit so the handler is not left attached after leaving the
		// lobby.
		AppManager.OnAppStateChange += OnAppStateChange;
		// Cleared on every entry, before the saved-data check below reads it.
		AutoSingletonManager<AppManager>.Instance.hasStartedDrafting = false;
		// A null or empty summary means there is no previous game to report, so the welcome view
		// and logo are shown instead.
		if(string.IsNullOrEmpty(AutoSingletonManager<AppManager>.Instance.lastGameSummery))
		{
			m_summeryHeader.text = "WELCOME";
			m_welcomeText.SetActive(true);
			m_summaryText.gameObject.SetActive(false);
            m_logoGO.SetActive(true);
		}
		else
		{
			m_summeryHeader.text = "SUMMARY";
			m_welcomeText.SetActive(false);
            m_logoGO.SetActive(false);
			m_summaryText.gameObject.SetActive(true);
			string summary = AutoSingletonManager<AppManager>.Instance.lastGameSummery;
			// Summaries store line breaks as '@'; e.g. "Round 1@Won" is shown on two lines.
			summary =  summary.Replace('@', '\n');
			m_summaryText.text = summary;
		}


		if(AutoSingletonManager<AppManager>.Instance.hasWonPrize && !AutoSingletonManager<AppManager>.Instance.hasRedeemedPrize)
		{
            m_redeemBtn.SetActive(true);
        }
		else
		{
            m_redeemBtn.SetActive(false);
		}

		// Resumes a draft restored from saved data straight into the drafting page, provided a
		// city is known.
		if (AutoSingletonManager<AppManager>.Instance.appState == eAppState.eAppState_draftPlayers || AutoSingletonManager<AppManager>.Instance.appState == eAppState.eAppState_AssignCaptainStars)
		{
			if (AutoSingletonManager<AppManager>.Instance.loadedFromSavedData && AutoSingletonManager<AppManager>.Instance.hasStartedDrafting)
			{
				if(AutoSingletonManager<AppManager>.Instance.currentCity == null)
				{
					PopupDialoguePage.instance.ShowOkDialogue("LOCATION NOT FOUND", "ENABLE YOUR LOCATION SERVICE AND RELAUNCH THE APP", null);
					return;
				}
				UIPageHandler.GetInstance().GotoPageWithPageID(UIConstants.ePageIDs.PID_DRAFTLOBBYPAGE, UIConstants.ePageIDs.PID_DRAFTINGPAGE);
			}
		}
	}

	public override void OnExit ()
	{
		AppManager.OnAppStateChange -= OnAppStateChange;
		Disable ();
	}

	private void OnAppStateChange(eAppState appState)
	{
		// While offline the state change is ignored and the player stays in the lobby.
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			return;
		}
        // An unredeemed prize also holds the player here, keeping the redeem path open.
        if (AutoSingletonManager<AppManager>.Instance.hasWonPrize && !AutoSingletonManager<AppManager>.Instance.hasRedeemedPrize)
            return;
		if (appState == eAppState.eAppState_roundInPlay)
		{
			if(AutoSingletonManager<AppManager>.Instance.currentCity == null)
			{
				PopupDialoguePage.instance.ShowOkDialogue("LOCATION NOT FOUND", "ENABLE YOUR LOCATION SERVICE AND RELAUNCH THE APP", null);
				return;
			}
			// Entering play clears the prize flags; teams restored from saved data keep their
			// captain stars and get no auto-draft notice.
			AutoSingletonManager<AppManager>.Instance.hasWonPrize = false;
			AutoSingletonManager<AppManager>.Instance.hasRedeemedPrize = true;
			if (!AutoSingletonManager<AppManager>.Instance.loadedFromSavedData)
			{
				AutoSingletonManager<AppManager>.Instance.AutoAssignCaptainStars();
			}
			AutoSingletonManager<AppManager>.Instance.hasWonPrize = false;
			AutoSingletonManager<AppManager>.Instance.hasRedeemedPrize = true;
			UIPageHandler.GetInstance().GotoPageWithPageID(UIConstants.ePageIDs.PID_DRAFTLOBBYPAGE, UIConstants.ePageIDs.PID_COREGAMELOOPNAVIGATIONBAR);
			if (!AutoSingletonManager<AppManager>.Instance.loadedFromSavedData)
			{
				PopupDialoguePage.instance.ShowOkDialogue("AUTO DRAFT", "Your team is automatically drafted since you ran out of the time.", null);
			}
		}
		else if (appState == eAppState.eAppState_draftPlayers || appState == eAppState.eAppState_AssignCaptainStars)
		{
			// In the drafting states only restored data moves on automatically; otherwise the
			// player chooses with the buttons.
			if (AutoSingletonManager<AppManager>.Instance.loadedFromSavedData)
			{
				if(AutoSingletonManager<AppManager>.Instance.currentCity == null)
				{
					PopupDialoguePage.instance.ShowOkDialogue("LOCATION NOT FOUND", "ENABLE YOUR LOCATION SERVICE AND RELAUNCH THE APP", null);
					return;
				}
				UIPageHandler.GetInstance().GotoPageWithPageID(UIConstants.ePageIDs.PID_DRAFTLOBBYPAGE, UIConstants.ePageIDs.PID_DRAFTINGPAGE);
			}
		}
	}

    public void OnReedemBtnClick()
    {
        AutoSingletonManager<AudioManager>.Instance.PlayButtonSound();
        UIPageHandler.GetInstance().GotoPageWithPageID(UIConstants.ePageIDs.PID_DRAFTLOBBYPAGE, UIConstants.ePageIDs.PID_WINNINGPAGE);
    }

	public void OnDraftNewTeamBtnClick()
	{
		// Each guard ends the click with a dialogue: round -1 closes the session and disables play
		// once dismissed, no network asks the player to retry, and an empty city asks them to
		// enable location.
		if(AutoSingletonManager<AppManager>.Instance.currentRound == -1)
		{
			
			AutoSingletonManager<AppManager>.Instance.pauseGame = true;
			DataFetchingIndicator.GetInstance().StopActivityIndicator();
			PopupDialoguePage.instance.ShowOkDialogue("SESSION CLOSED", "All matches for the day are over. Please come back on next Sunday to Play Game On Fantasy Football!", ()=>{
				
				AutoSingletonManager<AppManager>.Instance.DisableGamePlay("All matches for the day are over. Please come back on next Sunday to Play Game On Fantasy Football!");
			});
			return;
		}
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            PopupDialoguePage.instance.ShowOkDialogue("UNABLE TO CONNECT", "Please check your internet connection and try again", null);
            return;
        }
		if(string.IsNullOrEmpty(AutoSingletonManager<AppManager>.Instance.currentCity))
		{
			PopupDialoguePage.instance.ShowOkDialogue("LOCATION NOT FOUND", "ENABLE YOUR LOCATION SERVICE AND RELAUNCH THE APP", null);
			return;
		}
        AutoSingletonManager<AppManager>.Instance.ResetDraftState();
        // Once a new team is drafted, the first-draft path in OnKeepOldTeamBtnClick no longer
        // applies.
        AutoSingletonManager<AppManager>.Instance.isFirstDraft = false;
        UIPageHandler.GetInstance().GotoPageWithPageID(UIConstants.ePageIDs.PID_DRAFTLOBBYPAGE, UIConstants.ePageIDs.PID_DRAFTINGPAGE);
        AutoSingletonManager<AudioManager>.Instance.PlayButtonSound();
    }

	public void OnKeepOldTeamBtnClick()
	{
		if(AutoSingletonManager<AppManager>.Instance.currentRound == -1)
		{
			AutoSingletonManager<AppManager>.Instance.pauseGame = true;
			
			DataFetchingIndicator.GetInstance().StopActivityIndicator();
			PopupDialoguePage.instance.ShowOkDialogue("SESSION CLOSED", "All matches for the day are over. Please come back on next Sunday to Play Game On Fantasy Football!", ()=>{
				AutoSingletonManager<AppManager>.Instance.DisableGamePlay("All matches for the day are over. Please come back on next Sunday to Play Game On Fantasy Football!");
			});
			return;
		}
		if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            PopupDialoguePage.instance.ShowOkDialogue("UNABLE TO CONNECT", "Please check your internet connection and try again", null);
            return;
        }
		if(string.IsNullOrEmpty(AutoSingletonManager<AppManager>.Instance.currentCity))
		{
			PopupDialoguePage.instance.ShowOkDialogue("LOCATION NOT FOUND", "ENABLE YOUR LOCATION SERVICE AND RELAUNCH THE APP", null);
			return;
		}
		AutoSingletonManager<AppManager>.Instance.ProceedWithOldTeam ();
        // On the first draft the old team is rebuilt from the last play and the flow skips to
        // assigning captain stars; later drafts restart at player drafting.
        if(AutoSingletonManager<AppManager>.Instance.isFirstDraft)
        {
            AutoSingletonManager<AppManager>.Instance.ConstructPlayerFromLastPlay(false, false);
            AutoSingletonManager<AppManager>.Instance.isFirstDraft = false;
            AutoSingletonManager<AppManager>.Instance.appState = eAppState.eAppState_AssignCaptainStars;
        }
        else
        {

            AutoSingletonManager<AppManager>.Instance.appState = eAppState.eAppState_draftPlayers;
        }

        UIPageHandler.GetInstance().GotoPageWithPageID(UIConstants.ePageIDs.PID_DRAFTLOBBYPAGE, UIConstants.ePageIDs.PID_DRAFTINGPAGE);
		AutoSingletonManager<AudioManager>.Instance.PlayButtonSound();
	}

	/// <summary>
	/// Hides the draft controls and countdown; the message is upper-cased, and the default empty
	/// string clears the error label.
	/// </summary>
	public void DisableButtons(string errorText = "")
	{
		m_draftNewTeam.SetActive (false);
		m_keepOldTeam.SetActive (false);
        m_remaingTime.gameObject.SetActive(false);
        m_nextRoundInText.SetActive(false);
		m_errorText.text = errorText.ToUpper();
	}
}
