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
    }

	private static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive) {
		print("OneSignalController:HandleNotification:message" + message);
	}

	public void UpdatePushServiceUserID()
	{
	}
}
