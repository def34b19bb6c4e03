/*
 * Stateless static helpers for the game's UI and data: hex color conversion, time formatting and
 * arithmetic, position codes and names, fantasy scoring of football stat lines, differences
 * between two stat snapshots, and reading and writing files under persistentDataPath or Resources.
 * GetPointsForStats scores a whole stat line. GetFeedStringForStats instead picks one event from a
 * stat line, scores it with the same per-stat weights and adds a captain bonus from
 * GetmultiplerForStar. The class has no fields, so no method keeps state between calls.
 */
using UnityEngine;
using System;
using System.IO;
using MiniJSON;
using System.Globalization;
using System.Collections.Generic;
using System.Text;



public class UtilityMethods : MonoBehaviour
{

	/// <summary>
	/// Writes the red, green and blue bytes as two uppercase hex digits each and drops alpha. For
	/// example, (255, 128, 0) gives "FF8000", with no leading '#'.
	/// </summary>
	public static string ColorToHex(Color32 color)
	{
		string hex=color.r.ToString("X2")+color.g.ToString("X2")+color.b.ToString("X2");
		
		return hex;
	}
	
	/// <summary>
	/// Strips '#' from both ends, left-pads to six digits and parses three byte pairs. So "#F00"
	/// becomes "000F00" (red 0, green 15, blue 0), not a short form. Characters past the sixth are
	/// ignored, alpha is always 255, and non-hex text throws FormatException from byte.Parse.
	/// </summary>
	public static Color HexToColor(string colorCode)
	{
		string hex=colorCode;
		hex=hex.Trim(new char[]{'#'});
		
		while(hex.Length < 6)
		{
			hex="0"+hex;
		}
		
		byte r= byte.Parse(hex.Substring(0,2),System.Globalization.NumberStyles.HexNumber);
		byte g= byte.Parse(hex.Substring(2,2),System.Globalization.NumberStyles.HexNumber);
		byte b= byte.Parse(hex.Substring(4,2),System.Globalization.NumberStyles.HexNumber);
		
		Color retColor=new Color32(r,g,b,255);
		
		return retColor;
	}



	/// <summary>
	/// Formats hours, minutes and seconds as two digits each, so 3725 gives "01:02:05". Whole days
	/// are dropped from the hours field, so 90061 (one day plus 3661 seconds) gives "01:01:01".
	/// </summary>
	public static string GetRemainingTimeAsString (int remainingTimeInSecs)
	{

		TimeSpan time = TimeSpan.FromSeconds (remainingTimeInSecs);
		string str = string.Format ("{0:D2}:{1:D2}:{2:D2}",time.Hours,time.Minutes,time.Seconds);
		return str;
	}

	/// <summary>
	/// Inverse of StringToPosition, except that a parsed "DEF" comes back as "D/ST".
	/// ePosition_unKnown and any other value give an empty string.
	/// </summary>
	public static string PositionAsString (ePosition position)
	{

		if (position == ePosition.ePosition_QB) {
			return "QB";
		} else if (position == ePosition.ePosition_K) {
			return "K";
		} else if (position == ePosition.ePosition_RB) {
			return "RB";
		} else if (position == ePosition.ePosition_TE) {
			return "TE";
		} else if (position == ePosition.ePosition_WR) {
			return "WR";
		} else if (position == ePosition.ePosition_DEForST) {
			return "D/ST";
		}
		return string.Empty;
	}

	/// <summary>
	/// Matching is exact and case-sensitive. "DEF" and "D/ST" both map to ePosition_DEForST. Any
	/// other text, including null, leaves ePosition_unKnown.
	/// </summary>
	public static ePosition StringToPosition (string position)
	{
		ePosition ret = ePosition.ePosition_unKnown;
		switch (position) {


		case "QB" :
			ret = ePosition.ePosition_QB;
			break;

		case "K" :
			ret = ePosition.ePosition_K;
			break;
			
		case "RB" :
			ret = ePosition.ePosition_RB;
			break;
			
		case "TE" :
			ret = ePosition.ePosition_TE;
			break;
			
		case "WR" :
			ret = ePosition.ePosition_WR;
			break;
			
		case "DEF" :
		case "D/ST" :
			ret = ePosition.ePosition_DEForST;
			break;

		}
		return ret;
	}

