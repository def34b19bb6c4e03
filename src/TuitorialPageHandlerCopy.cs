/*
 * Runs a swipeable five-page tutorial whose pages are centered by UICenterOnChild. Each frame,
 * Update reads which page is centered, sets the title, moves the large dot to match, and shows or
 * hides the arrow buttons for the first, middle and last pages. The close button appears at once
 * on any launch after the first, which is tracked through a PlayerPrefs key. On the first launch
 * it appears only after page 4 has been reached.
 */
using UnityEngine;

public class TuitorialPageHandlerCopy : MonoBehaviour {
	
	public UIScrollView m_scrollView;
	public UICenterOnChild m_centerOnChild;
	public UILabel m_title;
	
	public GameObject m_bigNavigationDot;
	public GameObject m_closeButton;
	private bool isTuitorialViewedOnce = false;
	
	public GameObject[] m_navigatePages;
	/// <summary>
	/// Both arrays are indexed by the centered page, so the index must stay between 0 and 4. Each
	/// page puts the dot 30 units further right; for example, page 3 puts the dot at x 30.
	/// </summary>
	private int[] m_bigNavigationDotXPos = new int[] {-60, -30, 0, 30, 60}; 
	private string[] m_tuitorialTitle = new string[] {"OVERVIEW", "DRAFTING PLAYERS", "NAMING CAPTAINS", "COMPETING WITH OTHERS", "WINNING PRIZES!"};
	
	public GameObject m_leftNavigationBtn;
	public GameObject m_rightNavigationBtn;
	
	// Use this for initialization
	void Start () {
		// GetInt returns 0 for a missing key. So the first launch only stores 1 and leaves
		// revealing the close button to Update.
		if(PlayerPrefs.GetInt("TuitorialCloseButtonOnFirstLaunch") == 0)
		{
			PlayerPrefs.SetInt("TuitorialCloseButtonOnFirstLaunch", 1);
		}
		else
		{
			m_closeButton.SetActive(true);
			isTuitorialViewedOnce = true;
		}
	}
		
	
	private void TestNavigate() {
		NavigateToPage (4);
	}
	
	
	private int m_currentIndex = 0;
	private int m_index = 0;
	// Update is called once per frame
	void Update () {
		
		m_currentIndex = NGUIToolsExt.CalculateScrollViewCurrentIndex (m_scrollView, m_centerOnChild.transform);
		m_title.text = m_tuitorialTitle[m_currentIndex];
		m_bigNavigationDot.transform.localPosition = new Vector3(m_bigNavigationDotXPos[m_currentIndex], m_bigNavigationDot.transform.localPosition.y);
		
		if(!isTuitorialViewedOnce && m_currentIndex == 4)
		{
			m_closeButton.SetActive(true);
			isTuitorialViewedOnce = true;
		}

		// Re-syncing m_index each frame makes the arrow buttons step from whichever page a swipe
		// left centered.
		m_index = m_currentIndex;
		UpdateNavigationButtons();
	}
	
	private void UpdateNavigationButtons() {
		if(m_currentIndex ==0)
		{
			if (m_leftNavigationBtn.activeSelf) {
				m_leftNavigationBtn.SetActive(false);
			}
			if (!m_rightNavigationBtn.activeSelf) {
				m_rightNavigationBtn.SetActive(true);
			}
		}
		else if(m_currentIndex == m_navigatePages.Length-1)
		{
			if (!m_leftNavigationBtn.activeSelf) {
				m_leftNavigationBtn.SetActive(true);
			}
			if (m_rightNavigationBtn.activeSelf) {
				m_rightNavigationBtn.SetActive(false);
			}
		}
		else
		{
			if (!m_leftNavigationBtn.activeSelf) {
				m_leftNavigationBtn.SetActive(true);
			}
			if (!m_rightNavigationBtn.activeSelf) {
				m_rightNavigationBtn.SetActive(true);
			}
		}
	}
	
	public void NavigatePageOnRightButtonClick()
	{
		if(m_currentIndex < 4)
		{
			m_index++;
			NavigateToPage(m_index);
		}
	}
	
	public void NavigatePageOnLeftButtonClick()
	{
		if(m_currentIndex > 0)
		{
			m_index--;
			NavigateToPage(m_index);
		}
	}
	
	private void NavigateToPage(int pageIndex)
	{
		if(m_navigatePages.Length > 0 && m_currentIndex != pageIndex)
		{
			m_centerOnChild.CenterOn(m_navigatePages[pageIndex].transform);
		}
	}
}
