/*
 * Reads and writes PlayFab shared groups whose ids join the yyyyMMdd date of
 * AppManager.currentTime with a suffix, and caches what it reads in dictionaries. Roster and
 * leaderboard writes go through the cloud script action UpdateUserInfoToSharedData as index-keyed
 * string maps such as "0ID", "0stars" and "0points". The matching readers rebuild six slots,
 * indices 0 to 5, from those keys. Each read needs a non-null PlayFab AuthKey and fills its
 * dictionary in the success callback; for rosters, stats and leaderboards it then raises a static
 * delegate. InitManager must run before the read paths or Reset.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using PlayFab;
using PlayFab.ClientModels;

/// <summary>
/// One drafted slot read from a round's leaderboard group: the player id, the slot index cast to
/// ePosition, and its points.
/// </summary>
public class LeaderBoardPlayer{

	public int m_playerID;
	public ePosition m_playerPos;
	public float m_points;

}

public class SharedDataManager : AutoSingletonManager<SharedDataManager> {
	/// <summary>
	/// Maps another user's PlayFab id to that user's six drafted slots; once an id is stored, it is
	/// not fetched again until Reset.
	/// </summary>
	public Dictionary<string,List<SharedPlayer>> m_sharedUsers;
	/// <summary>
	/// Keyed by the record key of the _NFLplayers group; each fetch overwrites existing entries.
	/// </summary>
	public Dictionary<string,PlayerStats> m_sharedPlayerStats;
	/// <summary>
	/// Keyed by the player id as a string; the first value stored is kept until Reset.
	/// </summary>
	public Dictionary<string,DefualtPoints> m_defualtPoints;
	public Dictionary<string,List<LeaderBoardPlayer>> m_lbPlayers;
	/// <summary>
	/// Ids asked for but not yet answered, so overlapping calls do not request the same user twice.
	/// </summary>
	public List<string> m_requestList;
	public delegate void OnSharedDataAccessCompleteAction();
	/// <summary>
	/// Raised once per successful response, even when no new record was cached.
	/// </summary>
	public static OnSharedDataAccessCompleteAction OnSharedDataAccesComplete;
	public delegate void OnNFLSharedDataAccessCompleteAction();
	public static OnNFLSharedDataAccessCompleteAction OnNFLSharedDataAccessComplete;
	public delegate void OnLBSharedDataAccessCompleteAction();
	public static OnLBSharedDataAccessCompleteAction OnLBSharedDataAccessComplete;
	
	/// <summary>
	/// Set once default points have been parsed; this stops the retry in
	/// OnGetDefaultpointsSharedGroupDataFail.
	/// </summary>
	public bool m_hasFetchedLastPlayData = false;

	/// <summary>
	/// Creates the caches that the read paths and Reset use, so those throw on null if called
	/// before this.
	/// </summary>
	public override void InitManager () {
		m_sharedUsers = new Dictionary<string, List<SharedPlayer>>();
		m_sharedPlayerStats = new Dictionary<string, PlayerStats>();
		m_defualtPoints = new Dictionary<string, DefualtPoints>();
		m_lbPlayers = new Dictionary<string, List<LeaderBoardPlayer>>();
		m_requestList = new List<string>();
	}

	/// <summary>
	/// Publishes the local drafted roster to today's _GlobalUsers group. The entry time is filled
	/// in only once, as the minutes left until midnight written as hours and then two-digit
	/// minutes: at 21:45 that is 1440 − 1305 = 135, giving "2" + "15" = "215".
	/// </summary>
	public void UpdateUserinfoToSharedGroup(){
		//entry time
		if(AutoSingletonManager<AppManager>.Instance.gameLoopEntryTime == null){
			int hour = AutoSingletonManager<AppManager>.Instance.currentTime.Hour;
			int minute = AutoSingletonManager<AppManager>.Instance.currentTime.Minute;
			int remainingMinutes = 24 * 60 - (hour * 60 + minute);
			AutoSingletonManager<AppManager>.Instance.gameLoopEntryTime = (remainingMinutes / 60).ToString()+(remainingMinutes % 60).ToString("00");
		}
		
		Dictionary<string, object> param = new Dictionary<string, object>();
		param["gId"] = string.Format("{0:yyyyMMdd}", AutoSingletonManager<AppManager>.Instance.currentTime)+"_GlobalUsers";
		Dictionary<string,string> userInfo=new Dictionary<string, string>();
		
		// Each slot i writes "iID" and "istars"; the readers assume that slots 0 to 5 exist.
		for(int i=0;i< AutoSingletonManager<AppManager>.Instance.draftedPlayerList.Count;i++){
			string pos = i.ToString();
			string stars = pos+"stars";
			string id = pos+"ID";
			userInfo[id] = AutoSingletonManager<AppManager>.Instance.draftedPlayerList[i].playerID.ToString();
			userInfo[stars]= AutoSingletonManager<AppManager>.Instance.draftedPlayerList[i].assignedStars.ToString();
		}

		// Written as FALSE on each update; OnGetMySharedGroupDataSucces checks for the exact
		// string TRUE.
		userInfo ["Redeemed"] = ("FALSE");
		userInfo ["Round"] = (AutoSingletonManager<AppManager>.Instance.currentRound.ToString());
		userInfo ["Date"] = (AutoSingletonManager<AppManager>.Instance.currentTime.ToString());
		
		param["udata"] = userInfo;
		// Success and failure of the cloud script are only logged.
		RunCloudScriptRequest request = new RunCloudScriptRequest(){ActionId = "UpdateUserInfoToSharedData",Params = param};
		PlayFabClientAPI.RunCloudScript(request,(result)=>{
			DebugUtility.Log(result.ActionLog);
		}, (error)=>{
			DebugUtility.Log("ERROR " + error.ErrorMessage +" "+error.ErrorDetails);
		});
	}

	/// <summary>
	/// Asks only for the local user's key in today's _GlobalUsers group, to learn whether the prize
	/// was already redeemed.
	/// </summary>
	public void GetMyPlayerSharedData(){
		if (PlayFabClientAPI.AuthKey != null) {

			DebugUtility.Log("GetMyPlayerSharedData "+PlayFabController.GetInstance().GetPlayFabID());
			List<string> playersIDList = new List<string>();
			playersIDList.Add(PlayFabController.GetInstance().GetPlayFabID());

			PlayFabClientAPI.GetSharedGroupData(new GetSharedGroupDataRequest () {
				SharedGroupId = string.Format ("{0:yyyyMMdd}", AutoSingletonManager<AppManager>.Instance.currentTime) + "_GlobalUsers", Keys = playersIDList
			}, OnGetMySharedGroupDataSucces, OnGetMySharedGroupDataFail);
		}
	}

	public void OnGetMySharedGroupDataSucces(GetSharedGroupDataResult result){

		// Any key other than the local PlayFab id is ignored.
		foreach(string playFabId in result.Data.Keys){

			if ( playFabId.Equals(PlayFabController.GetInstance().GetPlayFabID())){
				SharedGroupDataRecord record = result.Data[playFabId];
				Dictionary<string,object> userInfo =  Json.Deserialize(record.Value) as Dictionary<string, object>;

				string redeemed = userInfo["Redeemed"] as string;
				// A TRUE flag marks the prize as redeemed, clears hasWonPrize and moves the
				// congratulations page to its redraft and redeemed state; any other value only
				// clears hasRedeemedPrize.
				if ( redeemed.Equals("TRUE")){
					AutoSingletonManager<AppManager>.Instance.hasRedeemedPrize = true; 
					AutoSingletonManager<AppManager>.Instance.hasWonPrize = false;
					CongratulationsPage.instance.OnRedraftScreenBtnPress();
					CongratulationsPage.instance.RedeemedPrize();
				}

				else {
					AutoSingletonManager<AppManager>.Instance.hasRedeemedPrize = false; 
					
				}
			}
		}
			
	}

	void OnGetMySharedGroupDataFail(PlayFabError result){
		DebugUtility.Log("OnGetMySharedGroupDataFail " + result.ErrorMessage +" "+result.ErrorDetails);
	}

	public void GetPlayerSharedData(List<string> playerList){
		if (PlayFabClientAPI.AuthKey != null) {

			List<string> playersIDList = new List<string>();
			for(int i=0;i< playerList.Count;i++){

				// Skips ids that are already cached or already in flight, and marks the rest as in
				// flight until a response arrives.
				if( !m_sharedUsers.ContainsKey(playerList[i]) && !m_requestList.Contains(playerList[i])){
					playersIDList.Add(playerList[i]);
					m_requestList.Add(playerList[i]);
				}
			}
			PlayFabClientAPI.GetSharedGroupData(new GetSharedGroupDataRequest () {
				SharedGroupId = string.Format ("{0:yyyyMMdd}", AutoSingletonManager<AppManager>.Instance.currentTime) + "_GlobalUsers", Keys = playersIDList
			}, OnGetSharedGroupDataSucces, OnGetSharedGroupDataFail);
		}
	}

	/// <summary>
	/// Single-id form of the list overload, with the same filtering against the cache and the
	/// in-flight list.
	/// </summary>
	public void GetPlayerSharedData(string playerPlayFabID){
		if (PlayFabClientAPI.AuthKey != null) {
			
			List<string> playersIDList = new List<string>();
			if( !m_sharedUsers.ContainsKey(playerPlayFabID) && !m_requestList.Contains(playerPlayFabID)){
				playersIDList.Add(playerPlayFabID);
				m_requestList.Add(playerPlayFabID);
			}
			PlayFabClientAPI.GetSharedGroupData(new GetSharedGroupDataRequest () {
				SharedGroupId = string.Format ("{0:yyyyMMdd}", AutoSingletonManager<AppManager>.Instance.currentTime) + "_GlobalUsers", Keys = playersIDList
			}, OnGetSharedGroupDataSucces, OnGetSharedGroupDataFail);
		}
	}

	public void OnGetSharedGroupDataSucces(GetSharedGroupDataResult result){

		foreach(string playFabId in result.Data.Keys){

			SharedGroupDataRecord record = result.Data[playFabId];

			Dictionary<string,object> userInfo =  Json.Deserialize(record.Value) as Dictionary<string, object>;
			List<SharedPlayer> playerList = new List<SharedPlayer>();

			// Only a newly cached id is removed from the in-flight list.
			if(!m_sharedUsers.ContainsKey(playFabId)){
				m_requestList.Remove(playFabId);
				// Reads six slots: i = 3 takes "3ID" and "3stars" and becomes position
				// (ePosition)3; a missing key throws KeyNotFoundException.
				for(int i =0;i<=5 ;i++){
					string pos = i.ToString();
					string starsString = pos+"stars";
					string idString = pos+"ID";

					// Values are read as strings, and Convert.ToInt32 turns a null string into 0.
					string idStr = userInfo[idString] as string;
					string starsStr = userInfo[starsString] as string;

					SharedPlayer sPlayer =  new SharedPlayer();
					sPlayer.m_position = (ePosition)i;
					sPlayer.m_playerID = System.Convert.ToInt32(idStr);
					sPlayer.m_assignedStars = System.Convert.ToInt32 (starsStr);
					playerList.Add(sPlayer);
					
				}
				m_sharedUsers[playFabId] = playerList;
			}
		}
		// Raised once per response, even when every record was already cached.
		if (OnSharedDataAccesComplete != null) {
			OnSharedDataAccesComplete();
		}
	}

	void OnGetSharedGroupDataFail(PlayFabError result){
		m_requestList.Clear(); // the ids are asked for again on the next call
		DebugUtility.Log("OnGetSharedGroupDataFail " + result.ErrorMessage +" "+result.ErrorDetails);
	}
	
	public void GetNFLPlayerSharedData(List<string> playerList){
		if (PlayFabClientAPI.AuthKey != null) {
			// No Keys are set, so the whole of today's _NFLplayers group is requested.
			PlayFabClientAPI.GetSharedGroupData(new GetSharedGroupDataRequest () {
				SharedGroupId = string.Format ("{0:yyyyMMdd}", AutoSingletonManager<AppManager>.Instance.currentTime) + "_NFLplayers"
			}, OnGetNFLSharedGroupDataSucces, OnGetNFLSharedGroupDataFail);
		}
	}

	public void OnGetNFLSharedGroupDataSucces( GetSharedGroupDataResult result){
		// A null result or missing Data returns without raising OnNFLSharedDataAccessComplete.
		if (result == null || result.Data == null)
			return;

		foreach (string playFabId in result.Data.Keys) {

			SharedGroupDataRecord record = result.Data [playFabId];

			Dictionary<string,object> allPlayerStats =  Json.Deserialize(record.Value) as Dictionary<string, object>;
			// A record is stored only if it parses to an object holding PassingYards; the other 23
			// keys are then assumed present, and a missing one throws.
			if ( allPlayerStats != null && allPlayerStats.ContainsKey("PassingYards")){
				
				// MiniJSON yields numbers as long or double, hence Convert.ToInt32 rather than a
				// cast; a double is rounded, not truncated.
				int passingYards = System.Convert.ToInt32(allPlayerStats["PassingYards"]);
				int passingTouchdowns = System.Convert.ToInt32(allPlayerStats["PassingTouchdowns"]);
				int passingInterceptions = System.Convert.ToInt32(allPlayerStats["PassingInterceptions"]);
				int rushingYards = System.Convert.ToInt32(allPlayerStats["RushingYards"]);
				int rushingTouchdowns = System.Convert.ToInt32(allPlayerStats["RushingTouchdowns"]);
				int receivingYards = System.Convert.ToInt32(allPlayerStats["ReceivingYards"]);
				int receivingTouchdowns = System.Convert.ToInt32(allPlayerStats["ReceivingTouchdowns"]);
				int fumblesLost = System.Convert.ToInt32(allPlayerStats["FumblesLost"]);
				int kickReturnTouchdowns = System.Convert.ToInt32(allPlayerStats["KickReturnTouchdowns"]);
				int twoPointConversions = System.Convert.ToInt32(allPlayerStats["TwoPointConversions"]);
				int fieldGoalsMade20to29 = System.Convert.ToInt32(allPlayerStats["FieldGoalsMade20to29"]);
				int fieldGoalsMade30to39 = System.Convert.ToInt32(allPlayerStats["FieldGoalsMade30to39"]);
				int fieldGoalsMade40to49 = System.Convert.ToInt32(allPlayerStats["FieldGoalsMade40to49"]);
				int fieldGoalsMade50Plus = System.Convert.ToInt32(allPlayerStats["FieldGoalsMade50Plus"]);
				int extraPointsMade = System.Convert.ToInt32(allPlayerStats["ExtraPointsMade"]);
				int puntForced = System.Convert.ToInt32(allPlayerStats["PuntForced"]);
				int kickoffAndPuntReturnTouchdowns = System.Convert.ToInt32(allPlayerStats["KickoffAndPuntReturnTouchdowns"]);
				int sacks = System.Convert.ToInt32(allPlayerStats["Sacks"]);
				int interceptions = System.Convert.ToInt32(allPlayerStats["Interceptions"]);
				int fumblesRecovered = System.Convert.ToInt32(allPlayerStats["FumblesRecovered"]);
				int defensiveTouchdowns = System.Convert.ToInt32(allPlayerStats["DefensiveTouchdowns"]);
				int safety = System.Convert.ToInt32(allPlayerStats["Safety"]);
				int blockedKicks = System.Convert.ToInt32(allPlayerStats["BlockedKicks"]);
				int fieldGoalsMadeUnder19 = System.Convert.ToInt32(allPlayerStats["FieldGoalsMadeUnder19"]);
				
				PlayerStats pStats = new PlayerStats();
				pStats.m_passingYards = passingYards;
				pStats.m_passingTouchdowns = passingTouchdowns;
				pStats.m_passingInterceptions = passingInterceptions;
				pStats.m_rushingYards = rushingYards;
				pStats.m_rushingTouchdowns = rushingTouchdowns;
				pStats.m_receivingYards = receivingYards;
				pStats.m_receivingTouchdowns = receivingTouchdowns;
				pStats.m_fumblesLost = fumblesLost;
				pStats.m_kickReturnTouchdowns = kickReturnTouchdowns;
				pStats.m_twoPointConversions = twoPointConversions;
				pStats.m_fieldGoalsMadeUnder19 = fieldGoalsMadeUnder19;
				pStats.m_fieldGoalsMade20to29 = fieldGoalsMade20to29;
				pStats.m_fieldGoalsMade30to39 = fieldGoalsMade30to39;
				pStats.m_fieldGoalsMade40to49 = fieldGoalsMade40to49;
				pStats.m_fieldGoalsMade50Plus = fieldGoalsMade50Plus;
				pStats.m_extraPointsMade = extraPointsMade;
				pStats.m_puntForced = puntForced;
				pStats.m_kickoffAndPuntReturnTouchdowns = kickoffAndPuntReturnTouchdowns;
				pStats.m_sacks = sacks;
				pStats.m_interceptions = interceptions;
				pStats.m_fumblesRecovered = fumblesRecovered;
				pStats.m_defensiveTouchdowns = defensiveTouchdowns;
				pStats.m_safety = safety;
				pStats.m_blockedKicks = blockedKicks;
				
				m_sharedPlayerStats [playFabId] = pStats;
			}
		}
		// Raised even when no record had PassingYards.
		if (OnNFLSharedDataAccessComplete != null){
			OnNFLSharedDataAccessComplete ();
		}
	}

	void OnGetNFLSharedGroupDataFail(PlayFabError result){
		DebugUtility.Log("OnGetNFLSharedGroupDataFail " + result.ErrorMessage +" "+result.ErrorDetails);
	}

	public void GetLastPointsFromSharedGroup() {
		
		if (PlayFabClientAPI.AuthKey != null) {
			
			// Reads today's _PlayerPoints group, where each key is a player id and each value
			// holds points and a round.
			PlayFabClientAPI.GetSharedGroupData(new GetSharedGroupDataRequest () {
				
				SharedGroupId = string.Format ("{0:yyyyMMdd}", AutoSingletonManager<AppManager>.Instance.currentTime) + "_PlayerPoints"
				
			}, OnGetDefaultpointsSharedGroupDataSucces, OnGetDefaultpointsSharedGroupDataFail);
		}
	}
	
	public void OnGetDefaultpointsSharedGroupDataSucces( GetSharedGroupDataResult result){
		
		Debug.Log("OnGetDefaultpointsSharedGroupDataSucces ************** ");
		foreach(string playFabId in result.Data.Keys){
			
			SharedGroupDataRecord record = result.Data[playFabId];
			DebugUtility.Log(record.Value);
			// Every backslash is removed before parsing, so a value stored with escaped quotes
			// parses as plain JSON.
			string unescapedValue = record.Value.Replace ("\\", string.Empty); 
			Dictionary<string,object> defaultPoints =  Json.Deserialize(unescapedValue) as Dictionary<string, object>;
			
			// Only the first value for a player is kept; a later fetch cannot replace it until
			// Reset.
			if(!m_defualtPoints.ContainsKey(playFabId)){
				
				DefualtPoints defPoints = new DefualtPoints();
				// The key must be a numeric player id, because Convert.ToInt32 throws on anything
				// else.
				defPoints.m_playerID = System.Convert.ToInt32 (playFabId);
				
				float pts = System.Convert.ToSingle(defaultPoints["points"]);
				defPoints.m_defaultPoints = pts;
				
				int rnd = System.Convert.ToInt32(defaultPoints["round"]);
				defPoints.m_round = rnd;

				// The points are also copied into the master player list when the id is found
				// there, flagging that player as having default points.
				Player getPlayer = AutoSingletonManager<AppManager>.Instance.GetPlayerFromMasterByID(defPoints.m_playerID);
				
				if (getPlayer != null) {
					
					getPlayer.m_hasAssignedDefaultPoints = true; //notice "true"
					getPlayer.m_defaultPoints = defPoints.m_defaultPoints;
				}
				
				m_defualtPoints[playFabId] = defPoints;
			}
		}
		// Set after the loop, so even an empty group counts as fetched.
		m_hasFetchedLastPlayData = true;
	}

	/// <summary>
	/// Returns a player's cached default points, or 0 when none were fetched, so a missing record
	/// and a real zero look the same.
	/// </summary>
	public float GetPointsForPlayer (int playerID) {

		string playerIDString = playerID.ToString ();
		if (m_defualtPoints.ContainsKey (playerIDString)) {
			return m_defualtPoints[playerIDString].m_defaultPoints;
		} 
		else {
			return 0;
		}
	}
	
	void OnGetDefaultpointsSharedGroupDataFail(PlayFabError result){

		// Retries at once while a round is in play and nothing has been fetched, so each failure
		// repeats the request until one succeeds or the app state changes.
		if( !m_hasFetchedLastPlayData &&AutoSingletonManager<AppManager>.Instance.appState == eAppState.eAppState_roundInPlay){
			GetLastPointsFromSharedGroup();
		}
		DebugUtility.Log("OnGetDefaultpointsSharedGroupDataFail " + result.ErrorMessage +" "+result.ErrorDetails);
	}

	/// <summary>
	/// Adds the given user id to today's _WinnerDevices group through the same cloud script action.
	/// </summary>
	public void UpdateUserIDToSharedGroup(string userID){

		Dictionary<string, object> winUserParam = new Dictionary<string, object>();
		winUserParam["gId"] = string.Format("{0:yyyyMMdd}", AutoSingletonManager<AppManager>.Instance.currentTime)+ "_WinnerDevices";
		Dictionary<string,string> userInfoParam=new Dictionary<string, string>();
		userInfoParam["userid"] = userID;
		winUserParam["udata"] = userInfoParam;

		RunCloudScriptRequest winUserReq =  new RunCloudScriptRequest(){ActionId = "UpdateUserInfoToSharedData",Params = winUserParam};
		PlayFabClientAPI.RunCloudScript(winUserReq, (result)=>{
			Debug.Log(result.ActionLog);
		}, (error)=>{
			Debug.Log("ERROR " + error.ErrorMessage +" "+error.ErrorDetails);
		});
	}

	public void UpdatePlayerLBToSharedGroup(){
		
		Dictionary<string, object> param = new Dictionary<string, object>();

		// Unlike the other groups, this id starts with the current round: round 2 gives "2_" +
		// date + "_LeaderBoardPlayers", so each round has its own board.
		param["gId"] = AutoSingletonManager<AppManager>.Instance.currentRound.ToString() + "_" + string.Format("{0:yyyyMMdd}", AutoSingletonManager<AppManager>.Instance.currentTime)+"_LeaderBoardPlayers";
		
		Dictionary<string,string> userInfo=new Dictionary<string, string>();
		for(int i=0;i< AutoSingletonManager<AppManager>.Instance.draftedPlayerList.Count;i++){
			string pos = i.ToString();
			string id = pos+"ID";
			string points = pos+"points";
			userInfo[id] = AutoSingletonManager<AppManager>.Instance.draftedPlayerList[i].playerID.ToString();
			// Points go out as strings and are read back with Convert.ToSingle in
			// OnGetLBSharedGroupDataSucces.
			userInfo[points]= AutoSingletonManager<AppManager>.Instance.draftedPlayerList[i].points.ToString();
		}
		
		param["udata"] = userInfo;
		RunCloudScriptRequest request = new RunCloudScriptRequest(){ActionId = "UpdateUserInfoToSharedData",Params = param};
		PlayFabClientAPI.RunCloudScript(request,(result)=>{
			DebugUtility.Log(result.ActionLog);
		}, (error)=>{
			DebugUtility.Log("ERROR " + error.ErrorMessage +" "+error.ErrorDetails);
		});
	}


	public void GetLeaderBoardStateSharedData(){

		if (PlayFabClientAPI.AuthKey != null) {

			// Must build the same round-prefixed id as UpdatePlayerLBToSharedGroup in order to
			// read what it wrote.
			PlayFabClientAPI.GetSharedGroupData(new GetSharedGroupDataRequest () {
				SharedGroupId = AutoSingletonManager<AppManager>.Instance.currentRound.ToString() + "_" + string.Format ("{0:yyyyMMdd}", AutoSingletonManager<AppManager>.Instance.currentTime) + "_LeaderBoardPlayers"
			}, OnGetLBSharedGroupDataSucces, OnGetLBSharedGroupDataFail);
		}
	}

	public void OnGetLBSharedGroupDataSucces(GetSharedGroupDataResult result){

		// Each user's list is rebuilt and replaces the previous one, so the cache holds the latest
		// points.
		foreach(string playFabId in result.Data.Keys){

			SharedGroupDataRecord record = result.Data[playFabId];

			Dictionary<string,object> userInfo =  Json.Deserialize(record.Value) as Dictionary<string, object>;
			List<LeaderBoardPlayer> playerList = new List<LeaderBoardPlayer>();

			for(int i =0;i<=5 ;i++){
				string pos = i.ToString();

				string idString = pos+"ID";
				string pointsString = pos+"points";
				
				string idStr = userInfo[idString] as string;
				// Uses ToString rather than a cast to string, so a value stored as a number still
				// converts.
				string pointsStr = userInfo[pointsString].ToString();

				LeaderBoardPlayer lbPlayer =  new LeaderBoardPlayer();
				lbPlayer.m_playerID = System.Convert.ToInt32(idStr);
				lbPlayer.m_playerPos = (ePosition)i;
				lbPlayer.m_points = System.Convert.ToSingle (pointsStr);
				playerList.Add(lbPlayer);
			}
			m_lbPlayers[playFabId] = playerList;		
		}
		if (OnLBSharedDataAccessComplete != null) {
			OnLBSharedDataAccessComplete();
		}
	}

	void OnGetLBSharedGroupDataFail(PlayFabError result){
		DebugUtility.Log("OnGetLBSharedGroupDataFail " + result.ErrorMessage +" "+result.ErrorDetails);
	}
	
	public void Reset(){
		// Empties all caches and re-enables the default-points retry; the static delegates keep
		// their subscribers.
		m_hasFetchedLastPlayData = false;
		m_sharedUsers.Clear ();
		m_sharedPlayerStats.Clear ();
		m_requestList.Clear ();
		m_defualtPoints.Clear ();
		m_lbPlayers.Clear ();
	}

}
