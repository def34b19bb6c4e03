using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This is a primary logic controller which checks for touches and beings animations
/// </summary>
public class CardViewController : MonoBehaviour
{
    // Delegate
    public delegate void TouchEnterHandler(int cardIndex);
    public delegate void TouchExitHandler(int cardIndex);
    
    // Editor variables
    public GameObject m_cardItemPrefab;
    public List<CardItem> m_cardItems;
    public int m_cardCount = 6;
    public float m_cardsWidth = 320.0f;      // orig 25.0f;
    public float m_cardsHeight = 102.0f;     // orig 8.0f;
    public float m_fanAmount = 0.25f;
    // end editor variables
    
    // Used for changes in state
    private int m_lastCardIndex;
    private int m_currentCardIndex;
    
    public Camera m_camera;

    // move to main controller?
    public Transform m_animZoomedTransform;
    public Transform m_animCoverflowTransform;

    // support for turning touch on and off
    private bool m_enableTouchHandling;
	
    // needed for shuffle
    IEnumerator m_resetAnimEnumerator;
    private bool m_needsReshuffling;
    
    public Transform m_cardYOffsetAnchor;
    
    public MainController m_mainController;
    public UI.UIConstants.ePageIDs m_pageID;
    
    // Touch events
    public static event TouchEnterHandler OnTouchEntered;
    public static event TouchExitHandler OnTouchExit;
    
    // Start is called before the first frame update
    void Start()
    {
        m_lastCardIndex = -1;
        m_currentCardIndex = -1;
        m_enableTouchHandling = true; // InitCardsView's depth reset then turns it off for its animation

        InitCardsView();
        InitAnimMarkers();
     
        m_resetAnimEnumerator = null;
        m_needsReshuffling = false;
    }
    
    // Update is called once per frame
    void Update()
    {
        int currentCardIndex = -1;
        
        if (m_pageID != GameLoopNavigationBar.instance.GetCurrentPage().PageID ||
            UI.UIPageHandler.GetInstance().IsShowingModalPage())
        {
            return;
        }
        
        if (Input.touchCount > 0)
        {
            if (m_enableTouchHandling)
            {
                // stop card reset routine
                if (m_resetAnimEnumerator != null)
                {
                    StopCoroutine(m_resetAnimEnumerator);
                    m_resetAnimEnumerator = null;
                }
                
                currentCardIndex = GetTouchedCard();
                
                if (currentCardIndex != -1)
                {
                    m_needsReshuffling = true;
                }
            }           
        }
        else
        {
            // If we touched anything, and all cards are stationary, then jump to reshuffling cards (after a pause)
            if ( m_needsReshuffling && IsAllCardsStationary() )
            {
                if (m_resetAnimEnumerator == null)
                {
                    m_resetAnimEnumerator = ResetCardsAfterDelay( CAConstants.kReshuffleDelay );
                    StartCoroutine( m_resetAnimEnumerator );
                }
            }
        }
        
        m_currentCardIndex = currentCardIndex;
       
        // Notify enter and exit of touch action
        if (m_lastCardIndex != m_currentCardIndex)
        {
            // Notify that the cardIndex has been touched - for each card to get event and wake themselves up
            NotifyTouchExit(m_lastCardIndex);
            NotifyTouchEnter(m_currentCardIndex);
            m_lastCardIndex = m_currentCardIndex;
            
            if (m_currentCardIndex != -1)
            {
                AutoSingletonManager<AudioManager>.Instance.PlayButtonSound();
            }
        }
    }
    
