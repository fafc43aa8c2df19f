/*
 * Fans analytics calls out to every registered backend. Start registers one backend and
 * initialises it, and event and pause notifications go to each backend in list order.
 */
using System.Collections.Generic;
using RalraLia.Analytics;
using UnityEngine;

public class TrackingManager : SingletonMono<TrackingManager>
{
    private List<IAnalytic> analytics = new List<IAnalytic>();

    /// <summary>
    /// Until Start runs, the list is empty, so events tracked before then are dropped without
    /// notice.
    /// </summary>
    void Start()
    {
        analytics.Add(new FacebookAnalytics());
        foreach (var analytic in analytics)
        {
            analytic.Init();
        }
    }

    public void TrackEvent(string eventName)
    {
        foreach (var analytic in analytics)
        {
            analytic.TrackEvent(eventName);
        }
    }

    public void TrackEvent(string eventName, Dictionary<string, object> parameters)
    {
        foreach (var analytic in analytics)
        {
            analytic.TrackEvent(eventName, parameters);
        }
    }
    
    public void TrackEvent(string eventName, string Key, string value)
    {
        // Wraps the single key/value pair in a one-entry dictionary and reuses the dictionary
        // overload.
        var parameters = new Dictionary<string, object>();
        parameters[Key] = value;
        TrackEvent(eventName, parameters);
    }

    void OnApplicationQuit()
    {
        Debug.LogError(StringObfuscator.Get("Analytic_SendInfo"));
    }
    void OnApplicationPause(bool pauseStatus)
    {
        foreach (var analytic in analytics)
        {
            analytic.ApplicationOnPause(pauseStatus);
        }
    }
}
