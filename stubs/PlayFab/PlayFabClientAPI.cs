// Stand-in for the PlayFab client SDK (old callback API): PlayFabClientAPI, PlayFabSettings, PlayFabData and
// PlayFabError. Every call answers on the next engine frame (EngineHost.Post), from PlayFabTitle, the in-memory
// stand-in of the title's server; with no network or, for calls that need one, no session, it answers an error.
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public delegate void ErrorCallback(PlayFabError error);

    public class PlayFabError
    {
        public string ErrorMessage;
        public Dictionary<string, List<string>> ErrorDetails;

        public override string ToString()
        {
            return "PlayFabError: " + ErrorMessage;
        }
    }

    public static class PlayFabSettings
    {
        public static bool UseDevelopmentEnvironment;
        public static string TitleId;
    }

    public static class PlayFabData
    {
        public static string TitleId { get { return PlayFabSettings.TitleId; } }
        public static string AuthKey;
    }

    public static class PlayFabClientAPI
    {
        public delegate void LoginWithAndroidDeviceIDCallback(LoginResult result);
        public delegate void LoginWithIOSDeviceIDCallback(LoginResult result);
        public delegate void GetCloudScriptUrlCallback(GetCloudScriptUrlResult result);
        public delegate void GetAccountInfoCallback(GetAccountInfoResult result);
        public delegate void UpdateUserTitleDisplayNameCallback(UpdateUserTitleDisplayNameResult result);
        public delegate void GetTitleDataCallback(GetTitleDataResult result);
        public delegate void GetSharedGroupDataCallback(GetSharedGroupDataResult result);
        public delegate void GetLeaderboardCallback(GetLeaderboardResult result);
        public delegate void RunCloudScriptCallback(RunCloudScriptResult result);

        // The session ticket of the last login; null until then.
        public static string AuthKey { get; private set; }

        static PlayFabClientAPI()
        {
            EngineHost.ResetHooks.Add(() =>
            {
                AuthKey = null;
                PlayFabData.AuthKey = null;
                PlayFabSettings.TitleId = null;
                PlayFabSettings.UseDevelopmentEnvironment = false;
                PlayFabTitle.Unload();
            });
        }

        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, LoginWithAndroidDeviceIDCallback resultCallback, ErrorCallback errorCallback)
        {
            // Here, as in the iOS login, only the device id and CreateAccount reach the title;
            // PlayFab's SDK takes TitleId from PlayFabSettings and throws when neither the request
            // nor the settings give one.
            Answer(false, () => Login(request.AndroidDeviceId, request.CreateAccount), r => resultCallback(r), errorCallback);
        }

        public static void LoginWithIOSDeviceID(LoginWithIOSDeviceIDRequest request, LoginWithIOSDeviceIDCallback resultCallback, ErrorCallback errorCallback)
        {
            Answer(false, () => Login(request.DeviceId, request.CreateAccount), r => resultCallback(r), errorCallback);
        }

        public static void GetCloudScriptUrl(GetCloudScriptUrlRequest request, GetCloudScriptUrlCallback resultCallback, ErrorCallback errorCallback)
        {
            // Nothing is stored by this call, and RunCloudScript here works without it, unlike
            // PlayFab's old SDK, which keeps the logic-server URL from this result and throws in
            // RunCloudScript until it is set.
            Answer(true, () => new GetCloudScriptUrlResult(), r => resultCallback(r), errorCallback);
        }

        public static void GetAccountInfo(GetAccountInfoRequest request, GetAccountInfoCallback resultCallback, ErrorCallback errorCallback)
        {
            Answer(true, () => PlayFabTitle.GetAccountInfo(AuthKey), r => resultCallback(r), errorCallback);
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, UpdateUserTitleDisplayNameCallback resultCallback, ErrorCallback errorCallback)
        {
            Answer(true, () => PlayFabTitle.UpdateDisplayName(AuthKey, request.DisplayName), r => resultCallback(r), errorCallback);
        }

        public static void GetTitleData(GetTitleDataRequest request, GetTitleDataCallback resultCallback, ErrorCallback errorCallback)
        {
            Answer(true, () => PlayFabTitle.GetTitleData(request.Keys), r => resultCallback(r), errorCallback);
        }

        public static void GetSharedGroupData(GetSharedGroupDataRequest request, GetSharedGroupDataCallback resultCallback, ErrorCallback errorCallback)
        {
            Answer(true, () => PlayFabTitle.GetSharedGroupData(request.SharedGroupId, request.Keys), r => resultCallback(r), errorCallback);
        }

        public static void GetLeaderboard(GetLeaderboardRequest request, GetLeaderboardCallback resultCallback, ErrorCallback errorCallback)
        {
            Answer(true, () => PlayFabTitle.GetLeaderboard(request.StatisticName, request.StartPosition, request.MaxResultsCount ?? 10), r => resultCallback(r), errorCallback);
        }

        public static void RunCloudScript(RunCloudScriptRequest request, RunCloudScriptCallback resultCallback, ErrorCallback errorCallback)
        {
            Answer(true, () => PlayFabTitle.RunCloudScript(AuthKey, request.ActionId, request.Params), r => resultCallback(r), errorCallback);
        }

        static LoginResult Login(string deviceId, bool? createAccount)
        {
            string ticket;
            LoginResult result = PlayFabTitle.Login(deviceId, createAccount == true, out ticket);
            AuthKey = ticket;
            return result;
        }

        // Sends the request now (reachability is read at the call) and answers at the start of the next frame.
        static void Answer<T>(bool needsSession, Func<T> serve, Action<T> onResult, ErrorCallback onError)
        {
            bool online = Application.internetReachability != NetworkReachability.NotReachable;
            EngineHost.Post(() =>
            {
                T result;
                PlayFabTitle.EnsureLoaded();
                try
                {
                    if (!online)
                        throw new PlayFabTitle.Fault("Could not resolve host: the network is not reachable");
                    // PlayFab's old SDK throws this as an exception at the call itself; here it
                    // reaches the error callback on the next frame instead.
                    if (needsSession && AuthKey == null)
                        throw new PlayFabTitle.Fault("Must be logged in to call this method");
                    result = serve();
                }
                catch (PlayFabTitle.Fault fault)
                {
                    if (onError != null)
                        onError(new PlayFabError { ErrorMessage = fault.Message });
                    return;
                }
                if (onResult != null)
                    onResult(result);
            });
        }
    }
}
