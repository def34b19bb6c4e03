/*
 * Places a board item's UIPanel in draw order relative to its parent UIPanel, avoiding the depth
 * MainController reports for the top card. Awake caches both panels, and SetDepth, GetDepth and
 * IsAtTop need that to have run.
 */
using UnityEngine;
using UI;

public class BoardItem : MonoBehaviour
{
	public int m_index;
	protected Transform m_transform;
	protected UIPanel m_panel;
	public UIWidget m_cardWidget;
	public MainController m_mainController;
	public CardViewController m_cardViewController;
	public UI.UIConstants.ePageIDs m_pageID;
	
	UIPanel m_parentPanel;
	
	public virtual void Awake()
	{
		m_transform = transform;
		CachePanels();
	}
	
	public void SetDepth(int depth)
	{
		int parentDepth = 0;
		
		if(null != m_parentPanel)
		{
			parentDepth = m_parentPanel.depth;
		}
		
		int topCardDepth = 5;
			
		if(m_mainController != null)
		{
			topCardDepth = m_mainController.GetNearDepth() + parentDepth;
		}
		else
		{
			DebugUtility.Log("m_mainController == null");
		}
		
		// Example: a parent depth of 10 and a near depth of 7 put the top at 17, so a requested
		// depth of 7 becomes 17 and is bumped to 18. Without a MainController the top is 5, with
		// no parent offset added.
		int curDepth = depth + parentDepth;
		
		if(curDepth ==  topCardDepth)
		{
			curDepth ++;
		}
		m_panel.depth = curDepth;
	}
	
	public int GetDepth()
	{
		return m_panel.depth;
	}
	
	public bool IsAtTop()
	{
		int parentDepth = 0;
		
		if(null != m_parentPanel)
		{
			parentDepth = m_parentPanel.depth;
		}
		
		// Needs m_mainController set, unlike SetDepth.
		return m_panel.depth ==  (m_mainController.GetNearDepth() + parentDepth);
	}
	
	public void CachePanels()
	{
		m_panel = gameObject.GetComponent<UIPanel>();
		if(null != transform.parent)
		{
			m_parentPanel = transform.parent.gameObject.GetComponent<UIPanel>();
		}
	}
}
