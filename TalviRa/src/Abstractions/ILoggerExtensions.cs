/*
 * Builds the properties dictionary for the caller and forwards it, with the caller info it
 * captured, to the logger's own TrackEvent.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace TalviRa.Abstractions
{
    /// <summary>
    /// Short forms of <see cref="ILogger.TrackEvent"/> for events with one or two properties.
    /// </summary>
    public static class ILoggerExtensions
    {
        /// <summary>
        /// The caller info is passed on explicitly, because if left to its defaults the inner call
        /// would record this extension method as the caller.
        /// </summary>
        public static void TrackEvent(this ILogger logger, AnalyticsEvent @event, AnalyticsKey key, object value, [CallerMemberName] string callerName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
            => logger.TrackEvent(@event, new Dictionary<AnalyticsKey, object> { [key] = value }, callerName, sourceFilePath, sourceLineNumber);

        /// <summary>
        /// Because the initializer uses the indexer, equal keys do not throw: value2 overwrites
        /// value1 and the dictionary keeps a single entry.
        /// </summary>
        public static void TrackEvent(this ILogger logger, AnalyticsEvent @event, AnalyticsKey key1, object value1, AnalyticsKey key2, object value2, [CallerMemberName] string callerName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
            => logger.TrackEvent(@event, new Dictionary<AnalyticsKey, object> { [key1] = value1, [key2] = value2 }, callerName, sourceFilePath, sourceLineNumber);
    }
}
