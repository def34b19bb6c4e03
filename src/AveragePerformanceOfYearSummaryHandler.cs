/*
 * Holds the four labels of one performance summary row; UpdatePerformenceSummary copies the four
 * strings into them unchanged, without formatting.
 */
using UnityEngine;

public class AveragePerformanceOfYearSummaryHandler : MonoBehaviour {

    public UILabel m_ysdLabel;
    public UILabel m_tdsLabel;
    public UILabel m_totalPointsLabel;
    public UILabel m_quarterLabel;
	
	public void UpdatePerformenceSummary(string nthquarter, string ysdValue, string tdsValue, string totalPoint)
	{
		m_quarterLabel.text = nthquarter;
		m_ysdLabel.text = ysdValue;
		m_tdsLabel.text = tdsValue;
		m_totalPointsLabel.text = totalPoint;
	}
	
}
