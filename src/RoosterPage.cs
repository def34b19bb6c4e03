/*
 * A roster page that shows the drafted players as normal cards plus matching detailed cards, with
 * indices wrapping over 0 to 5. Prepare binds every card to its drafted player. A long press on a
 * normal card switches to the detailed view, and when that card's animation ends the detailed row
 * is laid out around it. Swipes shift the centre index cyclically and slide all detailed cards,
 * and once all six report completion the row is re-laid out. Close goes back to the draft view and
 * animates the centre card home. Update shows and refreshes the remaining-time labels late in a
 * round in play.
 */
using UI;
using UnityEngine;
using System.Collections.Generic;

public class RoosterPage : CardDisplayPage
{
    public GameObject m_closeBtn;
    public GameObject m_navigationScrollPanel;
    public Transform m_topAnchorTrans;
    public UILabel m_totalPointsLabel;
    public UILabel m_timeLabel;
    public UILabel m_detailedPageTotalPointsLabel;
    public UILabel m_detailedPagetimeLabel;
    public GameObject m_detailedPageTotalPointsRemLabel;
    public GameObject m_detailedPagetimeRemLabel;
    public GameObject m_totalPointGo;
    private bool m_isOnDetailedPage;
    private int m_swipeMovementCount;
    /// <summary>
    /// One-shot guard, so the time and total labels are activated only the first time the time
    /// condition holds.
    /// </summary>
    private bool m_canShowRemTime = true; 


#region Start of Monobehaviour functions

    private void Awake()
    {
        Init(UIConstants.ePageIDs.PID_ROSTERSPAGE, "Roster");
        // Subscribes to the static score event. OnUpdateScore writes the new total into both total
        // labels.
        AppManager.OnUpdateScore += OnUpdateScore;
        
    }

    // Use this for initialization
    private void Start()
    {
        m_isOnDetailedPage = false;

        // Only the start page prepares itself here. Other pages rely on Prepare being called
        // elsewhere.
        if (isStartPage)
        {
            Prepare();            
        }

    }

    void Update()
    {
        // Update the remaining time. 
        int remainingTimeUntilAppStateThresold = AppManager.Instance.remainingTimeInSecs;
        // Shown only while the round is in play and has been entered, with 0 to 2400 s (40
        // minutes) left. The label text is then refreshed every frame.
        if (remainingTimeUntilAppStateThresold >=0 && AppManager.Instance.appState == eAppState.eAppState_roundInPlay && remainingTimeUntilAppStateThresold <= 2400 && AppManager.Instance.hasEnteredRoundInPlay)
        {
            if(m_canShowRemTime == true){
                m_timeLabel.gameObject.SetActive(true); 
                m_detailedPagetimeLabel.gameObject.SetActive(true);
                m_detailedPageTotalPointsRemLabel.SetActive(true);
                m_detailedPagetimeRemLabel.SetActive(true);
                m_totalPointGo.SetActive(true);
                m_canShowRemTime = false;
                
            }            
            string timeString = AppManager.Instance.GetRemainingTimeMinSecsAsString();
            m_timeLabel.text = timeString;
            m_detailedPagetimeLabel.text = timeString;
        }
    }


    #endregion


#region Overrides from (IUIPageBase)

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

#endregion

#region Overrides from (CardDisplayPage)
    
    /// <summary>
    /// Resets both totals to "0.00", binds the cards and shows the draft page. The time labels stay
    /// hidden until Update's condition holds.
    /// </summary>
    public override void Prepare()
    {
        m_totalPointsLabel.text = "0.00";
        m_detailedPageTotalPointsLabel.text = "0.00";
        InitCards();
        ShowDraftPage();
        m_timeLabel.gameObject.SetActive(false);
        m_detailedPagetimeLabel.gameObject.SetActive(false);
        m_detailedPageTotalPointsRemLabel.SetActive(false);
        m_detailedPagetimeRemLabel.SetActive(false);
        m_totalPointGo.SetActive(false);
    }

    void InitCards()
    {
        // Cards are matched to players by index, so the drafted list needs at least as many
        // entries as there are cards.
        List<Player> players = AppManager.Instance.draftedPlayerList;

        for (int i = 0; i < m_playerCards.Length; i++)
        {
            // Init Normal Cards
            m_playerCards[i].cardDisplayPage = this;
            m_playerCards[i].m_cardIndex = i;
            // Normal cards start with their components in the fade panel.
            m_playerCards[i].MoveComponentToFadePanel();
            m_playerCards[i].EnableUI();
            m_playerCards[i].player = players[i];
            m_playerCards[i].GetComponent<UIPanel>().alpha = 1.0f;

            // Init Detailed Cards
            m_DetailedCards[i].cardDisplayPage = this;
            m_DetailedCards[i].m_cardIndex = i;
            m_DetailedCards[i].EnableUI();
            m_DetailedCards[i].player = players[i];
            // Detailed cards start inactive. UpdateDetailedCardsPosition activates them when the
            // detailed view is laid out.
            m_DetailedCards[i].gameObject.SetActive(false);
        }

        GameLoopNavigationBar.instance.ActivateEventHandler(true);
        GameLoopNavigationBar.instance.ShowTitleBar(true);
    }