	/// <summary>
	/// Full display names for the same positions; ePosition_unKnown gives an empty string.
	/// </summary>
	public static string PositionName (ePosition position)
	{
		if (position == ePosition.ePosition_QB) {
			return "QUARTER BACK";
		} else if (position == ePosition.ePosition_K) {
			return "KICKER";
		} else if (position == ePosition.ePosition_RB) {
			return "RUNNING BACK";
		} else if (position == ePosition.ePosition_TE) {
			return "TIGHT END";
		} else if (position == ePosition.ePosition_WR) {
			return "WIDE RECEIVER";
		} else if (position == ePosition.ePosition_DEForST) {
			return "DEFENCE";
		}
		return string.Empty;
	}

	/// <summary>
	/// Only RB, TE and WR take a limit from Constants. Every other position, including QB, K and
	/// D/ST, returns 0.
	/// </summary>
	public static int MaxLimitForPosition (ePosition position)
	{
		int maxCount = 0;
		
		if (position == ePosition.ePosition_RB) {
			maxCount = Constants.kChooseLimitForPositionRB;
		} else if (position == ePosition.ePosition_TE) {
			maxCount = Constants.kChooseLimitForPositionTE;
		} else if (position == ePosition.ePosition_WR) {
			maxCount = Constants.kChooseLimitForPositionWR;
		}
		return maxCount;
	}

	/// <summary>
	/// Minutes over 59 carry into hours: 10:45 plus 2:30 gives 75 minutes, so one hour carries,
	/// tMnts is 15 and tHrs is 13. Hours are not wrapped at 24: 23:30 plus 0:30 returns 24:00 and
	/// only logs an error.
	/// </summary>
	public static void AddTime (int t1Hrs, int t1Mnts, int t2Hrs, int t2Mnts, out int tHrs, out int tMnts)
	{
		int totalMinutes = t1Mnts+t2Mnts;
		int carriedHours = totalMinutes/60;
		tMnts = totalMinutes%60;
		tHrs = t1Hrs+t2Hrs+carriedHours;
		if (tHrs >= 24) {
			Debug.LogError("AddTime Hrs out of bound (>=24) : "+tHrs);
		}
	}

	/// <summary>
	/// Sums weighted stats into fantasy points. Passing yards earn 1 point per 25, and rushing or
	/// receiving yards earn 1 point per 10, kept as fractions. For example, 250 passing yards, 2
	/// passing touchdowns, 1 interception and 57 rushing yards give 10 + 8 - 2 + 5.7 = 21.7.
	/// </summary>
	public static float GetPointsForStats (PlayerStats stats, int assignedStars)
	{
		float tempPoints = 0f;
		tempPoints = (stats.m_passingYards / 25f) * 1f;
		tempPoints += (stats.m_passingTouchdowns * 4f);
		tempPoints += (stats.m_passingInterceptions * -2f);
		
		tempPoints += (stats.m_rushingYards/10f) * 1f;
		tempPoints += (stats.m_rushingTouchdowns) * 6f;
		
		tempPoints += (stats.m_receivingYards/10f) * 1f;
		tempPoints += (stats.m_receivingTouchdowns) * 6f;
		
		tempPoints += (stats.m_kickReturnTouchdowns) * 6f;
		tempPoints += (stats.m_twoPointConversions) * 2f;
		tempPoints += (stats.m_fumblesLost) * -2f;
		tempPoints += (stats.m_fieldGoalsMadeUnder19) * 3f;
		tempPoints += (stats.m_fieldGoalsMade20to29) * 3f;
		tempPoints += (stats.m_fieldGoalsMade30to39) * 3f;
		tempPoints += (stats.m_fieldGoalsMade40to49) * 4f;
		tempPoints += (stats.m_fieldGoalsMade50Plus) * 5f;
		tempPoints += (stats.m_extraPointsMade) * 1f;
		//D/ST:
		tempPoints += (stats.m_sacks) * 1f;
		tempPoints += (stats.m_puntForced) * 1f;
		tempPoints += (stats.m_interceptions) * 2f;
		tempPoints += (stats.m_fumblesRecovered) * 2f;
		tempPoints += (stats.m_defensiveTouchdowns) * 6f;
		tempPoints += (stats.m_safety) * 6f;
		tempPoints += (stats.m_blockedKicks) * 2f;
		tempPoints += (stats.m_kickoffAndPuntReturnTouchdowns) * 6f;
		
		return tempPoints;
	}

