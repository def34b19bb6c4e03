/*
 * Drives the leaderboard screen for a round. It shows a countdown until the round opens, then
 * polls PlayFab for a per-city local board and a round-wide global board every ten seconds,
 * filling grid cells it creates on demand. Score updates, app state changes and an out-of-location
 * signal arrive through static AppManager events, subscribed in Awake and removed in OnDestroy.
 * Prepare must run before each round to reset the labels, stop any polling and fill the
 * drafted-player cards; Update then starts polling once the round is in play. When the app returns
 * to drafting, one last local fetch lets OnRoundCompletion decide whether the player placed in the
 * top three.
 */
using UnityEngine;
using System.Collections;
using PlayFab.ClientModels;
using UI;

public class LeaderBoardPage : UIPageBase
{
    /// <summary>
    /// Filled in Prepare in step with AppManager.draftedPlayerList, so that list and
    /// m_playerDetailedCards must each hold at least m_playerCards.Length entries.
    /// </summary>
    public PlayerCard[] m_playerCards;
    public PlayerDetailedCard[] m_playerDetailedCards;
    public GameObject m_eventHandlerPanelGO;
    public CardViewController m_cardViewController;
    public UILabel m_totalPointsLabel;
    public UILabel m_timeLabel;
    public GameObject m_lacalButton;
    public GameObject m_globalButton;
    public GameObject m_localGrid;
    public GameObject m_globalGrid;
    public GameObject m_leaderBoardScrollView;
    public GameObject m_localLabel;
    public GameObject m_globalLabel;
    public GameObject m_enternameGO;
    public UIInput m_inputName;
    public GameObject m_warningEnterName;
    public GameObject m_timeRemLabel;
    public GameObject m_pointLabel;
    public UILabel m_emptyFeedLabel;
    private bool m_hasUpdatedName = false;
    /// <summary>
    /// Last accepted name, which UpdateLeaderboardName resends on each 20-second retry.
    /// </summary>
    private string m_playername;
    private bool m_isFetcingLocalLeaderBoard;
    /// <summary>
    /// Set when the app returns to drafting; it tells the local fetch callbacks to finish the round
    /// with the answer they receive.
    /// </summary>
    private bool m_isLastLeaderBoardFetch;
    /// <summary>
    /// Round number captured when polling starts, and recorded as the winning round in
    /// OnRoundCompletion.
    /// </summary>
    int m_currentRound;
    /// <summary>
    /// Statistic name for the local board, built once per round in Update from city, round and
    /// date.
    /// </summary>
    private string m_localLeaderBoardName;
    /// <summary>
    /// Guards the one-time setup in Update so polling starts only once per round; Prepare clears
    /// it.
    /// </summary>
    private bool m_canEnableLabels = false;
    /// <summary>
    /// Cleared when drafting starts, so Update stops refreshing the labels and cannot restart
    /// polling.
    /// </summary>
    private bool m_updateTimer = true;
    /// <summary>
    /// Seconds for each fade of the scroll view, and also the delay before the grids are swapped.
    /// </summary>
    private float m_time = 0.6f;

    /// <summary>
    /// Cells are only ever appended, so each list grows to the largest answer seen, capped at ten.
    /// </summary>
    private System.Collections.Generic.List<LeaderBoardCell> m_localCells;
    private System.Collections.Generic.List<LeaderBoardCell> m_globalCells;

    void Awake()
    {
        Init(UIConstants.ePageIDs.PID_LEADERBOARDPAGE, "LEADERBOARD");

        m_cardViewController.m_pageID = UIConstants.ePageIDs.PID_LEADERBOARDPAGE;

        // These subscriptions are static, so OnDestroy must remove them or AppManager would keep
        // calling into a destroyed page.
        AppManager.OnUpdateScore += OnUpdateScore;
        AppManager.OnAppStateChange += OnAppStateChange;
        AppManager.OnOutOfZenmeTroLocation += OnOutOfZenmeTroLocation;

        m_localCells = new System.Collections.Generic.List<LeaderBoardCell>();
        m_globalCells = new System.Collections.Generic.List<LeaderBoardCell>();
    }

