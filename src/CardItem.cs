/*
 * Moves one hand card between stationary, selected, zoomed and coverflow states by tweening its
 * transform toward marker transforms. CardViewController's static touch events and DBDragHandler's
 * drag events reach every card, and each card first checks the page and card index. SwitchState
 * then starts the matching Move method. Each Move clears the previous tween's callbacks and sets
 * m_isInTransition, and the tween's finish callback clears that flag again. Drag handling ignores
 * input while the flag is set. When a zoomed card is released with no card under the touch, the
 * coverflow controller takes over, and MoveToCoverflow ends by disabling this component and
 * enabling CoverflowItem.
 */
using UnityEngine;

public class CardItem : BoardItem {
    /// <summary>
    /// Decides how a card reaches kSelected: kOneStep eases from its current pose to the resting
    /// marker, and kTwoStep rises from stationary to the raised selected marker.
    /// </summary>
    private enum SelectedStateTransition
    {
        kOneStep = 0,
        kTwoStep
    }

    /// <summary>
    /// Each marker is created on first use as a sibling of the card, and tweens take its position,
    /// rotation and scale as their target. Because each marker is built only once, later changes to
    /// m_unselectedPosition or m_selectedPosition don't move an existing marker.
    /// </summary>
    private Transform m_animStartTransform;
    private Transform m_animEndTransform;
    private Transform m_animSelectedTransform;
    
    /// <summary>
    /// SwitchState writes this only after starting the new move, so code inside its switch still
    /// sees the previous state.
    /// </summary>
    private CardState m_state;
    
    private int m_originalWidth;
    private int m_originalHeight;
    #region ping pong pos anim
    /// <summary>
    /// PlayDepthResetAnimation only enables this component, and the component disables itself when
    /// its timer runs out.
    /// </summary>
    private CardPositionPingPong m_depthResetAnim;
    #endregion

    // transition state
    private bool m_isInTransition;

    #region transform
    /// <summary>
    /// CardViewController's layout fills these fields. The two poses feed the markers, and m_minX,
    /// m_maxX and m_maxY end up in screen pixels for touch hit-testing.
    /// </summary>
    public Vector3 m_unselectedPosition;
    public Vector3 m_selectedPosition;
    public Quaternion m_unselectedRotation;
    public float m_minX;
    public float m_maxX;
    public float m_maxY;
    #endregion

    #region drag support
    /// <summary>
    /// The screen position that HandleOnDragged measures vertical travel from.
    /// </summary>
    private Vector2 m_dragStartPosition;
    #endregion

    // AWAKE ---------------------------------------------------------------------
    public override void Awake()
    {
        base.Awake();
        // PlayDepthResetAnimation relies on this component being on the same object.
        m_depthResetAnim = gameObject.GetComponent<CardPositionPingPong>();
    }
    
    // START ---------------------------------------------------------------------
    void Start()
    {
    	// Every card begins at rest, so the first touch on it takes the stationary-to-selected
    	// path.
    	m_state = CardState.kStationary;	
    	m_isInTransition = false;
    	
    	// Store original sizes since will initialize as Handcard (49,80) but go to 
    	// Stationary (147x240), then to zoomed (221x360).
        m_originalWidth = m_cardWidget.width;
        m_originalHeight = m_cardWidget.height;
    }
    
    // ENABLE -------------------------------------------------------------------
    void OnEnable()
    {        
        // Register for touches being entered...
        CardViewController.OnTouchEntered += TouchEnterHandler;
        CardViewController.OnTouchExit += TouchExitHandler;
        
        // Register for drag
        DBDragHandler.OnDragged += HandleOnDragged;
        DBDragHandler.OnDragStarted += HandleOnDragStarted;
        
        // The collider is off because touches are matched against the screen-space bounds stored
        // on the card, not by physics.
        collider.enabled = false;
        
        CachePanels();
    }
    
