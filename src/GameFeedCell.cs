/*
 * Holds the label that each game feed entry's text is written into.
 */
using UnityEngine;

public class GameFeedCell : MonoBehaviour
{
	public UILabel m_cellLabel;
}
