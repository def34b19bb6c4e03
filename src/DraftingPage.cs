/*
 * Runs the screen where the player drafts a hand of player cards and then spends captain stars on
 * them. Labels, panels and the confirm logic switch on the AppManager app state, which is either
 * draft players or assign captain stars. OnEnter rebuilds the cards from AppManager's drafted
 * player list through InitCards, and ThrowInCards then animates them in. Card, swipe and tap
 * callbacks from the base page move between a grid view and a detailed carousel. Confirming either
 * redrafts or advances the state and re-enters this same page; a round starting forces the team to
 * be kept and loads the core game loop page.
 */
using System;
using System.Collections;
using UnityEngine;
using UI;
using static UI.UIConstants;
using System.Collections.Generic;

public class DraftingPage : CardDisplayPage
{
    public GameObject m_confirmBtn;
    public UILabel m_timeLeft;

    /// <summary>
    /// Not referenced by the code here.
    /// </summary>
    public GameObject m_draftUI; 

    public GameObject m_draftDetailedUI; 

    /// <summary>
    /// Its clicks are routed to OnReeemBtnClick, which opens the winning page.
    /// </summary>
    public GameObject m_backPageClosedBtn; 
    public GameObject m_toDraftPageBtn;

    public SelectionInfoUI m_selectionInfoUI;    
    public CaptainsInfoUI m_captainsInfoUI;

    public UILabel m_draftTitle;

    /// <summary>
    /// Cards in the order they first received a captain star. Once all assignable stars are spent,
    /// OnTapCaptainStarCard takes stars back from the front of this list.
    /// </summary>
    private List<PlayerCard> m_assignmentOrderList;

    private TweenAlpha m_tweenAlpha;
    /// <summary>
    /// True while the detailed carousel is shown; BackButtonHandler reads it to decide whether back
    /// returns to the grid or leaves the page.
    /// </summary>
    private bool m_isOnDetailedPage = false;
    /// <summary>
    /// Reset to zero by each OnSwipe and counted up by OnSwipeComplete, so the carousel is re-laid
    /// out only after every detailed card has finished its swipe.
    /// </summary>
    private int m_swipeMovementCount = 0; // Use to Count number of cards swiped in a direction

    /// <summary>
    /// Filled by InitCards with invisible clones and emptied by ThrowCardsInWithSwirlToReplace once
    /// each clone has replaced its original in m_playerCards.
    /// </summary>
    private List<PlayerCard> m_redraftCardsForAnim; // These cards will be thrown in for animation on entering draft page

    /// <summary>
    /// Update writes the same countdown text here as in m_timeLeft, so both views show it.
    /// </summary>
    public UILabel m_detailedPagetimeLabel;
    public GameObject m_redeemBtn;

    /// <summary>
    /// Recorded only when the page is entered in draft players state. A later entry in captain
    /// stars state keeps the last value, which OnTutorialClose then checks against the round
    /// windows.
    /// </summary>
    private int m_roundOnEnteringPage = 0;

    public CardThrowController m_CTW;

    /// <summary>
    /// The lists are created here, before any OnEnter, because InitCards and OnTapCaptainStarCard
    /// add to them without null checks.
    /// </summary>
    void Awake()
    {
        if(isStartPage == true)
        {
            AutoSingletonManager<AppManager>.Instance.appState = eAppState.eAppState_draftPlayers;
        }
        
        m_assignmentOrderList = new List<PlayerCard>();
        m_redraftCardsForAnim = new List<PlayerCard>();
        ShowDraftPage();
    }

    void Start()
    {
        // Init runs before UpdateUI so the base page is set up before any labels are written.
        Init(ePageIDs.PID_DRAFTINGPAGE, "Drafting"); //This base function should be called everytime start gets overridden

        UpdateUI();

        // The tween is built once, disabled, to fade from 0.6 to full alpha over 1.5 seconds,
        // ignoring time scale.
        if(m_tweenAlpha == null)
        {
            m_tweenAlpha = gameObject.AddComponent<TweenAlpha>();
            m_tweenAlpha.enabled = false;
            m_tweenAlpha.duration = 1.5f;
            m_tweenAlpha.method = UITweener.Method.EaseInOut;
            m_tweenAlpha.ignoreTimeScale = true;
            m_tweenAlpha.from = 0.6f;
            m_tweenAlpha.to = 1f;
        }

        // The confirm button starts hidden; OnEnter asks to show it again, and EnableConfirmBtn
        // only does so once every card is decided.
        EnableConfirmBtn(false);
    }

    void Update()
    {
        int remainingTimeInSecs = AutoSingletonManager<AppManager>.Instance.remainingTimeInSecs;
        // A negative remaining time leaves the labels unchanged. The countdown is shown only in
        // the two states this page handles.
        if(remainingTimeInSecs >= 0)
        {
            if(AutoSingletonManager<AppManager>.Instance.appState == eAppState.eAppState_draftPlayers || AutoSingletonManager<AppManager>.Instance.appState == eAppState.eAppState_AssignCaptainStars)
            {
                string remainingTimeString = AutoSingletonManager<AppManager>.Instance.GetRemainingTimeAsString();
                m_timeLeft.text = remainingTimeString;
                m_detailedPagetimeLabel.text = remainingTimeString;
            }
        }
    }