    // DISABLE -------------------------------------------------------------------
    void OnDisable() 
    {
        // Unregister
        CardViewController.OnTouchEntered -= TouchEnterHandler;
        CardViewController.OnTouchExit -= TouchExitHandler;
        DBDragHandler.OnDragged -= HandleOnDragged;
        // The events are static, so unsubscribing here stops disabled cards, including cards
        // handed over to CoverflowItem, from reacting.
        DBDragHandler.OnDragStarted -= HandleOnDragStarted;
    }
    
    // GETSTATE -------------------------------------------------------------------
    public CardState GetState()
    {
        return m_state;
    }
    
    // PLAYDEPTHRESETANIMATION -------------------------------------------------------------------
    public void PlayDepthResetAnimation()
    {
        m_depthResetAnim.enabled = true;
    }
    
    // GETANIMSELECTEDTRANSFORM-------------------------------------------------------------------
    private Transform GetAnimSelectedTransform()
    {
        // The marker copies m_selectedPosition on the first call, so layout must have run before
        // the card first rises.
        if (null == m_animSelectedTransform)
        {
            string objectName = string.Format("Card{0}_AnimSelectedMarker", m_index);
            
            GameObject markerObject = new GameObject(objectName);
            m_animSelectedTransform = markerObject.transform;
            m_animSelectedTransform.parent = m_transform.parent;
            m_animSelectedTransform.localPosition = m_selectedPosition;
            m_animSelectedTransform.localScale = Vector3.one * CAConstants.kSelectedScale;
            m_animSelectedTransform.localRotation = Quaternion.identity;
        }
        
        return m_animSelectedTransform;
    }
    
    // GETANIMENDTRANSFORM -------------------------------------------------------------------
    private Transform GetAnimEndTransform()
    {
        if (null == m_animEndTransform)
        {
            string objectName = string.Format("Card{0}_AnimEndMarker", m_index);
            
            GameObject markerObject = new GameObject(objectName);
            m_animEndTransform = markerObject.transform;
            m_animEndTransform.parent = m_transform.parent;
            
            // The resting pose lies a fraction kRestingInterp of the way from the unselected to
            // the selected position. For example, a fraction of 0.5 with y=0 and y=100 gives y=50.
            Vector3 betweenPos =  Vector3.Lerp(m_unselectedPosition, m_selectedPosition, CAConstants.kRestingInterp);
            
            m_animEndTransform.localPosition = betweenPos;
            m_animEndTransform.localScale = Vector3.one * CAConstants.kSelectedScale;
            m_animEndTransform.localRotation = Quaternion.identity;
        }
        
        return m_animEndTransform;
    }
    
    // GETANIMSTARTTRANSFORM-------------------------------------------------------------------
    private Transform GetAnimStartTransform()
    {
        if ( null == m_animStartTransform )
        {
            string objectName = string.Format( "Card{0}_AnimStartMarker", m_index );

            GameObject markerObject = new GameObject( objectName );
        	m_animStartTransform = markerObject.transform;
        	m_animStartTransform.parent = m_transform.parent;
        	// The start marker keeps the fan rotation and unit scale, so moving down restores the
        	// card's original angle and size.
        	m_animStartTransform.localPosition = m_unselectedPosition;
        	m_animStartTransform.localScale = Vector3.one;
        	m_animStartTransform.localRotation = m_unselectedRotation;
        }
        
        return m_animStartTransform;
   	}
    
    // MOVEDOWNTOSELECTED-------------------------------------------------------------------
    private void MoveDownToSelected() 
    {
        // Clearing first means the earlier TweenTransform's finish callback can't fire partway
        // through this move and reset the transition flag too early.
        RemoveAllTweenCallbacks();
        
        DBTweenByEaseFactor tween = DBTweenByEaseFactor.Begin(gameObject, CAConstants.kLargeTime, m_transform, GetAnimEndTransform());
    	tween.AddOnFinished( OnMovedDownToSelected );
    	m_isInTransition = true;    
    }
    
