// Stand-in for Unity Analytics: not the service. There is no analytics service here: an event's
// name is printed.
using System;
using System.Collections.Generic;

namespace UnityEngine.Cloud.Analytics
{
    public static class UnityAnalytics
    {
        public static void CustomEvent(string _eventName, IDictionary<string, object> _eventData)
        {
            Console.WriteLine("analytics " + _eventName);
        }
    }
}
