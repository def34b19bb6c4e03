using UnityEngine;

public class FeedControlller : AutoSingletonManager<FeedControlller>
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
