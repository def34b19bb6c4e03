/*
 * Scales the home screen layout from a 1024-unit design height to the real UI height, taken as
 * twice the top anchor's local y. For example, y 384 gives 768 and a factor of 0.75. The icon and
 * credit button then move from y 200 to y 150, and the icon is scaled by 0.75.
 */
using UnityEngine;

public class HomePageHandler : MonoBehaviour
{
    public GameObject m_gameIcon;
    public GameObject m_versionLabel;
    public GameObject m_topAnchor;
    public GameObject m_creditButton;

    private int m_screenHeight;
    private int m_baseHeight = 1024;


    void Start()
    {
        m_screenHeight = (int)(2 * m_topAnchor.transform.localPosition.y);
        m_gameIcon.transform.localPosition = new Vector3(m_gameIcon.transform.localPosition.x, m_gameIcon.transform.localPosition.y * m_screenHeight / m_baseHeight);
        m_creditButton.transform.localPosition = new Vector3(m_creditButton.transform.localPosition.x, m_creditButton.transform.localPosition.y * m_screenHeight / m_baseHeight);

        float fScale = ((float)m_screenHeight / (float)m_baseHeight);
        m_gameIcon.transform.localScale = new Vector3(fScale, fScale, m_gameIcon.transform.localScale.z);
        m_versionLabel.transform.localScale = Vector3.one;
    }
}