    /// <summary>
    /// Lays the detailed cards out left to right, starting at x −1200 with the card two before the
    /// centre and stepping by the detailed-card spacing with wrap-around. Example: centre 1 gives
    /// the order 5, 0, 1, 2, 3, 4, so card 1 lands third at −1200 + 2 × spacing. Each call also
    /// logs an analytics event.
    /// </summary>
    private void UpdateDetailedCardsPosition()
    {
        FlurryInterface.SharedInstance.LogEventWithEventName("Visited:Roster:Detailed");

        int index = m_centerCardIndex - 2;

        if (index < 0)
        {
            // Wraps negative indices, for example −2 becomes 4.
            index = 6 + index;
        }

        // The y and z of the first card laid out are reused for every card, so only x varies.
        Vector3 pos = m_DetailedCards[index].transform.localPosition;

        float value = -1200.0f;

        for (int i = 0; i < m_DetailedCards.Length; i++)
        {
            if (!m_DetailedCards[index].gameObject.activeSelf)
            {
                m_DetailedCards[index].gameObject.SetActive(true);
            }
            m_DetailedCards[index].transform.localPosition = new Vector3(value, pos.y, pos.z);
            index++;

            if (index > 5)
            {
                index = 0;
            }

            value += Constants.cDetailedCard_spacing;
        }
    }

    void OnUpdateScore(float totalScore)
    {
        m_totalPointsLabel.text = totalScore.ToString("0.00");
        m_detailedPageTotalPointsLabel.text = totalScore.ToString("0.00");
    }

    public override void ActivateEventHandler(bool activate)
    {
        m_navigationScrollPanel.SetActive(activate);
    }

    /// <summary>
    /// Enters the detailed view. It hides the scroll panel and the navigation bar, resets the top
    /// anchor's x to 0 and caches every card's position and scale. Then it hides all normal cards
    /// except the pressed one, which plays its own animation.
    /// </summary>
    public override void OnCardPress(int cardIndex)
    {
        m_isOnDetailedPage = true;
        m_navigationScrollPanel.SetActive(false);

        if (GameLoopNavigationBar.instance != null)
        {
            GameLoopNavigationBar.instance.ActivateEventHandler(false);
            GameLoopNavigationBar.instance.ShowTitleBar(false);
        }

        m_topAnchorTrans.localPosition = new Vector3(0.0f, m_topAnchorTrans.localPosition.y, m_topAnchorTrans.localPosition.z);

        ShowDetailedPage();

        for (int i = 0; i < m_playerCards.Length; i++)
        {
            m_playerCards[i].CachePosNScale();

            if (cardIndex != i)
            {
                m_playerCards[i].Hide(true);
            }
        }
    }

    /// <summary>
    /// Called by PlayerCard once its move to the detailed row finishes. The pressed card becomes
    /// the centre of the layout.
    /// </summary>
    public override void OnCardAnimationComplete(int cardIndex)
    {
        m_centerCardIndex = cardIndex;

        UpdateDetailedCardsPosition();
        for (int i = 0; i < m_DetailedCards.Length; i++)
        {
            m_DetailedCards[i].UpdateDraftStates();
        }
    }

    /// <summary>
    /// Right moves the centre to the previous index and Left to the next, wrapping between 0 and 5.
    /// Example: a left swipe on detailed card 5 makes card 0 the centre. All detailed cards then
    /// slide, and the completion counter restarts.
    /// </summary>
    public override void OnSwipe(int cardIndex, SwipeDirection direction)
    {
        if ((direction & SwipeDirection.Right) != 0)
        {
            m_centerCardIndex = cardIndex - 1;

            if (m_centerCardIndex < 0)
            {
                m_centerCardIndex = 5;
            }
        }
        
        if ((direction & SwipeDirection.Left) != 0)
        {
            m_centerCardIndex = cardIndex + 1;

            if (m_centerCardIndex > 5)
            {
                m_centerCardIndex = 0;
            }
        }

        for (int i = 0; i < m_DetailedCards.Length; i++)
        {
            m_DetailedCards[i].SwipeCard(direction);
        }

        m_swipeMovementCount = 0;
    }

    public override void OnSwipeComplete(int cardIndex)
    {
        // Every detailed card reports once per swipe. After the sixth report, the row is re-laid
        // out around the new centre.
        m_swipeMovementCount++;

        if (m_swipeMovementCount == 6)
        {
            UpdateDetailedCardsPosition();

            m_swipeMovementCount = 0;
        }
    }

#endregion

#region Methods called from GameObjects/UIEvents

    /// <summary>
    /// Leaves the detailed view. It restores the scroll panel and navigation bar, un-hides and
    /// refreshes the normal cards, deactivates the detailed ones and resets their animation state.
    /// </summary>
    public void OnCloseBtnClick(GameObject gameObj)
    {
        m_isOnDetailedPage = false;
        AudioManager.Instance.PlayButtonSound();
        m_navigationScrollPanel.SetActive(true);

        if(GameLoopNavigationBar.instance != null)
        {
            GameLoopNavigationBar.instance.ActivateEventHandler(true);
            GameLoopNavigationBar.instance.ShowTitleBar(true);
        }

        ShowDraftPage();

        for (int i = 0; i < m_playerCards.Length; i++)
        {
            m_playerCards[i].Hide(false);
            m_playerCards[i].UpdateDraftStates();
            m_DetailedCards[i].gameObject.SetActive(false);
            m_playerCards[i].GetComponent<CardAnimation>().ResetCardDraftView();
        }

        // Animates back the card at the current centre, which after swipes may differ from the
        // card that was pressed.
        m_playerCards[m_centerCardIndex].DetailedToNormalAnimation();
    }

    public override void BackButtonHandler()
    {
        // Back closes the detailed view first. Only from the draft view does it fall through to
        // the base handling.
        if(m_isOnDetailedPage)
        {
            OnCloseBtnClick(null);
        }
        else
        {
            base.BackButtonHandler();
        }
    }

#endregion

}