    void OnDestroy()
    {
        AppManager.OnUpdateScore -= OnUpdateScore;
        AppManager.OnAppStateChange -= OnAppStateChange;
        AppManager.OnOutOfZenmeTroLocation -= OnOutOfZenmeTroLocation;
    }

    public override void Init(UIConstants.ePageIDs pageID, string pageTitle)
    {
        base.Init(pageID, pageTitle);
    }

    protected override void RegisterButtons()
    {
        UIEventListener.Get(m_lacalButton).onClick += OnLocalBtnClick;
        UIEventListener.Get(m_globalButton).onClick += OnGlobalBtnClick;
    }

    public override void OnEnter()
    {
        AutoSingletonManager<AppManager>.Instance.appState = eAppState.eAppState_roundInPlay;

        m_uiPanel.alpha = 1;
        Enable();

        // Forces both grids to lay out cells added while the page was hidden, and scrolls back to
        // the top.
        m_globalGrid.GetComponent<UIGrid>().repositionNow = true;
        m_localGrid.GetComponent<UIGrid>().repositionNow = true;
        m_leaderBoardScrollView.GetComponent<UIScrollView>().ResetPosition();
    }

    void Update()
    {
        if (!m_updateTimer)
            return;

        int remTime = AutoSingletonManager<AppManager>.Instance.remainingTimeInSecs;
        // More than 2400 seconds left means the round has not opened, and the label counts down
        // only the excess; for example, 2460 seconds left shows a countdown of 60 seconds.
        if (remTime > 2400)
        {
            if (!m_emptyFeedLabel.gameObject.activeSelf)
            {
                m_emptyFeedLabel.gameObject.SetActive(true);
            }

            int timeToShow = remTime - 2400;
            m_emptyFeedLabel.text = "THIS ROUND WILL START IN\n" + UtilityMethods.GetRemainingTimeAsString(timeToShow);
        }
        else if (remTime >= 0 && AutoSingletonManager<AppManager>.Instance.appState == eAppState.eAppState_roundInPlay
                    && AppManager.Instance.hasEnteredRoundInPlay == true)
        {
            // First in-play frame: reveal the timer and points labels, hide the countdown, record
            // the round and the local board name, then fetch both boards after 5 seconds and every
            // 10 seconds after that.
            if (!m_canEnableLabels)
            {
                m_timeRemLabel.SetActive(true);
                m_pointLabel.SetActive(true);
                m_emptyFeedLabel.gameObject.SetActive(false);
                m_canEnableLabels = true;
                m_currentRound = AppManager.Instance.currentRound;
                // The name takes the form city_round_yyyyMMdd, so each city, round and day has its
                // own statistic.
                m_localLeaderBoardName = AppManager.Instance.currentCity + "_" + AppManager.Instance.currentRound + "_" + string.Format("{0:yyyyMMdd}", AppManager.Instance.currentTime);
                InvokeRepeating("GetLeaderBoard", 5f, 10f);
            }
            // Refreshed every frame while the round runs.
            m_timeLabel.text = AutoSingletonManager<AppManager>.Instance.GetRemainingTimeMinSecsAsString();
        }
    }

    public override void OnExit()
    {
        Disable();
    }