    // InitCardsView-----------------------------------------------------
    public void InitCardsView()
    {
        if (m_cardItems.Count == 0)
        {
            m_cardItems = new List<CardItem>();
            
            for (int i = 0; i < m_cardCount; ++i)
            {
                GameObject cardItemGo = Instantiate(Resources.Load("Prefab/CardItem")) as GameObject;
                UITexture texture = cardItemGo.GetComponent<UITexture>();
                    string textureName = string.Format("Texture/Card_{0}", i);

                Texture cardTexture = Resources.Load(textureName) as Texture;
                    if (null == cardTexture)
                    {
                        Debug.LogWarning("Could not find the card texture " + textureName);
                    }

                texture.mainTexture = cardTexture;
                texture.color = new Color(Random.Range(0.75f, 1.0f),
                    Random.Range(0.75f, 1.0f),
                    Random.Range(0.75f, 1.0f));
                    
                cardItemGo.transform.parent = this.transform;
                cardItemGo.transform.localPosition = Vector3.zero;
                cardItemGo.transform.localScale = Vector3.one;
    
                CardItem cardItem = cardItemGo.GetComponent<CardItem>();
                cardItem.m_index = i;
                                
                m_cardItems.Add(cardItem);
            }
        }
        else
        {
            // It should be a list of card items already, with their prefab components, if we've called InitCardsView before
            // just need to set their index to be correct
            
            for (int i = 0; i < m_cardItems.Count; ++i)
            {  
                CardItem cardItem = m_cardItems[i];
                cardItem.m_index = i;
            }
        }
        
        // Drag and drop cards
        for (int i = 0; i < m_cardItems.Count; i++)
        {
            CardItem card = m_cardItems[i];
            card.m_cardViewController = this;
            card.m_mainController = m_mainController;
            card.m_pageID = m_pageID;
            
            CardPositionPingPong pingpong = card.gameObject.GetComponent<CardPositionPingPong>();
            pingpong.m_cardViewController = this;
            pingpong.m_mainController = m_mainController;
        }
        
        PlaceCardsInPanel();
        AdjustDepthForOrientation();
        SwitchCardsToHandsViewMode();
    }

    // IsAllCardsStationary -------------------------------------------------------------------
    public bool IsAllCardsStationary()
    {
        bool allStationary = true;

        for (int i = 0; i < m_cardItems.Count; ++i)
        {
            CardItem thisCard = m_cardItems[i];
            if (null != thisCard)
            {
                if (thisCard.GetState() != CardState.kStationary)
                {
                    allStationary = false;
                    break;
                }
            }
        }

        return allStationary;
    }

    // GetCurrentCard -------------------------------------------------------------------
    public int GetCurrentCard()
    {
        return m_currentCardIndex;
    }
    
    // GetLastCard -------------------------------------------------------------------
    public int GetLastCard()
    {
        return m_lastCardIndex;
    }

    // Needs to be called after PlaceCardsInPanel (depends on how many cards we have)
    public void PlaceCardsInPanelWithAnimation()
    {
        for (int i = 0; i < m_cardItems.Count; ++i)
        {
            CardItem card = m_cardItems[i];
            card.SwitchState(CardState.kStationary);
        }
    }
    
    // depth can change on a per-card basis
    public void BringCardToTop(CardItem card)
    {
        // Remove the card we're putting at the top of the list
        m_cardItems.Remove(card);

        // Insert it at the top       
        m_cardItems.Insert(0, card);
        
        // Easy enough to set each card's depth- 
        MainController main = m_mainController;
        for (int i = 0; i < m_cardItems.Count; ++i)
        {
            int destDepth = Mathf.RoundToInt(Mathf.Lerp(main.GetNearDepth(), main.GetFarDepth(), (float)i / (float)(m_cardItems.Count - 1)));
            
            CardItem item = m_cardItems[i];
            item.SetDepth(destDepth);
        }
    }
    
    public CardItem GetCardWithIndex(int cardIndex)
    {
        CardItem card = null;
        
        for (int i = 0; i < m_cardItems.Count; i++)
        {
            CardItem c = m_cardItems[i];
            if (cardIndex == c.m_index)
            {
                card = c;
                break;
            }
        }
        
        return card;
    }
    
