/*
 * Drives a horizontal coverflow strip: the child CoverflowItem cards sit one cellWidth apart, and
 * the whole container slides left by seq × cellWidth so that card seq is centred. OnPress records
 * where a drag starts and OnDrag tracks where it is now. On release, Drop turns the drag into a
 * step of seq, a switch back to card view, or a re-centre. Each step calls BringCardToTop, which
 * sets every card's draw depth, and it does the same for the matching detailed card.
 * DisplayDetailedCards and DisplayPlayerCards swap the player cards for detailed copies placed on
 * the m_markers positions, and swap them back.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CoverflowViewController : MonoBehaviour {

	private Transform mTrans;
	private bool mIsDragging;

	public List<CoverflowItem> m_items;
	public float cellWidth 	= 160.0f;
	public float cellHeight	= 300.0f;
	public float downScale	= 0.4f;
	/// <summary>
	/// Reset to the number of found items on each InitCoverflowView call.
	/// </summary>
	public int cellTotal	= 6;
	
	/// <summary>
	/// Index of the centred card, kept within 0..cellTotal-1 by Drop.
	/// </summary>
	public int seq 	= 3;
	
	/// <summary>
	/// Rest position of the container, captured in Awake, used as the base for every slide and
	/// restored in OnDisable.
	/// </summary>
	public Vector3 mLocalPosition;
	private Vector3 mDragStartPosition;
	private Vector3 mDragPosition;
	
	public List<Transform> m_markers;
	
	public MainController m_mainController;
	public List<CoverflowItem> m_detailedCards;
	public bool m_displayDetailedCards;
	
	public CoverflowTouchCatcher m_touchCatcher;
	
	/// <summary>
	/// The container re-scans its children on every enable, so cards parented in before activation
	/// are picked up.
	/// </summary>
	void OnEnable()
	{
		InitCoverflowView(true);
		
		if(seq < m_items.Count)
		{
			m_mainController.HighlightCardInPanel(transform);	
		}
		
		m_touchCatcher.gameObject.SetActive(true);
	}
	
	void OnDisable()
	{
		// Undoes the slide, so the next InitCoverflowView starts from the rest position.
		mTrans.localPosition = mLocalPosition;
		
		m_touchCatcher.gameObject.SetActive(false);
	}
		
	void Awake()
	{
		mTrans			= transform;
		mLocalPosition 	= mTrans.localPosition;
	}

	/// <summary>
	/// With seq 3 and cellWidth 160 the container moves 480 units left of its rest x, bringing the
	/// card at local x 480 to the rest x.
	/// </summary>
	void SetPosition(bool isMotion)
	{
		Vector3 newPos = mLocalPosition;
		newPos -= new Vector3(seq * cellWidth, 0, 0);
		
		if(isMotion)
		{
			TweenPosition.Begin(gameObject, 0.3f, newPos);
		}
		else
		{
			mTrans.localPosition = newPos;	
		}
	}

	public void InitCoverflowView(bool repositionForAnimation = false)
	{
		// Each card's m_index follows the order GetComponentsInChildren returns, and later lookups
		// go by m_index rather than by list position.
		CoverflowItem [] coverAry = gameObject.GetComponentsInChildren<CoverflowItem>();
		
		m_items = new List<CoverflowItem>(coverAry);
		int idx = 0;
		foreach(CoverflowItem cItem in m_items)
		{
			cItem.downScale 	= downScale;
			cItem.m_index		= idx;
			++idx;
		}
		
		cellTotal = m_items.Count;
        var boxCollider         = gameObject.GetComponent<BoxCollider>();
        // The collider spans every cell: 6 cells of 160 give width 960 centred at 400, midway
        // between the first cell at 0 and the last at 800.
        boxCollider.size        = new Vector3(cellWidth * cellTotal, cellHeight, 1.0f);
        boxCollider.center      = new Vector3(cellWidth * (cellTotal -1) * 0.5f, 0, 0);
        boxCollider.enabled     = true;
        SetPosition(false);
		mIsDragging = false;

        // Removes any slide tween still running, so it cannot override the snap that was just
        // made.
        TweenPosition tp = gameObject.GetComponent<TweenPosition>();
        if (null != tp)
        {
            Object.Destroy(tp);
        }
		
		if(repositionForAnimation)
		{
			// Shifts each card's local x by minus the container's x, so the container's x plus the
			// card's x equals the card's previous local x and the cards do not jump when the
			// container snaps.
			RepositionForAnimation();
		}
	}

	void Drop()
	{
		// Both points come from ray origins, so the delta is in world units, not pixels.
		Vector3 delta = mDragPosition - mDragStartPosition;
		
		// A rightward swipe moves to the previous card and a leftward swipe to the next one, and
		// at either end the step is refused. Failing both, a downward drag leaves the coverflow
		// without re-centring, and anything else just re-centres on the current seq.
		if(delta.x > CAConstants.kCoverflowSwipeThreshhold && seq > 0)
		{
			--seq;
		}
		else if(delta.x < -CAConstants.kCoverflowSwipeThreshhold && seq < cellTotal -1)
		{
			++seq;
		}
		else if(delta.y < -0.06f)
		{
			Invoke("SwitchToCardView", 0.1f);
			return;
		}
		
		CoverflowItem item = GetCardWithIndex(seq);
		BringCardToTop(item);
		
		if(m_displayDetailedCards)
		{
			CoverflowItem ditem = GetDetailedCardWithIndex(seq);
			if(ditem.gameObject.activeSelf) // else DisplayDetailedCards brings it to the top once it lays them out
				BringDetailedCardToTop(ditem);
		}
		
		SetPosition(true);
	}

	void OnDrag(Vector2 delta)
	{
		// Only touch IDs -1 and 0 update the drag.
		if(UICamera.currentTouchID == -1 || UICamera.currentTouchID == 0)
		{
			mIsDragging = true;
			Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastEventPosition);
			float dist = 0f;
			// GetPoint(0) is the ray's origin.
			mDragPosition = ray.GetPoint(dist);          
		}
	}
	
	/// <summary>
	/// A press resets the drag point to the start point, so a press with no drag gives a zero
	/// delta. Drop runs only on a release that followed a drag, and the flag is cleared either way.
	/// </summary>
	void OnPress (bool isPressed)
	{
		Collider col = collider;
		if (col != null)
		{
			if (isPressed)
			{
				Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastEventPosition);
				float dist = 0f;
				mDragStartPosition = ray.GetPoint(dist);
				mDragPosition = mDragStartPosition;
			}
			else if (mIsDragging) 
			{
				Drop();
			}
			
			mIsDragging = false;
		}
	}

	public void InvokeSwitchToCardView()
	{
		Invoke("SwitchToCardView", 0.1f);	
	}
	
	void SwitchToCardView()
	{
		// Restores the player cards before MainController reparents m_items back to the card view.
		DisplayPlayerCards();
		m_mainController.SwitchToCardView();
		
		m_mainController.StopHighlight();
	}

	/// <summary>
	/// Reorders the list so that the chosen card comes first, then spreads depths from near to far.
	/// With 6 cards and near 5, far 0, positions 0..5 get depths 5, 4, 3, 2, 1, 0, and Max(1, …)
	/// avoids dividing by zero when only one card exists.
	/// </summary>
	void BringCardToTop(CoverflowItem card)
	{
		m_items.Remove(card);
		m_items.Insert(0, card);
		
		MainController main = m_mainController;
	
		for(int i=0; i<m_items.Count; ++i)
		{
			int depth = Mathf.RoundToInt(Mathf.Lerp(main.GetNearDepth(), main.GetFarDepth(), i/Mathf.Max(1.0f, m_items.Count-1.0f))); 
			m_items[i].SetDepth(depth);
		}
	}
	
	void RepositionForAnimation()
	{
		for(int i=0; i<m_items.Count; ++i)
		{
			Transform trans 		= m_items[i].transform;
			Vector3 pos 			= trans.localPosition;
			pos.x -= mTrans.localPosition.x;
			trans.localPosition 	= pos;
		}
	}

	/// <summary>
	/// Searches by m_index because BringCardToTop reorders m_items. Returns null when no card
	/// matches.
	/// </summary>
	public CoverflowItem GetCardWithIndex(int cardIndex)
	{
		CoverflowItem pItem = null;
		foreach(CoverflowItem item in m_items)
		{
			if(cardIndex == item.m_index)
			{
				pItem = item;
				break;
			}
		}
		
		return pItem;
	}
	
	public void UpdateCoverflowMarkers()
	{
		// Rebuilds the markers only when the card count changed. Marker i sits at i × cellWidth,
		// the same spacing SetPosition assumes.
		if(cellTotal != m_markers.Count)
		{
			m_markers = new List<Transform>();
			
			for(int i = 0; i < cellTotal; ++i)
			{
				float posX = i * cellWidth;
				string objName	= string.Format("Card{0}_CoverflowMarker", i);
			
				GameObject obj	= new GameObject(objName);
				Transform trans = obj.transform;
				trans.parent 			= transform;
				trans.localPosition 	= new Vector3(posX, 0.0f, 0.0f);
                trans.localScale 		= Vector3.one * CAConstants.kMaxScale;
				trans.localRotation 	= Quaternion.identity;
				
				m_markers.Add(trans);
			}
		}
	}
	
	public void DisplayDetailedCards()
	{
        if(m_displayDetailedCards)
		{
			// Expects at least cellTotal detailed cards and markers. Each detailed card copies the
			// identity of the matching player card, and only the centred one is shown at full
			// scale.
			for(int i = 0; i < cellTotal; ++i)
			{
				CoverflowItem item = GetCardWithIndex(i); // the card at marker i, whatever its depth order
				m_detailedCards[i].transform.parent 			= transform;
				m_detailedCards[i].transform.localPosition 		= m_markers[i].localPosition;
				
				if(i == seq)
				{
					m_detailedCards[i].transform.localScale 	= Vector3.one;
				}
				else
				{
					m_detailedCards[i].transform.localScale 	= Vector3.one * item.downScale;				
				}
				
				m_detailedCards[i].m_index						= item.m_index;
				m_detailedCards[i].m_pageID						= item.m_pageID;
				m_detailedCards[i].downScale					= item.downScale; 
				m_detailedCards[i].CachePanels();
				
				m_detailedCards[i].gameObject.SetActive(true);
				
				PlayerDetailedCard pItem 	= m_detailedCards[i].gameObject.GetComponent<PlayerDetailedCard>();
				if(null != pItem)
				{
					pItem.FadeInToDetailView();	
				}
				
				// Indexed by list position, so across the whole loop every player card ends up
				// hidden.
				m_items[i].gameObject.SetActive(false);
				
				CardItem cardItem = m_items[i].gameObject.GetComponent<CardItem>();
				if(null != cardItem)
				{
					cardItem.RemoveAllTweenCallbacks();	
				}
			}
			
			CoverflowItem ditem = GetDetailedCardWithIndex(seq);
			BringDetailedCardToTop(ditem);
		}
	}
	
	public void DisplayPlayerCards()
	{
        if(m_displayDetailedCards)
		{
			for(int i = 0; i < cellTotal; ++i)
			{
				m_detailedCards[i].transform.parent 			= transform.parent;
				m_detailedCards[i].transform.localPosition 	= Vector3.zero;
				
				m_detailedCards[i].gameObject.SetActive(false);
				m_items[i].gameObject.SetActive(true);
				
				PlayerDetailedCard pDetailedItem 	= m_detailedCards[i].gameObject.GetComponent<PlayerDetailedCard>();
				if(null != pDetailedItem)
				{
					pDetailedItem.ResetFadeInToDetailView();
				}
				
				PlayerCard pPlayerItem	= m_items[i].gameObject.GetComponent<PlayerCard>();
				if(null != pPlayerItem)
				{
					pPlayerItem.ResetFadeToDetailView();	
				}
			}
			
			// Sorting by m_index undoes BringDetailedCardToTop's reordering, which
			// DisplayDetailedCards relies on because it reads m_detailedCards by position.
			m_detailedCards = m_detailedCards.OrderBy(cfItem => cfItem.m_index).ToList();
		}
	}
	
	void BringDetailedCardToTop(CoverflowItem card)
	{
		m_detailedCards.Remove(card);
		m_detailedCards.Insert(0, card);
		
		MainController main = m_mainController;
	
		for(int i=0; i<m_detailedCards.Count; ++i)
		{
			int depth = Mathf.RoundToInt(Mathf.Lerp(main.GetNearDepth(), main.GetFarDepth(), i/Mathf.Max(1.0f, m_detailedCards.Count-1.0f))); 
			m_detailedCards[i].SetDepth(depth);
		}
	}
	
	CoverflowItem GetDetailedCardWithIndex(int cardIndex)
	{
		CoverflowItem pItem = null;
		foreach(CoverflowItem item in m_detailedCards)
		{
			if(cardIndex == item.m_index)
			{
				pItem = item;
				break;
			}
		}
		
		return pItem;
	}
}