	/// <summary>
	/// Builds a new stat line in which each counter is the current value minus the previous one.
	/// For example, rushing yards of 145 now and 120 before give 25, and a counter that dropped
	/// gives a negative value. m_logTime and m_sequenceNo are not set and keep whatever a new
	/// PlayerStats holds.
	/// </summary>
	public static PlayerStats GetStatDifference (PlayerStats playerStats, PlayerStats previousStats)
	{
		PlayerStats ret = new PlayerStats () {
			m_passingYards = playerStats.m_passingYards - previousStats.m_passingYards,
			m_passingTouchdowns = playerStats.m_passingTouchdowns - previousStats.m_passingTouchdowns,
			m_passingInterceptions = playerStats.m_passingInterceptions - previousStats.m_passingInterceptions,
			m_rushingYards = playerStats.m_rushingYards - previousStats.m_rushingYards,
			m_rushingTouchdowns = playerStats.m_rushingTouchdowns - previousStats.m_rushingTouchdowns,
			m_receivingYards = playerStats.m_receivingYards - previousStats.m_receivingYards,
			m_receivingTouchdowns = playerStats.m_receivingTouchdowns - previousStats.m_receivingTouchdowns,
			m_fumblesLost = playerStats.m_fumblesLost - previousStats.m_fumblesLost,
			m_kickReturnTouchdowns = playerStats.m_kickReturnTouchdowns - previousStats.m_kickReturnTouchdowns,
			m_twoPointConversions = playerStats.m_twoPointConversions - previousStats.m_twoPointConversions,
			m_fieldGoalsMadeUnder19 = playerStats.m_fieldGoalsMadeUnder19 - previousStats.m_fieldGoalsMadeUnder19,
			m_fieldGoalsMade20to29 = playerStats.m_fieldGoalsMade20to29 - previousStats.m_fieldGoalsMade20to29,
			m_fieldGoalsMade30to39 = playerStats.m_fieldGoalsMade30to39 - previousStats.m_fieldGoalsMade30to39,
			m_fieldGoalsMade40to49 = playerStats.m_fieldGoalsMade40to49 - previousStats.m_fieldGoalsMade40to49,
			m_fieldGoalsMade50Plus = playerStats.m_fieldGoalsMade50Plus - previousStats.m_fieldGoalsMade50Plus,
			m_extraPointsMade = playerStats.m_extraPointsMade - previousStats.m_extraPointsMade,
			m_puntForced = playerStats.m_puntForced - previousStats.m_puntForced,
			m_kickoffAndPuntReturnTouchdowns = playerStats.m_kickoffAndPuntReturnTouchdowns - previousStats.m_kickoffAndPuntReturnTouchdowns,
			m_sacks = playerStats.m_sacks - previousStats.m_sacks,
			m_interceptions = playerStats.m_interceptions - previousStats.m_interceptions,
			m_fumblesRecovered = playerStats.m_fumblesRecovered - previousStats.m_fumblesRecovered,
			m_defensiveTouchdowns = playerStats.m_defensiveTouchdowns - previousStats.m_defensiveTouchdowns,
			m_safety = playerStats.m_safety - previousStats.m_safety,
			m_blockedKicks = playerStats.m_blockedKicks - previousStats.m_blockedKicks,
		};
		return ret;
	}