    // PRIVATE FUNCTIONS --------------------------------------------------------
    // PLACECARDSINPANEL -------------------------------------------------------------------
    /// <summary>
    /// Places the cards in panel.
    /// </summary>
    private void PlaceCardsInPanel()
    {
        // m_cardsWidth = 320. /5 = 64 per card.
        float widthPerCard = m_cardsWidth / 5.0f;
        
        Vector3 left = new Vector3(-m_cardsWidth * 0.5f, 0.0f, 0.0f);
        Vector3 right = new Vector3(m_cardsWidth * 0.5f, 0.0f, 0.0f);
        
        // Go through each card item
        for (int i = 0; i < m_cardItems.Count; i++)
        {
            // Set up references to transform and cardItem
            CardItem cardItem = m_cardItems[i];
            Transform cardXform = cardItem.transform;
            
            // Initial position - no height set.
            
            // Maths to calculate where the anchor point was before
            // Anchors specified y = -4 originally, inset by 0.75f
            float yOffset =  -m_cardYOffsetAnchor.localPosition.y;
            
            Vector3 dirFromPercent = Vector3.left;
            float fullPercent = i / 5.0f;
            if (fullPercent > 0.5f)
            {
                fullPercent = 1.0f - fullPercent;
                dirFromPercent = Vector3.right;
            }
            
            float height = Mathf.Lerp(0.0f, m_cardsHeight, Mathf.Clamp01(fullPercent / 0.4f));
            
            cardXform.localPosition = Vector3.Lerp(left, right, i/5.0f) + (Vector3.up * (height - yOffset));
            cardItem.m_unselectedPosition = cardXform.localPosition;
            cardItem.m_selectedPosition = cardItem.m_unselectedPosition + (Vector3.up * cardItem.transform.localScale.y * cardItem.m_cardWidget.height * 1.45f);
            
            Quaternion fanRotation = Quaternion.FromToRotation(Vector3.up, Vector3.Lerp(Vector3.up, dirFromPercent, m_fanAmount));
            cardXform.localRotation = Quaternion.Lerp(fanRotation, Quaternion.identity, fullPercent);
            cardItem.m_unselectedRotation = cardXform.localRotation;
            
            // Set this card's depth - cards to lessen sorting order of overlapping cards
            MainController main = m_mainController; 
            int destDepth = Mathf.RoundToInt(Mathf.Lerp(main.GetNearDepth(), main.GetFarDepth(), i / 5.0f));
            cardItem.SetDepth(destDepth);

            if (i == 0)
            {
                cardItem.m_minX = float.MinValue;
            }
            else
            {
                cardItem.m_minX = cardItem.m_unselectedPosition.x - (widthPerCard * 0.5f);
            }
            
            if (i == 5)
            {
                cardItem.m_maxX = float.MaxValue;
            }
            else
            {
                cardItem.m_maxX = cardItem.m_unselectedPosition.x + (widthPerCard * 0.5f);
            }
            
            // Max Y = localPosition of where the card is, from top of the screen (canvas-wise) - with a margin for pulled up cards.
            cardItem.m_maxY = m_cardsHeight - yOffset + ((cardXform.localScale.y * cardItem.m_cardWidget.height) * 0.6f);
            
            // Convert from Canvas/Unity space, to real screen space...
            Transform canvasTransform = UIRoot.list[0].transform;
            Vector3 min = m_camera.WorldToScreenPoint(canvasTransform.TransformPoint(new Vector3(cardItem.m_minX, cardItem.m_maxY, 0f)));
            Vector3 max = m_camera.WorldToScreenPoint(canvasTransform.TransformPoint(new Vector3(cardItem.m_maxX, cardItem.m_maxY, 0f)));
            cardItem.m_minX = min.x;
            cardItem.m_maxX = max.x;
            cardItem.m_maxY = max.y;
        }
    }
    
