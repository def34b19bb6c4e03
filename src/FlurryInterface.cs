/*
 * Wraps Flurry event logging for Android behind a lazily created shared instance. The public
 * methods forward to protected helpers that call FlurryAndroid.logEvent, with or without a
 * parameter dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlurryInterface
{
	private static FlurryInterface ms_sharedInstance; 
	
	public static FlurryInterface SharedInstance
	{
		get
		{
			// The instance is created on first access. This check has no locking.
			if(ms_sharedInstance == null)
				ms_sharedInstance = new FlurryInterface();
			
			return ms_sharedInstance;
		}
	}// end of instance property
	
	/// <summary>
	/// A static dictionary shared by every caller. It is created on first get, and a setter can
	/// replace it.
	/// </summary>
	private static Dictionary<string, string> m_flurryDict;
	public static Dictionary<string, string> FlurryDict
	{
		get
		{
			if(m_flurryDict ==null)
				m_flurryDict = new Dictionary<string, string>();
			return m_flurryDict;
		}
		set
		{
			m_flurryDict = value;
		}
	}
	
    //  Log Events with Flurry 
    protected void LogEventoFlurry(string eventName)
    {
        FlurryAndroid.logEvent(eventName);
    }
    
    public void LogEventWithEventName(string eventName)
    {
        LogEventoFlurry(eventName);
    }

    public void LogEventWithParameters(string eventName, Dictionary<string, string> eventdata)
    {
        LogEventoFlurry(eventName, eventdata);
    }
    
    protected void LogEventoFlurry(string eventName, Dictionary<string, string> eventdata)
    {
        FlurryAndroid.logEvent(eventName, eventdata);
    }
   
	public void LogDeviceInfo()
	{
		// The shared dictionary is cleared first, so parameters from earlier events are not sent,
		// and Add cannot hit a duplicate key.
		FlurryDict.Clear();
		FlurryDict.Add("Device Model", SystemInfo.deviceModel);
		// The string puts the height before the width, for example "1080x1920".
		string resolution = Screen.currentResolution.height.ToString() + "x" + Screen.currentResolution.width.ToString();
		FlurryDict.Add("Screen Resolution", resolution);
		FlurryDict.Add("Operating System", SystemInfo.operatingSystem);
		LogEventoFlurry("System Info",FlurryDict);
		
	}
}
