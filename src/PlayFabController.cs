using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using System;
using System.Collections.Generic;
using System.Globalization;

public class PlayFabController : MonoBehaviour
{

    public delegate void LoginAction();
    public static event LoginAction OnplayFabLogin;

    private const string m_playfabUserName = "PLAYFABUSRNAME";

    private static   PlayFabController m_instance;              // Singleton instance

    private string m_userDisplayName;

    public static PlayFabController GetInstance()
    {
        return m_instance;
    }
    private string m_playfabID;
    public string GetPlayFabID()
    {return m_playfabID; }

    public string userDisplayName
    {
        get { return m_userDisplayName; }
    }

    // Use this for initialization
    void Awake()
    {
        PlayFabSettings.UseDevelopmentEnvironment = false;
        PlayFabSettings.TitleId = "YOUR_TITLE_ID"; // Please change this value to your own titleId from PlayFab Game Manager
        DontDestroyOnLoad(this.transform.gameObject);
    }
    void Start()
    {
        m_instance = this;
        Invoke("LoginPlayfabWithDeviceID", .5f);
    }
    public void OnLevelWasLoaded(int levelno)
    {
      
    }

    public void LoginPlayfabWithDeviceID()
    {
        if (PlayFabClientAPI.AuthKey == null)
        {
#if UNITY_IOS
            LoginWithIOSDeviceID();
#else
            LoginWithAndroidDeviceID();
#endif
        }
    }


    public void LoginWithIOSDeviceID()
    {
        var request = new LoginWithIOSDeviceIDRequest { TitleId = PlayFabData.TitleId, DeviceId = SystemDeviceID.GetUniqueDeviceIDFromIOSKeyChain(), DeviceModel = SystemInfo.deviceModel, OS = SystemInfo.operatingSystem, CreateAccount = true };

        DebugUtility.Log("*************Device ID ******************" + request.DeviceId);
        PlayFabClientAPI.LoginWithIOSDeviceID(request, x => OnIOSDeviceIDLoginResult(x), x => OnOnIOSDeviceIDLoginPlayFabError(x));

    }

    private void OnIOSDeviceIDLoginResult(LoginResult result)
    {
        PlayFabData.AuthKey = PlayFabClientAPI.AuthKey;
        DebugUtility.Log("************* is newly created ******************" + result.NewlyCreated);
        OnLoginSucces(result.PlayFabId);

    }
    private void OnOnIOSDeviceIDLoginPlayFabError(PlayFabError error)
    {
        DebugUtility.Log("************* OnOnIOSDeviceIDLoginPlayFabError ******************");
    }

    public void LoginWithAndroidDeviceID()
    {
        var request = new LoginWithAndroidDeviceIDRequest { TitleId = PlayFabData.TitleId, AndroidDeviceId = SystemInfo.deviceUniqueIdentifier, AndroidDevice = SystemInfo.deviceModel, OS = SystemInfo.operatingSystem, CreateAccount = true };
        PlayFabClientAPI.LoginWithAndroidDeviceID(request, x => OnAndroidDeviceIDLoginResult(x), x => OnAndroidDeviceIDLoginPlayFabError(x));

    }

    private void OnAndroidDeviceIDLoginResult(LoginResult result)
    {
        PlayFabData.AuthKey = PlayFabClientAPI.AuthKey;
        OnLoginSucces(result.PlayFabId);

    }
    private void OnAndroidDeviceIDLoginPlayFabError(PlayFabError error)
    {
        DebugUtility.Log("************* OnAndroidDeviceIDLoginPlayFabError ******************");
    }