    // ADJUSTDEPTHFORORIENTATION -------------------------------------------------------------------
    private void AdjustDepthForOrientation()
    {
        DisableTouchHandling();
        
        // This is how depthResetAnim is able to set all cards to animate and reset their depths
        for (int i = m_cardItems.Count - 1; i >= 0; --i)
        {
            CardItem cardItem = GetCardWithIndex(i);
            cardItem.PlayDepthResetAnimation();
        }
        
        Invoke("EnableTouchHandling", 0.4f);
    }
    
    // SWITCHCARDSTOHANDSVIEWMODE --------------------------------------------------------
    void SwitchCardsToHandsViewMode()
    {
        for (int i = 0; i < m_cardItems.Count; ++i)
        {
            CardItem cardItem = m_cardItems[i];
            CardController controller = cardItem.gameObject.GetComponent<CardController>();
            
            if (null != controller)
            {
                controller.OnEnterHandCardMode();
            }
        }
    }
    
    // NotifyTouchEnter ---------------------------------------------------------------------
    private void NotifyTouchEnter(int cardIndex)
    {
        if (OnTouchEntered != null)
        {
            OnTouchEntered(cardIndex);
        }
    }

    // NotifyTouchExit ---------------------------------------------------------------------
    private void NotifyTouchExit(int cardIndex)
    {
        if (OnTouchExit != null)
        {
            OnTouchExit(cardIndex);
        }
    }

    // private
    // ResetCardsAfterDelay ---------------------------------------------------------------------
    /// <summary>
    /// Resets the cards after delay.
    /// </summary>
    /// <returns>The cards after delay.</returns>
    /// <param name="resetDelay">Reset delay.</param>
    IEnumerator ResetCardsAfterDelay(float resetDelay = 1f)
    {
        yield return new WaitForSeconds(resetDelay);

        AdjustDepthForOrientation();
        DebugUtility.Log("**** ResetCardsAfterDelay");
        
        m_resetAnimEnumerator = null;
        m_needsReshuffling = false;
    }
    
    // GETTOUCHEDCARD ---------------------------------------------------------------------
    private int GetTouchedCard()
    {
        int index = -1;
        Vector3 pos = Input.mousePosition;

        // If there's extra space at the top
        if (m_cardItems != null)
        {
            float topLocation = m_cardItems[0].m_maxY;
            if (pos.y <= topLocation)
            {
                for (int i = 0; i < m_cardItems.Count; i++)
                {
                    CardItem card = m_cardItems[i];
                    if (pos.x > card.m_minX && pos.x < card.m_maxX)
                    {
                        index = card.m_index;
                        break;
                    }
                }
            }
        }
        
        return index;
    }
    
    // INITANIMMARKERS -------------------------------------------------------------------
    private void InitAnimMarkers()
    {
        // This marker is for centering the card scaled 2x - used to bring the card into the center and zoom it
        GameObject markerObject = new GameObject("AnimZoomedMarker");
        m_animZoomedTransform = markerObject.transform;
        m_animZoomedTransform.parent = this.transform;
        m_animZoomedTransform.localPosition = Vector3.zero;
        m_animZoomedTransform.localScale = Vector3.one * CAConstants.kZoomedScale;
        
        // This marker is for centering the card scaled 2.4x - used to bring the card into the center and then coverflow.
        GameObject markerObject2 = new GameObject("AnimCoverflowMarker");
        m_animCoverflowTransform = markerObject2.transform;
        m_animCoverflowTransform.parent = this.transform;
        m_animCoverflowTransform.localPosition = Vector3.zero;
        m_animCoverflowTransform.localScale = Vector3.one * CAConstants.kMaxScale;
    }
    
    // ENABLETOUCHHANDLING -------------------------------------------------
    private void EnableTouchHandling()
    {
        m_enableTouchHandling = true;
    }
    
    // DISABLETOUCHHANDLING -------------------------------------------------
    private void DisableTouchHandling()
    {
        m_enableTouchHandling = false;
    }
}
