// Stand-in for the OneSignal push SDK (old Unity API): Init keeps the app's notification handler, GetIdsAvailable
// answers on the next frame with a user id and a push token made from the device id (no answer while the
// network is not reachable), and OneSignalHost.Deliver hands a notification to the handler as the push service
// would. Not OneSignal's own code; the example and tests call OneSignalHost.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class OneSignal
{
    public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);
    public delegate void IdsAvailable(string userId, string pushToken);

    internal static NotificationReceived s_handler;

    static OneSignal()
    {
        EngineHost.ResetHooks.Add(() => s_handler = null);
    }

    public static void Init(string appId, string googleProjectNumber, NotificationReceived notificationHandler)
    {
        s_handler = notificationHandler;
    }

    public static void GetIdsAvailable(IdsAvailable idsAvailable)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
            return;
        byte[] device = Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier ?? "");
        string userId = new Guid(MD5.HashData(device)).ToString();
        string pushToken = Convert.ToHexString(SHA256.HashData(device)).ToLowerInvariant();
        EngineHost.Post(() => idsAvailable(userId, pushToken));
    }
}

public static class OneSignalHost
{
    // Delivers a notification to the handler given to OneSignal.Init; false when none was given.
    public static bool Deliver(string message, Dictionary<string, object> additionalData, bool isActive)
    {
        if (OneSignal.s_handler == null)
            return false;
        OneSignal.s_handler(message, additionalData, isActive);
        return true;
    }
}
