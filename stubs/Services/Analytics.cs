// Stand-in for Unity Analytics: each custom event is printed with its data and kept in Sent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class AnalyticsEvent
    {
        public static readonly List<string> Sent = new List<string>();

        public static AnalyticsResult Custom(string customEventName, IDictionary<string, object> eventData = null)
        {
            string line = customEventName + (eventData == null ? "" : " {" + string.Join(", ", eventData.Select(kv => kv.Key + ": " + kv.Value)) + "}");
            Sent.Add(line);
            if (!Debug.quiet) Console.WriteLine("[analytics] " + line);
            return AnalyticsResult.Ok;
        }
    }
}
