/*
 * Shifts the bottom parts by one fifth of the gap between the screen height (twice the top
 * anchor's y) and 1024. It then places the card line midway between the mirrored top and the
 * bottom point.
 */
using UnityEngine;

public class RosterResolutionHandler : MonoBehaviour 
{
	public GameObject m_topAnchor;
	public GameObject m_bottomParts, m_detailedCardBottomPoint;
	public GameObject m_detailedCardLine;
	float m_dist;
	float m_basicHeight = 1024f;

	void Start () 
	{
		m_dist = 2f * m_topAnchor.transform.localPosition.y;

		// An anchor at 600 gives a height of 1200, which moves the bottom parts up by (1200 −
		// 1024) / 5 = 35.2.
		m_bottomParts.transform.localPosition = new Vector3 (m_bottomParts.transform.localPosition.x, m_bottomParts.transform.localPosition.y + ((m_dist - m_basicHeight) * (1f/5f)));
		float top =-m_topAnchor.transform.localPosition.y;
		m_detailedCardLine.transform.localPosition = new Vector3 (m_detailedCardLine.transform.localPosition.x, (top + m_bottomParts.transform.localPosition.y + m_detailedCardBottomPoint.transform.localPosition.y)/2f);
	}
}