    protected override void RegisterButtons()
    {
        UIEventListener.Get(m_confirmBtn).onClick += this.OnConfirmBtnClick;
        // Both navigation buttons are optional in the scene, so each is null-checked before its
        // handler is attached.
        if(m_toDraftPageBtn != null)
        {
            UIEventListener.Get(m_toDraftPageBtn).onClick += this.OnDraftPageBtnClick;
        }

        if(m_backPageClosedBtn != null)
        {
            UIEventListener.Get(m_backPageClosedBtn).onClick += this.OnReeemBtnClick;
        }
    }

    public override void OnEnter()
    {
        m_uiPanel.alpha = 1;
        AutoSingletonManager<AppManager>.Instance.hasStartedDrafting = true;
        Enable();

        // Draft players mode shows the selection panel and hides the captain stars panel. It also
        // records the round being drafted for OnTutorialClose.
        if(AutoSingletonManager<AppManager>.Instance.appState == eAppState.eAppState_draftPlayers)
        {
            m_draftTitle.text = "DRAFT YOUR TEAM!";
            m_selectionInfoUI.m_selectionUIGO.SetActive(true);
            m_captainsInfoUI.m_captainStarsUIGO.SetActive(false);

            ProTipsController.instance.UpdateProTips(ProTipsController.ProTipScreen.kDraftScreen);

            bool didShow = PopupTutorialPage.instance.ShowTutorialPopUp(ePopupTutorialType.ePopupTutorialType_drafting);
            m_roundOnEnteringPage = AutoSingletonManager<AppManager>.Instance.currentRound;
            FlurryInterface.SharedInstance.LogEventWithEventName("Visited:Drafting");
        }
        else if(AutoSingletonManager<AppManager>.Instance.appState == eAppState.eAppState_AssignCaptainStars)
        {
            m_confirmBtn.SetActive(true);
            m_draftTitle.text = "NAME YOUR CAPTAINS!";
            m_selectionInfoUI.m_selectionUIGO.SetActive(false);
            m_captainsInfoUI.m_captainStarsUIGO.SetActive(true);

            ProTipsController.instance.UpdateProTips(ProTipsController.ProTipScreen.kCaptainNameScreen);

            bool didShow = PopupTutorialPage.instance.ShowTutorialPopUp(ePopupTutorialType.ePopupTutorialType_scoreNStars);
            FlurryInterface.SharedInstance.LogEventWithEventName("Visited:CaptainStars");

            if(didShow == true)
            {
                PopupTutorialPage.OnTutorialClose += this.OnTutorialClose;
            }
        }

        // The redeem button is visible only while a prize is won but not yet redeemed; the same
        // condition sends LoadCoreGameLoopPage to the winning page.
        if(AutoSingletonManager<AppManager>.Instance.hasWonPrize == true && AutoSingletonManager<AppManager>.Instance.hasRedeemedPrize == false)
        {
            m_redeemBtn.SetActive(true);
        }
        else
        {
            m_redeemBtn.SetActive(false);
        }

        // InitCards must run before ThrowInCards, because it fills m_redraftCardsForAnim and
        // resets the cards that the throw coroutines animate.
        InitCards();
        ShowDraftPage();
        UpdateUI();
        
        DebugUtility.Log(UIPageHandler.GetInstance().GetPreviousPage().PageID.ToString());
        EnableConfirmBtn(true);
        // Cards are thrown in when arriving from the draft lobby or from this page itself, since
        // redraft and the move to captain stars both re-enter it. Returning from the winning page
        // shows them without animation.
        if( UIPageHandler.GetInstance().GetPreviousPage().PageID == ePageIDs.PID_DRAFTLOBBYPAGE)
        {
            ThrowInCards();
        }
        else if(UIPageHandler.GetInstance().GetPreviousPage().PageID == ePageIDs.PID_WINNINGPAGE)
        {

        }
        else if(UIPageHandler.GetInstance().GetPreviousPage().PageID == ePageIDs.PID_DRAFTINGPAGE)
        {
            ThrowInCards();
        }

        // Captains
        {
            // All three captain star keep indicators are set to zero scale.
            for(int i=0; i<3; ++i)
            {
                m_captainsInfoUI.m_captainStarsKeep[i].transform.localScale = Vector3.zero;
            }
        }
        
        // These subscriptions are added on every entry and removed in OnExit. Because the page
        // re-enters itself, skipping the removal would stack duplicate handlers.
        AppManager.OnDraftSelectionComplete += this.OnDraftSelectionComplete;
        AppManager.OnAppStateChange += this.OnAppStateChange;
    }

