/*
 * Fits the leaderboard game feed to the device's screen height once, in Start. The top anchor's y
 * gives half the screen height. Adding the card tray top and divider line offsets to it gives the
 * feed's visible height. That height, minus a 78-unit header, sets the scroll view position,
 * foreground scale, panel clip, grid positions and collider size. The steps depend on order: the
 * grids and the empty label read the scroll view's new position, and the collider reads the new
 * clip range. The drag handler is sized from the UI root's active height instead.
 */
using UnityEngine;

public class LeaderboardGameFeedResolutionhandler : MonoBehaviour 
{
	//View anchors
	public GameObject m_topAnchor = null;

	//Main objects
	public GameObject m_scrollView = null;
	public GameObject m_screenDeviderLine = null;
	public GameObject m_cardTrayTop = null;
	public UITexture m_gamefeedScrollViewFg = null;
	public UIPanel m_gameFeedScrollView = null;
	public GameObject m_localGrid = null;
	public GameObject m_globalGrid = null;
	public GameObject m_RemainingAndPointGroup = null;
	public GameObject m_emptyGameFeedLabel = null;
    public UIWidget m_dragHandler = null;
	
	/// <summary>
	/// Set in Start as twice the top anchor's y.
	/// </summary>
	private int m_screenHeight = 0;
	/// <summary>
	/// Reference height: a screen of exactly this height leaves the remaining and point group where
	/// it was placed.
	/// </summary>
	private int m_basicHeight = 1024;
	
	void Start() 
	{
		//Calculate the screen height.
		m_screenHeight = (int) (2.0f * m_topAnchor.transform.localPosition.y);
		
		//Calculate the game feed screen height.
		float gameFeedScreenHeight = (m_topAnchor.transform.localPosition.y 
									+ m_cardTrayTop.transform.localPosition.y 
									+ m_screenDeviderLine.transform.localPosition.y);
		// Header band left out of the clip and fade height. The remaining and point group moves
		// down by one eighth of the height above 1024. For a 1136 screen that is 112 / 8 = 14
		// units lower; a shorter screen moves it up.
		float headerHeight = 78.0f;
		
		//Reposition the remaining label and point.
		m_RemainingAndPointGroup.transform.localPosition = new Vector3( 
				                                    				m_RemainingAndPointGroup.transform.localPosition.x, 
				                                    				m_RemainingAndPointGroup.transform.localPosition.y 
						                                          		- ((m_screenHeight - m_basicHeight)/(8.0f))
				                                  					);

		//Reposition the scroll view.
		m_scrollView.transform.localPosition = new Vector3(m_scrollView.transform.localPosition.x,gameFeedScreenHeight/2.0f);
		// Centres the empty-feed label where the scroll view now sits, at half the feed height, so
		// it must come after the scroll view move.
		m_emptyGameFeedLabel.transform.localPosition = m_scrollView.transform.localPosition;
		
		//Change the shader fade.
		m_gamefeedScrollViewFg.transform.localScale = new Vector3(m_gamefeedScrollViewFg.transform.localScale.x, 
		                                                          ( gameFeedScreenHeight - headerHeight)/m_gamefeedScrollViewFg.height, m_gamefeedScrollViewFg.transform.localScale.z);
		//Change the shader clip.
		m_gameFeedScrollView.clipRange = new Vector4(0, 0, m_gameFeedScrollView.clipRange.z, gameFeedScreenHeight - headerHeight);
		
		//Reposition grid labels.
		m_localGrid.transform.localPosition = new Vector3 ( m_localGrid.transform.localPosition.x, 
		                                                    m_topAnchor.transform.localPosition.y 
		                                                    + m_cardTrayTop.transform.localPosition.y 
		                                                    - m_scrollView.transform.localPosition.y
		                                                    -  headerHeight/2.0f);
		// Same formula as the local grid: its top sits half a header below the tray top, measured
		// from the scroll view's updated y.
		m_globalGrid.transform.localPosition = new Vector3 ( m_globalGrid.transform.localPosition.x, 
		                                                     m_topAnchor.transform.localPosition.y 
		                                                     +  m_cardTrayTop.transform.localPosition.y 
		                                                     - m_scrollView.transform.localPosition.y
		                                                     - headerHeight/2.0f);
		
		//Update the scroll view collider.
		BoxCollider boxCollider = m_gameFeedScrollView.collider as BoxCollider;
		// The as cast gives null when the panel has no BoxCollider, and then the resize is
		// skipped.
		if(null != boxCollider)		
		{
			// Makes the touch area match the clip width and the clip height set above.
			boxCollider.size = new Vector3 (m_gameFeedScrollView.clipRange.z, m_gameFeedScrollView.clipRange.w, 0.0f);
		}

        //Update the drag handler anchor and size.
        UIRoot rootUI = UIRoot.list[ 0 ];
        // Uses the first UI root. With an activeHeight of 1024, the handler sits at y -256 and is
        // 512 tall.
        m_dragHandler.transform.localPosition = new Vector3( 0.0f, -( rootUI.activeHeight * 0.25f ), 0.0f );
        m_dragHandler.height = Mathf.RoundToInt( rootUI.activeHeight * 0.5f ); 
	}
}
