/*
 * Shows rotating tips in an NGUI scroll view whose children are UILabels. The texts for a screen
 * are taken from a flat table in blocks of four. While the component is enabled, WaitRoutine
 * advances to the next tip every m_waitPeriod seconds, wrapping to the first. A user drag stops
 * the timer, and the finish callback from UICenterOnChild starts it again. Other code switches the
 * text set through the static instance and UpdateProTips.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProTipsController : MonoBehaviour
{
	/// <summary>
	/// Each value is the offset of that screen's first tip in kProTips, so each screen owns four
	/// consecutive entries.
	/// </summary>
	public enum ProTipScreen
	{
		kDraftScreen 			= 0,
		kDraftDetailScreen 		= 4,
		kCaptainNameScreen 		= 8,
		kCaptainNameDetailScreen = 12,
	}

	/// <summary>
	/// Set in Awake, so the most recently awakened controller is the one reachable here.
	/// </summary>
	public static ProTipsController instance;

	public UIScrollView m_scrollView;
	public Transform m_scrollContainer;
	public float m_waitPeriod = 2;

	Coroutine m_waitRoutine;

	UICenterOnChild m_centerOnChild;
	UIGrid 			m_grid;
	UIPageControlSync m_pageControlSync;

	List<Transform> m_proTips;
	int m_proTipsCount;
	ProTipScreen m_screen;

	/// <summary>
	/// Ordered in blocks of four that match the ProTipScreen offsets: draft, draft detail, captain
	/// name, captain name detail.
	/// </summary>
	string[] kProTips ={
							"Tap each card once to keep a player; tap twice to discard that player.",
							"Tap and hold a player card to zoom in on the card for more stats and information.",
							"Player cards contain helpful information about the player’s Tier ranking and their current matchup.",
							"Remember: you only get to redraft twice!",

							"Swipe across the Stat Box at the bottom of the player card to view different stats.",
							"Player cards contain helpful information about the player’s Tier ranking and their current matchup.",
							"Tap each card once to keep a player; tap twice to discard that player.",
							"Tap ‘CLOSE’ in the upper left corner of the screen to return to main draft screen.",
						
							"Tap a player card to assign one Captain Star to that player. Tap and hold to zoom in on the card.",
							"Captain Stars give players bonus point multipliers based on how many stars you’ve assigned to those players.",
							"One star = 1.5X bonus points; Two stars = 2X bonus points; Three stars = 2.5X bonus points.",
							"You can place your stars on multiple players, or place all of them on one player. You decide!",

							"Swipe across the Stat Box at the bottom of the player card to view different stats.",
							"Captain Stars give players bonus point multipliers based on how many stars you’ve assigned to those players.",
							"One star = 1.5X bonus points; Two stars = 2X bonus points; Three stars = 2.5X bonus points.",
							"Tap ‘CLOSE’ in the upper left corner of the screen to return to main draft screen."
					   };

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		m_centerOnChild = m_scrollContainer.GetComponent<UICenterOnChild>();
		m_grid = m_scrollContainer.GetComponent<UIGrid> ();
		m_pageControlSync = m_scrollContainer.GetComponent<UIPageControlSync> ();
		// Children are cached once here, so tips added to or removed from the container later are
		// not picked up.
		m_proTipsCount = m_scrollContainer.childCount;

		m_proTips = new List<Transform> ();
		for (int i = 0; i < m_proTipsCount; i++) {
			m_proTips.Add(m_scrollContainer.GetChild(i));
		}

		m_scrollView.onDragStarted += this.DragStartHandler;
		m_centerOnChild.onFinished += this.DragFinishHandler;
		// If UpdateProTips runs before Start, the count is still zero and only m_screen is stored;
		// this call then applies that screen.
		UpdateProTips (m_screen);
	}

	void OnEnable()
	{
		// The null check prevents a second timer when OnEnable and the finish handler both try to
		// start one.
		if (m_waitRoutine == null) {
						m_waitRoutine = StartCoroutine ("WaitRoutine");
				}
	}

	void OnDisable()
	{
		StopAllCoroutines ();
		// StopAllCoroutines does not clear the stored handle, so it is cleared here to let
		// OnEnable start a new timer.
		m_waitRoutine = null;
	}

	void DragStartHandler()
	{
		if (m_waitRoutine != null) {
						StopCoroutine (m_waitRoutine);
						m_waitRoutine = null;
				}
	}

	void DragFinishHandler()
	{
		if (m_waitRoutine == null) {
						m_waitRoutine = StartCoroutine ("WaitRoutine");
				}
	}

	IEnumerator WaitRoutine()
	{
		while (true) {
						yield return new WaitForSeconds(m_waitPeriod);
						SwipeProTips();
		}
	}

	void SwipeProTips()
	{
		int index = NGUIToolsExt.CalculateScrollViewCurrentIndex (m_scrollView, m_centerOnChild.transform);
		// The modulo wraps the last tip back to the first; with 4 children, index 3 moves to 0.
		int indexToSwipe = (index + 1) % m_proTipsCount;

		m_centerOnChild.CenterOn (m_proTips[indexToSwipe]);
	}

	public void UpdateProTips(ProTipScreen screen)
	{
		m_screen = screen;
		for (int i = 0; i < m_proTipsCount; i++) {
			UILabel label = m_proTips[i].GetComponent<UILabel>();

			string text = GetProTip(screen, i);
			// Text is shown upper-cased whatever the table holds.
			label.text = text.ToUpper();
		}
	}

	string GetProTip(ProTipScreen screen, int index)
	{
		string text = "Error!";
		// The screen offset plus the child index picks the entry. For example, kCaptainNameScreen
		// (8) with child 2 reads entry 10. Indexes outside the table fall back to "Error!".
		int reqIndex = (int)screen + index;
		if (reqIndex >= 0 && reqIndex < kProTips.Length) {
						text = kProTips [reqIndex];
				}
		
		return text;
	}
}
