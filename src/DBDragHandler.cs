/*
 * Forwards drag events on a card view to static events, so any subscriber hears drags from every
 * instance. Each event carries the card index read from CardViewController at the moment of the
 * event. A card index of -1 means no drag is in progress, and that is what IsDragging checks.
 */
using UnityEngine;

public class DBDragHandler : MonoBehaviour
{
   public delegate void DragHandler( int cardIndex, Vector2 delta );
    public delegate void DragStartHandler( int cardIndex );
    public static event DragHandler        OnDragged;
    public static event DragStartHandler   OnDragStarted;
    
    public CardViewController m_cardViewController;
    public UI.UIConstants.ePageIDs m_pageID;
    private int m_draggingCard;

    void Start()
    {
        m_draggingCard = -1;
    }


    void OnDragStart()
    {
        // The index is read again on each event rather than kept, so it follows whatever card the
        // controller reports as current.
        m_draggingCard = m_cardViewController.GetCurrentCard();
        if( OnDragStarted != null ) OnDragStarted( m_draggingCard );
    }

    void OnDrag( Vector2 delta )
    {
        m_draggingCard = m_cardViewController.GetCurrentCard();
        if( OnDragged != null ) OnDragged( m_draggingCard, delta );
    }

    void OnDragEnd()
    {
        m_draggingCard = -1;
    }

    public bool IsDragging()
    {
        return m_draggingCard != -1;
    }
}
