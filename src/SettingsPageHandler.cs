/*
 * Rescales the settings page for the screen height, taken as twice the top anchor's y and
 * truncated to int, against a base of 1024.
 */
using UnityEngine;

public class SettingsPageHandler : MonoBehaviour 
{
	public GameObject m_gameIcon;
	public GameObject m_versionLabel;
	public GameObject m_topAnchor,m_creditButton;

	int m_screenHeight;
	int m_baseHeight = 1024;

	void Start () 
	{
		m_screenHeight = (int)(2f * m_topAnchor.transform.localPosition.y);

		// With an anchor at 640 the height is 1280, so an icon at y 200 moves to 250 and is scaled
		// by 1.25.
		m_gameIcon.transform.localPosition = new Vector3 (m_gameIcon.transform.localPosition.x, m_gameIcon.transform.localPosition.y * m_screenHeight / m_baseHeight);
		m_creditButton.transform.localPosition = new Vector3 (m_creditButton.transform.localPosition.x, m_creditButton.transform.localPosition.y * m_screenHeight / m_baseHeight);
		
		float scaleDiff = (float)m_screenHeight/ (float)m_baseHeight;
		m_gameIcon.transform.localScale = new Vector3 (scaleDiff,scaleDiff,m_gameIcon.transform.localScale.z);
		
		m_versionLabel.transform.localScale = Vector3.one; 
	}
	

}
