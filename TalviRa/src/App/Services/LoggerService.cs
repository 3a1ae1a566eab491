/*
 * Writes the app's log messages through Serilog to size-rolled files in one directory, and tags
 * each message with the calling file name, line and member, which the compiler fills in through
 * the caller attributes. The level methods, both Report overloads, the event trackers and the
 * Microsoft ILogger entry point all end in FormatLogMessage and the same Serilog logger. The
 * exception Report and the event trackers first send their data to App Center Crashes or
 * Analytics.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Serilog;
using Microsoft.Extensions.Logging;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace TalviRa.App.Services
{
    public class LoggerService : ILogger, Microsoft.Extensions.Logging.ILogger
    {
        public const string SerilogTemplate = "[{Level}] {Message:l} {Exception:l}";
        /// <summary>
        /// 5 × 1024 × 1024 = 5,242,880 bytes; once app.log reaches this size Serilog starts a new
        /// file, and with retainedFileCountLimit 5 the oldest files beyond five are deleted.
        /// </summary>
        private const long FileSizeLimit = 5 * 1024 * 1024;
        private readonly string _logDirectory;
        private readonly Serilog.Core.Logger _logger;

        public LoggerService(string logDirectory, LoggerConfiguration loggerConfiguration)
        {
            _logDirectory = logDirectory;
            // The minimum level is forced to Verbose on both the caller's configuration and the
            // file sink, so every level reaches the file; any sinks the given configuration
            // already holds stay in place alongside it.
            _logger = loggerConfiguration.MinimumLevel.Is(Serilog.Events.LogEventLevel.Verbose)
                .WriteTo.File(Path.Combine(logDirectory, "app.log"), Serilog.Events.LogEventLevel.Verbose, 
                    outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}",
                    fileSizeLimitBytes: FileSizeLimit,
                    encoding: null,
                    rollOnFileSizeLimit: true,
                    retainedFileCountLimit: 5)
                .CreateLogger();
        }

        /// <summary>
        /// Lists only the top level of the log directory, lazily, so the result holds the rolled
        /// files that keep the .log extension and any other .log file placed there.
        /// </summary>
        public IEnumerable<string> GetLogFiles() => Directory.EnumerateFiles(_logDirectory, "*.log");

        // Base methods
        public virtual void Log(string message, LogLevel level, [CallerMemberName] string callerName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            // Serilog numbers its levels as Microsoft's do: Trace is Verbose, Critical is Fatal.
            _logger.Write((Serilog.Events.LogEventLevel)level, FormatLogMessage(message, callerName, sourceFilePath, sourceLineNumber));
        }

        public virtual void Verbose(string message, [CallerMemberName] string callerName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            _logger.Verbose(FormatLogMessage(message, callerName, sourceFilePath, sourceLineNumber));
        }

        public virtual void Debug(string message, [CallerMemberName] string callerName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            _logger.Debug(FormatLogMessage(message, callerName, sourceFilePath, sourceLineNumber));
        }

        public virtual void Info(string message, [CallerMemberName] string callerName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            _logger.Information(FormatLogMessage(message, callerName, sourceFilePath, sourceLineNumber));
        }

        public virtual void Warn(string message, [CallerMemberName] string callerName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            _logger.Warning(FormatLogMessage(message, callerName, sourceFilePath, sourceLineNumber));
        }

        /// <summary>
        /// Logs at Error only; unlike the exception overload, nothing is sent to App Center.
        /// </summary>
        public virtual void Report(string err, [CallerMemberName] string callerName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            _logger.Error(FormatLogMessage(err, callerName, sourceFilePath, sourceLineNumber));
        }

        /// <summary>
        /// The exception goes to Crashes.TrackError without the properties, which appear only in
        /// the log text, one "key: value" per line after "Properties: ". For example, {"id":"7"}
        /// adds "Properties: id: 7", and null leaves the label empty. Because ex is also passed to
        /// Serilog, the template's Exception field prints it a second time.
        /// </summary>
        public virtual void Report(Exception ex, IDictionary<string, string>? properties = null, [CallerMemberName] string callerName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            Crashes.TrackError(ex);
            var message = ex.ToString()
                        + "\nProperties: "
                        + string.Join("\n", properties?.Select(x => x.Key + ": " + x.Value) ?? new[] { string.Empty });
            _logger.Error(ex, FormatLogMessage(message, callerName, sourceFilePath, sourceLineNumber));
        }

        public void TrackEvent(string name, IDictionary<string, string>? properties = null, [CallerMemberName] string callerName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            Analytics.TrackEvent(name, properties);
            // Pairs are joined with commas after " - ". Name "Open" with {a:1, b:2} logs "Open -
            // a: 1,b: 2", while null or empty properties log just "Open", at Verbose level.
            var propStr = properties == null ? string.Empty : string.Join(",", properties.Select(x => x.Key + ": " + x.Value));
            var message = name + (string.IsNullOrEmpty(propStr) ? string.Empty : " - " + propStr);
            _logger.Verbose(FormatLogMessage(message, callerName, sourceFilePath, sourceLineNumber));
        }

        public void TrackEvent(AnalyticsEvent @event, IDictionary<AnalyticsKey, object>? properties = null, [CallerMemberName] string callerName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            // The event and its enum keys become their ToString names and each value its ToString
            // text, with null values sent as empty strings. The caller details are passed on so
            // the log names the original caller rather than this overload.
            TrackEvent(@event.ToString(), properties?.ToDictionary(x => x.Key.ToString(), x => x.Value?.ToString()! ?? string.Empty), callerName, sourceFilePath, sourceLineNumber);
        }

        // implement Microsoft.Extensions.Logging.ILogger
        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            // Without a formatter the text is the event id and the state, each as its ToString
            // text, joined by " - State ".
            var message = formatter?.Invoke(state, exception) ?? String.Format("{0} - State {1}", eventId, state);
            // The exception, if any, is appended on a new line. Log is called here without caller
            // arguments, so every such entry is tagged with this file and the member name Log.
            Log(exception == null ? message : message + "\n" + exception, logLevel);
        }

        /// <summary>
        /// Reports every level as enabled, so Microsoft-logging callers never skip a message;
        /// filtering is left to Serilog's minimum level, which the constructor sets to Verbose.
        /// </summary>
        [SuppressMessage("ReSharper", "ParameterHidesMember")]
        public bool IsEnabled(LogLevel logLevel) => true;
        
        [SuppressMessage("ReSharper", "ParameterHidesMember")]
        public IDisposable BeginScope<TState>(TState state) => null;

        #region Utility Functions

        protected static string FormatLogMessage(string message, string callerName, string sourceFilePath, int sourceLineNumber)
        {
            return $"[{Path.GetFileName(sourceFilePath)}:{sourceLineNumber}] [{callerName}] {message}";
        }

        #endregion
    }
}