	/// <summary>
	/// Returns the same directory that LoadNonResourceAppFile and SaveToAppFile use, with the
	/// separator already appended.
	/// </summary>
	public static string GetRootPath ()
	{
		return Application.persistentDataPath +"/";
	}

	/// <summary>
	/// Reads a file stored under persistentDataPath, such as one written by SaveToAppFile. Returns
	/// null when the file does not exist.
	/// </summary>
	public static byte[] LoadNonResourceAppFile (string fileName)
	{
		byte[] fileContents = null;
		string filePath = Application.persistentDataPath + "/" + fileName;
		DebugUtility.Log(filePath);
		if (File.Exists( filePath)) {
			fileContents = File.ReadAllBytes (filePath);
		}
		return fileContents;
	}

	/// <summary>
	/// Resources.Load takes a name without an extension, so both the directory and the extension
	/// are stripped: "data/feed.json" looks up "feed". Returns null when no text asset matches.
	/// </summary>
	public static byte[] LoadResourceAppFile (string fileName)
	{
		byte[] fileContents = null;
		TextAsset textAsset = Resources.Load (Path.GetFileNameWithoutExtension (fileName)) as TextAsset;
		if (null != textAsset) {
			fileContents = textAsset.bytes;
		}
		return fileContents;
	}

	/// <summary>
	/// Star counts 1 to 3 pick a multiplier from Constants. A count of 0, a negative count or
	/// anything above 3 gives 1, which adds no bonus.
	/// </summary>
	public static float GetmultiplerForStar (int assignedStars)
	{
		float multiplier = 1f;
		if (assignedStars == 1) {
			multiplier  = Constants.kOneXMultipierValue;
		} else if (assignedStars == 2) {
			multiplier  = Constants.kTwoXMultipierValue;
		} else if (assignedStars == 3) {
			multiplier  = Constants.kThreeXMultipierValue;
		}
		return multiplier;
	}
	/// <summary>
	/// Describes and scores exactly one event per call. The first matching branch wins, and the
	/// fields it reported are zeroed in playerStats. The order is: yardage without a touchdown or
	/// two-point conversion, field goals from shortest to longest, extra points, two-point
	/// conversions, yardage with a touchdown, kick return touchdowns, defensive plays, then
	/// interceptions and lost fumbles. A touchdown is reported only together with positive yards in
	/// the same category.
	/// </summary>
	public static string GetFeedStringForStats (Player player,PlayerStats playerStats)
	{
		string feedStr = string.Empty;
		float pointsEarned = 0f;
		// For example, 40 passing yards with no passing touchdown and no two-point conversion give
		// 40 / 25 = 1.6 points and the text "completed a pass for 40 yards ".
		if ((playerStats.m_passingTouchdowns == 0) && (playerStats.m_passingYards > 0) && (playerStats.m_twoPointConversions == 0)) {
			pointsEarned = (playerStats.m_passingYards/25f) * 1f;
			
			// The yardage is already above 0 here, so the singular form is used only for exactly 1
			// yard.
			if (playerStats.m_passingYards > 1) {
				feedStr = "completed a pass for " + playerStats.m_passingYards + " yards ";
			} else {
				feedStr = "completed a pass for " + playerStats.m_passingYards + " yard ";
			}
			playerStats.m_passingTouchdowns = 0;
			playerStats.m_passingYards = 0;
		} else if ((playerStats.m_rushingTouchdowns == 0) && (playerStats.m_rushingYards > 0) && (playerStats.m_twoPointConversions == 0)) {
			pointsEarned = (playerStats.m_rushingYards/10f) * 1f;
			if (playerStats.m_rushingYards > 1) {
				feedStr = "rushed for " + playerStats.m_rushingYards + " yards ";
			} else {
				feedStr = "rushed for " + playerStats.m_rushingYards + " yard ";
			}
			
			playerStats.m_rushingTouchdowns = 0;
			playerStats.m_rushingYards = 0;
		} else if ((playerStats.m_receivingTouchdowns == 0) && (playerStats.m_receivingYards > 0) && (playerStats.m_twoPointConversions == 0)) {
			pointsEarned = (playerStats.m_receivingYards/10f) * 1f;
			
			if (playerStats.m_receivingYards > 1) {
				feedStr = "caught a pass for " + playerStats.m_receivingYards + " yards ";
			} else {
				feedStr = "caught a pass for " + playerStats.m_receivingYards + " yard ";
			}
			
			playerStats.m_receivingTouchdowns = 0;
			playerStats.m_receivingYards = 0;
		} else if (playerStats.m_fieldGoalsMadeUnder19 > 0) {
			// Points scale with the count, so two short field goals give 6, even though the text
			// names a single kick.
			pointsEarned = (playerStats.m_fieldGoalsMadeUnder19) * 3f;
			feedStr = "kicked a field goal under 19 yards ";
			playerStats.m_fieldGoalsMadeUnder19 = 0;
		} else if (playerStats.m_fieldGoalsMade20to29 > 0) {
			pointsEarned = (playerStats.m_fieldGoalsMade20to29) * 3f;
			feedStr = "kicked a 20-29 yard field goal ";
			playerStats.m_fieldGoalsMade20to29 = 0;
		} else if (playerStats.m_fieldGoalsMade30to39 > 0) {
			pointsEarned = (playerStats.m_fieldGoalsMade30to39) * 3f;
			feedStr = "kicked a 30-39 yard field goal ";
			playerStats.m_fieldGoalsMade30to39 = 0;
		} else if (playerStats.m_fieldGoalsMade40to49 > 0) {
			pointsEarned = (playerStats.m_fieldGoalsMade40to49) * 4f;
			feedStr =  " kicked a 40-49 yard field goal ";
			playerStats.m_fieldGoalsMade40to49 = 0;
		} else if (playerStats.m_fieldGoalsMade50Plus > 0) {
			pointsEarned = (playerStats.m_fieldGoalsMade50Plus) * 5f;
			feedStr = " kicked a 50+ yard field goal ";
			playerStats.m_fieldGoalsMade50Plus = 0;
		} else if (playerStats.m_extraPointsMade > 0) {
			pointsEarned = (playerStats.m_extraPointsMade) * 1f;
			feedStr = "kicked an extra point ";
			playerStats.m_extraPointsMade = 0;
		} else if ((playerStats.m_passingYards > 0) && (playerStats.m_twoPointConversions > 0)) {
			// A two-point conversion is described only when yards in the same category are
			// positive, and that category picks the pass, rush or catch wording.
			pointsEarned = (playerStats.m_twoPointConversions * 2f);
			feedStr = "completed a pass for a two point conversion ";
			playerStats.m_passingYards = 0;
			playerStats.m_twoPointConversions = 0;
		} else if ((playerStats.m_rushingYards > 0) && (playerStats.m_twoPointConversions > 0)) {
			pointsEarned = (playerStats.m_twoPointConversions * 2f);
			feedStr = "rushed for a two point conversion ";
			playerStats.m_rushingYards = 0;
			playerStats.m_twoPointConversions = 0;
		} else if ((playerStats.m_receivingYards > 0) && (playerStats.m_twoPointConversions > 0)) {
			pointsEarned = (playerStats.m_twoPointConversions * 2f);
			feedStr = "caught a pass for a two point conversion ";
			playerStats.m_receivingYards = 0;
			playerStats.m_twoPointConversions = 0;
		} else if ((playerStats.m_passingTouchdowns > 0) && (playerStats.m_passingYards > 0)) {
			
			// Yards and touchdowns are scored together: 20 passing yards with 1 passing touchdown
			// give 0.8 + 4 = 4.8 points.
			pointsEarned = (playerStats.m_passingYards/25f) * 1f;
			pointsEarned += (playerStats.m_passingTouchdowns * 4f);
			
			if (playerStats.m_passingYards > 1) {
				feedStr = "completed a pass for " + playerStats.m_passingYards + " yards and a touchdown! ";
			} else {
				feedStr = "completed a pass for " + playerStats.m_passingYards + " yard and a touchdown! ";
			}
			
			playerStats.m_passingTouchdowns = 0;
			playerStats.m_passingYards = 0;
		} else if ((playerStats.m_rushingTouchdowns > 0) && (playerStats.m_rushingYards > 0)) {
			pointsEarned = (playerStats.m_rushingYards/10f) * 1f;
			pointsEarned += (playerStats.m_rushingTouchdowns * 6f);
			
			if (playerStats.m_rushingYards > 1) {
				feedStr = "rushed for " + playerStats.m_rushingYards + " yards and a touchdown! ";
			} else {
				feedStr = "rushed for " + playerStats.m_rushingYards + " yard and a touchdown! ";
			}
			
			playerStats.m_rushingTouchdowns = 0;
			playerStats.m_rushingYards = 0;
		} else if ((playerStats.m_receivingTouchdowns > 0) && (playerStats.m_receivingYards > 0)) {
			pointsEarned = (playerStats.m_receivingYards/10f) * 1f;
			pointsEarned += (playerStats.m_receivingTouchdowns) * 6f;
			
			if (playerStats.m_receivingYards > 1) {
				feedStr = "caught a pass for " + playerStats.m_receivingYards + " yards and a touchdown! ";
			} else {
				feedStr = "caught a pass for " + playerStats.m_receivingYards + " yard and a touchdown! ";
			}
			
			playerStats.m_receivingTouchdowns = 0;
			playerStats.m_receivingYards = 0;
		} else if (playerStats.m_kickReturnTouchdowns > 0) {
			pointsEarned = (playerStats.m_kickReturnTouchdowns) * 6f;
			if (playerStats.m_passingYards > 1) {
				feedStr = "returned a kick for " + playerStats.m_passingYards + " yards and a touchdown! ";
			} else {
				feedStr = "returned a kick for " + playerStats.m_passingYards + " yard and a touchdown! ";
			}
			playerStats.m_kickReturnTouchdowns = 0;
		} else if (playerStats.m_sacks > 0) {
			pointsEarned = playerStats.m_sacks * 1f;
			feedStr = "D/ST sacked the quarterback ";
			playerStats.m_sacks = 0;
		} else if (playerStats.m_fumblesRecovered > 0) {
			pointsEarned = playerStats.m_fumblesRecovered * 2f;
			feedStr = "D/ST recovered a fumble ";
			playerStats.m_fumblesRecovered = 0;
		} else if (playerStats.m_safety > 0) {
			pointsEarned = playerStats.m_safety * 6f;
			feedStr = "D/ST caused a safety ";
			playerStats.m_safety = 0;
		} else if (playerStats.m_blockedKicks > 0) {
			pointsEarned = playerStats.m_blockedKicks * 2f;
			feedStr = "D/ST blocked a kick ";
			playerStats.m_blockedKicks = 0;
		} else if (playerStats.m_kickoffAndPuntReturnTouchdowns > 0) {
			pointsEarned = (playerStats.m_kickoffAndPuntReturnTouchdowns) * 6f;
			feedStr = "scored a touchdown! ";
			playerStats.m_kickoffAndPuntReturnTouchdowns = 0;
		} else if (playerStats.m_passingInterceptions > 0) {
			// Negative events come last, so a line holding both a scoring play and an interception
			// reports the scoring play first.
			pointsEarned = (playerStats.m_passingInterceptions) * -2f;
			feedStr = "threw an interception  ";
			playerStats.m_passingInterceptions = 0;
		} else if (playerStats.m_fumblesLost > 0) {
			pointsEarned = (playerStats.m_fumblesLost) * -2f;
			feedStr = "lost a fumble   ";
			playerStats.m_fumblesLost = 0;
		} 
	
		
		//Captain's bonus
		if (pointsEarned != 0f && !string.IsNullOrEmpty (feedStr)) {
			// Only an event with nonzero points and text reaches here; otherwise the method
			// returns null. Points print with two decimals and a '+' for non-negative values, as
			// in "(+1.60 points). ".
			string pointsEarnedStr;
			if (pointsEarned >= 0) {
				pointsEarnedStr = feedStr + "(+" + pointsEarned.ToString ("F2") + " points). ";	
			} else {
				pointsEarnedStr = feedStr + "(" + pointsEarned.ToString ("F2") + " points). ";	
			}
		
			string captainsBonusStr = string.Empty;
			// The bonus is shown only for positive points and a nonzero star count. It is the
			// extra over the base score, points times multiplier minus points, so 6 points with a
			// multiplier of 2 show a bonus of 6.00. A star count above 3 gets no label and a
			// multiplier of 1, so it shows 0.00.
			if (player.assignedStars > 0 && pointsEarned > 0f) {
				if (player.assignedStars == 1) {
					captainsBonusStr = "One-Star";
				} else if (player.assignedStars == 2) {
					captainsBonusStr = "Two-Star";
				} else if (player.assignedStars == 3) {
					captainsBonusStr = "Three-Star";
				} 
				float bonusPoints = pointsEarned * GetmultiplerForStar (player.assignedStars);
				bonusPoints -= pointsEarned;
				captainsBonusStr = captainsBonusStr + " Captain bonus points (+" + bonusPoints.ToString ("F2") + " points).";
			}
			pointsEarnedStr += captainsBonusStr;
			
			// The whole sentence, bonus included, is upper-cased using the current culture's rules
			// before it is returned.
			return pointsEarnedStr.ToUpper ();
		}
		return null;
	}

