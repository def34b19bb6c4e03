/*
 * Drives one game stats row made of an action heading plus three name/value label pairs.
 * UpdateStats writes each string as given, so string.Empty blanks a column, as the page handler
 * does for rows with fewer stats.
 */
using UnityEngine;

public class CurrentGameStatsSummaryHandler : MonoBehaviour {

    public UILabel m_actionLabel;
    public UILabel m_Field1Label;
    public UILabel m_Field2Label;
    public UILabel m_Field3Label;
    public UILabel m_Field1Value;
    public UILabel m_Field2Value;
    public UILabel m_Field3Value;
	
	public void UpdateStats(string action, string field1, string field2, string field3 , string field1Value, string field2Value, string field3Value)
	{
		m_actionLabel.text = action;
		m_Field1Label.text = field1;
    	m_Field2Label.text = field2;
  		m_Field3Label.text = field3;
  		m_Field1Value.text = field1Value;
  		m_Field2Value.text = field2Value;
  		m_Field3Value.text = field3Value;
	}
	
}
