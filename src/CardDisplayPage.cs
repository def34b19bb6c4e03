/*
 * Base page for card screens. Cards forward taps, presses, swipes and animation ends to the empty
 * virtual handlers here, which derived pages override. The page switches between the draft and
 * detailed-card layouts by toggling two lists of objects in opposite directions.
 */
using UI;
using UnityEngine;

public class CardDisplayPage : UIPageBase {
	// prefab card reference
	public PlayerCard[] m_playerCards;
	public PlayerDetailedCard[] m_DetailedCards;
	
	// array of game elements to be hidden while in detailedCard
	public GameObject[] m_draftHideElements;
	public GameObject[] m_detailedHideElements;
	
	// latest center card index
	public int m_centerCardIndex;
	
	#region Confirm and costanimation
	
	/// <summary>
	/// CardBase calls this with its m_cardIndex when tapped during captain-star assignment, and
	/// calls EnableConfirmBtn after a keep/discard change; the base versions do nothing.
	/// </summary>
	public virtual void OnTapCaptainStarCard(int cardIndex) 
	{
	}
	
	public virtual void OnCardPress(int cardIndex) 
	{
	}
	
	public virtual void OnCardClick(int cardIndex) 
	{
	}
	
	public virtual void OnCardAnimationComplete(int cardIndex) 
	{
	}

	public virtual void	OnSwipe(int cardIndex, SwipeDirection direction) 
	{
	}
	
	
	#endregion 	End of swipe callback
	
	#region 	End of Confirm and costanimation

	
	public virtual void EnableConfirmBtn(bool enable)
	{
	}
	
	#endregion	End of Confirm & cost animation
	
	#region swipe detection 
	
	public virtual void OnSwipeComplete(int cardIndex)
	{
	}
	
	#endregion	// End of swipe detection
	
	/// <summary>
	/// activate necessary hide elements
	/// </summary>
	public void ShowDraftPage()
	{
		// Enabling runs before disabling, so an object listed in both arrays ends up inactive in
		// either layout.
		for (int index = 0; index < m_draftHideElements.Length; ++index)
		{
			m_draftHideElements[index].SetActive(true);
		}
		
		for (int index = 0; index < m_detailedHideElements.Length; ++index)
		{
			m_detailedHideElements[index].SetActive(false);
		}
		
	}
	
	/// <summary>
	/// Shows the detailed page, and disable things we don't need
	/// </summary>
	public void ShowDetailedPage()
	{
		for (int index = 0; index < m_detailedHideElements.Length; ++index)
		{
			m_detailedHideElements[index].SetActive(true);
		}
		
		for (int index = 0; index < m_draftHideElements.Length; ++index)
		{
			m_draftHideElements[index].SetActive(false);
		}
		
	}
}
