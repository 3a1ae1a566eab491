// Stand-in for Microsoft.AppCenter.Crashes (App Center's crash reporting service): records each error it is sent and prints it.
using System;
using System.Collections.Concurrent;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        /// <summary>
        /// Every error sent so far, oldest first.
        /// </summary>
        public static readonly ConcurrentQueue<Exception> Sent = new();

        public static void TrackError(Exception exception)
        {
            Sent.Enqueue(exception);
            Console.WriteLine("[AppCenter.Crashes] " + exception);
        }
    }
}