    public override void OnExit()
    {
        m_uiPanel.alpha = 0;
        Disable();
        
        AppManager.OnDraftSelectionComplete -= this.OnDraftSelectionComplete;
        AppManager.OnAppStateChange -= this.OnAppStateChange;

        // Any open dialogue is closed on leaving, so its callbacks cannot act after the page is
        // gone.
        if(PopupDialoguePage.instance.isShowing == true)
        {
            PopupDialoguePage.instance.OnCloseBtnClick(null);
        }
    }

    void OnTutorialClose()
    {
        // The handler unsubscribes itself, so it runs once per tutorial shown.
        PopupTutorialPage.OnTutorialClose -= this.OnTutorialClose;
        bool shouldProceed = false;
        int startsInSecs = 0;
        // First checks whether the round recorded at draft entry is still in play or still
        // upcoming. A positive startsInSecs means it has not started, so the page restores that
        // round and its countdown.
        bool draftPageWithinRange = AutoSingletonManager<TimeManager>.Instance.IsWithinRange(AutoSingletonManager<AppManager>.Instance.currentTime, eTimeRangeType.eTRT_roundInPlay, m_roundOnEnteringPage, out startsInSecs);
        if(draftPageWithinRange == true || startsInSecs > 0)
        {
            AutoSingletonManager<AppManager>.Instance.currentRound = m_roundOnEnteringPage;
            shouldProceed = true;
            AutoSingletonManager<AppManager>.Instance.remainingTimeInSecs = startsInSecs;
        }
        else
        {
            // Back to draftlobby page because a new round has already started
            PopupDialoguePage.instance.ShowOkDialogue("Draft Next round", "Next round of play has already begun, you can draft your team for the next round of play.",() => {
                    for(int i=0; i<m_playerCards.Length; ++i)
                    {
                        m_playerCards[i].GetComponent<UIPanel>().alpha = 0;
                        m_DetailedCards[i].gameObject.SetActive(false);
                    }
                    
                    AutoSingletonManager<AppManager>.Instance.ResetFromDraftScreen();
                    UIPageHandler.GetInstance().GotoPageWithPageID(ePageIDs.PID_DRAFTINGPAGE, ePageIDs.PID_DRAFTLOBBYPAGE);
            });
            return;
        }

        if(shouldProceed == true)
        {
            // Then checks the drafting window of the current round. While drafting is open or
            // upcoming, the player stays on the page.
            draftPageWithinRange = AutoSingletonManager<TimeManager>.Instance.IsWithinRange(AutoSingletonManager<AppManager>.Instance.currentTime, eTimeRangeType.eTRT_drafting, AutoSingletonManager<AppManager>.Instance.currentRound, out startsInSecs);
            if(draftPageWithinRange == true || startsInSecs > 0)
            {
                return;
            }

            // Past the drafting window, the team is finalised automatically: stars are
            // auto-assigned and every drafted player is marked keep. The core game loop page then
            // loads with the auto-draft notice. playerList is indexed by card index, so it must
            // hold at least as many players as there are cards.
            AutoSingletonManager<AppManager>.Instance.appState = eAppState.eAppState_roundInPlay;
            AutoSingletonManager<AppManager>.Instance.AutoAssignCaptainStars();

            List<Player> playerList = AutoSingletonManager<AppManager>.Instance.draftedPlayerList;
            for(int i=0; i<m_playerCards.Length; ++i)
            {
                m_playerCards[i].GetComponent<UIPanel>().alpha = 0;
                m_DetailedCards[i].gameObject.SetActive(false);

                playerList[i].retainState = eRetainState.eRetainState_keep;
            }
            
            LoadCoreGameLoopPage(true);
        }
    }

    /////////////////

    void UpdateUI()
    {
        AppManager appManager = AutoSingletonManager<AppManager>.Instance;

        if(appManager.appState == eAppState.eAppState_draftPlayers)
        {
            m_selectionInfoUI.m_draftRemainingLabel.text = AutoSingletonManager<AppManager>.Instance.currentRedraftCount.ToString();
        }
        else if(appManager.appState == eAppState.eAppState_AssignCaptainStars)
        {
            // Indicators are used up from the end of the array. Example: totalAssignedStars 1
            // gives i=0 → index 2 scaled to zero, i=1 → index 1 and i=2 → index 0 scaled to 1.
            for(int i=0; i<3; ++i)
            {
                if(i >= appManager.totalAssignedStars)
                {
                    var tweenAnim = TweenScale.Begin(m_captainsInfoUI.m_captainStarsKeep[2 - i], 0.1f, new Vector3(1, 1, 1));
                    tweenAnim.method = UITweener.Method.EaseInOut;
                }
                else
                {
                    var tweenAnim = TweenScale.Begin(m_captainsInfoUI.m_captainStarsKeep[2 - i], 0.1f, Vector3.zero);
                    tweenAnim.method = UITweener.Method.EaseInOut;
                }
            }

            // Example: with 1 star assigned, the label reads kMaxAssignableCaptainStars minus 1
            // followed by " STARS LEFT".
            m_captainsInfoUI.m_starsRemainingLabel.text = (Constants.kMaxAssignableCaptainStars - appManager.totalAssignedStars) + " STARS LEFT";
        }
    }