	/// <summary>
	/// Splits seconds into whole minutes and leftover seconds, so 125 gives 2 and 5. Integer
	/// division truncates toward zero, so -65 gives -1 and -5.
	/// </summary>
	public static void GetMinutesFromSeconds (int totalseconds, out int minutes, out int seconds)
	{
		minutes = totalseconds / 60;
		seconds = totalseconds % 60;
	}
	

	/// <summary>
	/// Returns a label with a trailing comma. Any count outside 1 to 3 gives plain "Captain,".
	/// </summary>
	public static string StarAsString (int assignmentStars)
	{
		string assignStar = "Captain,";
		if (assignmentStars == 1) {
			assignStar = "One-Star Captain,";
		} else if (assignmentStars == 2) {
			assignStar = "Two-Star Captain,";
		} else if (assignmentStars == 3) {
			assignStar = "Three-Star Captain,";
		}
		return assignStar;
	}

	/// <summary>
	/// A null appData deletes any existing file. Otherwise the dictionary is serialized to JSON and
	/// written as UTF-8 bytes, replacing any existing file of that name.
	/// </summary>
	public static void SaveToAppFile (string fileName, Dictionary<string, object> appData)
	{
		string filePath = Application.persistentDataPath + "/" + fileName;
		
		if (null != appData) {
			
			string dataAsJson = Json.Serialize (appData);
			byte[] byteData = Encoding.UTF8.GetBytes (dataAsJson);
			FileStream file = null;
			// If the file cannot be created, the error message is logged and nothing is written.
			try {
				file = File.Create (filePath);
			} catch (Exception e) {
				DebugUtility.Log (e.Message);
				return;
			}
			file.Write (byteData, 0, byteData.Length);
			file.Close ();
		} else {
			if (File.Exists (filePath)) {
				File.Delete (filePath);
			}
		}
	}
}
