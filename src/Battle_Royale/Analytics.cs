/*
 * Fan-out analytics service that implements IAnalyticsService itself and forwards each event,
 * purchase and flush to every registered service in registration order.
 */
namespace Battle_Royale
{
    using System.Collections.Generic;
    using UnityEngine;

    public class Analytics : BaseObj, IAnalyticsService
    {
        List<IAnalyticsService> services = new List<IAnalyticsService>();

        public void Init()
        {
            
        }

        /// <summary>
        /// There is no duplicate check, so a service added twice receives every call twice.
        /// </summary>
        public void AddService(IAnalyticsService service)
        {
            services.Add(service);
        }

        /// <summary>
        /// Forwards to the two-argument overload with an empty parameter string.
        /// </summary>
        public void Event(string eventName)
        {
            this.Event(eventName, string.Empty);
        }

        public void Event(string eventName, string eventParam)
        {
            for (var i = 0; i < services.Count; i++)
            {
                services[i].Event(eventName, eventParam);
            }
        }

        public void Purchase(string currency, string revenue)
        {
            for (var i = 0; i < services.Count; i++)
            {
                services[i].Purchase(currency, revenue);
            }
        }

        public void Flush()
        {
            for (var i = 0; i < services.Count; i++)
            {
                services[i].Flush();
            }
        }
    }
}