    /// <summary>
    /// Resets both card sets to their own index with no player, then binds each card to the drafted
    /// player at the same index.
    /// </summary>
    void InitCards()
    {
        for(int i=0; i<m_playerCards.Length; ++i)
        {
            m_playerCards[i].cardDisplayPage = this;
            m_playerCards[i].m_cardIndex = i;
            m_playerCards[i].MoveComponentToFadePanel();
            m_playerCards[i].player = null;
            m_playerCards[i].EnableUI();

            m_DetailedCards[i].cardDisplayPage = this;
            m_DetailedCards[i].m_cardIndex = i;
            m_DetailedCards[i].player = null;
            m_DetailedCards[i].EnableUI();
        }

        List<Player> playerList = AutoSingletonManager<AppManager>.Instance.draftedPlayerList;
        AppManager appManager = AutoSingletonManager<AppManager>.Instance;
        // With an empty drafted list every card stays without a player, which also keeps
        // EnableConfirmBtn from showing the confirm button.
        if(playerList.Count > 0)
        {
            for(int i=0; i<m_playerCards.Length; ++i)
            {
                bool cloned = false;
                // A card is cloned only during a redraft: the count is below its maximum and the
                // player is newly drawn, with retain state still unknown. On the first draft the
                // count equals kMaxRedraftChances, so no clone is made and players go straight
                // onto the cards.
                if(appManager.appState == eAppState.eAppState_draftPlayers && appManager.currentRedraftCount < Constants.kMaxRedraftChances && playerList[i].retainState == eRetainState.eRetainState_unKnown)
                {
                    // The clone sits in the same parent, position and scale as the original but
                    // starts at zero alpha. It holds the new player while the original keeps a
                    // null player until ThrowCardsInWithSwirlToReplace swaps the clone into
                    // m_playerCards.
                    GameObject newPlayerCard  = Instantiate(m_playerCards[i].gameObject) as GameObject;
                    newPlayerCard.transform.parent = m_playerCards[i].transform.parent;
                    newPlayerCard.transform.localPosition = m_playerCards[i].transform.localPosition;
                    newPlayerCard.transform.localScale = m_playerCards[i].transform.localScale;

                    UIPanel uiPanel = newPlayerCard.GetComponent<UIPanel>();
                    if(null != uiPanel)
                    {
                        uiPanel.alpha = 0;
                    }

                    PlayerCard newCardComponent = newPlayerCard.GetComponent<PlayerCard>();
                    if(null != newCardComponent)
                    {
                        // With no redrafts left, a player cannot be discarded any more, so it is
                        // marked keep at once.
                        if(appManager.currentRedraftCount == 0)
                        {
                            playerList[i].retainState = eRetainState.eRetainState_keep;
                        }
                        newCardComponent.player = playerList[i];
                        m_redraftCardsForAnim.Add(newCardComponent);

                        newCardComponent.cardDisplayPage = this;
                    }
                    cloned = true;
                }
                if(cloned == false)
                {
                    if(appManager.currentRedraftCount == 0)
                    {
                        playerList[i].retainState = eRetainState.eRetainState_keep;
                    }
                    
                    m_playerCards[i].player = playerList[i];
                }
                // Detailed cards are never cloned and always get the player directly.
                m_DetailedCards[i].player = playerList[i];
            }
        }
    }

    void OnDraftSelectionComplete()
    {
        // Rebuilding is skipped when the selection produced no players.
        if(AutoSingletonManager<AppManager>.Instance.draftedPlayerList.Count > 0)
        {
            InitCards();
        }
    }

    void OnAppStateChange(eAppState appState)
    {
        // While a prize is pending, state changes are ignored here and the redeem flow takes
        // priority.
        if(AutoSingletonManager<AppManager>.Instance.hasWonPrize == true && AutoSingletonManager<AppManager>.Instance.hasRedeemedPrize == false)
        {
            return;
        }
        
        // When the round begins while the player is still on this page, the team is finalised the
        // same way as in OnTutorialClose: stars are auto-assigned and all players are kept. The
        // core loop then loads with the auto-draft notice.
        if(appState == eAppState.eAppState_roundInPlay)
        {
            AutoSingletonManager<AppManager>.Instance.AutoAssignCaptainStars();

            List<Player> playerList = AutoSingletonManager<AppManager>.Instance.draftedPlayerList;
            for(int i=0; i<m_playerCards.Length; ++i)
            {
                m_playerCards[i].GetComponent<UIPanel>().alpha = 0;
                m_DetailedCards[i].gameObject.SetActive(false);
                
                playerList[i].retainState = eRetainState.eRetainState_keep;
            }
            
            LoadCoreGameLoopPage(true);
        }
    }

