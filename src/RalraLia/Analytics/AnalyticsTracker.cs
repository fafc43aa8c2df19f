/*
 * Wraps the Facebook SDK to report app activations and log named app events. Init should run
 * first: if the SDK is already initialized it activates at once, and otherwise it starts
 * initialization and activates from the init callback. The TrackEvent overloads forward to
 * FB.LogAppEvent without a numeric value to sum.
 */
using UnityEngine;
using Facebook.Unity;
using System.Collections.Generic;

namespace RalraLia.Analytics
{
    public class AnalyticsTracker
    {
        public AnalyticsTracker()
        {
        }

        private static readonly InitDelegate activateOnInit
        = delegate
          {
              FB.ActivateApp();
          };

        private static readonly InitDelegate activateOnResume
        = delegate
          {
              FB.ActivateApp();
          };

        /// <summary>
        /// Only a resume (Paused false) with the SDK already initialized reports an activation.
        /// Pauses and calls made before SDK init do nothing.
        /// </summary>
        public void ApplicationOnPause(bool Paused)
        {
            if (!Paused && FB.IsInitialized)
            {
                FB.ActivateApp();
            }
        }

        public void TrackEvent(string eventName)
        {
            FB.LogAppEvent(eventName, null, null);
        }

        public void TrackEvent(string eventName, Dictionary<string, object> parameters)
        {
            FB.LogAppEvent(eventName, null, parameters);
        }

        public void Init()
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                // Activation is deferred to the callback, so it is reported only after the SDK
                // finishes initializing.
                FB.Init(activateOnInit);
            }
        }
    }
}