    public override void Prepare()
    {
        m_updateTimer = true;
        m_canEnableLabels = false; // Update shows the labels and starts the fetch again
        // Stops any polling left from the previous round before the labels are hidden again.
        CancelInvoke("GetLeaderBoard");
        m_totalPointsLabel.text = "0.00";
        // Card i shows drafted player i, on both the compact and the detailed card.
        for (int i = 0; i < m_playerCards.Length; i++)
        {
            m_playerCards[i].m_cardIndex = i;
            m_playerCards[i].player = AppManager.Instance.draftedPlayerList[i];
            m_playerCards[i].EnableUI();

            m_playerDetailedCards[i].m_cardIndex = i;
            m_playerDetailedCards[i].player = AppManager.Instance.draftedPlayerList[i];
            m_playerDetailedCards[i].EnableUI();
        }
        m_timeRemLabel.SetActive(false);
        m_pointLabel.SetActive(false);
        m_emptyFeedLabel.gameObject.SetActive(false);
        // A stored name means the display name was already set, so the entry dialog is skipped;
        // otherwise it opens prefilled with the current PlayFab display name.
        if (!PlayerPrefs.HasKey("playername"))
        {
            m_hasUpdatedName = false;
            m_enternameGO.SetActive(true);
            m_inputName.value = PlayFabController.GetInstance().userDisplayName;
        }
        else
        {
            m_hasUpdatedName = true;
            m_enternameGO.SetActive(false);
        }
    }

    public override void ActivateEventHandler(bool activate)
    {
        m_eventHandlerPanelGO.SetActive(activate);
    }

    private void OnUpdateScore(float totalScore)
    {
        // Shown with two decimals; for example, 12.5 becomes 12.50.
        m_totalPointsLabel.text = (totalScore).ToString("0.00");
    }

