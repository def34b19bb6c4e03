using UnityEngine;
using System.Collections;
using System;
using System.Text;

public class FeedFetcher : MonoBehaviour
{
	private string m_feedURL = string.Empty;
	private Action<string, int, ePosition> m_feedFetchCompletionHandler;
	private int m_playerID;
	private ePosition m_playerPosition;

	public Action<string, int, ePosition> feedFetchCompletionHandler
	{
		set
		{
			m_feedFetchCompletionHandler = value;
		}
	}
	
	// Cancel fetch if the fetcher is going to go
	void OnDestroy()
	{
		StopAllCoroutines();
	}

	// Downloading the feed asynchronously
	IEnumerator FetchFeedCoroutine()
	{
		// Some error and sanity checks here
        if(string.IsNullOrEmpty(m_feedURL))
        {
            DebugUtility.Log("Photo URL Not assigned or is Empty");
            yield break;
        }
		
		// Waiting until Cache system is ready (hard disk access is initialized)
		while(!Caching.ready)
			yield return null;
		
		// start downloading the feed
        WWW feedWWW = new WWW(m_feedURL);
		
		// Waiting until feed is downloaded
		while(!feedWWW.isDone)
			yield return null;

		// check for errors
		if (feedWWW.error != null)
        {
            DebugUtility.Log("WWW download had an error:" + feedWWW.error);
        }
        else
		{
			// Convert the downloaded text to string
			string feedText = Encoding.UTF8.GetString(feedWWW.bytes);
			if (m_feedFetchCompletionHandler != null)
			{
				m_feedFetchCompletionHandler(feedText, m_playerID, m_playerPosition);
			}
			
		}
		
		feedWWW.Dispose();
	}
	
	public void Fetch(string feedURL)
	{
		m_feedURL = feedURL;
        m_playerID = 0;
        m_playerPosition = ePosition.ePosition_unKnown;
		StartCoroutine(FetchFeedCoroutine());
	}

    public void Fetch(string feedURL, int playerID, ePosition playerPos)
    {
        m_playerID = playerID;
        m_feedURL = feedURL;
        m_playerPosition = playerPos;
        StartCoroutine(FetchFeedCoroutine());
    }
}
