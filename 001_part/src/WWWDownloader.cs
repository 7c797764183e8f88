/*
 * Wraps one Unity WWW request that is polled from Update. initWithUrl starts it; when it finishes,
 * Update raises downloadFailed with the error or downloadComplete with the request and the tag.
 * After a failure with retry enabled, Update counts frames and then restarts the same URL.
 */
#define 	DEBUG_MODE

using UnityEngine;

public class WWWDownloader : MonoBehaviour
{
    public bool m_fetchingData;
    public bool m_offline;
    public WWW m_www;
    
    bool m_retryWhenFails;
    int m_retryDelayTicks;
    int m_retryDelayCounter;
    string m_url;
    string m_tag;
    
    public event System.Action<WWW, string> downloadComplete;
    
    public event System.Action<string> downloadFailed;
    

    public void initWithUrl(string url, bool retryWhenFails, int retryDelayTicks, string tag)
    {
        m_www = new WWW(url);
        m_url = url;
        m_fetchingData = true;
        m_retryWhenFails = retryWhenFails;
        m_retryDelayTicks = retryDelayTicks;
        m_retryDelayCounter = 0;
        m_offline = false;
        m_tag = tag;

        FDebug.Log("Fetching data from " + url);
    }
    
    // Update is called once per frame
    public void Update()
    {
         // Completion is detected by polling isDone once per frame.
         if(m_fetchingData == true)
        {
                if(m_www != null && m_www.isDone)
                {
                    if(m_www.error != null)
                    {
                        // deliver callback
                        downloadFailed(m_www.error);

                        FDebug.LogError("Data fetch error from " + m_www.url);

                        // m_offline stays true through retries until one of them succeeds.
                        m_offline = true;
                        m_retryDelayCounter = 0;
                    }
                    else
                    {
                        // deliver callback
                        downloadComplete(m_www, m_tag);

                        FDebug.Log("Data fetch complete from " + m_www.url);

                        m_offline = false;
                    }

                    m_fetchingData = false;
                }
        }
        else if(m_retryWhenFails == true)
        {
                if(m_offline == true)
                {
                    // The counter is reset on failure, and a retry starts once it reaches the
                    // delay. With 3, the fourth Update after the failure starts the new request;
                    // with 0, the next Update does.
                    if(m_retryDelayCounter >= m_retryDelayTicks)
                    {
                        m_www = new WWW(m_url);
                        m_fetchingData = true;

                        FDebug.Log("Retry Fetching data from " + m_url);
                    }
                    else
                    {
                        m_retryDelayCounter++;
                    }
                }
        }
    }
}