    public void OnEnterNameBtnClick()
    {
        string enteredName = m_inputName.value;
        // Names of three characters or fewer, or names that start with a space, are refused: the
        // field is reset to the PlayFab display name and a warning is shown.
        if (enteredName.Length <= 3)
        {
            m_inputName.value = PlayFabController.GetInstance().userDisplayName;
            m_warningEnterName.SetActive(true);
            return;
        }
        else if (enteredName.Length >= 4)
        {
            if (enteredName[0] == ' ')
            {
                m_inputName.value = PlayFabController.GetInstance().userDisplayName;
                m_warningEnterName.SetActive(true);
                return;
            }
            else if (enteredName[3] == ' ')
            {
                for (int index = 3; index < enteredName.Length; index++)
                {
                    if (enteredName[index] != ' ')
                    {
                        DebugUtility.Log("OnEnterNameBtnClick " + enteredName);
                        m_playername = enteredName;
                        // On success the name is saved under playername, so Prepare skips the
                        // dialog next round; on failure UpdateLeaderboardName retries after 20
                        // seconds.
                        PlayFabController.GetInstance().UpdateLeaderBoardDisplayName(m_playername, (result) =>
						{
                            m_hasUpdatedName = true;
                            DebugUtility.Log("UpdateSucess " + m_playername);
                            PlayerPrefs.SetString("playername", m_playername);
						},(result) =>
						{
							m_hasUpdatedName = true;
							DebugUtility.Log("UpdateFailed " + m_playername);
							Invoke("UpdateLeaderboardName", 20);
						});
                        // The dialog closes as soon as the request is sent, without waiting for
                        // its answer.
                        m_enternameGO.SetActive(false);
                        m_warningEnterName.SetActive(false);
                        break;
                    }
                    m_inputName.value = PlayFabController.GetInstance().userDisplayName;
                    m_warningEnterName.SetActive(true);
                }
            }
            else
            {
                DebugUtility.Log("OnEnterNameBtnClick " + enteredName);
                m_playername = enteredName;
				PlayFabController.GetInstance().UpdateLeaderBoardDisplayName(m_playername, (result) =>
				{
					m_hasUpdatedName = true;
					DebugUtility.Log("UpdateSucess " + m_playername);
					PlayerPrefs.SetString("playername", m_playername);
				},(result) =>
				{
					m_hasUpdatedName = true;
					DebugUtility.Log("UpdateFailed " + m_playername);
					Invoke("UpdateLeaderboardName", 20);
				});
                m_enternameGO.SetActive(false);
                m_warningEnterName.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Resends m_playername with the same callbacks, so a failing update is retried every 20
    /// seconds until one succeeds.
    /// </summary>
    void UpdateLeaderboardName()
    {
        DebugUtility.Log("OnEnterNameBtnClick " + m_playername);
        PlayFabController.GetInstance().UpdateLeaderBoardDisplayName(m_playername, (result) =>
        {
            m_hasUpdatedName = true;
            DebugUtility.Log("UpdateSucess " + m_playername);
            PlayerPrefs.SetString("playername", m_playername);
        }, (result) =>
        {
            m_hasUpdatedName = true;
            DebugUtility.Log("UpdateFailed " + m_playername);
            Invoke("UpdateLeaderboardName", 20);
        });
    }

    //Grid view
    public void OnLocalBtnClick(GameObject buttonObject)
    {
        DebugUtility.Log("LocalButtonClicked");
        AutoSingletonManager<AudioManager>.Instance.PlayButtonSound();
        // Fades the scroll view out over m_time; the coroutine waits the same time, so the swap
        // happens while the view is invisible.
        TweenAlpha tweenScrollView = TweenAlpha.Begin(m_leaderBoardScrollView, m_time, 0f);
        tweenScrollView.method = UITweener.Method.EaseInOut;
        StartCoroutine(EnableLocalGrid());
    }

    public void OnGlobalBtnClick(GameObject buttonObject)
    {
        DebugUtility.Log("GlobalButtonClicked");
        AutoSingletonManager<AudioManager>.Instance.PlayButtonSound();
        TweenAlpha tweenScrollView = TweenAlpha.Begin(m_leaderBoardScrollView, m_time, 0f);
        tweenScrollView.method = UITweener.Method.EaseInOut;
        StartCoroutine(EnableGlobalGrid());
    }

    /// <summary>
    /// Shows the local grid, swaps which toggle button is visible, fades back in and requests fresh
    /// local data.
    /// </summary>
    IEnumerator EnableLocalGrid()
    {
        yield return new WaitForSeconds(m_time);
        m_localGrid.SetActive(true);
        m_lacalButton.SetActive(false);
        m_globalGrid.SetActive(false);
        m_globalButton.SetActive(true);
        TweenAlpha tweenScrollView = TweenAlpha.Begin(m_leaderBoardScrollView, m_time, 1f);
        tweenScrollView.method = UITweener.Method.EaseInOut;
        m_localGrid.GetComponent<UIGrid>().repositionNow = true;
        m_leaderBoardScrollView.GetComponent<UIScrollView>().ResetPosition();
        GetLocalLeaderboard();
    }

    IEnumerator EnableGlobalGrid()
    {
        yield return new WaitForSeconds(m_time);
        m_localGrid.SetActive(false);
        m_lacalButton.SetActive(true);
        m_globalGrid.SetActive(true);
        m_globalButton.SetActive(false);
        TweenAlpha tweenScrollView = TweenAlpha.Begin(m_leaderBoardScrollView, m_time, 1f);
        tweenScrollView.method = UITweener.Method.EaseInOut;
        m_globalGrid.GetComponent<UIGrid>().repositionNow = true;
        m_leaderBoardScrollView.GetComponent<UIScrollView>().ResetPosition();
        GetGlobalLeaderboard(AppManager.Instance.currentRound, AppManager.Instance.currentTime);
    }

    void OnAppStateChange(eAppState appState)
    {
        // Reads the current state from AppManager rather than from the argument. Entering drafting
        // ends the round: the timer stops, a spinner shows, polling and stats fetches stop, and a
        // final local fetch is sent with m_isLastLeaderBoardFetch set so that its callback calls
        // OnRoundCompletion.
        if (AppManager.Instance.appState == eAppState.eAppState_draftPlayers)
        {
            m_updateTimer = false;
            ActivityIndicator.GetInstance().StartActivityIndicator();
            m_isLastLeaderBoardFetch = true;
            AppManager.Instance.UnsubscribeAllEventListeners();
            AppManager.Instance.CancelPlayerStatsFetch();
            CancelInvoke("GetLeaderBoard");
            GetLocalLeaderboardLastTime();
        }
    }

    void OnOutOfZenmeTroLocation()
    {
        // The round number advances and the app returns to drafting and resets only after the
        // dialog is acknowledged.
        PopupDialoguePage.instance.ShowOkDialogue("VISIT STARLIGHT ARCADE", "PLEASE VISIT YOUR NEAREST STARLIGHT ARCADE TO PLAY THIS GAME!", () => {
            AutoSingletonManager<AppManager>.Instance.currentRound++;
            AutoSingletonManager<AppManager>.Instance.appState = eAppState.eAppState_draftPlayers;
            AutoSingletonManager<AppManager>.Instance.ResetAppForNextRound();
        });
    }

    /// <summary>
    /// Finds the player's zero-based index in the final local board. A found index is stored and
    /// the game summary is built; a board without the player stores 100; a failed fetch passes null
    /// and leaves the stored position unchanged.
    /// </summary>
    void OnRoundCompletion(bool lbFetchSuccess, PlayFab.ClientModels.GetLeaderboardResult result)
    {
        m_isLastLeaderBoardFetch = false; // the round ends once
        bool isPectificDN = false;
        if (result != null)
        {
            for (int i = 0; i < result.Leaderboard.Count; i++)
            {
                if (result.Leaderboard[i].PlayFabId == PlayFabController.GetInstance().GetPlayFabID())
                {
                    AppManager.Instance.myPositionInLeaderboard = i;
                    isPectificDN = true;
                    break;
                }
            }
        }

        if (isPectificDN)
        {
            AppManager.Instance.ConstructLastGameSummary();
        }
        else if(result != null)
        {
            AppManager.Instance.myPositionInLeaderboard = 100;
        }

        // Index 0, 1 or 2 wins; for example, index 2 records a prize with lastWonPosition 2 and
        // the captured round. Any other case, including a failed fetch, shows the no-prize dialog
        // and resets only after it is acknowledged.
        if (AppManager.Instance.myPositionInLeaderboard < 3 && isPectificDN == true)
        {
            AppManager.Instance.hasWonPrize = true;
            AppManager.Instance.hasRedeemedPrize = false;
            AppManager.Instance.lastWonPosition = AppManager.Instance.myPositionInLeaderboard;
            AppManager.Instance.lastWonRound = m_currentRound;

            AppManager.Instance.ResetAppForNextRound();
        }
        else
        {
            ActivityIndicator.GetInstance().StopActivityIndicator();
            PopupDialoguePage.instance.ShowOkDialogue("Round completed", "You did not win any prizes in this round. Keep playing to win prizes", () =>
            {
                AppManager.Instance.ResetAppForNextRound();
            });
        }
    }

    /// <summary>
    /// Called by InvokeRepeating using its name as a string, so renaming this method would silently
    /// stop polling.
    /// </summary>
    void GetLeaderBoard()
    {
        GetLocalLeaderboard();
        GetGlobalLeaderboard(AppManager.Instance.currentRound, AppManager.Instance.currentTime);
    }

    public void GetLocalLeaderboard()
    {
        // No request is sent until PlayFab has an auth key, so neither callback runs before then.
        if (PlayFab.PlayFabClientAPI.AuthKey != null)
        {
            m_isFetcingLocalLeaderBoard = true;
            string realProfileName = m_localLeaderBoardName;
            DebugUtility.Log("GetLocalLeaderboard : " + realProfileName);

            // Requests the first 100 entries of the round's local statistic, of which at most ten
            // are shown.
            PlayFab.PlayFabClientAPI.GetLeaderboard(new PlayFab.ClientModels.GetLeaderboardRequest
            {
                StatisticName = realProfileName,
                StartPosition = 0,
                MaxResultsCount = 100,
            },
                    OnGetLocalLeaderboardSucces,
                    OnGetLocalLeaderboardFail);
        }

    }

    private void OnGetLocalLeaderboardSucces(PlayFab.ClientModels.GetLeaderboardResult result)
    {
        DebugUtility.Log("OnGetLocalLeaderboardSucces ************** " + result.Leaderboard.Count);
        m_isFetcingLocalLeaderBoard = false;
        int count = 0;
        // count is the smaller of 10 and the number of rows returned.
        if (result.Leaderboard.Count >= 10)
        {
            count = 10;
        }
        else
        {
            count = result.Leaderboard.Count;
        }

        // Adds only the cells still missing; for example, 3 existing cells and 12 rows add 7. With
        // fewer rows, nothing is removed.
        int remainingCells = count - m_localCells.Count;
        for (int i = 0; i < remainingCells; i++)
        {
            AddLeaderBoardLocalCell();
        }

        int cellCount = count; // the rows this answer holds
        // With ten or more rows, the first nine cells take the top nine entries, leaving cell 9
        // for the player's own row.
        if (cellCount >= 10)
        {
            cellCount = 9;
        }
        bool isPersonal = false;
        for (int i = 0; i < cellCount; i++)
        {
            if (result.Leaderboard[i].PlayFabId == PlayFabController.GetInstance().GetPlayFabID())
            {
                isPersonal = true;
            }
            m_localCells[i].UpdateCell(result.Leaderboard[i].DisplayName,
                result.Leaderboard[i].Position,
                null,
                result.Leaderboard[i].StatValue, 
                result.Leaderboard[i].PlayFabId, isPersonal, false);
        }

        // If the player is not among the rows shown and a tenth cell exists, every returned row is
        // searched for the player, and the match goes into cell 9 with the Position the service
        // reports.
        if (!isPersonal && m_localCells.Count > 9)
        {
            for (int i = 0; i < result.Leaderboard.Count; i++)
            {
                if (result.Leaderboard[i].PlayFabId == PlayFabController.GetInstance().GetPlayFabID())
                {
                    isPersonal = true;
                    m_localCells[9].UpdateCell(result.Leaderboard[i].DisplayName,
                        result.Leaderboard[i].Position,
                        null,
                        result.Leaderboard[i].StatValue, 
                        result.Leaderboard[i].PlayFabId, isPersonal, false);
                    break;
                }
            }
        }

        // Set only by OnAppStateChange; a regular answer that arrives after that point also
        // completes the round.
        if (m_isLastLeaderBoardFetch)
        {
            OnRoundCompletion(true, result);
        }
    }

    private void OnGetLocalLeaderboardFail(PlayFab.PlayFabError result)
    {
        m_isFetcingLocalLeaderBoard = false;
        // A failed final fetch still completes the round, passing null so that no position is
        // recorded.
        if (m_isLastLeaderBoardFetch)
        {
            OnRoundCompletion(false, null);
        }
        DebugUtility.Log("OnGetLeaderboardFail " + result.ErrorMessage + " " + result.ErrorDetails);
    }

    /// <summary>
    /// Sends the same request as GetLocalLeaderboard, but routes the answer to the final-fetch
    /// callbacks.
    /// </summary>
    public void GetLocalLeaderboardLastTime()
    {
        if (PlayFab.PlayFabClientAPI.AuthKey != null)
        {
            m_isFetcingLocalLeaderBoard = true;
            string realProfileName = m_localLeaderBoardName;
            DebugUtility.Log("GetLocalLeaderboard : " + realProfileName);

            PlayFab.PlayFabClientAPI.GetLeaderboard(new PlayFab.ClientModels.GetLeaderboardRequest
            {
                StatisticName = realProfileName,
                StartPosition = 0,
                MaxResultsCount = 100,
            },
                    OnGetLocalLeaderboardSuccesLastTime,
                    OnGetLocalLeaderboardFailLastTime);
        }

    }

    /// <summary>
    /// Fills the local cells exactly as OnGetLocalLeaderboardSucces does, then passes the answer to
    /// OnRoundCompletion while the final-fetch flag is still set.
    /// </summary>
    private void OnGetLocalLeaderboardSuccesLastTime(PlayFab.ClientModels.GetLeaderboardResult result)
    {
        DebugUtility.Log("OnGetLocalLeaderboardSuccesLastTime ************** " + result.Leaderboard.Count);
        int count = 0;
        if (result.Leaderboard.Count >= 10)
        {
            count = 10;
        }
        else
        {
            count = result.Leaderboard.Count;
        }

        int remainingCells = count - m_localCells.Count;
        for (int i = 0; i < remainingCells; i++)
        {
            AddLeaderBoardLocalCell();
        }

        int cellCount = count; // the rows this answer holds
        if (cellCount >= 10)
        {
            cellCount = 9;
        }
        bool isPersonal = false;
        for (int i = 0; i < cellCount; i++)
        {
            if (result.Leaderboard[i].PlayFabId == PlayFabController.GetInstance().GetPlayFabID())
            {
                isPersonal = true;
            }
            m_localCells[i].UpdateCell(result.Leaderboard[i].DisplayName,
                result.Leaderboard[i].Position,
                null,
                result.Leaderboard[i].StatValue,
                result.Leaderboard[i].PlayFabId, isPersonal, false);
        }

        if (!isPersonal && m_localCells.Count > 9)
        {
            for (int i = 0; i < result.Leaderboard.Count; i++)
            {
                if (result.Leaderboard[i].PlayFabId == PlayFabController.GetInstance().GetPlayFabID())
                {
                    isPersonal = true;
                    m_localCells[9].UpdateCell(result.Leaderboard[i].DisplayName,
                        result.Leaderboard[i].Position,
                        null,
                        result.Leaderboard[i].StatValue,
                        result.Leaderboard[i].PlayFabId, isPersonal, false);
                    break;
                }
            }
        }

        if (m_isLastLeaderBoardFetch)
        {
            OnRoundCompletion(true, result);
        }
    }

    private void OnGetLocalLeaderboardFailLastTime(PlayFab.PlayFabError result)
    {
        if (m_isLastLeaderBoardFetch)
        {
            OnRoundCompletion(false, null);
        }
        DebugUtility.Log("OnGetLocalLeaderboardFailLastTime");
    }

    public void GetGlobalLeaderboard(int round, System.DateTime curDate)
    {        
        if (PlayFab.PlayFabClientAPI.AuthKey != null)
        {
            // The statistic name is round_yyyyMMdd and is shared by all cities, unlike the local
            // name, which adds the city in front.
            string realProfileName = round + "_" + (string.Format("{0:yyyyMMdd}", curDate));// "1_20150802";
            DebugUtility.Log("GetGlobalLeaderboard : " + realProfileName);

            PlayFab.PlayFabClientAPI.GetLeaderboard(new PlayFab.ClientModels.GetLeaderboardRequest
            {
                StatisticName = realProfileName,
                StartPosition = 0,
                MaxResultsCount = 100,
            },
                    OnGetGlobalLeaderboardSucces,
                    OnGetGlobalLeaderboardFail);
        }

    }

    /// <summary>
    /// Applies the same fill rules as the local handler to the global grid, passing true as the
    /// last UpdateCell argument; no round completion happens here.
    /// </summary>
    private void OnGetGlobalLeaderboardSucces(PlayFab.ClientModels.GetLeaderboardResult result)
    {
        DebugUtility.Log("OnGetGlobalLeaderboardSucces ************** " + result.Leaderboard.Count);
        int count = 0;
        if (result.Leaderboard.Count >= 10)
        {
            count = 10;
        }
        else
        {
            count = result.Leaderboard.Count;
        }

        int remainingCells = count - m_globalCells.Count;
        for (int i = 0; i < remainingCells; i++)
        {
            AddLeaderBoardGlobalCell();
        }

        int cellCount = count;
        if (cellCount >= 10)
        {
            cellCount = 9;
        }
        bool isPersonal = false;
        for (int i = 0; i < cellCount; i++)
        {
            if (result.Leaderboard[i].PlayFabId == PlayFabController.GetInstance().GetPlayFabID())
            {
                isPersonal = true;
            }
            m_globalCells[i].UpdateCell(result.Leaderboard[i].DisplayName,
                result.Leaderboard[i].Position,
                null,
                result.Leaderboard[i].StatValue, 
                result.Leaderboard[i].PlayFabId, isPersonal, true);
        }

        if (!isPersonal && m_globalCells.Count > 9)
        {
            for (int i = 0; i < result.Leaderboard.Count; i++)
            {
                if (result.Leaderboard[i].PlayFabId == PlayFabController.GetInstance().GetPlayFabID())
                {
                    isPersonal = true;
                    m_globalCells[9].UpdateCell(result.Leaderboard[i].DisplayName,
                        result.Leaderboard[i].Position,
                        null,
                        result.Leaderboard[i].StatValue, 
                        result.Leaderboard[i].PlayFabId, isPersonal, true);
                    break;
                }
            }
        }
    }

    private void OnGetGlobalLeaderboardFail(PlayFab.PlayFabError result)
    {
        // A failure only logs, so the global cells keep their last contents until the next poll.
        DebugUtility.Log("OnGetGlobalLeaderboardFail");
    }

    public void AddLeaderBoardLocalCell()
    {
        // Loads the cell prefab from Resources, parents it under the local grid at the origin with
        // unit scale, and asks the grid to lay out again; list index follows the order in which
        // cells are added.
        GameObject newLeaderBoardCell = Instantiate(Resources.Load("LeaderBoard/LeaderGlobalCellNew", typeof(GameObject))) as GameObject;
        newLeaderBoardCell.transform.parent = m_localGrid.transform;
        newLeaderBoardCell.transform.localPosition = new Vector3(0, 0, 0);
        newLeaderBoardCell.transform.localScale = new Vector3(1f, 1f, 1f);
        m_localGrid.GetComponent<UIGrid>().repositionNow = true;
        m_localCells.Add(newLeaderBoardCell.GetComponent<LeaderBoardCell>());
    }

    public void AddLeaderBoardGlobalCell()
    {
        // Same as AddLeaderBoardLocalCell but for the global grid and list; both grids use one
        // prefab.
        GameObject newLeaderBoardCell = Instantiate(Resources.Load("LeaderBoard/LeaderGlobalCellNew", typeof(GameObject))) as GameObject;
        newLeaderBoardCell.transform.parent = m_globalGrid.transform;
        newLeaderBoardCell.transform.localPosition = new Vector3(0, 0, 0);
        newLeaderBoardCell.transform.localScale = new Vector3(1f, 1f, 1f);
        m_globalGrid.GetComponent<UIGrid>().repositionNow = true;
        m_globalCells.Add(newLeaderBoardCell.GetComponent<LeaderBoardCell>());
    }

    public void DestroyLocalGridData()
    {
        foreach (Transform child in m_localGrid.transform)
        {
            // Unity destroys these objects at the end of the frame, not immediately.
            Destroy(child.gameObject);
        }
    }

    public void DestroyGlobalGridData()
    {
        foreach (Transform child in m_globalGrid.transform)
        {
            Destroy(child.gameObject);
        }
    }

    public bool IsShowingEnterNameDialog()
    {
        // Uses activeInHierarchy, so this is also false when a parent of the dialog is hidden.
        return m_enternameGO.activeInHierarchy;
    }

    public override void BackButtonHandler()
    {
        // In coverflow view, Back returns to card view and stays on this page; otherwise the base
        // page handles it.
        if(m_cardViewController.m_mainController.GetViewMode() == ViewMode.kCoverflowView)
        {
            m_cardViewController.m_mainController.m_coverflowViewController.InvokeSwitchToCardView();
        }
        else
        {
            base.BackButtonHandler();
        }
    }

    
}
