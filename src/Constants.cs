using UnityEngine;

public class Constants :MonoBehaviour
{
    public const float kiOSBundleVersion = 2.4f;
	public const float kAndriodBundleVersion = 1.4f;
		
    public const string cInterface_UtilityParent = "InterfaceUtility";
	
    public const int kMaxRedraftChances = 2;
    public const int kMaxDraftedPlayers = 6;
    public const int kMaxAssignableCaptainStars = 3;
    public const int kAllowedNoCards = 6; // Number of card in draft Tray
	public const string kDataSubscriptionKey = "YOUR_FANTASYDATA_SUBSCRIPTION_KEY";
	
	public const string kUserSharedGroupID = "GlobalUsers";
    public const string kNFLPlayersSharedGroupID = "NFLplayers";
    public const string kDefaultpointsSharedGroupID =  "PlayerPoints";
    public const string kUserDevicesSharedGroupID  = "WinnerDevices";
    public const string kLeaderBoardPlayersSharedGroupID = "LeaderBoardPlayers";
	
    public const int kChooseLimitForPositionRB = 40;
    public const int kChooseLimitForPositionWR = 50;
    public const int kChooseLimitForPositionTE = 25;
	
    public const float kOneXMultipierValue = 1.5f;
    public const float kTwoXMultipierValue = 2;
    public const float kThreeXMultipierValue = 2.5f;
	
    public const float kFLoatToIntMultiplier = 1000000.0f;
	
    public const string kLastGameInfoFile = "lastgameinfo.txt";
    public const string kLastRoundPlayed = "LastRoundPlayed";
    public const string kLastGameDate = "LastGameDate";
    public const string kLastGamePlayers = "LastGamePlayers";
    public const string kLastGamePlayerID = "playerID";
    public const string kLastGamePlayerStars = "playerStars";
    public const string kLastGameSummary = "LastGameSummary";
    public const string kGameLoopEntryTime = "GameLoopEntryTime";
    public const string kLastGameState = "LastGameState";
    public const string kHasWonPrize = "HasWonPrize";
    public const string kHasRedeemedPrize = "HasRedeemedPrize";
    public const string kRedraftCounts = "RedraftCounts";
    public const string kStarsAvailable = "StarsAvailable";
    public const string kHasStartedDarfting = "HasStartedDarfting";
    public const string kRetainState = "RetainState";
    public const string kLastWonRound = "LastWonRound";
    public const string kLastWonPosition = "LastWonPosition";
	
    public const string cTeamColorCodeFile = "TeamColorCode.txt";
    public const string cTeamColorPrimary = "primary";
    public const string cTeamColorSecondary = "secondary";
	
    public const string cTimeSlotsFile = "TimeSlots.txt";
    public const string cTimeSlot_Drafting = "Drafting";
    public const string cTimeSlot_DraftDeadline = "DraftDeadline";
    public const string cTimeSlot_RoundInPlay = "RoundInPlay";
    public const string cTimeSlot_StartTime = "starttime";
    public const string cTimeSlot_EndTime = "endtime";
	
    public const string cLocationsFile = "Locations.txt";
    public const string cLocations_Locations = "Locations";
    public const string cLocations_Name = "name";
    public const string cLocations_Longitude = "longitude";
    public const string cLocations_Lattitude = "lattitude";

    public const float cDetailedCard_spacing = 600f;
	
	public const string cScheduleFeedURL = "http://api.fantasydata.net/zenmetro/nfl/v1/json/Schedules/{0}?subscription-key={1}";
	public const string cPlayersFeedURL = "http://api.fantasydata.net/zenmetro/nfl/v1/json/Players/{0}?subscription-key={1}";
	public const string cPlayersStatsURL = "http://api.fantasydata.net/zenmetro/nfl/v1/json/PlayerStats/{0}/{1}?subscription-key={2}";
	public const string cPlayersLogsURL = "http://api.fantasydata.net/zenmetro/nfl/v1/json/PlayerStatLogs/{0}/{1}?subscription-key={2}";
	
	#if UNITY_IOS
		public const string ciOSDownloadLink="https://itunes.apple.com/us/app/game-on-football/idYOUR_APP_STORE_ID?ls=1&mt=8";
		public const string cAndriodDownloadLink="https://play.google.com/store/apps/details?id=com.ZENMETRO.GameOn";
	#else
		public const string ciOSDownloadLink="https://itunes.apple.com/us/app/game-on-football/idYOUR_APP_STORE_ID?ls=1&mt=8";
		public const string cAndriodDownloadLink="https://play.google.com/store/apps/details?id=com.ZENMETRO.GameOn";
	#endif
	
	public const string cFlurryKey_iOS = "YOUR_FLURRY_API_KEY_IOS";
	public const string cFlurryKey_Andriod = "YOUR_FLURRY_API_KEY_ANDROID";
	
}
