/*
 * Drives the in-round feed screen. Awake registers the page, and OnEnter forces the app into the
 * round-in-play state. Each frame, Update either counts down to the round start or keeps the clock
 * and the empty-feed message current. Prepare binds each drafted player to a compact card and a
 * detailed card with the same index. A one-time block in Update, guarded by
 * AppManager.hasFetchedUserData, reveals the time and points labels, fetches player stats,
 * schedules the last-round points lookup and logs an analytics event.
 */
using UnityEngine;
using UI;
public class GameFeedPage : UIPageBase
{
    public  PlayerCard[] m_playerCards;
    public  PlayerDetailedCard[] m_playerDetailedCards;
	public GameObject m_eventHandlerPanelGO;
	public CardViewController m_cardViewController;
	public UILabel m_totalPointsLabel;
    public UILabel m_timeLabel;
    public UILabel m_emptyFeedLabel;
    public GameObject m_gridGameFeed;

    public GameObject m_timeRemLabel;
    public GameObject m_pointLabel;

    void Awake()
    {
        Init(UIConstants.ePageIDs.PID_GAMEFEEDPAGE, "Game Feed");
        m_cardViewController.m_pageID= UIConstants.ePageIDs.PID_GAMEFEEDPAGE;
        // The subscription is made once in Awake, so the total label keeps receiving score updates
        // while the page is disabled.
        AppManager.OnUpdateScore+= OnUpdateScore;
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
        // Setting roundInPlay here meets one of the conditions Update needs before it runs the
        // round branch; AppManager.hasEnteredRoundInPlay is another.
        AutoSingletonManager<AppManager>.Instance.appState=eAppState.eAppState_roundInPlay;
        m_uiPanel.alpha=1.0f;
        Enable();

        m_timeLabel.text=UtilityMethods.GetRemainingTimeAsString(0);
    }

    public override void OnExit()
    {
        Disable();

    }

    void Update()
    {
        int remTime = AutoSingletonManager<AppManager>.Instance.remainingTimeInSecs;
        // Above 60*40 = 2400 seconds the round has not started yet. For example, 2700 remaining
        // seconds puts 2700 - 2400 = 300 seconds in the countdown text.
        if(remTime>60*40)
        {
            if(!m_emptyFeedLabel.gameObject.activeSelf)
            {
                m_emptyFeedLabel.gameObject.SetActive(true);
            }

            int estimateRemainingTime=remTime-(60*40);
            m_emptyFeedLabel.text="THIS ROUND WILL START IN\n"+UtilityMethods.GetRemainingTimeAsString(estimateRemainingTime);
        }
        else if(remTime>=0 && AutoSingletonManager<AppManager>.Instance.appState==eAppState.eAppState_roundInPlay && AutoSingletonManager<AppManager>.Instance.hasEnteredRoundInPlay)
        {
            // This block runs once per round. hasFetchedUserData is set right after it, so later
            // frames skip the stats fetch, the delayed GetLastRoundPoints call and the analytics
            // event.
            if(!AutoSingletonManager<AppManager>.Instance.hasFetchedUserData)
             {
                m_timeRemLabel.SetActive(true);
                m_pointLabel.SetActive(true);
                AutoSingletonManager<AppManager>.Instance.FetchPlayerStats();
                Invoke("GetLastRoundPoints",30);
                AutoSingletonManager<AppManager>.Instance.hasFetchedUserData=true;

                // Clearing the shared dictionary first makes the event carry only the round entry.
                // That entry is keyed by currentTime formatted as yyyyMMdd and holds the current
                // round number.
                FlurryInterface.FlurryDict.Clear();

                string roundName=string.Format("{0:yyyyMMdd}", AutoSingletonManager<AppManager>.Instance.currentTime);
                FlurryInterface.FlurryDict[roundName]=AutoSingletonManager<AppManager>.Instance.currentRound.ToString();
                FlurryInterface.SharedInstance.LogEventWithParameters("CoreGameLoop",FlurryInterface.FlurryDict);
            }

            // With no feed items in the grid, the label switches from the countdown text to the
            // waiting message. Once items exist, the label text is left as it was.
            if(m_gridGameFeed.transform.childCount==0)
            {
                m_emptyFeedLabel.text="THE GAME FEED WILL PROVIDE LIVE UPDATES WHEN YOUR PLAYERS SCORE POINTS.";
            }

            m_timeLabel.text=AutoSingletonManager<AppManager>.Instance.GetRemainingTimeMinSecsAsString();

        }
     
            
    }

    /// <summary>
    /// Invoke calls this by name, so renaming it would silently break the 30-second delayed lookup.
    /// </summary>
    void GetLastRoundPoints()
    {
        AutoSingletonManager<SharedDataManager>.Instance.GetLastPointsFromSharedGroup();
    }


public override void Prepare()
	{
        m_totalPointsLabel.text="0.00";

        // Each index needs an entry in m_playerDetailedCards and in draftedPlayerList, or indexing
        // fails. Compact card i and detailed card i show the same drafted player.
        for(int i=0;i<m_playerCards.Length;i++)
        {
            m_playerCards[i].m_cardIndex=i;
            m_playerCards[i].player=AutoSingletonManager<AppManager>.Instance.draftedPlayerList[i];
            m_playerCards[i].EnableUI();

            m_playerDetailedCards[i].m_cardIndex=i;
            m_playerDetailedCards[i].player=AutoSingletonManager<AppManager>.Instance.draftedPlayerList[i];
            m_playerDetailedCards[i].EnableUI();
        }

        // These labels stay hidden until Update's one-time round block turns them on.
        m_timeRemLabel.SetActive(false);
        m_pointLabel.SetActive(false);

       PopupTutorialPage.instance.ShowTutorialPopUp(ePopupTutorialType.ePopupTutorialType_appIntroduction);

       AutoSingletonManager<SharedDataManager>.Instance.UpdateUserinfoToSharedGroup();
    }

    public override void ActivateEventHandler(bool activate)
    {
        m_eventHandlerPanelGO.SetActive(activate);
    }

	void OnUpdateScore(float totalScore)
	{
        // Formats with two decimals, so 7.5 becomes 7.50.
        m_totalPointsLabel.text=totalScore.ToString("0.00");

	}

    public override void BackButtonHandler()
    {
        // In coverflow view, back returns to the card view instead of leaving the page.
        if (m_cardViewController.m_mainController.GetViewMode() == ViewMode.kCoverflowView)
        {
            m_cardViewController.m_mainController.m_coverflowViewController.InvokeSwitchToCardView();
        }
        else
        {
            base.BackButtonHandler();
        }
        
    }


    

}
