/*
 * Base page that, once Init runs, calls FetchPageFeed straight away and then every
 * m_feedRefreshRate seconds, passing the current feedURL to m_feedFetcher.Fetch.
 */
using System;
using UnityEngine;
using UI;
using static UI.UIConstants;

public class FeedPage : UIPageBase
{
    private string m_feedURL;

    public string feedURL
    {
        get
        {
            return m_feedURL;
        }

        set
        {
            m_feedURL = value;
        }
    }
    
    protected FeedFetcher m_feedFetcher;
    
    public GameObject cachedGameObject
    {
        get
        {
            return m_cachedGameObject;
        }
    }

    public Transform cachedtransForm
    {
        get
        {
            return m_cachedtransForm;
        }
    }

    public float m_feedRefreshRate= 15f;

    protected virtual void Init(ePageIDs pageID, string pageTitle, Action<string> onFeedFetchCompleteHandler)
    {
        base.Init(pageID, pageTitle);

        // The call is found by method name, and the rate is read only here. Renaming FetchPageFeed
        // stops the refresh, and later changes to m_feedRefreshRate leave the running schedule
        // unchanged.
        InvokeRepeating("FetchPageFeed", 0.0f, m_feedRefreshRate);
    }

    private void FetchPageFeed()
    {
        m_feedFetcher.Fetch(m_feedURL);
    }

    private void OnFeedFetchComplete(string feedObject)
    {
    }
}
