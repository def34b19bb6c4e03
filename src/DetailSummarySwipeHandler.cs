/*
 * Turns a horizontal swipe over a collider tagged "DetailedSummary" into a page move on the
 * current card's DetailSummaryPageHandler. Each frame, Update picks that handler from the drafting
 * page's centre card, or else from the first coverflow card, and then runs SwipeTouch. SwipeMouse
 * applies the same tests to the mouse but is not called from Update. A swipe is the release
 * position minus the press position, normalized, and it counts only while the handler allows
 * swipes and its counter stays within 0..2.
 */
using UnityEngine;

public class DetailSummarySwipeHandler : MonoBehaviour
{

    /// <summary>
    /// Kept across frames from press to release; if the press starts off the tagged collider, the
    /// last recorded press is used.
    /// </summary>
    private Vector2 m_firstPressPos = new Vector2 ();
    private Vector2 m_secondPressPos = new Vector2 ();
    private Vector2 m_currentSwipe = new Vector2 ();
    public CardDisplayPage m_draftingPage;
    public CoverflowViewController m_coverflowVC;

    private PlayerDetailedCard m_CurrentDetailedPage;
    private DetailSummaryPageHandler m_detailedSummaryPageHandler;

    // Update is called once per frame
    void Update ()
    {
        // logic for swipe
        if(null!= m_draftingPage)
        {            
            // m_centerCardIndex must index m_DetailedCards; when both sources are set, the
            // drafting page wins.
            m_CurrentDetailedPage = m_draftingPage.m_DetailedCards [m_draftingPage.m_centerCardIndex];
            m_detailedSummaryPageHandler =
                    m_CurrentDetailedPage.GetComponent<DetailSummaryPageHandler> ();
        }
        else if(null!= m_coverflowVC)
        {
            m_detailedSummaryPageHandler = m_coverflowVC.m_detailedCards[0].gameObject.GetComponent<DetailSummaryPageHandler>();
        }
        else
        {
            // With neither source set, the handler keeps its last value and SwipeTouch still runs.
            DebugUtility.Log("DetailSummaryHandler: Current summary page not updated!");
        }

        SwipeTouch ();
    }

    public void SwipeMouse ()
    {

        if (Input.GetMouseButtonDown (0)) {

            if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.tag == "DetailedSummary")
                m_firstPressPos = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
        }
        if (Input.GetMouseButtonUp (0)) {
            if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.tag == "DetailedSummary") {
                m_secondPressPos = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);

                m_currentSwipe = new Vector2 (m_secondPressPos.x - m_firstPressPos.x, m_secondPressPos.y - m_firstPressPos.y);
                m_currentSwipe.Normalize ();
                // Normalized y within ±0.5 keeps the drag within 30 degrees of horizontal; e.g.
                // (-100, 40) normalizes to about (-0.93, 0.37) and counts as a left swipe.
                if (m_currentSwipe.x < 0 && m_currentSwipe.y > -0.5 && m_currentSwipe.y < 0.5 && m_detailedSummaryPageHandler.m_isSwipe && m_detailedSummaryPageHandler.m_swipeCounter < 2) {
                    DebugUtility.Log ("left swipe");
                    m_detailedSummaryPageHandler.MoveDetailSummaryDataPageTowardsLeft ();
                    // Cleared at once; OnFinshedTween sets it again when the pages stop.
                    m_detailedSummaryPageHandler.m_isSwipe = false;
                    DebugUtility.Log ("UICamera.lastHit" + UICamera.lastHit.collider.tag);
                }

                if (m_currentSwipe.x > 0 && m_currentSwipe.y > -0.5 && m_currentSwipe.y < 0.5 && m_detailedSummaryPageHandler.m_isSwipe && m_detailedSummaryPageHandler.m_swipeCounter > 0) {
                    DebugUtility.Log ("right swipe");
                    m_detailedSummaryPageHandler.MoveDetailSummaryDataPageTowardsRight ();
                    m_detailedSummaryPageHandler.m_isSwipe = false;
                }
            }           
        }
    }

    public void SwipeTouch ()
    {
        // Only the first touch is read: its position is stored on Began and compared on Ended.
        if (Input.touches.Length > 0) {
            Touch touch = Input.GetTouch (0);
            if (touch.phase == TouchPhase.Began) {
                if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.tag == "DetailedSummary")
                    m_firstPressPos = new Vector2 (touch.position.x, touch.position.y);
            }
            if (touch.phase == TouchPhase.Ended) {
                if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.tag == "DetailedSummary") {
                    m_secondPressPos = new Vector2 (touch.position.x, touch.position.y);
                    // The Vector3 becomes a Vector2 through the implicit conversion, which drops
                    // z.
                    m_currentSwipe = new Vector3 (m_secondPressPos.x - m_firstPressPos.x, m_secondPressPos.y - m_firstPressPos.y);
                    m_currentSwipe.Normalize ();
                    // Same direction, flag and counter tests as SwipeMouse.
                    if (m_currentSwipe.x < 0 && m_currentSwipe.y > -0.5 && m_currentSwipe.y < 0.5 && m_detailedSummaryPageHandler.m_isSwipe && m_detailedSummaryPageHandler.m_swipeCounter < 2) {
                        DebugUtility.Log ("left swipe");
                        m_detailedSummaryPageHandler.MoveDetailSummaryDataPageTowardsLeft ();
                        m_detailedSummaryPageHandler.m_isSwipe = false;
                        DebugUtility.Log ("UICamera.lastHit" + UICamera.lastHit.collider.tag);
                    }
							
                    if (m_currentSwipe.x > 0 && m_currentSwipe.y > -0.5 && m_currentSwipe.y < 0.5 && m_detailedSummaryPageHandler.m_isSwipe && m_detailedSummaryPageHandler.m_swipeCounter > 0) {
                        DebugUtility.Log ("right swipe");
                        m_detailedSummaryPageHandler.MoveDetailSummaryDataPageTowardsRight ();
                        m_detailedSummaryPageHandler.m_isSwipe = false;
                    }
                }          
            }
        }
    }
}
