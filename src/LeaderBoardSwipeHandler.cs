/*
 * Turns horizontal drags on the leaderboard into page slides between two pages. Drags come from
 * NGUI's OnPress events or from polling the mouse in SwipeMouse. A valid left or right swipe
 * tweens both page objects by one page width. m_swipeCounter records which page is showing, and
 * m_isSwipe blocks new swipes until the first tween's finish callback sets it again.
 * OnFinshedTween then updates the page label and dot. SwipeTouch only logs the direction of a
 * touch swipe and moves nothing.
 */
using UnityEngine;

public class LeaderBoardSwipeHandler : MonoBehaviour 
{
	
	//Variable related to Swipe
	private Vector2 m_firstPressPos;
	private Vector2 m_secondPressPos;
	private Vector2 m_currentSwipe;
	/// <summary>
	/// Page index: 0 is the LOCAL page and 1 is the GLOBAL page. Left swipes are accepted only at 0
	/// and right swipes only at 1, so the value stays within 0..1.
	/// </summary>
	private int m_swipeCounter = 0;
	
	/// <summary>
	/// Only elements 0 and 1 are moved, so the array must hold at least two pages.
	/// </summary>
	public GameObject[] m_leaderBoardStats;
	/// <summary>
	/// Distance each page moves per swipe, along its own right axis.
	/// </summary>
	private float m_movebyDistance = 768.0f;
	/// <summary>
	/// Cleared when a swipe starts a tween and set again in OnFinshedTween, so a swipe made during
	/// the animation is ignored.
	/// </summary>
	private bool m_isSwipe = true; 
	public GameObject m_pagenavigationDot; 
	private float m_time = 0.4f; 
	public UILabel m_dataLocation; 
	
	//Used For mouse swipe because Mouse click was not captured properly
	public void SwipeMouse ()
	{
		if (UICamera.lastHit.collider != null)
			print ("UICamera.lastHit.collider.tag" + UICamera.lastHit.collider.name);
		if(Input.GetMouseButtonDown(0))
		{
			//save began touch 2d point
			m_firstPressPos = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
		}
		// On release, the drag vector is normalized so only its direction counts. It is horizontal
		// when y is strictly between -0.5 and 0.5, which is within 30 degrees of the x axis. For
		// example, a drag of (-100, 40) normalizes to about (-0.93, 0.37) and counts as a left
		// swipe.
		if(Input.GetMouseButtonUp(0))
		{
			//save ended touch 2d point
			m_secondPressPos = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
			
			//create vector from the two points
			m_currentSwipe = new Vector2(m_secondPressPos.x - m_firstPressPos.x, m_secondPressPos.y - m_firstPressPos.y);
			
			//normalize the 2d vector
			m_currentSwipe.Normalize();
			
			//swipe left
			if(m_currentSwipe.x < 0 && m_currentSwipe.y > -0.5f && m_currentSwipe.y < 0.5f && m_isSwipe && m_swipeCounter < 1)
			{
				DebugUtility.Log("left swipe");
				m_isSwipe = false; 
				MoveDetailSummaryDataPageTowardsLeft(); 
			}
			
			//swipe right
			if(m_currentSwipe.x > 0 && m_currentSwipe.y > -0.5f && m_currentSwipe.y < 0.5f && m_isSwipe && m_swipeCounter > 0)
			{
				DebugUtility.Log("right swipe");
				m_isSwipe = false; 
				MoveDetailSummaryDataPageTowardsRight(); 
			}
		}
	}
	