    // MOVEDOWN-------------------------------------------------------------------
    private void MoveDown()
    {
        RemoveAllTweenCallbacks();
        
        m_isInTransition = true;
        
        TweenTransform transTween = TweenTransform.Begin( gameObject, CAConstants.kMovedownTime, m_transform, GetAnimStartTransform() );
        transTween.method = UITweener.Method.Linear;
        // The method is Linear, so the easing shape comes entirely from the curve the main
        // controller builds from kMoveDownPolyFactor.
        transTween.animationCurve = m_mainController.GetAnimationCurve( CAConstants.kMoveDownPolyFactor );
        transTween.AddOnFinished( OnMovedDown );
    }
        
    // MOVEUPTOSELECTED-------------------------------------------------------------------
    private void MoveUpToSelected() 
    {
        RemoveAllTweenCallbacks();
        m_isInTransition = true;

        DBTweenUpToSelected tween = DBTweenUpToSelected.Begin( gameObject, CAConstants.kMoveupSelectedTime, m_transform, GetAnimSelectedTransform() );
        tween.method = UITweener.Method.Linear;
        tween.animationCurve = m_mainController.GetAnimationCurve( CAConstants.kMoveupSelectedPolyFactor );
        tween.AddOnFinished( OnMoveUpToSelected );
    }
    
    // MOVETOZOOMED-------------------------------------------------------------------
    private void MoveToZoomed() 
   	{
   		RemoveAllTweenCallbacks();
        m_isInTransition = true;
            
        // The target is CardViewController's shared marker at its local origin, scaled by
        // kZoomedScale, so every zoomed card ends up in the same place.
        DBTweenByEaseFactor tween = DBTweenByEaseFactor.Begin(gameObject, CAConstants.kLargeTime, m_transform, m_cardViewController.m_animZoomedTransform);
        tween.AddOnFinished( OnMovedToZoomed );
   	}
   	
    // MOVETOSELECTED-------------------------------------------------------------------
   	private void MoveToSelected( SelectedStateTransition trans)
   	{
   		// kOneStep eases down to the resting marker; any other value rises to the selected marker.
   		if ( trans == SelectedStateTransition.kOneStep )
   		{
   			MoveDownToSelected();
   		}
   		else
   		{
   			MoveUpToSelected();
   		}
   	}
    
    // ONMOVEDOWNTOSELECTED-------------------------------------------------------------------
    private void OnMovedDownToSelected( ) 
    {
        // Each finish callback only clears the flag, which lets drag events change state again.
        m_isInTransition = false;
    }
    
    // ONMOVEUPTOSELECTED-------------------------------------------------------------------
    private void OnMoveUpToSelected( ) 
   	{
   		m_isInTransition = false;
   	}
    
    // ONMOVEDOWN-------------------------------------------------------------------
    private void OnMovedDown()
    {
        m_isInTransition = false;
    }
    
    // ONMOVEDOWNSELECTED-------------------------------------------------------------------
	private void OnMovedDownSelected( ) 
    {
        m_isInTransition = false;
    }
    
    // ONMOVEDTOZOOMED-------------------------------------------------------------------
    private void OnMovedToZoomed()
    {
        m_isInTransition = false;
    }
    
    // REMOVEALLTWEENCALLBACKS-------------------------------------------------------------------
    public void RemoveAllTweenCallbacks()
    {
        // onFinished is walked backwards because RemoveOnFinished shrinks the list. The component
        // is then destroyed at once, so a Begin call later in the same frame creates a fresh tween
        // instead of reusing this one.
        TweenTransform tween = gameObject.GetComponent<TweenTransform>();
        // no tween- may have come from stationary -> zoomed
        if (null != tween)
        {
            for (int i = tween.onFinished.Count - 1; i >= 0; --i)
            {
                EventDelegate ev = tween.onFinished[i];
                if (ev != null)
                    tween.RemoveOnFinished(ev);
            }

            tween.enabled = false;
            Object.DestroyImmediate(tween);
        }
    }