    public void OnLoginSucces(string playfabID)
    {
        m_playfabID = playfabID;
        if (OnplayFabLogin != null)
            OnplayFabLogin();

        GetCloudScriptUrlRequest getCloudScriptURL = new GetCloudScriptUrlRequest();
        PlayFabClientAPI.GetCloudScriptUrl(getCloudScriptURL,
           (GetCloudScriptUrlResult result) => {
               DebugUtility.Log("**************CloudScriptLoaded*****************");
           },
           (PlayFabError error) =>
           {
               DebugUtility.Log("**************CloudScript Failed***************** " + error);
           });

        GetLatestBundleVersion();
        DebugUtility.Log("*************Playfab Login Succecs******************" + playfabID);

        var request = new GetAccountInfoRequest();
        PlayFabClientAPI.GetAccountInfo(request, (GetAccountInfoResult resultdata) =>
        {
            string displayname = resultdata.AccountInfo.TitleInfo.DisplayName;
            m_userDisplayName = displayname; // null for a new player until the name made below is saved
            DebugUtility.Log(resultdata.AccountInfo.TitleInfo.DisplayName);
            if (displayname == null)
            {
                char[] playername = playfabID.ToCharArray();
                char[] newArray = new char[5];
                Array.Copy(playername, 0, newArray, 0, 5);
                displayname = "Player "+new string(newArray);
                DebugUtility.Log("*************playername******************" + displayname);
                UpdateLeaderBoardDisplayName(displayname, (bool result) =>
            {

            });
            }
        }, (PlayFabError error) =>
        {
            DebugUtility.Log("fail");
        });
    }
    public void UpdateLeaderBoardDisplayName(string name, Action<bool> onComplete, Action<bool> onFail = null)
    {

        if (PlayFabClientAPI.AuthKey != null)
        {
            {
                var request = new UpdateUserTitleDisplayNameRequest { DisplayName = name };
                PlayFabClientAPI.UpdateUserTitleDisplayName(request,
                   x => {
                       DebugUtility.Log("UpdateLeaderBoardDisplayName sucess");
                       m_userDisplayName = name;
                       onComplete(true);
                   },
                   (PlayFabError error) =>
                   {
                       if (onFail != null)
                           onFail(false);
                       DebugUtility.Log("UpdateLeaderBoardDisplayName fail");
                       DebugUtility.Log("ERROR " + error.ErrorMessage + " " + error.ErrorDetails);
                   });
            }

        }
    }
    public void UpdateLeaderBoard(string cityName, int round, DateTime curDate, float points)
    {
        string localLB = cityName + "_" + round + "_" + string.Format("{0:yyyyMMdd}", curDate);
        string globalLB = round + "_" + string.Format("{0:yyyyMMdd}", curDate);
        double timeFactor = Convert.ToUInt32(AutoSingletonManager<AppManager>.Instance.gameLoopEntryTime) / 1000000d;
        double newpoints = points + timeFactor;
        long scaledPoints = (long)(newpoints * Constants.kFLoatToIntMultiplier);
        DebugUtility.Log("UpdateLeaderBoard ************* " + points + " " + scaledPoints + " " + newpoints);
        RunOnUpdateScoreScriptOnCloud(localLB, globalLB, scaledPoints);
    }

    private void RunOnUpdateScoreScriptOnCloud(string localLBName, string globalLBName, long points)
    {
        if (PlayFabClientAPI.AuthKey != null)
        {
            DebugUtility.Log("RunOnUpdateScoreScriptOnCloud *************");
            var request = new RunCloudScriptRequest();
            request.ActionId = "OnUpdateScore";
            var dict = new Dictionary<string, object>();
            dict["localLeaderboardName"] = "\"" + localLBName + "\"";
            dict["globalLeaderboardName"] = "\"" + globalLBName + "\"";
            dict["points"] = points;
            request.Params = dict;

            PlayFabClientAPI.RunCloudScript(request,
               (RunCloudScriptResult result) => {
                   AutoSingletonManager<SharedDataManager>.Instance.UpdatePlayerLBToSharedGroup();
                   DebugUtility.Log("Leaderboard updated");
                   DebugUtility.Log(result.ActionLog);
               },
               (PlayFabError error) =>
               {
                   DebugUtility.Log("ERROR " + error.ErrorMessage  + " " + error.ErrorDetails);
               });
        }
    }

    public void GetLatestBundleVersion()
    {
        if (PlayFabClientAPI.AuthKey != null)
        {
            var getTitleDataRequest = new GetTitleDataRequest();
            List<string> keys = new List<string>();
            keys.Add("LatestIOSVersion");
            keys.Add("LatestAndriodVersion");
            getTitleDataRequest.Keys = keys;
            PlayFabClientAPI.GetTitleData(getTitleDataRequest, (GetTitleDataResult result) =>
            {
                if (result.Data.ContainsKey("LatestIOSVersion"))
                {
                    float value = Convert.ToSingle(result.Data["LatestIOSVersion"], CultureInfo.InvariantCulture);
                    AutoSingletonManager<AppManager>.Instance.latestiOSVersion = value;
                    Debug.Log("LatestIOSVersion :" + value);
                }
                if (result.Data.ContainsKey("LatestAndriodVersion"))
                {
                    float Andriodvalue = Convert.ToSingle(result.Data["LatestAndriodVersion"], CultureInfo.InvariantCulture);
                    Debug.Log("LatestAndriodVersion :" + Andriodvalue);
                    AutoSingletonManager<AppManager>.Instance.latestAndriodVersion = Andriodvalue;
                }
            },
            (PlayFabError error) =>
            {
                Debug.Log("GetLatestBundleVersion ERROR " + error.ErrorMessage + " " + error.ErrorDetails);
            });
        }
    }

    private void RunOnCreateLBSharedGroupScriptOnCloud()
    {
        if (PlayFabClientAPI.AuthKey != null)
        {
            Debug.Log("RunOnCreateLBSharedGroupScriptOnCloud *************");
            var request = new RunCloudScriptRequest();
            request.ActionId = "CreateSharedGroup";
            var dict = new Dictionary<string, object>();
            int groupNo = 11;
            dict["gid"] = (groupNo).ToString()+"_20151013_LeaderBoardPlayers";
            request.Params = dict;
            PlayFabClientAPI.RunCloudScript(request,
               (RunCloudScriptResult result) => {
                   Debug.Log("Shared Groups created");
                   Debug.Log(result.ActionLog);
               },
               (PlayFabError error) =>
               {
                   Debug.Log("ERROR " + error.ErrorMessage + " " + error.ErrorDetails);
               });
        }
    }
}
