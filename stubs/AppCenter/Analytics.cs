// Stand-in for Microsoft.AppCenter.Analytics (App Center's analytics service): records each event it is sent and prints it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        /// <summary>
        /// Every event sent so far, oldest first.
        /// </summary>
        public static readonly ConcurrentQueue<(string Name, IDictionary<string, string> Properties)> Sent = new();

        public static void TrackEvent(string name, IDictionary<string, string> properties)
        {
            Sent.Enqueue((name, properties));
            Console.WriteLine("[AppCenter.Analytics] " + name
                + (properties == null ? string.Empty : " " + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value))));
        }
    }
}
