/*
 * Contract for an analytics back end: Init, named events with or without a parameter dictionary,
 * and pause changes.
 */
using System.Collections.Generic;

namespace RalraLia.Analytics
{
    public interface IAnalytic
    {
        void Init();

        void TrackEvent(string eventName);

        void TrackEvent(string eventName, Dictionary<string, object> parameters);

        void ApplicationOnPause(bool Paused);
    }
}
