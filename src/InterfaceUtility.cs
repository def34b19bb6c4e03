/*
 * Returns one shared GameObject that persists across scene loads. It is found by name, or created
 * if none is found.
 */
using UnityEngine;

public class InterfaceUtility : MonoBehaviour
{
	public InterfaceUtility()
	{
		
	}
	
	public static GameObject GetInterfaceUtilityParent()
	{
		GameObject go = GameObject.Find("InterfaceUtility");
		
		if(go == null)
		{
			// The new object is marked DontDestroyOnLoad, so later lookups by name find it after
			// scene changes.
			go = new GameObject("InterfaceUtility");
			DontDestroyOnLoad(go);
		}
		
		return go;
	}
}
