// Stand-in for the PlayFab client SDK's request and result models (PlayFab.ClientModels, old callback API):
// only the members the game reads or sets.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class LoginWithAndroidDeviceIDRequest
    {
        public string TitleId;
        public string AndroidDeviceId;
        public string AndroidDevice;
        public string OS;
        public bool? CreateAccount;
    }

    public class LoginWithIOSDeviceIDRequest
    {
        public string TitleId;
        public string DeviceId;
        public string DeviceModel;
        public string OS;
        public bool? CreateAccount;
    }

    /// <summary>
    /// PlayFab's LoginResult also carries the SessionTicket; this one does not, and the ticket is
    /// kept in PlayFabClientAPI.AuthKey instead.
    /// </summary>
    public class LoginResult
    {
        public string PlayFabId;
        public bool NewlyCreated;
    }

    /// <summary>
    /// PlayFab's result for this call carries the logic-server Url; this one is empty.
    /// </summary>
    public class GetCloudScriptUrlRequest { }
    public class GetCloudScriptUrlResult { }

    public class GetAccountInfoRequest { }
    public class GetAccountInfoResult { public UserAccountInfo AccountInfo; }
    public class UserAccountInfo { public UserTitleInfo TitleInfo; }
    public class UserTitleInfo { public string DisplayName; }

    public class UpdateUserTitleDisplayNameRequest { public string DisplayName; }
    public class UpdateUserTitleDisplayNameResult { }

    public class GetTitleDataRequest { public List<string> Keys; }
    public class GetTitleDataResult { public Dictionary<string, string> Data; }

    public class GetSharedGroupDataRequest
    {
        public string SharedGroupId;
        public List<string> Keys;
    }

    public class GetSharedGroupDataResult { public Dictionary<string, SharedGroupDataRecord> Data; }
    public class SharedGroupDataRecord { public string Value; }

    public class GetLeaderboardRequest
    {
        public string StatisticName;
        public int StartPosition;
        public int? MaxResultsCount;
    }

    public class GetLeaderboardResult { public List<PlayerLeaderboardEntry> Leaderboard; }

    public class PlayerLeaderboardEntry
    {
        public string PlayFabId;
        public string DisplayName;
        public int StatValue;
        public int Position;
    }

    public class RunCloudScriptRequest
    {
        public string ActionId;
        public object Params;
    }

    public class RunCloudScriptResult { public string ActionLog; }
}
