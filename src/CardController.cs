/*
 * Switches a card between hand mode, where its collider and CardItem are on and PlayerCard is off,
 * and normal mode, where the reverse holds; CoverflowItem and CardPositionPingPong are turned off
 * in both.
 */
using UnityEngine;
using UI;


public class CardController : MonoBehaviour
{
    public PlayerCard m_playerCardComp;
    public BoxCollider m_colliderComp;
    public CardItem m_cardItemComp;
    public CoverflowItem m_coverflowItemComp;
    public CardPositionPingPong m_pingPongComp;
    Transform m_transform;

    void Awake()
    {
        m_transform = transform;
    }

    void Start()
    {

    }
    /// <summary>
    /// Every component is set explicitly, so the result does not depend on which mode the card was
    /// in before.
    /// </summary>
    public void OnEnterHandCardMode()
    {
        m_playerCardComp.enabled = false;
        m_colliderComp.enabled = true;
        m_cardItemComp.enabled = true;
        m_coverflowItemComp.enabled = false;
        m_pingPongComp.enabled = false;
    }
    public void OnExitHandCardMode()
    {
        m_playerCardComp.enabled = true;
        m_colliderComp.enabled = false;
        m_cardItemComp.enabled = false;
        m_coverflowItemComp.enabled = false;
        m_pingPongComp.enabled = false;
    }
}