    // SWITCHSTATE -------------------------------------------------------------------
    public void SwitchState( CardState newState )
    {
        // Asking for the current state again does nothing, so repeated drag events don't restart a
        // tween.
        if (newState != m_state)
        {
            DebugUtility.Log("Switch state old " + m_state + " new " + newState);
 
            // Unhighlight the card if it's being zoomed or coverflow'd            
            if ( m_state == CardState.kZoomed || m_state == CardState.kCoverflow )
                m_mainController.StopHighlight();
                        
            // The kCoverflow case only changes the highlight; MoveToCoverflow, which calls this
            // method, does the movement itself.
            switch ( newState )
            {
                case CardState.kStationary:
                    MoveDown();
                    break;
                    
                case CardState.kSelected:
                	// From stationary the card rises to the selected marker. From zoomed or
                	// coverflow it eases to the resting marker instead.
                	if ( m_state == CardState.kStationary )
                	{
                		MoveToSelected(SelectedStateTransition.kTwoStep);
                	}
                	else
                	{
                		MoveToSelected(SelectedStateTransition.kOneStep);
                	}               
                    break;
                    
                case CardState.kZoomed:
                    MoveToZoomed();    
                    m_mainController.HighlightCardInPanel( m_cardViewController.transform );
                    break;
                    
                case CardState.kCoverflow:
                    m_mainController.HighlightCardInPanel( m_mainController.m_coverflowViewController.transform );
                    break;
                    
                default:
                    DebugUtility.Log( "Unknown switch state!!" );
                    break;  
            }
            
            m_state = newState;
        }
    }
    
    // TOUCHENTERHANDLER-------------------------------------------------------------------
    private void TouchEnterHandler( int cardIndex )
    {
        // Cards on every page receive these static events, so a card that isn't on the current
        // page ignores them.
        if (m_pageID != GameLoopNavigationBar.instance.GetCurrentPage().PageID)
        {
            return;
        }
        
        if ( cardIndex == m_index )
        {
            if ( m_state == CardState.kStationary )
            {
                SwitchState(CardState.kSelected);
            }
            
            // get drag start position here
            if ( m_mainController.m_dbDragHandler.IsDragging() )
            {
                // If a drag is already running when the touch reaches this card, the baseline is
                // reset so vertical travel is counted from here.
                m_dragStartPosition = UICamera.lastEventPosition;
            }
        }
    }
    
    // TOUCHEXITHANDLER -------------------------------------------------------------------
    private void TouchExitHandler( int cardIndex )
    {
        if (m_pageID != GameLoopNavigationBar.instance.GetCurrentPage().PageID)
        {
            return;
        }
        
        if ( cardIndex == m_index )
        {
        	// GetCurrentCard returns -1 when no card is under a touch, as happens after the finger
        	// lifts.
        	DebugUtility.Log("Touch exit " + cardIndex + " State " + m_state + " current card " + m_cardViewController.GetCurrentCard());
        	if ( m_state == CardState.kSelected )
        	{
        		SwitchState( CardState.kStationary );
        	}
        	else if ( m_state == CardState.kZoomed )
        	{
                // we're leaving the zoomed card & touch is up - change to coverflow
                if (m_cardViewController.GetCurrentCard() == -1)
                {
                    SwitchToCoverflowAnimation();
                }
                else
                {
                    // The touch moved onto another card instead of lifting, so the zoomed card
                    // drops back to rest rather than opening coverflow.
                    SwitchState( CardState.kStationary );
                }
        	}
        }
    }
    
    // MOVETOCOVERFLOW -------------------------------------------------------------------
    public void MoveToCoverflow()
   	{
   		RemoveAllTweenCallbacks();
   		
        // The flag is set before SwitchState, which here only updates the highlight; the tween
        // below does the movement.
        m_isInTransition = true;
        
        SwitchState(CardState.kCoverflow);

   		CoverflowViewController cfController = m_mainController.m_coverflowViewController;
 
        Transform markerTransform = cfController.m_markers[m_index];

		float scale = CAConstants.kMaxScale;
		// Only the card at the controller's seq keeps full kMaxScale, and the others are shrunk by
		// kUnselectedCoverflowScale. For example, with 2 and 0.5 they would end at scale 1.
		if ( cfController.seq != m_index )
			scale *= CAConstants.kUnselectedCoverflowScale;		// this card is smaller
		
		// The scale is written onto the marker so the tween moves the card's scale toward it along
		// with position and rotation.
		markerTransform.localScale = 1f * Vector3.one * scale;
		
        TweenTransform tween = TweenTransform.Begin( gameObject, CAConstants.kCoverflowTime, m_transform, markerTransform );
   
        tween.AddOnFinished( OnMovedToCoverflow );
   	}
   	
