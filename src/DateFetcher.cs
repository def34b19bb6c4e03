using UnityEngine;
using System.Collections;
using System;
using System.Text;

public class DateFetcher : MonoBehaviour
{
	private string m_feedURL;
	private Action<string> m_feedFetchCompletionHandler;
	
	public Action<string> feedFetchCompletionHandler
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
            if (m_feedFetchCompletionHandler != null)
            {
                m_feedFetchCompletionHandler(null); // no feed text
            }
        }
		else
		{
			// Convert the downloaded text to string
			string feedText = Encoding.UTF8.GetString(feedWWW.bytes);
			if (m_feedFetchCompletionHandler != null)
			{
				m_feedFetchCompletionHandler(feedText);
			}
			
		}
		
		feedWWW.Dispose();
	}
	
	public void Fetch(string feedURL)
	{
		m_feedURL = feedURL;
		StartCoroutine(FetchFeedCoroutine());
	}
}
