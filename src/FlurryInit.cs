using UnityEngine;

public class FlurryInit : MonoBehaviour
{
	// Use this for initialization
	void Awake ()
	{
        FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY", false, true);
	}
}
