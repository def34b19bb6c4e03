/*
 * Plays a one-off up-and-back hop of a card along its local up axis, with start times staggered by
 * card index. CardItem enables the component, OnEnable resets the timer, and Update switches the
 * component off once the timer passes m_reshuffleDur. Halfway through the hop the card is brought
 * to the top of the draw order.
 */
using UnityEngine;

/*
 * CardPositionPingPong - this class handles ping pong movement of the cards at load time. 
 * 
 */
[RequireComponent(typeof(CardItem))]
public class CardPositionPingPong : MonoBehaviour
{    
    public float m_reshuffleCardDurMult = 0.5f;
    public float m_reshuffleDistance = 175f;
    public float m_reshuffleDur = 0f;
    private float m_timer;
    private CardItem m_cardItem;
    public CardViewController m_cardViewController;
    public MainController m_mainController;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        m_cardItem = gameObject.GetComponent<CardItem>();
    }

    /// <summary>
    /// Raises the enable event.
    /// </summary>
    void OnEnable()
    {
        m_timer = 0f;
    }

    void Update()
    {      
        m_timer += Time.deltaTime;
        
        if (m_timer > m_reshuffleDur)
        {
            // Disabling doesn't end this frame's work; the pose below is still written.
            StopReshuffle();
        }
        
        float distMod = m_cardItem.m_index / 5.0f;
        distMod = 1.0f - distMod;

        float percent = Mathf.Clamp01(m_timer / m_reshuffleDur);
        float pctDistMult = (1.0f - m_reshuffleCardDurMult) * distMod;

        // With the default multiplier of 0.5, card 0 waits half the duration and moves during the
        // second half, card 5 moves during the first half, and the cards between start in
        // proportion.
        percent = Mathf.Clamp01((percent - pctDistMult) / m_reshuffleCardDurMult);
        percent = m_mainController.GetPolyValue(percent, CAConstants.kReshufflePolyFactor);

        // The rising half maps 0–0.5 to 0–1, and the falling half maps 0.5–1 back to 1–0, so the
        // card goes up and comes back.
        if (percent < 0.5f)
        {
            percent *= 2.0f;
        }
        else
        {
            if (!m_cardItem.IsAtTop())
                m_cardViewController.BringCardToTop(m_cardItem);

            percent -= 0.5f;
            percent *= 2.0f;
            percent = (1.0f) - percent;
        }
        

        Vector3 dir = Vector3.up;
        Vector3 distDest = m_cardItem.m_unselectedPosition + dir * m_reshuffleDistance;

        Quaternion rot = Quaternion.FromToRotation(Vector3.up, dir);

        this.transform.localRotation = Quaternion.Lerp(m_cardItem.m_unselectedRotation, rot,  percent);
        this.transform.localPosition = Vector3.Lerp(m_cardItem.m_unselectedPosition, distDest, percent);
    }

    /// <summary>
    /// Stops the reshuffle animation.
    /// </summary>
    private void StopReshuffle()
    {
        enabled = false;
    }
}
