/*
 * Forwards analytics calls to the Facebook SDK, activating the app at startup and on resume, and
 * logging named events with or without parameters.
 */
#region

using System.Collections.Generic;
using Facebook.Unity;

#endregion

namespace RalraLia.Analytics
{
    public class FacebookAnalytics : IAnalytic
    {
        #region IAnalytic implementation

        public void Init()
        {
            // ActivateApp waits in the FB.Init callback until initialization completes.
            if (FB.IsInitialized)
                FB.ActivateApp();

            else
                FB.Init(() => FB.ActivateApp());
        }

        public void TrackEvent(string eventName, Dictionary<string, object> parameters)
        {
            FB.LogAppEvent(eventName, parameters: parameters);
        }

        public void TrackEvent(string eventName)
        {
            FB.LogAppEvent(eventName);
        }

        public void ApplicationOnPause(bool Paused)
        {
            // Pausing does nothing; only resuming reactivates the app.
            if (Paused)
                return;

            if (FB.IsInitialized)
                FB.ActivateApp();

            else
                FB.Init(() => FB.ActivateApp());
        }

        #endregion
    }
}
