/*
 * Records each card part's starting position or scale in Start, then uses NGUI tweens to move the
 * parts toward the detail layout, and on reset snaps them back to the recorded values. Reset
 * relies on Start having run first; otherwise it restores zero vectors. Each tween starts from the
 * part's current transform, so calling the animation twice in a row moves the parts further each
 * time.
 */
using UnityEngine;

public class CardAnimation : MonoBehaviour {

	public GameObject m_matchUpBar;
	public GameObject m_starBgStrip;
	public GameObject m_positionBg;
	public GameObject m_playerName;
	public GameObject m_rank;
	
	Vector3 m_matchUpBarInitialPosition;
	Vector3 m_starBgStripInitialScale;
	Vector3 m_positionBgInitialPosition;
	Vector3 m_positionBgInitialScale;
	Vector3 m_playerNameInitialPosition;
	Vector3 m_rankInitialPosition;

	/// <summary>
	/// Duration in seconds of the position tweens; the scale tweens use a fixed one second instead.
	/// </summary>
	float m_time = 0.3f;
	public float m_movebyDistance = 60;

	void Start () {
		m_matchUpBarInitialPosition = m_matchUpBar.transform.localPosition;
		m_starBgStripInitialScale = m_starBgStrip.transform.localScale;
		m_positionBgInitialPosition = m_positionBg.transform.localPosition;
		m_positionBgInitialScale = m_positionBg.transform.localScale;
		m_playerNameInitialPosition = m_playerName.transform.localPosition;
		m_rankInitialPosition = m_rank.transform.localPosition;
	}
	
	public void CardDraftViewToDetailViewAnimation() {
		// The target is the current local position plus the part's up axis times m_movebyDistance;
		// an unrotated part at (0,0,0) with the default 60 ends at (0,60,0).
		TweenPosition twPosition = TweenPosition.Begin (m_matchUpBar, m_time, m_matchUpBar.transform.localPosition + m_matchUpBar.transform.up * m_movebyDistance);
		twPosition.method = UITweener.Method.EaseInOut;
		TweenScale twScale = TweenScale.Begin (m_starBgStrip, 1, new Vector3(1,0.5f,1));
		twScale.method = UITweener.Method.EaseInOut;

		twPosition = TweenPosition.Begin (m_positionBg, m_time, m_positionBg.transform.localPosition + m_positionBg.transform.up * m_movebyDistance);
		twPosition.method = UITweener.Method.EaseInOut;
		twScale = TweenScale.Begin (m_positionBg, 1, new Vector3(0.9f,0.9f,1));
		twScale.method = UITweener.Method.EaseInOut;

		// The player name moves the other way, down by a fixed 30 units rather than
		// m_movebyDistance.
		twPosition = TweenPosition.Begin (m_playerName, m_time, m_playerName.transform.localPosition - m_playerName.transform.up * 30);
		twPosition.method = UITweener.Method.EaseInOut;

		twPosition = TweenPosition.Begin (m_rank, m_time, m_rank.transform.localPosition + m_rank.transform.up * m_movebyDistance);
		twPosition.method = UITweener.Method.EaseInOut;
	}

	public void ResetCardDraftView() {
		m_matchUpBar.transform.localPosition = m_matchUpBarInitialPosition;
		m_starBgStrip.transform.localScale = m_starBgStripInitialScale;
		m_positionBg.transform.localPosition = m_positionBgInitialPosition;
		m_positionBg.transform.localScale = m_positionBgInitialScale;
		m_playerName.transform.localPosition = m_playerNameInitialPosition;
		m_rank.transform.localPosition = m_rankInitialPosition;
	}
}
