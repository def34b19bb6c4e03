/*
 * Runs the prize-winning screen. On entry it shows the panel, logs a visit, hides the redraft
 * button once the draft is confirmed, resets and re-requests the QR image, and labels the prize
 * from the last won position. The redraft button handler picks where the player goes next from the
 * draft flags, the next round's time window and the previous page, and closes the session when the
 * current round is -1. Update keeps the countdown label current. While a won prize is unredeemed,
 * Update also polls shared player data every three seconds, using a flag that allows only one
 * pending check at a time.
 */
using UnityEngine;
using UI;

public class CongratulationsPage : UIPageBase
{
    public static CongratulationsPage instance;

    public UILabel m_timeLeftLabel;
    public UISprite m_barCodeSprite;
    public UILabel m_btnLabel;
    public UILabel m_prizeLabel;

    public GameObject m_redraftBtn;

    /// <summary>
    /// Gates the redeem polling in Update: cleared when a check is scheduled and set again by
    /// CheckRedeemStatus, so at most one Invoke is pending.
    /// </summary>
    private bool m_canCheckRedeemStatus = true;

    private void Awake()
    {
        instance = this;
        Init(UIConstants.ePageIDs.PID_WINNINGPAGE, "CONGRATULATIONS!");
    }

    void Start()
    {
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
        m_uiPanel.alpha = 1f;
        Enable();
        FlurryInterface.SharedInstance.LogEventWithEventName("Visited:PrizeWinning");

        if (AutoSingletonManager<AppManager>.Instance.hasConfirmedDraft)
        {
            m_redraftBtn.SetActive(false);
        }
        else
        {
            m_redraftBtn.SetActive(true);
        }
        

        QRCodeManager.m_instance.DisplayQRImage(null);
        QRCodeManager.m_instance.RequestQRImage();

        // Subscribed on every entry and removed in OnExit; without that removal a second entry
        // would attach the handler twice.
        SharedDataManager.OnSharedDataAccesComplete += OnSharedDataAccesComplete;

        string prize;
        // Position 0 maps to $25, 1 to $10 and any other value, including negatives, to $5; e.g.
        // position 2 shows "$5 POWER CARD". RedeemedPrize repeats this mapping, so change both
        // together.
        if (AutoSingletonManager<AppManager>.Instance.lastWonPosition == 0)
        {
            prize = "$25";
        }
        else if (AutoSingletonManager<AppManager>.Instance.lastWonPosition == 1)
        {
            prize = "$10";
        }
        else
        {
            prize = "$5";
        }

        m_prizeLabel.text = prize + " POWER CARD";
    }

    public override void OnExit()
    {
        SharedDataManager.OnSharedDataAccesComplete -= OnSharedDataAccesComplete;
        Disable();
    }


    public void RedeemedPrize()
    {
        // The shared dictionary is cleared first so keys left from an earlier event are not sent
        // with RedeemInfo.
        FlurryInterface.FlurryDict.Clear();
        FlurryInterface.FlurryDict["Position"] = AutoSingletonManager<AppManager>.Instance.lastWonPosition.ToString();
        FlurryInterface.FlurryDict["PlayerID"] = PlayFabController.GetInstance().GetPlayFabID();
        FlurryInterface.FlurryDict["Location"] = AutoSingletonManager<AppManager>.Instance.currentCity;
        string prize;
        if (AutoSingletonManager<AppManager>.Instance.lastWonPosition == 0)
        {
            prize = "$25";
        }
        else if (AutoSingletonManager<AppManager>.Instance.lastWonPosition == 1)
        {
            prize = "$10";
        }
        else
        {
            prize = "$5";
        }
        FlurryInterface.FlurryDict["PrizeAmount"] = prize; 

        FlurryInterface.SharedInstance.LogEventWithParameters("RedeemInfo", FlurryInterface.FlurryDict);
    }

