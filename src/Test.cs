/*
 * Reads the bundled "logs" text resource at start, decodes it as UTF-8 JSON and turns each entry
 * of its PlayerStats array into a PlayerStats object. Start does the loading and hands the text to
 * ConstructPlayerStatLogs. That method takes a feed-level Time as the fallback timestamp, copies
 * every counter into a new object, logs its sequence number and adds it to a local list.
 */
using UnityEngine;
using System.Text;
using MiniJSON;
using System.Collections.Generic;
using System;
using System.Globalization;

public class Test : MonoBehaviour
{
	public UILabel m_testLabel;
	// Use this for initialization
	void Start ()
	{
		string filename = "logs";
		byte[] fileContents = null;
		
		// Resources.Load yields null when no text asset named "logs" exists. fileContents then
		// stays null and nothing is parsed.
		TextAsset textAsset = Resources.Load (filename, typeof(TextAsset)) as TextAsset;
		
		if (null != textAsset) {
			fileContents = textAsset.bytes;
		}
		if (null != fileContents) {
			string fileContentstr = Encoding.UTF8.GetString (fileContents);

			ConstructPlayerStatLogs(fileContentstr);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	private void ConstructPlayerStatLogs (string feedText)
	{
		
		// The top level must be a JSON object with a "Time" key. Any other shape makes the cast
		// null or fails the key check, and the method returns without building anything.
		Dictionary<string,object> dict = Json.Deserialize (feedText) as Dictionary<string,object>;
		if ((null == dict) || (!dict.ContainsKey ("Time"))) {
			return;
		}

		string time = dict ["Time"] as string;
		// Parsed with the invariant culture so the result does not depend on the device locale. An
		// unparsable string throws FormatException.
		DateTime dt = DateTime.Parse (time, CultureInfo.InvariantCulture);

		List<PlayerStats> playerStats = new List<PlayerStats> ();
		
		if (dict.ContainsKey ("PlayerStats") && (null != dict ["PlayerStats"])) {

			// Expected to hold an array of objects, one per stat record. Each field below is read
			// with the dictionary indexer, so a missing key throws KeyNotFoundException.
			List<object> playerMatchStats = dict ["PlayerStats"] as List<object>;
			for (int i = 0; i < playerMatchStats.Count; i++) {
				Dictionary<string,object> stat = playerMatchStats [i] as Dictionary<string,object>;

				// Convert.ToInt32 accepts whichever boxed numeric type the JSON parser produced,
				// and turns a JSON null into 0.
				int passingYards = Convert.ToInt32 (stat ["PassingYards"]);
				int passingTouchdowns = Convert.ToInt32 (stat ["PassingTouchdowns"]);
				int passingInterceptions = Convert.ToInt32 (stat ["PassingInterceptions"]);
		
				int rushingYards = Convert.ToInt32 (stat ["RushingYards"]);
				int rushingTouchdowns = Convert.ToInt32 (stat ["RushingTouchdowns"]);
		
				int receivingYards = Convert.ToInt32 (stat ["ReceivingYards"]);
				int receivingTouchdowns = Convert.ToInt32 (stat ["ReceivingTouchdowns"]);
		
				int fumblesLost = Convert.ToInt32 (stat ["FumblesLost"]);
				int kickReturnTouchdowns = Convert.ToInt32 (stat ["KickReturnTouchdowns"]);
				int twoPointConversions = Convert.ToInt32 (stat ["TwoPointConversions"]);
				int fieldGoalsMadeUnder19 = Convert.ToInt32 (stat ["FieldGoalsMadeUnder19"]);
				int fieldGoalsMade20to29 = Convert.ToInt32 (stat ["FieldGoalsMade20to29"]);
				int fieldGoalsMade30to39 = Convert.ToInt32 (stat ["FieldGoalsMade30to39"]);
				int fieldGoalsMade40to49 = Convert.ToInt32 (stat ["FieldGoalsMade40to49"]);
				int fieldGoalsMade50Plus = Convert.ToInt32 (stat ["FieldGoalsMade50Plus"]);
				int extraPointsMade = Convert.ToInt32 (stat ["ExtraPointsMade"]);
				int puntForced = Convert.ToInt32 (stat ["PuntForced"]);
				int kickoffAndPuntReturnTouchdowns = Convert.ToInt32 (stat ["KickoffAndPuntReturnTouchdowns"]);
				int sacks = Convert.ToInt32 (stat ["Sacks"]);
				int interceptions = Convert.ToInt32 (stat ["Interceptions"]);
				int fumblesRecovered = Convert.ToInt32 (stat ["FumblesRecovered"]);
				int defensiveTouchdowns = Convert.ToInt32 (stat ["DefensiveTouchdowns"]);
				int safety = Convert.ToInt32 (stat ["Safety"]);
				int blockedKicks = Convert.ToInt32 (stat ["BlockedKicks"]);
				
				// Sequence is read like the counters and is the value echoed to the log below.
				int sequenceNo = Convert.ToInt32 (stat ["Sequence"]);
				string timeStamp = stat["Timestamp"] as string;
				
				// A record's own Timestamp overrides the feed Time. When the Timestamp is null or
				// empty, the feed Time is used, so a record with an empty Timestamp gets m_logTime
				// equal to dt.
				DateTime logTime = dt;
				if (!string.IsNullOrEmpty (timeStamp)) {
					logTime = DateTime.Parse (timeStamp, CultureInfo.InvariantCulture);
				}

				PlayerStats playerStat = new PlayerStats ();
				playerStat.m_passingYards = passingYards;
				playerStat.m_passingTouchdowns = passingTouchdowns;
				playerStat.m_passingInterceptions = passingInterceptions;
				playerStat.m_rushingYards = rushingYards;
				playerStat.m_rushingTouchdowns = rushingTouchdowns;
				playerStat.m_receivingYards = receivingYards;
				playerStat.m_receivingTouchdowns = receivingTouchdowns;
				playerStat.m_fumblesLost = fumblesLost;
				playerStat.m_kickReturnTouchdowns = kickReturnTouchdowns;
				playerStat.m_twoPointConversions = twoPointConversions;
				playerStat.m_fieldGoalsMadeUnder19 = fieldGoalsMadeUnder19;
				playerStat.m_fieldGoalsMade20to29 = fieldGoalsMade20to29;
				playerStat.m_fieldGoalsMade30to39 = fieldGoalsMade30to39;
				playerStat.m_fieldGoalsMade40to49 = fieldGoalsMade40to49;
				playerStat.m_fieldGoalsMade50Plus = fieldGoalsMade50Plus;
				playerStat.m_extraPointsMade = extraPointsMade;
				playerStat.m_puntForced = puntForced;
				playerStat.m_kickoffAndPuntReturnTouchdowns = kickoffAndPuntReturnTouchdowns;
				playerStat.m_sacks = sacks;
				playerStat.m_interceptions = interceptions;
				playerStat.m_fumblesRecovered = fumblesRecovered;
				playerStat.m_defensiveTouchdowns = defensiveTouchdowns;
				playerStat.m_safety = safety;
				playerStat.m_blockedKicks = blockedKicks;
				playerStat.m_logTime = logTime;
				playerStat.m_sequenceNo = sequenceNo;
				
				Debug.Log ("sequenceNo "+ sequenceNo);
				playerStats.Add (playerStat);
			}
		}
	}
}
