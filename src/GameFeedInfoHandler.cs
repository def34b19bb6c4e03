/*
 * Adds game feed rows to a scrolling grid and scrolls so the newest row shows. Entries come either
 * directly or through an overload keyed by position and time slot. That overload adds each time
 * slot at most once per position. The static m_instance is set in Awake and cleared in OnDestroy.
 * An empty-feed label shows only while the grid has no children.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameFeedInfoHandler : MonoBehaviour
{
	public GameObject m_gridGameFeed;
	public GameObject m_GameFeedScrollView;
	private int m_moveGameFeedPanalBy = 0;
	private int m_addedCellCount = 0;
	public static GameFeedInfoHandler m_instance;
	public UILabel m_emptyGameFeedLabel;
	private const int kAddCellCount = 6;
	/// <summary>
	/// There is one list per position, from 0 to 5, holding the time slots already shown. It stays
	/// null until Start runs, so keyed adds made before Start are ignored.
	/// </summary>
	private List<string>[] m_feedTimeSlotList;
	private float m_delay = 4.9f;
	
	void Awake ()
	{
		m_instance = this;
	}
	
	void Start ()
	{
		m_feedTimeSlotList = new List<string>[kAddCellCount];
		for(int i=0; i<kAddCellCount; i++)
		{
			m_feedTimeSlotList[i] = new List<string>();
		}
	}
	
	void OnDestroy()
	{
		// Destroy all child
		foreach (Transform child in m_gridGameFeed.transform) {
			Destroy(child.gameObject);
		}
		if(m_feedTimeSlotList!=null)
		{
			for(int i=0;i<kAddCellCount; i++)
			{
				m_feedTimeSlotList[i].Clear();
			}
		}
		m_instance = null;
	}
	
	void OnEnable()
	{
		// The label is updated each time the panel is enabled, because rows can be added while the
		// panel is hidden.
		if(m_gridGameFeed.transform.childCount == 0)
		{
			m_emptyGameFeedLabel.gameObject.SetActive(true);
		}
		else
		{
			m_emptyGameFeedLabel.gameObject.SetActive(false);
		}
			
	}
	
	public void AddGameFeed(string name, string feedData)
	{
		// The name must not be null, since ToUpper is called on it. It is shown in bold before the
		// feed text.
		string gameFeedStr = "[b]" + name.ToUpper() + "[/b] " + feedData;
		
		GameObject gameFeed = Instantiate(Resources.Load("GameFeed/GameFeedCell",typeof(GameObject))) as GameObject;
		gameFeed.transform.parent = m_gridGameFeed.transform;
		gameFeed.transform.localPosition = new Vector3(0,0,0);
		gameFeed.transform.localScale = new Vector3(1,1,1);
		
		// The scroll target moves down by one cell height per added row. With a cell height of 40,
		// it is -120 after three rows.
		m_moveGameFeedPanalBy = m_moveGameFeedPanalBy - (int)Mathf.Abs(m_gridGameFeed.GetComponent<UIGrid>().cellHeight);
		m_gridGameFeed.GetComponent<UIGrid>().repositionNow = true;
		// The grid's widget height matches the child count times the cell height, so the scroll
		// area covers every row.
		m_gridGameFeed.GetComponent<UIWidget>().height = (int)Mathf.Abs(m_gridGameFeed.GetComponent<UIGrid>().cellHeight * m_gridGameFeed.transform.childCount);
		
		gameFeed.GetComponent<GameFeedCell>().m_cellLabel.text = gameFeedStr;
		// The scroll view springs to the new target with a strength of 3.
		SpringPanel.Begin(m_GameFeedScrollView,new Vector3(0,m_moveGameFeedPanalBy,0), 3.0f);
		m_emptyGameFeedLabel.gameObject.SetActive(false);
	}
	
	public void AddGameFeed(int position, string name, string feedData, string timeSlot)
	{
		// The position must be from 0 to 5, or indexing the slot list throws. The time slot is
		// recorded only after the row is added.
		if((m_feedTimeSlotList!= null)&&(!HasGameFeedForTimeSlot(position, timeSlot)))
		{
			AddGameFeed(name, feedData);
			m_feedTimeSlotList[position].Add(timeSlot);
		}
	}
	
	bool HasGameFeedForTimeSlot(int position, string timeSlot)
	{
		for(int i=0; i<m_feedTimeSlotList[position].Count; i++)
		{
			if(timeSlot.Equals(m_feedTimeSlotList[position][i]))
			{
				return true;
			}
		}
		return false;
	}
}