    /// <summary>
    /// A won but unredeemed prize sends the player to the winning page. Otherwise the prize flags
    /// are cleared and the core game loop navigation page opens, with an auto-draft notice when
    /// autoDraft is true.
    /// </summary>
    void LoadCoreGameLoopPage(bool autoDraft = false)
    {
        // check if user has won prize. if so, load winning page
        if(AutoSingletonManager<AppManager>.Instance.hasWonPrize == true && AutoSingletonManager<AppManager>.Instance.hasRedeemedPrize == false)
        {
            UIPageHandler.GetInstance().GotoPageWithPageID(ePageIDs.PID_DRAFTINGPAGE, ePageIDs.PID_WINNINGPAGE);
        }
        else
        {
            AutoSingletonManager<AppManager>.Instance.hasWonPrize = false;
            AutoSingletonManager<AppManager>.Instance.hasRedeemedPrize = true;
            UIPageHandler.GetInstance().GotoPageWithPageID(ePageIDs.PID_DRAFTINGPAGE, ePageIDs.PID_COREGAMELOOPNAVIGATIONBAR);
            if(autoDraft == true)
            {
                PopupDialoguePage.instance.ShowOkDialogue("AUTO DRAFT", "Your team is automatically drafted since you ran out of the time.", null);
            }
        }
    }

    public void OnReeemBtnClick(GameObject gameObj)
    {
        AutoSingletonManager<AudioManager>.Instance.PlayButtonSound();
        UIPageHandler.GetInstance().GotoPageWithPageID(ePageIDs.PID_DRAFTINGPAGE, ePageIDs.PID_WINNINGPAGE);
    }

    public void OnConfirmBtnClick(GameObject gameObj)
    {
        AutoSingletonManager<AudioManager>.Instance.PlayButtonSound();

        // Draft mode: allCardsDiscarded stays true only if no card is still unknown, and
        // allCardsRetained stays true only if no card is marked discard.
        if(AutoSingletonManager<AppManager>.Instance.appState == eAppState.eAppState_draftPlayers)
        {
            List<Player> playerList = AutoSingletonManager<AppManager>.Instance.draftedPlayerList;
            bool allCardsRetained = true;
            bool allCardsDiscarded = true;
            for(int i=0; i<playerList.Count; ++i)
            {
                if(playerList[i].retainState == eRetainState.eRetainState_unKnown)
                {
                    allCardsDiscarded = false;
                }
                if(playerList[i].retainState == eRetainState.eRetainState_discard)
                {
                    allCardsRetained = false;
                }
            }

            // Some card is still undecided, so the player is told to decide every card first.
            if(allCardsDiscarded == false)
            {
                PopupDialoguePage.instance.ShowOkDialogue("CONFIRM CARDS", "Before proceeding you have to either Keep or Discard all the cards.", null);
            }
            else
            {
                // Everything is kept while redrafts remain: the player confirms before moving on,
                // since the cards are then locked for the round.
                if(allCardsRetained == true && AutoSingletonManager<AppManager>.Instance.currentRedraftCount > 0)
                {
                    PopupDialoguePage.instance.ShowYesNoDialogue("CONFIRM CARDS",
                                                                 "Are you sure you want to keep all cards? You will not be able to modify them until round finishes.",
                                                                 "CONFIRM",
                                                                 "CANCEL", 
                                                                 () => {   
                                                                            ProceedToCaptainStars();
                                                                        }, 
                                                                 () => {
                                                                            // Do nothing
                                                                        });
                }
                else
                {
                    // Some cards are discarded and redrafts remain: RedraftPlayers runs and the
                    // page re-enters itself, so InitCards stages clones for the new players. With
                    // no redrafts left, discards are ignored and the page moves straight to
                    // captain stars.
                    if(AutoSingletonManager<AppManager>.Instance.currentRedraftCount > 0 && allCardsRetained == false)
                    {
                        AutoSingletonManager<AppManager>.Instance.RedraftPlayers();
                        UIPageHandler.GetInstance().GotoPageWithPageID(ePageIDs.PID_DRAFTINGPAGE, ePageIDs.PID_DRAFTINGPAGE);
                    }
                    else
                    {
                        ProceedToCaptainStars();
                    }
                }
            }
        }
        else if(AutoSingletonManager<AppManager>.Instance.appState == eAppState.eAppState_AssignCaptainStars)
        {
            List<Player> playerList = AutoSingletonManager<AppManager>.Instance.draftedPlayerList;
            bool allStarsUnassigned = true;
            for(int i=0; i<playerList.Count; ++i)
            {
                if(playerList[i].assignedStars > 0)
                {
                    allStarsUnassigned = false;
                }
            }

            if(allStarsUnassigned == true)
            {
                PopupDialoguePage.instance.ShowYesNoDialogue("ARE YOU SURE?", "Do you want to proceed without assigning any captain stars? Assigning captain stars will get you more points.", "PROCEED", "CANCEL",
                                                            () => {
                                                                    // Invoke finds the method by name, so renaming
                                                                    // ProceedToGameCoreLoop would silently stop this
                                                                    // delayed call.
                                                                    Invoke("ProceedToGameCoreLoop", 0.2f);
                                                                },
                                                                () => {
                                                                    // Do Nothing here
                                                                });
            }
            else
            {
                if(AutoSingletonManager<AppManager>.Instance.totalAssignedStars < Constants.kMaxAssignableCaptainStars)
                {
                    PopupDialoguePage.instance.ShowYesNoDialogue("ARE YOU SURE?", "Do you want to proceed without assigning all stars?", "PROCEED", "CANCEL",
                                                            () => {
                                                                    Invoke("ProceedToGameCoreLoop", 0.2f);
                                                                },
                                                                () => {
                                                                    // Do Nothing here
                                                                });
                }
                else
                {
                    ProceedToGameCoreLoop();
                }
            }
        }
    }

