using System.Runtime.InteropServices;

public class SystemDeviceID
{
	
	
	#region IOS Interface

	[DllImport ("__Internal")]
	private static extern string _GetUniqueDeviceID();

	#endregion
	
	/**
	 * Retrieves the UniqueDeviceID from the IOS keychain
	 */
	public static string GetUniqueDeviceIDFromIOSKeyChain()
	{


#if UNITY_IPHONE
		return _GetUniqueDeviceID();
#endif			
		
		return "";
	}
}
