using UnityEngine;

public class CongratulationPageResolutionhandler : MonoBehaviour
{

    public GameObject m_topAnchor;
    public UISprite m_cardTrayRight;
    public UISprite m_cardTrayLeft;
    public GameObject m_upperTextPart;
    public GameObject m_lowerTextAndButton;
    int m_screenHeight;
    int m_basicHeight = 1024; // default card tray height wrt 1024 screenheight.

    // Use this for initialization
    void Start ()
    {

        // these are just used for the card tray trnaslation in other resolution
        m_screenHeight = (int)(2 * (m_topAnchor.transform.localPosition.y));
        m_cardTrayRight.height = (int)((float)(m_cardTrayRight.height * m_screenHeight) / (float)m_basicHeight); 
        m_cardTrayLeft.height = (int)((float)(m_cardTrayLeft.height * m_screenHeight) / (float)m_basicHeight); 
		
        //these are just used for the upper texts and buttons in other resolution
        m_upperTextPart.transform.localPosition = new Vector3 (m_upperTextPart.transform.localPosition.x , m_upperTextPart.transform.localPosition.y * m_screenHeight / m_basicHeight);
        m_lowerTextAndButton.transform.localPosition = new Vector3 (m_lowerTextAndButton.transform.localPosition.x , m_lowerTextAndButton.transform.localPosition.y * m_screenHeight / m_basicHeight);
    }
		
}
