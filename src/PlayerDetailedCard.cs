/*
 * A full-size detailed player card shown in the detail view. Its swipes are forwarded to the
 * display page, which calls SwipeCard on every detailed card so the whole row slides one spacing
 * step together. Each SwipeCard adds a temporary position tween, and OnSwipeComplete reports back
 * to the page and removes that tween. The fade methods drive either the shared alpha tween or a
 * fresh one for showing, collapsing and entering the view.
 */
using UnityEngine;

public class PlayerDetailedCard : CardBase
{

    public TweenAlpha m_tweenAlpha;
    public GameObject m_cardCompoParent;

    private TweenPosition m_tweenPosition;
    private SwipeDetector m_swipeDetector;
    public UILabel m_playerScoreSummaryLabel;
    private const string kPlayerScoreSummaryShort = "GAME ON SCORE SUMMARY";
    private const string kPlayerScoreSummaryLong = "GAME ON PLAYER SCORE SUMMARY";

    void Awake()
    {
        // Set before Init so the flag is already in place when Init runs.
        m_isDetailedCard = true;

        Init();

        m_fadableAnimPanel.gameObject.SetActive(true);

        m_swipeDetector = m_cachedGameObject.GetComponent<SwipeDetector>();

        if (null != m_swipeDetector)
        {
            // The swipe detector is optional. Without one, swipes on this card never reach the
            // page.
            m_swipeDetector.OnSwipe = OnSwipe;
        }
    }

    public override void EnableUI()
    {
        base.EnableUI();

        // The summary page handler is looked up and initialised only on the first EnableUI that
        // finds it. Later calls reuse it.
        if (m_summaryPageHandler == null)
            {
                m_summaryPageHandler = gameObject.GetComponent<DetailSummaryPageHandler>();
                if (m_summaryPageHandler != null)
                    {
                        m_summaryPageHandler.Init();
                    }
            }
    }

    protected override void UpdateBaseUI()
    {
        base.UpdateBaseUI();
        m_playerScoreSummaryLabel.text = kPlayerScoreSummaryLong;
        // The short label is used only for DEForST players. Every other position, and a null
        // player, keeps the long label.
        if (m_player != null && m_player.position == ePosition.ePosition_DEForST)
        {
            m_playerScoreSummaryLabel.text = kPlayerScoreSummaryShort;
        }

    }

#region UIEvents
    void OnClick()
    {
        // Clicks are ignored while the alpha tween is active and enabled, that is, mid-fade. A
        // card with no alpha tween always responds.
        if (m_tweenAlpha == null || !m_tweenAlpha.isActiveAndEnabled)
        {
            AudioManager.Instance.PlayButtonSound();
            OnTapOnCard();
        }
    }

    void OnSwipe(SwipeDirection direction)
    {
        m_cardDisplayPage.OnSwipe(m_cardIndex, direction);
    }
#endregion

#region Card Animation
    public void SwipeCard(SwipeDirection direction)
    {
        // A swipe that arrives while this card's previous swipe tween still exists is dropped.
        // OnSwipeComplete clears the field to allow the next one.
        if(m_tweenPosition != null)
        {
            return;
        }

        m_tweenPosition = m_cachedGameObject.AddComponent<TweenPosition>();
        m_tweenPosition.enabled = true;
        m_tweenPosition.duration = 0.2f;
        m_tweenPosition.method = UITweener.Method.EaseIn;
        m_tweenPosition.ignoreTimeScale = true;
        m_tweenPosition.SetOnFinished(OnSwipeTweenComplete);

        Vector3 pos = m_cachedTransfrom.localPosition;
        m_tweenPosition.from = pos;

        // Right is checked first, so if both flags are set the card moves right. With neither flag
        // set, from equals to, and the tween still completes and reports back.
        if ((direction & SwipeDirection.Right) != 0)
        {
            pos.x += Constants.cDetailedCard_spacing;
        }
        else if ((direction & SwipeDirection.Left) != 0)
        {
            pos.x -= Constants.cDetailedCard_spacing;
        }

        m_tweenPosition.to = pos;
        m_tweenPosition.Play();
    }

    public void OnSwipeTweenComplete()
    {
        // The page is told before the tween is destroyed. The page counts these reports to know
        // when the whole row has finished.
        m_cardDisplayPage.OnSwipeComplete(m_cardIndex);

        Destroy(m_tweenPosition);
        m_tweenPosition = null;
    }

    public void FadeOnShow()
    {
        if (m_tweenAlpha != null)
        {
            m_tweenAlpha.ResetToBeginning();
            m_tweenAlpha.enabled = true;
            m_tweenAlpha.method = UITweener.Method.EaseIn;
            m_tweenAlpha.duration = 0.9f;
            m_tweenAlpha.Play();
        }
    }

    /// <summary>
    /// A new alpha tween fades the card to 0 over 0.2 s, then its callback deactivates the card.
    /// </summary>
    public void FadeOnCollapse()
    {
        TweenAlpha a = TweenAlpha.Begin(gameObject, 0.2f, 0.0f);
        a.SetOnFinished(OnFadeCollapseComplete);
    }

    void OnFadeCollapseComplete()
    {
        m_cachedGameObject.SetActive(false);
    }

    /// <summary>
    /// Fades from 0 to 1 over 0.2 s. Unlike FadeOnShow, it does not rewind first.
    /// </summary>
    public void FadeInToDetailView()
    {
        if (m_tweenAlpha != null)
        {
            m_tweenAlpha.from = 0.0f;
            m_tweenAlpha.to = 1.0f;
            m_tweenAlpha.enabled = true;
            m_tweenAlpha.duration = 0.2f;
            m_tweenAlpha.method = UITweener.Method.EaseOut;
            m_tweenAlpha.Play();
        }
    }

    public void ResetFadeInToDetailView()
    {
        // Hides the fadable panel and rewinds the shared alpha tween, ready for the next
        // FadeInToDetailView.
        m_fadableAnimPanel.alpha = 0.0f;
        if (m_tweenAlpha != null)
        {
            m_tweenAlpha.ResetToBeginning();
            m_tweenAlpha.enabled = false;
        }
    }
#endregion
}