    /// <summary>
    /// Branch order matters: a confirmed draft is tested before a started one, and both require no
    /// won prize; only when neither applies does the previous page decide.
    /// </summary>
    public void OnRedraftScreenBtnPress()
    {

        if (AutoSingletonManager<AppManager>.Instance.hasConfirmedDraft && !AutoSingletonManager<AppManager>.Instance.hasWonPrize)
        {
            int remaining = 0;
            // Asks whether the current time falls in the play window of the round after the last
            // won one; any positive remaining value also counts as still playable here.
            bool hasMatch = AutoSingletonManager<TimeManager>.Instance.IsWithinRange(AutoSingletonManager<AppManager>.Instance.currentTime, eTimeRangeType.eTRT_roundInPlay, AutoSingletonManager<AppManager>.Instance.lastWonRound + 1, out remaining);
            if (hasMatch || remaining > 0)
            {
                AutoSingletonManager<AppManager>.Instance.currentRound = AutoSingletonManager<AppManager>.Instance.lastWonRound + 1;
                AutoSingletonManager<AppManager>.Instance.appState = eAppState.eAppState_roundInPlay;
                UIPageHandler.GetInstance().GotoPageWithPageID(UIConstants.ePageIDs.PID_WINNINGPAGE, UIConstants.ePageIDs.PID_COREGAMELOOPNAVIGATIONBAR);
            }
            else
            {
                // Too late for that round: once the dialogue is dismissed, the callback resets the
                // draft and opens the draft lobby.
                PopupDialoguePage.instance.ShowOkDialogue("Draft Next round", "Round of play has already begun, you can draft your team for the next round of play.", () =>
                {
                    AutoSingletonManager<AppManager>.Instance.ResetFromDraftScreen();
                    UIPageHandler.GetInstance().GotoPageWithPageID(UIConstants.ePageIDs.PID_WINNINGPAGE, UIConstants.ePageIDs.PID_DRAFTLOBBYPAGE);


                });
            }
        }
        else if (AutoSingletonManager<AppManager>.Instance.hasStartedDrafting && !AutoSingletonManager<AppManager>.Instance.hasWonPrize)
        {
            int remaining = 0;
            bool hasMatch = AutoSingletonManager<TimeManager>.Instance.IsWithinRange(AutoSingletonManager<AppManager>.Instance.currentTime, eTimeRangeType.eTRT_roundInPlay, AutoSingletonManager<AppManager>.Instance.lastWonRound + 1, out remaining);
            // With a started but unconfirmed draft, only a positive remaining value keeps the
            // player in this round; a match alone is not enough.
            if (remaining > 0)
            {
                if (hasMatch)
                {
                    // The round is live, so captain stars are auto-assigned, the team goes into
                    // play and the auto-draft notice follows.
                    AutoSingletonManager<AppManager>.Instance.currentRound = AutoSingletonManager<AppManager>.Instance.lastWonRound + 1;
                    AutoSingletonManager<AppManager>.Instance.AutoAssignCaptainStars();
                    AutoSingletonManager<AppManager>.Instance.appState = eAppState.eAppState_roundInPlay;
                    UIPageHandler.GetInstance().GotoPageWithPageID(UIConstants.ePageIDs.PID_WINNINGPAGE, UIConstants.ePageIDs.PID_COREGAMELOOPNAVIGATIONBAR);
                    PopupDialoguePage.instance.ShowOkDialogue("AUTO DRAFT", "Your team is automatically drafted since you ran out of the time.", null);
                }
                else if (UIPageHandler.GetInstance().GetPreviousPage().PageID == UIConstants.ePageIDs.PID_DRAFTLOBBYPAGE)
                {
                    // Coming from the lobby resets the draft and returns there; coming from the
                    // drafting page returns to it unchanged.
                    AutoSingletonManager<AppManager>.Instance.ResetFromDraftScreen();
                    UIPageHandler.GetInstance().GotoPageWithPageID(UIConstants.ePageIDs.PID_WINNINGPAGE, UIConstants.ePageIDs.PID_DRAFTLOBBYPAGE);
                }
                else if (UIPageHandler.GetInstance().GetPreviousPage().PageID == UIConstants.ePageIDs.PID_DRAFTINGPAGE)
                {

                    UIPageHandler.GetInstance().GotoPageWithPageID(UIConstants.ePageIDs.PID_WINNINGPAGE, UIConstants.ePageIDs.PID_DRAFTINGPAGE);
                }
            }
            else
            {
                PopupDialoguePage.instance.ShowOkDialogue("Draft Next round", "Round of play has already begun, you can draft your team for the next round of play.", () =>
                {
                    AutoSingletonManager<AppManager>.Instance.ResetFromDraftScreen();
                    UIPageHandler.GetInstance().GotoPageWithPageID(UIConstants.ePageIDs.PID_WINNINGPAGE, UIConstants.ePageIDs.PID_DRAFTLOBBYPAGE);


                });
            }
        }
        else if (UIPageHandler.GetInstance().GetPreviousPage().PageID == UIConstants.ePageIDs.PID_LAUNCHPAGE)
        {
            // With no draft flags set, launch and lobby both reset the draft and open the lobby.
            AutoSingletonManager<AppManager>.Instance.ResetFromDraftScreen();
            UIPageHandler.GetInstance().GotoPageWithPageID(UIConstants.ePageIDs.PID_WINNINGPAGE, UIConstants.ePageIDs.PID_DRAFTLOBBYPAGE);
        }
        else if (UIPageHandler.GetInstance().GetPreviousPage().PageID == UIConstants.ePageIDs.PID_DRAFTLOBBYPAGE)
        {
            AutoSingletonManager<AppManager>.Instance.ResetFromDraftScreen();
            UIPageHandler.GetInstance().GotoPageWithPageID(UIConstants.ePageIDs.PID_WINNINGPAGE, UIConstants.ePageIDs.PID_DRAFTLOBBYPAGE);
        }
        else if (UIPageHandler.GetInstance().GetPreviousPage().PageID == UIConstants.ePageIDs.PID_DRAFTINGPAGE)
        {

            UIPageHandler.GetInstance().GotoPageWithPageID(UIConstants.ePageIDs.PID_WINNINGPAGE, UIConstants.ePageIDs.PID_DRAFTINGPAGE);
        }

        // Checked after the navigation above was requested: round -1 means the day is over, so the
        // game pauses, play is disabled when the dialogue closes, and the redraft button is
        // hidden.
        if (AutoSingletonManager<AppManager>.Instance.currentRound == -1)
        {

            AutoSingletonManager<AppManager>.Instance.pauseGame = true;
            Debug.Log("StartWithNewRound OnRedraftScreenBtnPress");
            DataFetchingIndicator.GetInstance().StopActivityIndicator();
            PopupDialoguePage.instance.ShowOkDialogue("SESSION CLOSED", "All matches for the day are over. Please come back on next Sunday to Play Game On Fantasy Football!", () =>
            {

                AutoSingletonManager<AppManager>.Instance.DisableGamePlay("All matches for the day are over. Please come back on next Sunday to Play Game On Fantasy Football!");
            });
            m_redraftBtn.SetActive(false);
            return;
        }
    }


