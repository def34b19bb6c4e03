/*
 * Gives each manager type T one scene-wide instance. Instance finds an existing T in the scene or
 * creates a GameObject for it that persists across scene loads, and InitInstance runs the
 * InitManager hook at most once per lookup.
 */
using UnityEngine;
using System;

public abstract class AutoSingletonManager : MonoBehaviour
{
	protected AutoSingletonManager ()
	{
		
	}
}

public abstract class AutoSingletonManager<T> : AutoSingletonManager where T : AutoSingletonManager
{
	protected AutoSingletonManager()
	{
	}

	private static bool Compare<TItem>(TItem x, TItem y) where TItem : class
	{
		// Casting to object gives reference equality and skips UnityEngine.Object's overloaded ==,
		// so a destroyed component that is still referenced counts as non-null here.
		return (object)x == (object)y;
	}
	
	public static T Instance
	{
		get
		{
			if (Compare(null, _instance))
			{
				InitInstance(true);
			}
			return _instance;
		}
	}
	
	private static T _instance;
	
	public void Awake()
	{
		InitInstance(!Compare(this as T, _instance)); // a scene-placed manager runs InitManager once, on its own Awake
	}
	
	public static void InitInstance(bool shouldInitManager)
	{
		Type type = typeof(T);
		// A scene lookup runs every time, even from Awake, so the first T found replaces any
		// cached instance.
		_instance = (T)GameObject.FindObjectOfType(type);

		if (Compare(null, _instance))
		{
			_instance = new GameObject(type.Name).AddComponent<T>();
		
			DontDestroyOnLoad(_instance);
			shouldInitManager = false; // its Awake has run InitManager
		}

		if( shouldInitManager == true )
		{
			(_instance as AutoSingletonManager<T>).InitManager();
		}
	}
	
	public virtual void InitManager()
	{
	}
}
