/*
 * Drives a paged tutorial popup. Each frame, Update reads which page the scroll view has centered.
 * It then shows or hides the left and right arrows for the first, middle and last pages. It also
 * slides a highlight dot to that page's x position. The arrow click handlers step one page from
 * the centered page and ask UICenterOnChild to center the target.
 */
using UnityEngine;

public class PopupTutorialNavHandler : MonoBehaviour 
{
	public UIScrollView			m_scrollView;
	public UICenterOnChild		m_centerOnChild;
	public ePopupTutorialType 	m_tutPopupType;
	public GameObject[]			m_navigatePages;
	public GameObject			m_bigNavigationDot;
	public GameObject 			m_leftNavigationBtn;
	public GameObject 			m_rightNavigationBtn;

	int 			m_currentIndex;
	/// <summary>
	/// Target page for the arrow buttons; Update overwrites it with the centered index each frame,
	/// so every click moves exactly one page from where the view currently sits.
	/// </summary>
	int 			m_index;

	/// <summary>
	/// Dot x offsets are 30 units apart; the current page index selects the entry, so it must stay
	/// within the table's length.
	/// </summary>
	int[]			m_bigDot5PageXPos ={-60, -30, 0, 30, 60};
	int[]			m_bigDot8PageXPos ={-105,  -75, -45, -15, 15, 45, 75 ,105};

	void OnEnable()
	{
		m_scrollView.ResetPosition();
	}
	
	void Update () 
	{
		m_currentIndex = (NGUIToolsExt.CalculateScrollViewCurrentIndex(m_scrollView, m_centerOnChild.transform));
		m_index = m_currentIndex;

		UpdateNavigationButtons();
	}

	void UpdateNavigationButtons()
	{
		// With a single page, index 0 is also the last index, but this branch wins and the right
		// arrow stays visible.
		if(m_currentIndex == 0)
		{
			if(m_leftNavigationBtn.activeSelf)
			{
				m_leftNavigationBtn.SetActive(false);	
			}
			if(!m_rightNavigationBtn.activeSelf)
			{
				m_rightNavigationBtn.SetActive(true);
			}
		}
		else if((m_currentIndex == (m_navigatePages.Length - 1)))
		{
			if(!m_leftNavigationBtn.activeSelf)
			{
				m_leftNavigationBtn.SetActive(true);	
			}
			if(m_rightNavigationBtn.activeSelf)
			{
				m_rightNavigationBtn.SetActive(false);
			}
		}
		else
		{
			if(!m_leftNavigationBtn.activeSelf)
			{
				m_leftNavigationBtn.SetActive(true);	
			}
			if(!m_rightNavigationBtn.activeSelf)
			{
				m_rightNavigationBtn.SetActive(true);
			}
		}
		
		// The app-introduction popup uses the 8-position table and every other type uses 5. For
		// example, page 2 of a 5-page popup puts the dot at x = 0.
		if(m_tutPopupType == ePopupTutorialType.ePopupTutorialType_appIntroduction)
		{
			m_bigNavigationDot.transform.localPosition = new Vector3(m_bigDot8PageXPos[m_currentIndex], m_bigNavigationDot.transform.localPosition.y);
		}
		else
		{
			m_bigNavigationDot.transform.localPosition = new Vector3(m_bigDot5PageXPos[m_currentIndex], m_bigNavigationDot.transform.localPosition.y);
		}
	}

	public void OnRightButtonClick()
	{
		if (m_currentIndex < m_navigatePages.Length - 1) {
						m_index++;
						NavigateToPage (m_index);
				}
	}
	
	public void OnLeftButtonClick()
	{
		if (m_currentIndex > 0) {
						m_index--;
						NavigateToPage (m_index);
				}
	}

	private void NavigateToPage(int pageIndex)
	{
		// Does nothing when there are no pages or the target is already the centered page.
		if(m_navigatePages.Length > 0 && m_currentIndex != pageIndex)
		{
			m_centerOnChild.CenterOn(m_navigatePages[pageIndex].transform);
		}
	}
}
