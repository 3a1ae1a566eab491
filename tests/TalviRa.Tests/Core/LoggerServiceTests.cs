/*
 * Drives LoggerService through the app's logging interface and through the
 * Microsoft.Extensions.Logging one. It then reads the file the logger writes and the events and
 * crashes recorded in Analytics.Sent and Crashes.Sent. Each test gets its own log directory, so
 * the file holds only that test's lines. The sent lists are shared across tests, so they must be
 * searched for values unique to the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Microsoft.Extensions.Logging;
using Serilog;
using TalviRa.Abstractions;
using TalviRa.App.Services;
using Xunit;
using ILogger = TalviRa.Abstractions.ILogger;

namespace TalviRa.Tests.Core
{
    public class LoggerServiceTests
    {
        /// <summary>
        /// A fresh GUID-named temp directory per call keeps tests from reading each other's
        /// app.log.
        /// </summary>
        static (LoggerService Service, string Dir) NewLogger()
        {
            var dir = Path.Combine(Path.GetTempPath(), "talvira-log-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return (new LoggerService(dir, new LoggerConfiguration()), dir);
        }

        static string ReadLog(string dir)
        {
            // FileShare.ReadWrite is needed because the logger still holds app.log open for
            // writing.
            using var stream = new FileStream(Path.Combine(dir, "app.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            return new StreamReader(stream).ReadToEnd();
        }

        [Fact]
        public void LogsEachLevelToTheFileAndEventsToAnalytics()
        {
            var (service, dir) = NewLogger();
            ILogger log = service;
            var lockId = Guid.NewGuid().ToString("N");

            log.Verbose("v-msg");
            log.Debug("d-msg");
            log.Info("i-msg");
            log.Warn("w-msg");
            log.Report("r-msg");
            log.TrackEvent(AnalyticsEvent.ConnectionEstablished, AnalyticsKey.ManufacturerId, lockId, AnalyticsKey.ConnectTime, TimeSpan.FromSeconds(2));
            ((Microsoft.Extensions.Logging.ILogger)service).LogWarning("mel-msg");

            var text = ReadLog(dir);
            // Report without an exception writes at ERR. Each line names the calling file, line
            // and member, which here is the test itself.
            foreach (var (level, message) in new[] { ("VRB", "v-msg"), ("DBG", "d-msg"), ("INF", "i-msg"), ("WRN", "w-msg"), ("ERR", "r-msg") })
            {
                Assert.Matches($@"\[{level}\] \[LoggerServiceTests.cs:\d+\] \[{nameof(LogsEachLevelToTheFileAndEventsToAnalytics)}\] {message}\n", text);
            }
            // Through the Microsoft.Extensions.Logging path, the caller recorded is
            // LoggerService's own Log method, not the test.
            Assert.Matches(@"\[WRN\] \[LoggerService.cs:\d+\] \[Log\] mel-msg\n", text);
            // An event with properties is written as its name, a dash, then key: value pairs
            // joined by commas. The two-second TimeSpan appears as 00:00:02.
            Assert.Contains($"ConnectionEstablished - ManufacturerId: {lockId},ConnectTime: 00:00:02", text);
            Assert.Equal(new[] { Path.Combine(dir, "app.log") }, service.GetLogFiles());

            // The lock id is fresh per run, so it picks out this test's event from everything sent
            // so far.
            var sent = Analytics.Sent.Single(e => e.Properties != null && e.Properties.Values.Contains(lockId));
            Assert.Equal("ConnectionEstablished", sent.Name);
            Assert.Equal("00:00:02", sent.Properties["ConnectTime"]);
        }

        [Fact]
        public void ReportsExceptionsToCrashesAndEventsWithoutProperties()
        {
            var (service, dir) = NewLogger();
            ILogger log = service;
            var ex = new InvalidOperationException("lock jammed");

            log.Report(ex, new Dictionary<string, string> { ["lock"] = "A1B2C3D4E5F6" });
            log.TrackEvent(AnalyticsEvent.DoDisconnect);
            ((Microsoft.Extensions.Logging.ILogger)service).LogCritical(new TimeoutException("no reply"), "mel-critical");

            Assert.Contains(ex, Crashes.Sent);
            // An event tracked with no keys reaches analytics with null Properties rather than an
            // empty map.
            Assert.Contains(Analytics.Sent, e => e.Name == "DoDisconnect" && e.Properties == null);
            var text = ReadLog(dir);
            Assert.Contains("[ERR]", text);
            // Report properties follow the exception message on a new line as key: value.
            Assert.Contains("lock jammed\nProperties: lock: A1B2C3D4E5F6", text);
            Assert.Contains("] DoDisconnect" + Environment.NewLine, text);
            // LogCritical maps to FTL, and the exception text follows the message on the next
            // line.
            Assert.Contains("[FTL] [LoggerService.cs:", text);
            Assert.Contains("mel-critical\nSystem.TimeoutException: no reply", text);
        }
    }
}
