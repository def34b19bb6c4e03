/*
 * Coordinates the switch between the card view and the coverflow view. It reparents cards between
 * the two controllers, activates and deactivates their hierarchies, and announces the view mode
 * through a static event and SendMessageUpwards. It also moves a semi-transparent highlight
 * background into whichever panel it highlights, sets its panel depth and fades it. It supplies
 * the depth range 5..0 that both views use for card stacking, and it caches ease-out
 * AnimationCurves keyed by exponent.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainController : MonoBehaviour {
	
	private const int m_nearDepth 	= 5;
	private const int m_farDepth		= 0; 
	public UITexture m_semiTransparentBg;
	
	public CoverflowViewController m_coverflowViewController;
	public CardViewController m_cardViewController;
	
	public DBDragHandler	m_dbDragHandler;
	
	private Transform m_semiTransparentBgParent;
	
	private ViewMode m_viewMode;	
	
	public float m_acTimeStep;
	private Dictionary<string, AnimationCurve> m_acCacheDict; 
	
	public delegate void OnViewModeChanged( ViewMode mode );
	public static event OnViewModeChanged ViewModeChanged;
	
	void Start()
	{
		m_cardViewController.gameObject.SetActive(true);

        m_coverflowViewController.transform.parent.gameObject.SetActive(false);
        // SetViewMode acts only on a change, so this notifies listeners only if the field's
        // default value is not kCardView.
        SetViewMode(ViewMode.kCardView);
        m_semiTransparentBgParent = m_semiTransparentBg.transform.parent;
	}
	
	void LateUpdate()
	{
		// Runs after the frame's other updates and pins the background's parent to the world
		// origin wherever it has been reparented.
		m_semiTransparentBgParent.position = Vector3.zero; 
	}
	
	public void SwitchToCoverflowView()
	{
		CardViewController cardCon = m_cardViewController;
		CoverflowViewController coverflowCon = m_coverflowViewController;
		
		if((null != cardCon) && (null != coverflowCon))
		{
			for(int i=0; i<cardCon.m_cardItems.Count; ++i)
			{
				CardItem item = cardCon.GetCardWithIndex(i);
				Transform trans = item.transform;
				// Cards are parented before the coverflow hierarchy is activated, so the
				// coverflow's OnEnable scan finds them.
				trans.parent = coverflowCon.transform;
				
				item.MoveToCoverflow();		

				if(coverflowCon.m_displayDetailedCards)
		        {
					PlayerCard pItem 	= item.gameObject.GetComponent<PlayerCard>();
					pItem.FadeToDetailView();	
				}
			}
            coverflowCon.transform.parent.gameObject.SetActive(true);
			SetViewMode(ViewMode.kCoverflowView);
			
			// call back after the cards animation finished
			Invoke("OnSwitchedToCoverflow", 0.4f);
		}
	}
	
	private void OnSwitchedToCoverflow()
	{
        m_cardViewController.gameObject.SetActive(false);
		m_coverflowViewController.DisplayDetailedCards();
	}
	
	public void SwitchToCardView()
	{
		CardViewController cardCon = m_cardViewController;
		CoverflowViewController coverflowCon = m_coverflowViewController;
		
		if((null != cardCon) && (null != coverflowCon))
		{
			CancelInvoke("OnSwitchedToCoverflow"); // a coverflow left within its 0.4 s
			for(int i=0; i<coverflowCon.m_items.Count; ++i)
			{
				GameObject obj		= coverflowCon.m_items[i].gameObject; 
				Transform trans 	= obj.GetComponent<Transform>();
				CardItem item 		= obj.GetComponent<CardItem>();
				CoverflowItem covItem 	= obj.GetComponent<CoverflowItem>();
				
				trans.parent = cardCon.transform;
				covItem.enabled = false;
				// The CoverflowItem is switched off and the CardItem on, so only the card-view
				// behaviour drives each card.
				item.enabled = true;
			}
			
			Invoke("RepositionCards", 0.1f);
            // Deactivating the coverflow triggers its OnDisable, which restores the strip position
            // and hides the touch catcher.
            coverflowCon.transform.parent.gameObject.SetActive(false);
			cardCon.gameObject.SetActive(true);
			SetViewMode(ViewMode.kCardView);
		}
	}
	
	public int GetNearDepth()
	{
		return m_nearDepth;
	}
	
	public int GetFarDepth()
	{
		return m_farDepth;
	}	
	
	public void HighlightCardInPanel(Transform parentTrans)
	{
		// Skips when the background is already showing, or is already in this panel, so repeated
		// calls restart no fade.
		if(!m_semiTransparentBg.enabled && m_semiTransparentBgParent.parent != parentTrans)
		{
			DebugUtility.Log ("**** HighlightCardInCoverflowView");
			
			m_semiTransparentBgParent.parent = parentTrans;	
			m_semiTransparentBg.enabled = true;
	        AdjustTransparentPanelDepth();
	        DBTweenAlphaByEaseFactor.Begin(m_semiTransparentBg.gameObject, CAConstants.kLargeTime, 0.7f); 
	    }
	}
	
	public void StopHighlight()
	{  
		if(m_semiTransparentBg.enabled)
		{
			DebugUtility.Log ("**** StopHighlightInCoverflowView");
			
			// Returns the background to this object, undoing the reparent done by
			// HighlightCardInPanel.
			m_semiTransparentBgParent.parent = transform;
		    m_semiTransparentBg.enabled = false;
		    DBTweenAlphaByEaseFactor.Begin(m_semiTransparentBg.gameObject, CAConstants.kLargeTime, 0.0f);
	    }
	    
	    
	}
	
	private void AdjustTransparentPanelDepth()
	{
		UIPanel panel 	= m_semiTransparentBgParent.GetComponent<UIPanel>();
		if(null != panel)
		{
			int tDepth	= m_nearDepth;
			
			UIPanel pPare = m_semiTransparentBgParent.parent.GetComponent<UIPanel>();
			if(null != pPare)
			{
				// Stacks the background above its new panel: a parent panel at depth 10 gives
				// depth 15.
				tDepth += pPare.depth;	
			}
			panel.depth = tDepth;
		}
	}
	
	void RepositionCards()
	{
		m_cardViewController.PlaceCardsInPanelWithAnimation();
	}
		
	private void SetViewMode(ViewMode mode)
	{
		if(mode != m_viewMode)
		{
			m_viewMode = mode;
		    NotifyViewModeChanged(m_viewMode);
		    if(ViewMode.kCardView == m_viewMode)
			{
		    	gameObject.SendMessageUpwards("ActivateEventHandler", true, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				gameObject.SendMessageUpwards("ActivateEventHandler", false, SendMessageOptions.DontRequireReceiver);
			}			
		}	
	}
	
	public ViewMode GetViewMode()
	{
	   return m_viewMode;	
	}
		
	private void NotifyViewModeChanged( ViewMode mode )
	{
		if( ViewModeChanged != null )
		{
			ViewModeChanged(mode);
		}
	}
	
	public AnimationCurve GetAnimationCurve(float polyFactor)
	{
		AnimationCurve ac = null;
		
		if(null == m_acCacheDict )
		{
			m_acCacheDict = new Dictionary<string, AnimationCurve>();
		}
		
		// Keys by the float's string form, so values that print the same share one curve.
		if(!m_acCacheDict.TryGetValue(polyFactor.ToString(), out ac))
		{
			ac = CreateAnimationCurve(polyFactor);
			m_acCacheDict[polyFactor.ToString()] = ac;			
		}
		
		return ac;
	}
	
	private AnimationCurve CreateAnimationCurve(float polyFactor)
	{
		DebugUtility.Log("CreateAnimationCurve for " +polyFactor.ToString());
		AnimationCurve ac = new AnimationCurve();
		
		if(null != ac)
		{
			// m_acTimeStep must be positive. A step of 0.1 gives 10 segments and 11 keys at t = 0,
			// 0.1, …, 1.
			int segment 	= Mathf.RoundToInt(1.0f/m_acTimeStep); 
			Keyframe [] frameAry = new Keyframe[segment+1];
			
			for(int seq=0; seq <= segment; ++seq)
			{
				float time = Mathf.Lerp(0, 1, (float)seq/(float)segment);	
				float value = GetPolyValue(time, polyFactor);
				frameAry[seq] = new Keyframe((time), value);
			}
			
			ac.keys = frameAry;
		}
		
		return ac;
	}
	
	public float GetPolyValue(float time, float factor)
	{
		// Computes 1 - (1 - t)^factor, an ease-out from 0 to 1 for positive factor. With factor 2
		// and t = 0.5 the result is 0.75.
		float value = 1-time;
		value = Mathf.Pow(value, factor);
		value = 1-value;
		return value;
	}	
}
