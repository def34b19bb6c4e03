/*
 * Scales the roster layout once at start by twice the top anchor's y divided by 1024. Tray
 * heights, the bottom parts' y, and each card's y and x/y scale are multiplied by that factor,
 * while z scale is left unchanged. Example: an anchor y of 568 gives 1.109375, so an 800-unit tray
 * becomes 887 after int truncation.
 */
using UnityEngine;

public class RosterPageResolutionHandler : MonoBehaviour
{
	public GameObject[] m_cards;
	public UISprite m_cardTrayRight;
	public UISprite m_cardTrayLeft;
	public GameObject m_topAnchor;
	public GameObject m_bottomParts;

	private float m_basicHeight = 1024;
		
	void Start ()
	{
		m_cardTrayLeft.height = (int)(2 * m_topAnchor.transform.localPosition.y * m_cardTrayLeft.height/(m_basicHeight));
		m_cardTrayRight.height = (int)(2 * m_topAnchor.transform.localPosition.y * m_cardTrayRight.height/(m_basicHeight));
		m_bottomParts.transform.localPosition = new Vector3 ( m_bottomParts.transform.localPosition.x, (int)(2*m_topAnchor.transform.localPosition.y*m_bottomParts.transform.localPosition.y/m_basicHeight));
		for (int index = 0; index < m_cards.Length; index++) 
		{
			// Positions are truncated to whole units, but scales are not.
			m_cards[index].transform.localPosition = new Vector3( m_cards[index].transform.localPosition.x, (int)((2 * m_topAnchor.transform.localPosition.y * m_cards[index].transform.localPosition.y)/m_basicHeight));
			m_cards[index].transform.localScale = new Vector3( (m_cards[index].transform.localScale.x * 2 * m_topAnchor.transform.localPosition.y / m_basicHeight), (m_cards[index].transform.localScale.y * 2 * m_topAnchor.transform.localPosition.y/m_basicHeight), m_cards[index].transform.localScale.z);
		}
	}
}