    /// <summary>
    /// Zeroing the redraft count means InitCards makes no clones on re-entry. ThrowInCards then has
    /// nothing to replace and does not throw the full hand.
    /// </summary>
    void ProceedToCaptainStars()
    {
        AutoSingletonManager<AppManager>.Instance.currentRedraftCount = 0;
        AutoSingletonManager<AppManager>.Instance.appState = eAppState.eAppState_AssignCaptainStars;
        UIPageHandler.GetInstance().GotoPageWithPageID(ePageIDs.PID_DRAFTINGPAGE, ePageIDs.PID_DRAFTINGPAGE);
    }

    /// <summary>
    /// On PROCEED without a prize, the state becomes round in play and the core loop loads. With a
    /// prize, the draft is flagged as confirmed and the winning page opens instead.
    /// </summary>
    void ProceedToGameCoreLoop()
    {
        PopupDialoguePage.instance.ShowYesNoDialogue("Congratulations!", "You have drafted your team. Welcome to the Game Mode!", "PROCEED", "CANCEL", 
        () => {
                // check if user has won prize. if so, load winning page
                if(AutoSingletonManager<AppManager>.Instance.hasWonPrize == false)
                {
                    AutoSingletonManager<AppManager>.Instance.appState = eAppState.eAppState_roundInPlay;
                    LoadCoreGameLoopPage();
                }
                else
                {
                    AutoSingletonManager<AppManager>.Instance.hasConfirmedDraft = true;
                    UIPageHandler.GetInstance().GotoPageWithPageID(ePageIDs.PID_DRAFTINGPAGE, ePageIDs.PID_WINNINGPAGE);
                }
                
        }, 
        () => {
                // Do nothing here
            });
    }

    /// <summary>
    /// Returns to the draft lobby page.
    /// </summary>
    void OnBackPageBtnClick(GameObject gameObj)
    {
        AutoSingletonManager<AudioManager>.Instance.PlayButtonSound();

        UIPageHandler.GetInstance().GotoPageWithPageID(ePageIDs.PID_DRAFTINGPAGE, ePageIDs.PID_DRAFTLOBBYPAGE);
    }

    /// <summary>
    /// Leaves the detailed carousel: the grid cards are unhidden and their draft states refreshed,
    /// and all detailed cards are hidden. The centre card then plays its detailed-to-normal
    /// animation.
    /// </summary>
    void OnDraftPageBtnClick(GameObject gameObj)
    {
        AutoSingletonManager<AudioManager>.Instance.PlayButtonSound();
                                        
        m_isOnDetailedPage = false;
        ShowDraftPage();
        
        for(int i=0; i<m_playerCards.Length; ++i)
        {
            m_playerCards[i].Hide(false);
            m_playerCards[i].UpdateDraftStates();
            m_DetailedCards[i].gameObject.SetActive(false);

            m_playerCards[i].GetComponent<CardAnimation>().ResetCardDraftView();
        }

        m_playerCards[m_centerCardIndex].DetailedToNormalAnimation();

        if(AutoSingletonManager<AppManager>.Instance.appState == eAppState.eAppState_draftPlayers)
        {
            ProTipsController.instance.UpdateProTips(ProTipsController.ProTipScreen.kDraftScreen);
        }
        else if(AutoSingletonManager<AppManager>.Instance.appState == eAppState.eAppState_AssignCaptainStars)
        {
            ProTipsController.instance.UpdateProTips(ProTipsController.ProTipScreen.kCaptainNameScreen);
        }

        
    }

    /// <summary>
    /// Lays out the detailed cards left to right from x = -1200, starting two places before the
    /// centre card so it sits third. Example: centre 3 gives the order 1,2,3,4,5,0 and places card
    /// 3 at -1200 + 2 × cDetailedCard_spacing.
    /// </summary>
    void UpdateDetailedCardsPosition()
    {
        FlurryInterface.SharedInstance.LogEventWithEventName("Visited:Drafting:Detailed");
        int indexToCheck = 0;
        indexToCheck = m_centerCardIndex - 2;
        // Wraps a negative start. Example: centre 1 gives -1, which becomes kAllowedNoCards - 1.
        if(indexToCheck < 0)
        {
            indexToCheck = Constants.kAllowedNoCards + indexToCheck;
        }
        // The y and z of the starting card are reused for every card, so only x changes.
        Vector3 detailedCardsNewPosition = m_DetailedCards[indexToCheck].transform.localPosition;
        float xPos = -1200f;

        for(int i=0; i<m_DetailedCards.Length; ++i)
        {
            if(m_DetailedCards[indexToCheck].gameObject.activeSelf == false)
            {
                m_DetailedCards[indexToCheck].gameObject.SetActive(true);
            }

            m_DetailedCards[indexToCheck].transform.localPosition = new Vector3(xPos, detailedCardsNewPosition.y, detailedCardsNewPosition.z);
            indexToCheck++;
            // Indices wrap after 5, so the carousel order works for six detailed cards.
            if(indexToCheck > 5)
            {
                indexToCheck = 0;
            }
            xPos = xPos + Constants.cDetailedCard_spacing;
        }
    }

