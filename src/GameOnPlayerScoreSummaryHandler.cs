/*
 * Exposes the description and time labels of one feed row, which the page handler fills.
 */
using UnityEngine;

public class GameOnPlayerScoreSummaryHandler : MonoBehaviour {

	public UILabel m_discription;
	public UILabel m_Score;
}
