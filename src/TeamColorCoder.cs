/*
 * Loads TeamColorCode.txt once in InitManager into a map from team key to a two-slot colour array
 * indexed by eColorCode, then serves team lookups from that map along with fixed tier colours.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamColorCoder : AutoSingletonManager<TeamColorCoder> 
{
	private Dictionary<string , Color[] > m_teamColorCode;
	
	private void InitilaizeColorCodes(Dictionary<string , object > colorDict)
	{
		foreach(string team in colorDict.Keys)
		{
			// Entries that are not dictionaries are logged and skipped. A missing "primary" key
			// throws, while a missing "secondary" falls back to opaque white.
			Dictionary<string , object > color = colorDict[team] as Dictionary<string, object>;
			if(null == color)
			{
				Debug.LogError("TeamColorCoder : does not cotain color code for team " + team);
				continue;
			}
			Color [] colorCode = new Color[2];
			string primarycolor = color["primary"].ToString();
			colorCode[(int)eColorCode.eColorCode_primary] = UtilityMethods.HexToColor(primarycolor);
			if(color.ContainsKey("secondary"))
			{
				string secondaryColor = color["secondary"].ToString();
				colorCode[(int)eColorCode.eColorCode_secondary] = UtilityMethods.HexToColor(secondaryColor);
			}
			else
			{
				colorCode[(int)eColorCode.eColorCode_secondary] = new Color(1.0f ,1.0f ,  1.0f , 1.0f);
			}
			
			m_teamColorCode[team] = colorCode;
		}
	}
	
	public override void InitManager ()
	{
		m_teamColorCode = new Dictionary<string, Color[]>();
		
		string rootPath = UtilityMethods.GetRootPath();
		string colorCodePath = rootPath + "TeamColorCode.txt";
		Dictionary<string , object > colorDict = null;
		
		bool success = XmlParser.SharedInstance().loadFromResourceFolder(colorCodePath , ref colorDict , false);
		
		if(success)
		{
			InitilaizeColorCodes(colorDict);
		}
		else
		{
			Debug.LogError("TeamColorCoder Could not find color code txt file at path " + colorCodePath);
		}
	}
	
	public Color GetTeamColor(string teamName , eColorCode colorcode)
	{
		// The query is upper-cased but stored keys are used as read, so only upper-case keys in
		// the file can match. An unknown team logs an error and returns white.
		if(!m_teamColorCode.ContainsKey(teamName.ToUpper()))
		{
			Debug.LogError("TeamColorCoder GetTeamColor : does not cotain color code for team " + teamName);
			return Color.white;
		}
		
		return m_teamColorCode[teamName.ToUpper()][(int)colorcode];
	}
	
	/// <summary>
	/// Each of the three tiers maps to a fixed hex string; any other value returns yellow.
	/// </summary>
	public Color GetTierColor(eTier tier)
	{
		if(tier == eTier.eTier_OneGold)
		{
			return UtilityMethods.HexToColor("fad330");
		}
		else if(tier == eTier.eTier_TwoSilver)
		{
			return UtilityMethods.HexToColor("adb8bb");
		}
		else if(tier == eTier.eTier_ThreeBronze)
		{
			return UtilityMethods.HexToColor("c8813b");
		}
		return Color.yellow;
	}
}
