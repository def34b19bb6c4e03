/*
 * Scales and moves the draft lobby's widgets once, in Start, so a layout made for a 1024-unit-high
 * screen fits the real height. Start first derives the screen height from the top anchor. It then
 * places the upper text midway along the anchor, summary and divider offsets. Fonts, the detailed
 * text height and the lower widgets' y positions are scaled by screen height over 1024. The log
 * object is placed from the same three offsets, divided by 1.35.
 */
using UnityEngine;

public class DraftLobbyResolutionHandler : MonoBehaviour
{
	public GameObject m_topAnchor;
	public GameObject m_upperTextPart;
	public GameObject m_lowerTextAndButton;
	public GameObject mScreenDeviderLine;
	public UILabel m_detailedText;
	public UILabel m_summary;
	public UILabel m_nextItemText;
	public GameObject m_timer;
	public GameObject m_buttons;
	public GameObject m_logGO;

	private int m_screenHeight;
	private int m_basicHeight = 1024;
	private int m_difference;

	void Start() {
		// The screen height is twice the top anchor's local y. For example, y 568 gives 1136, so
		// the difference from the base height is 112.
		m_screenHeight = (int)(2.0f * m_topAnchor.transform.localPosition.y);
		m_difference = m_screenHeight - m_basicHeight;
		// The two-argument Vector3 leaves z at 0. The y is half the sum of the anchor, summary and
		// divider offsets.
		m_upperTextPart.transform.localPosition = new Vector3 ( m_upperTextPart.transform.localPosition.x, (m_topAnchor.transform.localPosition.y + m_summary.transform.localPosition.y + mScreenDeviderLine.transform.localPosition.y)/2);
		// The cast to float comes after the int multiply, so 300 * 1136 / 1024 gives 332.8,
		// truncated to 332.
		m_detailedText.height = (int)((float)(m_detailedText.height * m_screenHeight)/(float)m_basicHeight);
		m_detailedText.fontSize = (int)((float)(m_detailedText.fontSize * m_screenHeight)/(float)m_basicHeight);
		// This text grows by only half the extra height. With 1136 the factor is (1136 - 56) /
		// 1024, so a 30-point font becomes 31.
		m_nextItemText.fontSize = (int)((float)(m_nextItemText.fontSize * ( m_screenHeight - m_difference/2))/(float)m_basicHeight);

		m_lowerTextAndButton.transform.localPosition = new Vector3 (
			m_lowerTextAndButton.transform.localPosition.x,
			m_lowerTextAndButton.transform.localPosition.y * m_screenHeight / m_basicHeight);

		m_nextItemText.transform.localPosition = new Vector3 (
			m_nextItemText.transform.localPosition.x,
			m_nextItemText.transform.localPosition.y * m_screenHeight / m_basicHeight);

		m_timer.transform.localPosition = new Vector3 (
			m_timer.transform.localPosition.x,
			m_timer.transform.localPosition.y * m_screenHeight / m_basicHeight );

		m_buttons.transform.localPosition = new Vector3 (
			m_buttons.transform.localPosition.x,
			m_buttons.transform.localPosition.y * m_screenHeight / m_basicHeight);

		m_logGO.transform.localPosition = new Vector3 (
			m_logGO.transform.localPosition.x,
			(m_topAnchor.transform.localPosition.y + m_summary.transform.localPosition.y + mScreenDeviderLine.transform.localPosition.y)/1.35f);
	}
}
