/*
 * Sizes and places the game feed scroll area once, in Start, from three anchor offsets. It adjusts
 * the foreground texture, the clip region, the collider, the grid and the drag handler to match.
 */
using UnityEngine;

public class GameFeedResolutionhandler : MonoBehaviour
{
	public GameObject m_topAnchor;
	public GameObject m_scrollView;
	public GameObject m_screenDeviderLine;
	public GameObject m_cardTrayTop;
	public UITexture m_gamefeedScrollViewFg;
	public UIPanel m_gameFeedScrollView;
	public GameObject m_grid;

	public GameObject m_RemainingAndPointGroup;
	public GameObject m_emptyGameFeedLabel;
	public UIWidget m_dragHandler;

	private int m_screenHeight;
	private int m_basicHeight = 1024;

	void Start() {
		// This is twice the top anchor's local y, with 1024 as the reference height.
		m_screenHeight = (int)(2.0f * m_topAnchor.transform.localPosition.y);
		
		// The usable height is the sum of three local y offsets. The 78 units below are then
		// subtracted from it for the clip and the foreground.
		float scrollViewHeight = m_topAnchor.transform.localPosition.y + m_cardTrayTop.transform.localPosition.y + m_screenDeviderLine.transform.localPosition.y;
		
		float gameFeedFonHeight = 78.0f;
		// The group moves down by one eighth of the extra height, so a height of 1136 lowers it by
		// 14 units.
		m_RemainingAndPointGroup.transform.localPosition =  new Vector3 (m_RemainingAndPointGroup.transform.localPosition.x, m_RemainingAndPointGroup.transform.localPosition.y - (m_screenHeight - m_basicHeight)/8.0f);
		m_scrollView.transform.localPosition =  new Vector3 (m_scrollView.transform.localPosition.x, scrollViewHeight/2);
		
		m_emptyGameFeedLabel.transform.localPosition = m_scrollView.transform.localPosition;
		// The y scale is the target height divided by the texture's height, so the texture fills
		// exactly scrollViewHeight - 78.
		m_gamefeedScrollViewFg.transform.localScale = new Vector3(m_gamefeedScrollViewFg.transform.localScale.x, (scrollViewHeight-gameFeedFonHeight)/(m_gamefeedScrollViewFg.height), m_gamefeedScrollViewFg.transform.localScale.z);
		
		
		// The clip is centred on the panel. It keeps its current width and gets the new height.
		m_gameFeedScrollView.clipRange = new Vector4(0, 0, m_gameFeedScrollView.clipRange.z, (scrollViewHeight-gameFeedFonHeight));
		// The grid's y is set to half the panel height.
		m_grid.transform.localPosition = new Vector3 (m_grid.transform.localPosition.x, m_gameFeedScrollView.height/2);
		
		BoxCollider boxCollider = m_gameFeedScrollView.collider as BoxCollider;
		if (null != boxCollider) {
			// The collider is resized to the clip width and height so drags register across the
			// whole visible area.
			boxCollider.size = new Vector3( m_gameFeedScrollView.clipRange.z, m_gameFeedScrollView.clipRange.w, 0 );
		}

		// At least one UIRoot must exist. With an active height of 1024, the handler sits at y
		// -256 and is 512 high.
		UIRoot root = UIRoot.list[0];
		m_dragHandler.transform.localPosition = new Vector3 (0, -(root.activeHeight * 0.25f) , 0);
		m_dragHandler.height = Mathf.RoundToInt (root.activeHeight * 0.5f);
	}
}
