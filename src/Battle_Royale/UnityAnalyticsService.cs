/*
 * Sends custom events to Unity Analytics. An event carries at most one string parameter, under the
 * key "param". Flush asks the service to send queued events.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

namespace Battle_Royale
{
    public class UnityAnalyticsService : BaseObj, IAnalyticsService
    {
        public void Event(string eventName)
        {
            // An empty parameter makes the two-argument overload send the event with no parameter
            // dictionary.
            Event(eventName, string.Empty);
        }

        public void Event(string eventName, string eventParam)
        {
            // Null and empty parameters are treated the same way.
            if (string.IsNullOrEmpty(eventParam))
            {
                UnityEngine.Analytics.Analytics.CustomEvent(eventName);
                return;
            }

            var eventParams = new Dictionary<string, object> {{"param", eventParam}};
            UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventParams);
        }

        public void Purchase(string currency, string revenue)
        {
        }

        public void Flush()
        {
            UnityEngine.Analytics.Analytics.FlushEvents();
        }
    }
}