   	// ONMOVEDTOCOVERFLOW -------------------------------------------------------------------
   	private void OnMovedToCoverflow()
   	{
        m_isInTransition = false;
 
        TweenTransform tween = gameObject.GetComponent<TweenTransform>();
        
        if ( null != tween )
        {
            tween.RemoveOnFinished(new EventDelegate( this, "OnMovedToCoverflow"));
        }
        
   		CoverflowItem item = gameObject.GetComponent<CoverflowItem>();
    	// Disabling this component runs OnDisable, which drops the touch and drag subscriptions
    	// before CoverflowItem takes over.
    	enabled = false;
   		item.enabled = true;
   	}
   	
   	// SWITCHTOCOVERFLOWANIMATION -------------------------------------------------------------------
   	private void SwitchToCoverflowAnimation()
   	{
   		CoverflowViewController controller = m_mainController.m_coverflowViewController;
   		
   		// All of these values are set before UpdateCoverflowMarkers, so the markers are laid out
   		// with them, and seq picks which card MoveToCoverflow keeps at full size.
   		controller.seq = m_index;
        // The spacing is half a full-size card plus 96% of half a shrunken card, which is slightly
        // under edge-to-edge. For example, width 100, kMaxScale 2 and shrink 0.5 give 100 + 48 =
        // 148.
        controller.cellWidth = m_cardWidget.width * CAConstants.kMaxScale * 0.5f + m_cardWidget.width * CAConstants.kMaxScale * 0.5f * CAConstants.kUnselectedCoverflowScale * 0.96f;
        controller.cellHeight = m_cardWidget.height * CAConstants.kMaxScale;
        // CoverflowItem reads downScale once in its Start.
        controller.downScale = 0.3f;
        controller.cellTotal = m_cardViewController.m_cardItems.Count;
   		controller.UpdateCoverflowMarkers();
   		
   		m_mainController.SwitchToCoverflowView();
   	}
   	
   	// HANDLEONDRAGSTARTED-------------------------------------------------------------------
    private void HandleOnDragStarted(int cardIndex)
    {
        if (m_pageID != GameLoopNavigationBar.instance.GetCurrentPage().PageID)
        {
            return;
        }
        
        if (m_index == cardIndex)
        {
            if (m_state == CardState.kSelected || m_state == CardState.kZoomed)
            {
                // The baseline is left alone while a tween runs, so a drag that begins mid-move is
                // measured from an earlier point.
                if (!m_isInTransition)
                {
                    m_dragStartPosition = UICamera.lastEventPosition;
                }
            }
        }
    }
    
    // HANDLEONDRAGGED -------------------------------------------------------------------
    private void HandleOnDragged(int cardIndex, Vector2 delta)
    {
        if (m_pageID != GameLoopNavigationBar.instance.GetCurrentPage().PageID)
        {
            return;
        }
        
        if (m_index == cardIndex)
        {
            if (m_state == CardState.kSelected || m_state == CardState.kZoomed)
            {
                if (!m_isInTransition)
                {
                	// Screen y grows upward, so this is upward travel. Travel past
                	// kZoomDragThreshhold zooms the card; anything less, including downward
                	// movement, keeps it selected or returns it there.
                	Vector2 dragVector = UICamera.lastEventPosition - m_dragStartPosition;	
                	
                    // increased it to 44; at 20, every touch (except pixel-perfect) went into zoomed state
                	if (dragVector.y > CAConstants.kZoomDragThreshhold)
                	{
                		SwitchState(CardState.kZoomed);
                	}
                	else
                	{
                		SwitchState(CardState.kSelected);
                	}
                }
            }
        }
    }
}