    /// <summary>
    /// Showing the button requires every card to have a player whose retain state is no longer
    /// unknown; otherwise the method returns and leaves it as it was.
    /// </summary>
    public override void EnableConfirmBtn(bool enable)
    {
        if(enable == true)
        {
            for(int i=0; i< m_playerCards.Length; ++i)
            {
                if(m_playerCards[i].player == null || m_playerCards[i].player.retainState == eRetainState.eRetainState_unKnown)
                {
                    return; // Confirm btn shouldnt enable if even 1 card needs to be decided
                }
            }
            if(m_confirmBtn.activeSelf == false)
            {
                m_confirmBtn.SetActive(true);
            }
        }
        else
        {
            if(m_confirmBtn.activeSelf == true)
            {
                m_confirmBtn.SetActive(false);
            }
        }
    }

    /// <summary>
    /// A click only reports that no redrafts are left in draft mode; otherwise it does nothing
    /// here.
    /// </summary>
    public override void OnCardClick(int cardIndex)
    {
        if(AutoSingletonManager<AppManager>.Instance.appState == eAppState.eAppState_draftPlayers &&
            AutoSingletonManager<AppManager>.Instance.currentRedraftCount <= 0)
        {
            PopupDialoguePage.instance.ShowOkDialogue("NO DRAFTS LEFT", "You have run out of all drafts. Please proceed with the current cards.", null);
        }
    }

    /// <summary>
    /// Opens the detailed view and hides every card except the pressed one. OnCardAnimationComplete
    /// follows once its animation ends.
    /// </summary>
    public override void OnCardPress(int cardIndex)
    {
        m_isOnDetailedPage = true;
        ShowDetailedPage();
        for(int i=0; i<m_playerCards.Length; ++i)
        {
            if(cardIndex != i)
            {
                m_playerCards[i].Hide(true);
            }
        }
    }

    /// <summary>
    /// The pressed card becomes the carousel centre, and the detailed cards are placed around it
    /// before they are refreshed and faded in.
    /// </summary>
    public override void OnCardAnimationComplete(int cardIndex)
    {
        m_centerCardIndex = cardIndex;
        UpdateDetailedCardsPosition();
        for(int i=0; i<m_DetailedCards.Length; ++i)
        {
            m_DetailedCards[i].UpdateDraftStates();
            m_DetailedCards[i].FadeOnShow();
        }

        if(AutoSingletonManager<AppManager>.Instance.appState == eAppState.eAppState_draftPlayers)
        {
            ProTipsController.instance.UpdateProTips(ProTipsController.ProTipScreen.kDraftDetailScreen);
        }
        else if(AutoSingletonManager<AppManager>.Instance.appState == eAppState.eAppState_AssignCaptainStars)
        {
            ProTipsController.instance.UpdateProTips(ProTipsController.ProTipScreen.kCaptainNameDetailScreen);
        }
    }

    /// <summary>
    /// A right swipe centres the previous card and a left swipe the next, wrapping within 0–5. If
    /// both flags are set, the left check runs last and wins.
    /// </summary>
    public override void OnSwipe(int cardIndex, SwipeDirection direction)
    {
        if((direction & SwipeDirection.Right) == SwipeDirection.Right)
        {
            m_centerCardIndex = cardIndex - 1;
            if(m_centerCardIndex < 0)
            {
                m_centerCardIndex = 5;
            }
        }

        if((direction & SwipeDirection.Left) == SwipeDirection.Left)
        {
            m_centerCardIndex = cardIndex + 1;
            if(m_centerCardIndex > 5)
            {
                m_centerCardIndex = 0;
            }
        }
        
        for(int i=0; i<m_DetailedCards.Length; ++i)
        {
            m_DetailedCards[i].SwipeCard(direction);
        }
        // Each detailed card reports back through OnSwipeComplete, so the counter restarts for
        // this swipe.
        m_swipeMovementCount = 0;
    }

    public override void OnSwipeComplete(int cardIndex)
    {
        m_swipeMovementCount++;
        // The re-layout waits until kAllowedNoCards completions arrive, that is once per full
        // swipe when every detailed card reports.
        if(m_swipeMovementCount == Constants.kAllowedNoCards)
        {
            UpdateDetailedCardsPosition();
            m_swipeMovementCount = 0;
        }
    }

