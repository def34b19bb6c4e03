/*
 * A draft-view player card that turns a long press into an enlarge-and-move animation toward the
 * detailed card row, then hands off to the display page. OnPress starts a hold timer and Update
 * advances it; once the hold passes half a second without drifting, OnTapNHold starts scale,
 * position and alpha tweens. OntoDetailedCardTweenFinished puts the card back to its cached scale
 * and position, hides it and notifies the page. DetailedToNormalAnimation plays the reverse with
 * raised panel depths, and OnCompleteDetailedToNormalAnimation restores them. The two Move methods
 * shift the card's top-level components between m_cardCompoParent and m_fadableAnimPanel so they
 * can fade as one group.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerCard : CardBase
{
    public TweenScale m_tweenScale;
    public TweenPosition m_tweenPosition;
    public TweenAlpha m_tweenAlpha;
    public GameObject m_cardCompoParent;

    /// <summary>
    /// When true, OnPress returns at once, so a tap-and-hold can never start on this card. The
    /// property can only be set.
    /// </summary>
    private bool m_isRoosterPage;
    /// <summary>
    /// Seconds the press has been held, added up in Update. Each new press resets it to zero.
    /// </summary>
    private float m_tapNHoldTime;
    private bool m_isTapOnHold;
    /// <summary>
    /// Makes OntoDetailedCardTweenFinished run at most once per OnTapNHold.
    /// DetailedToNormalAnimation clears it, so the callback does nothing if the position tween
    /// finishes again during the reverse animation.
    /// </summary>
    private bool m_canCallTweenFinished;

    /// <summary>
    /// Screen position recorded at press time. Update measures the current event position against
    /// it to tell a hold from a drag.
    /// </summary>
    private Vector2 m_lastEventPosition;
    /// <summary>
    /// Depths saved by DetailedToNormalAnimation before it raises them.
    /// OnCompleteDetailedToNormalAnimation writes them back.
    /// </summary>
    private int m_panelDepth;
    private int m_fadableAnimPanelDepth;
    /// <summary>
    /// Set from OnTapNHold until the detail tween finishes. While it is set, Update stops timing
    /// holds.
    /// </summary>
    private bool m_isAnimating;

    public bool isRoosterPage { set { m_isRoosterPage = value; } }

    //--------------------------------------------------------------------------
    //Unity Functions
    //--------------------------------------------------------------------------
    void Awake()
    {
        Init();
    }

    void Update()
    {
        // The timer only runs while the finger is still down (OnPress clears the flag on release).
        if (m_isTapOnHold && !m_isAnimating)
        {
            m_tapNHoldTime += Time.deltaTime;

            float distance = Vector2.Distance(UICamera.lastEventPosition, m_lastEventPosition);

            // Example: holding 0.6 s with 4 units of drift triggers. At 15 units it does not, but
            // the timer keeps running, so drifting back within 10 units later still triggers.
            if (m_tapNHoldTime > 0.5f && distance < 10.0f)
            {
                // While a round is in play and the navigation bar content is scrolling, the
                // trigger is postponed. The hold flag stays set, so it fires on a later frame once
                // the scrolling stops.
                if(AppManager.Instance.appState == eAppState.eAppState_roundInPlay && GameLoopNavigationBar.instance.IsContentMoving())
                {
                    return;
                }

                // Cleared before OnTapNHold so that one hold triggers only once.
                m_isTapOnHold = false;
                OnTapNHold();
            }
        }
    }

    public void MoveComponentToFadePanel()
    {
        // Passing true includes inactive objects. The result also contains the root itself, which
        // is why the root is excluded below.
        Transform[] allComponents = m_cardCompoParent.transform.GetComponentsInChildren<Transform>(true);
        List<Transform> allGrandChildren = new List<Transform>();

        foreach (Transform t in allComponents)
        {
            // Each non-root transform records its children as it is visited. When those children
            // come up later they are skipped, so only the root's direct children are reparented,
            // and deeper objects move along with their parents.
            if (t != m_cardCompoParent.transform && t.childCount > 0)
            {
                for (int i = 0; i < t.childCount; i++)
                {
                    allGrandChildren.Add(t.GetChild(i));
                }
            }

            if (t != m_cardCompoParent.transform && !allGrandChildren.Contains(t))
            {
                t.parent = m_fadableAnimPanel.cachedTransform;
            }

            // Every widget found, nested ones included, is told its parent changed so it can
            // re-resolve its panel after the move.
            UIWidget widget = t.GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.ParentHasChanged();
            }
        }

        // The captain star widgets are refreshed separately through m_captainsInfoUI.
        for (int i = 0; i < m_captainsInfoUI.m_captainStarsKeep.Length; i++)
        {
            UIWidget widget = m_captainsInfoUI.m_captainStarsDiscard[i].transform.GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.ParentHasChanged();
            }

            widget = m_captainsInfoUI.m_captainStarsKeep[i].transform.GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.ParentHasChanged();
            }
        }
    }

    /// <summary>
    /// Reverse of MoveComponentToFadePanel. It returns the fade panel's direct children to
    /// m_cardCompoParent, skipping deeper descendants the same way.
    /// </summary>
    public void MoveComponentsFromFadePanel()
    {
        Transform[] allComponents = m_fadableAnimPanel.cachedTransform.GetComponentsInChildren<Transform>(true);
        List<Transform> allGrandChildren = new List<Transform>();

        foreach (Transform t in allComponents)
        {
            if (t != m_fadableAnimPanel.cachedTransform && t.childCount > 0)
            {
                for (int i = 0; i < t.childCount; i++)
                {
                    allGrandChildren.Add(t.GetChild(i));
                }
            }

            if (t != m_fadableAnimPanel.cachedTransform && !allGrandChildren.Contains(t))
            {
                t.parent = m_cardCompoParent.transform;
            }

            UIWidget widget = t.GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.ParentHasChanged();
            }
        }
    }

#region UIEvents
    void OnPress(bool isPressed)
    {
        if (m_isRoosterPage) return;

        if (isPressed)
        {
            m_isTapOnHold = true;
            m_tapNHoldTime = 0.0f;
            m_lastEventPosition = UICamera.lastEventPosition;
        }
        else
        {
            m_isTapOnHold = false;
        }
    }

    void OnClick()
    {
        // Only single-touch clicks count, so multi-finger touches do not open the card.
        if (UICamera.touchCount == 1) 
        {
            AudioManager.Instance.PlayButtonSound();
            OnTapOnCard();

            m_cardDisplayPage.OnCardClick(m_cardIndex);
        }
    }

#endregion

#region Card Animation

    /// <summary>
    /// Fades the card toward 0.2 alpha and caches its local scale and position for the later
    /// restore. It then scales the card to 2.4 over 0.3 s, lets the page react to the press, and
    /// moves the card to the detailed row.
    /// </summary>
    void OnTapNHold()
    {
        m_tweenScale.enabled = true;
        if (m_tweenAlpha != null)
        {
            m_tweenAlpha.enabled = true;
            m_tweenAlpha.duration = 0.2f;
            m_tweenAlpha.method = UITweener.Method.EaseIn;
            m_tweenAlpha.to = 0.2f;
            m_tweenAlpha.Play();
        }
        m_transScale = m_cachedTransfrom.localScale;
        m_transPosition = m_cachedTransfrom.localPosition;
        TweenScale ts = TweenScale.Begin(m_cachedGameObject, 0.3f, new Vector3(2.4f, 2.4f, 2.4f));
        ts.from = m_transScale;
        m_cardDisplayPage.OnCardPress(m_cardIndex);

        // Target world position: x and z are zero and y is the first detailed card's world y, so
        // the card travels to the centre of the detailed row.
        Vector3 pos = Vector3.zero;
        pos.y = m_cardDisplayPage.m_DetailedCards[0].transform.position.y;

        TweenPosition tp = TweenPosition.Begin(m_cachedGameObject, 0.3f, m_cachedTransfrom.position);
        tp.to = pos;
        tp.from = m_cachedTransfrom.position;
        tp.worldSpace = true;
        tp.ignoreTimeScale = true;
        tp.SetOnFinished(OntoDetailedCardTweenFinished);

        GetComponent<CardAnimation>().CardDraftViewToDetailViewAnimation();
        m_canCallTweenFinished = true;
        m_isAnimating = true;
    }

    /// <summary>
    /// Reverse animation. Alpha goes 0 to 1 and scale goes 2.4 back to the cached scale, both over
    /// 0.5 s, and position runs to the cached local position. The alpha tween's finished callback
    /// restores panel depths.
    /// </summary>
    public void DetailedToNormalAnimation()
    {
        m_panelDepth = gameObject.GetComponent<UIPanel>().depth;
        m_fadableAnimPanelDepth = m_fadableAnimPanel.depth;

        m_canCallTweenFinished = false;
        TweenAlpha alpha = TweenAlpha.Begin(m_cachedGameObject, 0.5f, 1.0f);
        alpha.from = 0.0f;
        alpha.method = UITweener.Method.EaseOut;
        alpha.SetOnFinished(OnCompleteDetailedToNormalAnimation);

        TweenScale scale = TweenScale.Begin(m_cachedGameObject, 0.5f, m_transScale);
        scale.from = new Vector3(2.4f, 2.4f, 2.4f);

        TweenPosition pos = TweenPosition.Begin(m_cachedGameObject, 0.5f, m_transPosition);
        pos.worldSpace = false;

        Vector3 from = Vector3.zero;
        // Example: card index 1 gives diff −310, so the card starts 310 below the detailed row's
        // y. Index 4 starts 310 above it.
        float diff = 310.0f;
        if (m_cardIndex < 3)
        {
            diff *= -1;
        }
        from.y = m_cardDisplayPage.m_DetailedCards[0].transform.position.y + diff;
        pos.from = from;
        pos.to = m_transPosition;

        // Card panel depth 12 and fade panel depth 13 keep the fade panel drawn just over the card
        // while it animates.
        gameObject.GetComponent<UIPanel>().depth = 12;

        m_fadableAnimPanel.depth = 13;
    }

    /// <summary>
    /// Pulls the card components into the fade panel, then replays the shared alpha tween over 0.4
    /// s with its current from/to values.
    /// </summary>
    public void FadeToDetailView()
    {
        MoveComponentToFadePanel();

        if (m_tweenAlpha != null)
        {
            m_tweenAlpha.enabled = true;
            m_tweenAlpha.duration = 0.4f;
            m_tweenAlpha.method = UITweener.Method.EaseOut;
            m_tweenAlpha.Play();
        }
    }

    /// <summary>
    /// Undoes FadeToDetailView. It returns the components to their parent, sets the fade panel
    /// fully opaque and rewinds and disables the alpha tween.
    /// </summary>
    public void ResetFadeToDetailView()
    {
        MoveComponentsFromFadePanel();

        m_fadableAnimPanel.alpha = 1.0f;
        if (m_tweenAlpha != null)
        {
            m_tweenAlpha.ResetToBeginning();
            m_tweenAlpha.enabled = false;
        }
    }
    
    void OnCompleteDetailedToNormalAnimation()
    {
        gameObject.GetComponent<UIPanel>().depth = m_panelDepth;

        m_fadableAnimPanel.depth = m_fadableAnimPanelDepth;
    }

    /// <summary>
    /// Finished callback of the position tween set in OnTapNHold.
    /// </summary>
    void OntoDetailedCardTweenFinished()
    {
        if (!m_canCallTweenFinished)
        {
            return;
        }
        m_canCallTweenFinished = false;

        // The card is made invisible, then snapped back to its cached local position and scale, so
        // it is already in draft layout when it is shown again.
        m_panel.alpha = 0.0f;
        m_cachedTransfrom.localPosition = m_transPosition;
        m_tweenScale.enabled = false;
        m_tweenPosition = null;

        m_fadableAnimPanel.alpha = 1.0f;

        if (m_tweenAlpha != null)
        {
            m_tweenAlpha.ResetToBeginning();
            m_tweenAlpha.enabled = false;
        }

        transform.localScale = m_transScale;

        // Notifies the page before clearing m_isAnimating. After that, Update can time holds
        // again.
        m_cardDisplayPage.OnCardAnimationComplete(m_cardIndex);
        m_isAnimating = false;
    }
#endregion
}
