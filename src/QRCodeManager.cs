/*
 * Builds a QR code for the player's last won round and shows it. The app state and the PlayFab ID
 * are packed into PlayerData JSON, URL-escaped and sent to a public QR code web service, and the
 * returned image becomes the UI texture.
 */
using System;
using UnityEngine;
using System.Collections;

public class QRCodeManager : MonoBehaviour {
	public UITexture m_QRCodeTexture;
	public static QRCodeManager m_instance;

	void Awake()
	{
		m_instance = this;
	}

	public void RequestQRImage()
	{   
		string roundNum = String.Format("{0}", AutoSingletonManager<AppManager>.Instance.lastWonRound);
		// The date is formatted as a four-digit year, two-digit month and two-digit day, separated
		// by hyphens.
		string date = String.Format("{0:yyyy-MM-dd}", AutoSingletonManager<AppManager>.Instance.currentTime);
		string userPlayFabID = PlayFabController.GetInstance().GetPlayFabID();

		DebugUtility.Log(roundNum + " " + date + " " + userPlayFabID);
		PlayerData pd = new PlayerData(userPlayFabID, roundNum,AutoSingletonManager<AppManager>.Instance.currentCity,date);
		string jsonString = pd.ToJsonString();
		RequestQRImageForString(jsonString);
	}
	
	public void RequestQRImageForString(string inputString)
	{
		StartCoroutine(RequestQRImageForStringCoroutine(inputString));
	}
	
	IEnumerator RequestQRImageForStringCoroutine(string inputString)
	{
		string url = "https://api.qrserver.com/v1/create-qr-code/?size=178x178&data=" + WWW.EscapeURL(inputString);
		DebugUtility.Log("--> QRCode url " + url);
		WWW request = new WWW(url);
		
		yield return request;
		// On failure only a warning is logged, and the texture already shown stays in place.
		if (request.error == null)
		{
			DisplayQRImage(request.texture);
		}
		else
		{
			Debug.LogWarning(request.error);
		}
	}
	
	public void DisplayQRImage(Texture2D tex)
	{
		m_QRCodeTexture.mainTexture = tex;
	}
}