    /// <summary>
    /// While stars remain, a tap adds one star to the tapped player, up to 3 per player, and
    /// records the card in m_assignmentOrderList.
    /// </summary>
    public override void OnTapCaptainStarCard(int cardIndex)
    {
        AppManager appManager = AutoSingletonManager<AppManager>.Instance;
        bool insertionRequired = false;
        if(appManager.totalAssignedStars < Constants.kMaxAssignableCaptainStars)
        {
            if(m_playerCards[cardIndex].player.assignedStars < 3)
            {
                m_playerCards[cardIndex].player.assignedStars += 1;
                appManager.totalAssignedStars += 1;

                if(m_assignmentOrderList.Contains(m_playerCards[cardIndex]) == false)
                {
                    m_assignmentOrderList.Add(m_playerCards[cardIndex]);
                }
            }
        }
        else
        {
            if(m_assignmentOrderList.Count > 0)
            {
                Player player = null;
                int assignmentIndex = 0;
                if(m_playerCards[cardIndex] == m_assignmentOrderList[0] && m_assignmentOrderList.Count > 1)
                {
                    assignmentIndex = 1;
                }
                player = m_assignmentOrderList[assignmentIndex].player;

                if(player.assignedStars > 0 && m_playerCards[cardIndex].player.assignedStars < 3)
                {
                    player.assignedStars -= 1;
                    m_playerCards[cardIndex].player.assignedStars += 1;
                    // A card that has given away its last star leaves the order list.
                    if(player.assignedStars == 0)
                    {
                        m_assignmentOrderList.RemoveAt(assignmentIndex);
                    }
                    if(m_assignmentOrderList.Contains(m_playerCards[cardIndex]) == false)
                    {
                        m_assignmentOrderList.Add(m_playerCards[cardIndex]);
                    }
                }
            }
        }

        // Both card sets show the same players, so both redraw their stars before the header is
        // updated.
        for(int i=0; i<m_playerCards.Length; ++i)
        {
            m_playerCards[i].UpdateCaptainStars();
            m_DetailedCards[i].UpdateCaptainStars();
        }

        UpdateUI();
    }

    /////////// Card Throwing and swirling /////////
    public void ThrowInCards()
    {
        // A redraft count still at kMaxRedraftChances means the first hand of the draft, so every
        // card is thrown in.
        if(AutoSingletonManager<AppManager>.Instance.currentRedraftCount == Constants.kMaxRedraftChances)
        {
            StartCoroutine(ThrowAllCardsInWithSwirl());
        }
        else
        {   
            // Cards restored from saved data are made visible at once, with no throw.
            if(AutoSingletonManager<AppManager>.Instance.loadedFromSavedData == true)
            {
                for(int i=0; i<m_playerCards.Length; ++i)
                {
                    m_playerCards[i].panel.alpha = 1;
                    m_playerCards[i].MoveComponentToFadePanel();
                }
            }
            // Pending clones from a redraft are animated in over their originals.
            if(m_redraftCardsForAnim.Count > 0)
            {
                StartCoroutine(ThrowCardsInWithSwirlToReplace());
            }
        }
    }

    /// <summary>
    /// After 0.1 seconds, throws each card from its current position over 0.5 seconds, starting the
    /// next every 0.2 seconds.
    /// </summary>
    public IEnumerator ThrowAllCardsInWithSwirl()
    {
        yield return new WaitForSeconds(0.1f);
        int indexToChk = 0;

        while(indexToChk < m_playerCards.Length)
        {
            GameObject cardObj = m_playerCards[indexToChk].gameObject;
            m_CTW.ThrowCard(cardObj, cardObj.transform.position, 0.5f);
            yield return new WaitForSeconds(0.2f);
            indexToChk++;
        }
    }

    public IEnumerator ThrowCardsInWithSwirlToReplace()
    {
        int indexToCheck = 0;
        // For each staged clone, throws it in over its original and dissolves the original at the
        // same index. The clone is then stored in m_playerCards, so later card handling uses the
        // clone.
        while(indexToCheck < m_redraftCardsForAnim.Count)
        {
            GameObject newCardObj = m_redraftCardsForAnim[indexToCheck].gameObject;

            m_CTW.ThrowCard(newCardObj, newCardObj.transform.position, 0.5f);

            //Replacing in PlayerCards
            int oldCardIndex = m_redraftCardsForAnim[indexToCheck].m_cardIndex;
            GameObject oldCardObj = m_playerCards[oldCardIndex].gameObject;
            m_CTW.DissolveCard(oldCardObj, 0.5f);

            m_playerCards[oldCardIndex] = m_redraftCardsForAnim[indexToCheck];
            yield return new WaitForSeconds(0.2f);
            indexToCheck++;
        }
        // Emptied so the next InitCards starts with no staged clones.
        m_redraftCardsForAnim.Clear();
    }

    public override void BackButtonHandler()
    {
        // Back from the detailed view returns to the grid instead of leaving the page.
        if(m_isOnDetailedPage == true)
        {
            OnDraftPageBtnClick(null);
        }
        else
        {
            base.BackButtonHandler();
        }
    }
}