	/// <summary>
	/// NGUI calls this with true on press and false on release over this object's collider, so no
	/// per-frame polling is needed.
	/// </summary>
	private void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			OnPressDown (); 
		}
		else
		{
			OnPressUp (); 
		}
	}
	
	private void OnPressDown()
	{
		//save began touch 2d point
		m_firstPressPos = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
	}
	
	/// <summary>
	/// A tap with no movement normalizes to the zero vector, so its x of 0 fails both direction
	/// tests and nothing moves.
	/// </summary>
	private void OnPressUp()
	{
		//save ended touch 2d point
		m_secondPressPos = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
		
		//create vector from the two points
		m_currentSwipe = new Vector2(m_secondPressPos.x - m_firstPressPos.x, m_secondPressPos.y - m_firstPressPos.y);
		
		//normalize the 2d vector
		m_currentSwipe.Normalize();
		
		//swipe left
		if(m_currentSwipe.x < 0 && m_currentSwipe.y > -0.5f && m_currentSwipe.y < 0.5f && m_isSwipe && m_swipeCounter < 1)
		{
			m_isSwipe = false; 
			MoveDetailSummaryDataPageTowardsLeft(); 
		}
		
		//swipe right
		if(m_currentSwipe.x > 0 && m_currentSwipe.y > -0.5f && m_currentSwipe.y < 0.5f && m_isSwipe && m_swipeCounter > 0)
		{
			m_isSwipe = false; 
			MoveDetailSummaryDataPageTowardsRight(); 
		}
	}
	
	public void SwipeTouch ()
	{
		// Only the first touch is read, and both its start and end must hit a collider tagged
		// "LeaderBoard".
		if(Input.touches.Length > 0)
		{
			Touch touch = Input.GetTouch(0);
			
			//save began touch 2d point
			if (touch.phase == TouchPhase.Began && UICamera.lastHit.collider != null && UICamera.lastHit.collider.tag == "LeaderBoard")
			{
				m_firstPressPos = new Vector2(touch.position.x,touch.position.y);
			}
			
			//save ended touch 2d point
			if (touch.phase == TouchPhase.Ended && UICamera.lastHit.collider != null && UICamera.lastHit.collider.tag == "LeaderBoard")
			{
				m_secondPressPos = new Vector2(touch.position.x,touch.position.y);
				
				//create vector from the two points
				m_currentSwipe = new Vector3(m_secondPressPos.x - m_firstPressPos.x, m_secondPressPos.y - m_firstPressPos.y);
				
				//normalize the 2d vector
				m_currentSwipe.Normalize();
				
				//swipe left
				if(m_currentSwipe.x < 0 && m_currentSwipe.y > -0.5f && m_currentSwipe.y < 0.5f)
				{
					DebugUtility.Log("left swipe");
				}
				
				//swipe right
				if(m_currentSwipe.x > 0 && m_currentSwipe.y > -0.5f && m_currentSwipe.y < 0.5f)
				{
					DebugUtility.Log("right swipe");
				}
			}
		}
	}
	
	//moves to detail summary data pages and LocalBoard to left by default when user swipe left
	public void MoveDetailSummaryDataPageTowardsLeft ()
	{
		// The counter goes from 0 to 1 before the tween starts, so the finish callback shows
		// GLOBAL. Each page heads one page width left of where it is now: with right along +x, a
		// page at x 768 ends at 0.
		m_swipeCounter += 1; 
		TweenPosition[] p = new TweenPosition[3];
		for(int ctr1 = 0; ctr1 < 2; ctr1 += 1)
		{
			p[ctr1] = TweenPosition.Begin(m_leaderBoardStats[ctr1], m_time, m_leaderBoardStats[ctr1].transform.localPosition - (m_leaderBoardStats[ctr1].transform.right*m_movebyDistance));
			p[ctr1].method = UITweener.Method.EaseInOut;
		}
		// Only the first page's tween is hooked. Both tweens share m_time, so they finish
		// together.
		EventDelegate.Add(p[0].onFinished, OnFinshedTween);
	}
	
	
	//moves to detail summary data pages and LocalBoard to right  when user swipe right
	public void MoveDetailSummaryDataPageTowardsRight ()
	{
		// The counter goes from 1 back to 0, so the finish callback shows LOCAL.
		m_swipeCounter -= 1;
		
		TweenPosition[] p = new TweenPosition[3];
		for(int ctr1 = 0; ctr1 < 2; ctr1 += 1)
		{
			p[ctr1] = TweenPosition.Begin(m_leaderBoardStats[ctr1], m_time, m_leaderBoardStats[ctr1].transform.localPosition + (m_leaderBoardStats[ctr1].transform.right*m_movebyDistance));
			p[ctr1].method = UITweener.Method.EaseInOut;
		}
		EventDelegate.Add(p[0].onFinished, OnFinshedTween);
	}
	
	private void OnFinshedTween ()
	{
		m_isSwipe = true; 
		
		// Page 0 puts the dot at x -20 and page 1 at x 20, keeping its y.
		if(m_swipeCounter == 0)
		{
			m_dataLocation.text = "LOCAL"; 
			m_pagenavigationDot.transform.localPosition = new Vector3(-20.0f, m_pagenavigationDot.transform.localPosition.y); 
		}
		else if(m_swipeCounter == 1)
		{
			m_dataLocation.text = "GLOBAL"; 
			m_pagenavigationDot.transform.localPosition = new Vector3(20.0f, m_pagenavigationDot.transform.localPosition.y); 
		}
	}
	
}
