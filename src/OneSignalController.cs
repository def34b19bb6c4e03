/*
 * Sets up the OneSignal push service and keeps the device's push user ID and token up to date,
 * first on manager init and again each time the app resumes from pause. When the ID callback
 * arrives and a prize has been won but not yet redeemed, the user ID is forwarded to the shared
 * group data.
 */
using UnityEngine;
using System.Collections.Generic;

public class OneSignalController: AutoSingletonManager<OneSignalController>
{
	private string m_pushToken;
	private string m_userId;

	public override void InitManager()
	{
		InitOneSignal();
	}

	public void Init()
	{
		UpdatePushServiceUserID();
	}

	void OnApplicationPause(bool isPaused)
	{
		if (!isPaused)
		{
			InitOneSignal();
			UpdatePushServiceUserID();
		}
	}

	private void InitOneSignal()
	{
		OneSignal.Init("YOUR_ONESIGNAL_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER", HandleNotification);
    }

	private static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive) {
		print("OneSignalController:HandleNotification:message" + message);
	}

	public void UpdatePushServiceUserID()
	{
		OneSignal.GetIdsAvailable((userId, pushToken) => {
			m_userId = userId;
			m_pushToken = pushToken;
			if (AutoSingletonManager<AppManager>.Instance.hasWonPrize && !AutoSingletonManager<AppManager>.Instance.hasRedeemedPrize)
			{
				AutoSingletonManager<SharedDataManager>.Instance.UpdateUserIDToSharedGroup(m_userId);
			}
		});
	}
}
