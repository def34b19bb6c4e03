using UnityEngine;

public class DebugUtility : MonoBehaviour 
{
	#region DEBUG FUNCTIONS
	public static void Log(string str)
	{
		#if UNITY_EDITOR
		Debug.Log(str);
		#endif
	}
	#endregion
}