    /// <summary>
    /// In the two drafting states a non-negative time is shown as text, except for round -1;
    /// exactly -1 in any state shows zeros, and other negative values leave the label unchanged.
    /// </summary>
    void Update()
    {
        int remainingTimeInSecs = AutoSingletonManager<AppManager>.Instance.remainingTimeInSecs;
        if (remainingTimeInSecs >= 0 && (AutoSingletonManager<AppManager>.Instance.appState == eAppState.eAppState_draftPlayers ||
            AutoSingletonManager<AppManager>.Instance.appState == eAppState.eAppState_AssignCaptainStars))
        {
            if (AutoSingletonManager<AppManager>.Instance.currentRound == -1)
            {
                m_timeLeftLabel.text = "00:00:00";
            }
            else
            {
                m_timeLeftLabel.text = AutoSingletonManager<AppManager>.Instance.GetRemainingTimeAsString();
            }
        }
        else if (remainingTimeInSecs == -1)
        {
            m_timeLeftLabel.text = "00:00:00";
        }

		// Clearing the flag stops every later frame from scheduling another check until the
		// current one has run.
		if (AutoSingletonManager<AppManager>.Instance.hasWonPrize && !AutoSingletonManager<AppManager>.Instance.hasRedeemedPrize && m_canCheckRedeemStatus)
		{
			Invoke("CheckRedeemStatus", 3f);
			m_canCheckRedeemStatus = false;
		}
    }

	private void CheckRedeemStatus()
	{
		AutoSingletonManager<SharedDataManager>.Instance.GetMyPlayerSharedData();
		Debug.Log("CongratulationsPage - CheckRedeemStatus");
		// Re-armed right after the request, so the next check is scheduled on the following frame
		// and runs three seconds later.
		m_canCheckRedeemStatus = true;
	}

    /// <summary>
    /// Launch asks the player to draft before redeeming, lobby and drafting show a single space,
    /// and any other previous page keeps the current caption.
    /// </summary>
    private void UpdateBtnText()
    {
        if (UIPageHandler.GetInstance().GetPreviousPage().PageID == UIConstants.ePageIDs.PID_LAUNCHPAGE)
        {
            m_btnLabel.text = "DRAFT BEFORE\nREDEEMING\nPRIZE";
        }
        else if (UIPageHandler.GetInstance().GetPreviousPage().PageID == UIConstants.ePageIDs.PID_DRAFTLOBBYPAGE)
        {
            m_btnLabel.text = " ";
        }
        else if (UIPageHandler.GetInstance().GetPreviousPage().PageID == UIConstants.ePageIDs.PID_DRAFTINGPAGE)
        {
            m_btnLabel.text = " ";
        }
    }

    private void OnSharedDataAccesComplete()
    {
    }
}
