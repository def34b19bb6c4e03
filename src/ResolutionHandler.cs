/*
 * Stretches the drafting layout to the screen height once at start, using how far the top anchor's
 * doubled y exceeds a 1024-unit reference. The extra height is split: three fifths go to the card
 * trays, and one fifth each moves the card rows apart and lifts the bottom parts. Other elements
 * are then placed from these new values, and a DraftingPage that is the start page throws in its
 * cards only after every position is set.
 */
using UnityEngine;

public class ResolutionHandler : MonoBehaviour {

	public GameObject m_topAnchor;
	public UISprite m_cardTrayRight;
	public UISprite m_cardTrayLeft;
	public GameObject m_upperCards;
	public GameObject m_lowerCards;
	public GameObject m_timerstatusbar;
	public GameObject m_cardsTrayAndcards;
	public GameObject m_bottomParts;
	public GameObject m_detailedCardBottomPoint;
	public GameObject m_detailedCardLine;
	private float m_dist;
	private float m_basicHeight = 1024;

	void Start () {
		// Example: a top anchor at y 568 gives 1136, an extra 112 units, so the trays grow by 67.2
		// before the int cast truncates them, and the card rows and bottom parts shift by 22.4.
		m_dist = 2*m_topAnchor.transform.localPosition.y;
		m_cardTrayRight.height = (int)(Mathf.Abs (m_upperCards.transform.localPosition.y) + Mathf.Abs (m_lowerCards.transform.localPosition.y) + (m_dist - m_basicHeight)*3/5);
		m_cardTrayLeft.height = (int)(Mathf.Abs (m_upperCards.transform.localPosition.y) + Mathf.Abs (m_lowerCards.transform.localPosition.y) + (m_dist - m_basicHeight)*3/5);
		m_upperCards.transform.localPosition = new Vector3 (m_upperCards.transform.localPosition.x, m_cardTrayRight.height/2f - (m_dist - m_basicHeight)*1/5);
		m_lowerCards.transform.localPosition = new Vector3 (m_lowerCards.transform.localPosition.x, -m_cardTrayRight.height/2f + (m_dist - m_basicHeight)*1/5);
		m_cardsTrayAndcards.transform.localPosition = new Vector3 (m_cardsTrayAndcards.transform.localPosition.x, (m_cardTrayRight.height/2f-m_upperCards.transform.localPosition.y)/2);
		m_timerstatusbar.transform.localPosition = new Vector3 (m_timerstatusbar.transform.localPosition.x, m_cardsTrayAndcards.transform.localPosition.y + m_cardTrayLeft.transform.localPosition.y + m_cardTrayLeft.height/2f);
		m_bottomParts.transform.localPosition = new Vector3 (m_bottomParts.transform.localPosition.x, m_bottomParts.transform.localPosition.y + (m_dist - m_basicHeight)*1/5);
		float bottomPointy = -m_topAnchor.transform.localPosition.y;
		m_detailedCardLine.transform.localPosition = new Vector3 (m_detailedCardLine.transform.localPosition.x, (bottomPointy + m_bottomParts.transform.localPosition.y + m_detailedCardBottomPoint.transform.localPosition.y)/2);		
		DraftingPage obj = gameObject.GetComponent<DraftingPage>();
		if (null != obj && obj.isStartPage)
		{
			obj.ThrowInCards();
		}
	}	
}
