/*
 * Declares the logging and analytics calls: four text levels, two forms of error report, and
 * analytics events. All of them share trailing caller-info parameters that callers should leave
 * out.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace TalviRa.Abstractions
{
    /// <summary>
    /// The app's logger: levelled messages, error reports and analytics events. The caller's
    /// member, file and line are filled in by the compiler.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Passing an explicit value to a caller-info parameter replaces the compiler's value,
        /// which forwarding wrappers use to keep the original caller.
        /// </summary>
        void Verbose(string message, [CallerMemberName] string callerName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0);

        void Debug(string message, [CallerMemberName] string callerName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0);

        void Info(string message, [CallerMemberName] string callerName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0);

        void Warn(string message, [CallerMemberName] string callerName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0);

        /// <summary>
        /// Reports an error given only as text, whereas the overload below takes an exception and
        /// optional string properties.
        /// </summary>
        void Report(string err, [CallerMemberName] string callerName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0);

        void Report(Exception ex, IDictionary<string, string>? properties = null, [CallerMemberName] string callerName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0);

        /// <summary>
        /// Properties may be null for an event without them; ILoggerExtensions builds the
        /// dictionary when there are one or two entries.
        /// </summary>
        void TrackEvent(AnalyticsEvent @event, IDictionary<AnalyticsKey, object>? properties = null, [CallerMemberName] string callerName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0);
    }
}
