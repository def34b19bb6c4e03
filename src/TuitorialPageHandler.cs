/*
 * Runs a five-page tutorial. Each frame it sets the title and the position of a highlight dot from
 * the centered page index. The close button is shown immediately on every launch after the first.
 * On the first launch it appears only once the user reaches the last page.
 */
using UnityEngine;

public class TuitorialPageHandler : MonoBehaviour 
{
	public UIScrollView m_scrollView;
	public UICenterOnChild m_centerOnChild;
	public UILabel  m_title;
	public GameObject m_bigNavigationDot;
	public GameObject m_closeButton;

	bool isTuitorialViewedOnce;

	string[] m_tuitorialTitle = {"OVERVIEW","DRAFTING PLAYERS", "NAMING CAPTAINS", "COMPETING WITH OTHERS", "WINNING PRIZES!"};

	int[] m_bigNavigationDotXPos = {-60, -30, 0, 30, 60};

	void Start () 
	{
		// The PlayerPrefs key reads 0 only until it is set here, so only the very first Start
		// skips the early close button.
		if(PlayerPrefs.GetInt("TuitorialCloseButtonOnFirstLaunch") == 0){
			PlayerPrefs.SetInt("TuitorialCloseButtonOnFirstLaunch", 1);
		} else {
			m_closeButton.SetActive(true);
			isTuitorialViewedOnce = true;
		}
	}

	void Update () 
	{
		int currentIndex = (NGUIToolsExt.CalculateScrollViewCurrentIndex(m_scrollView, m_centerOnChild.transform));
		// Both tables have five entries, so the centered index must be between 0 and 4.
		m_title.text = m_tuitorialTitle[currentIndex];
		m_bigNavigationDot.transform.localPosition = new Vector3(m_bigNavigationDotXPos[currentIndex], m_bigNavigationDot.transform.localPosition.y);
		if(!isTuitorialViewedOnce)
		{
			// Index 4 is the last page; reaching it once is enough to show the close button for
			// the rest of this run.
			if(currentIndex == 4)
			{
				m_closeButton.SetActive(true);
				isTuitorialViewedOnce = true;
			}
		}
	}
}
