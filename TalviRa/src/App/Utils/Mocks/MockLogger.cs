/*
 * A LoggerService whose Log overload writes nothing, which also silences Microsoft ILogger calls
 * that route through it; the level, Report and TrackEvent methods are not overridden and still
 * reach the base logger and App Center.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using TalviRa.App.Services;

namespace TalviRa.App.Utils.Mocks
{
    [SuppressMessage("ReSharper", "MethodOverloadWithOptionalParameter")]
    public class MockLogger : LoggerService
    {
        public MockLogger() : base(string.Empty, new Serilog.LoggerConfiguration())
        {
        }

        public override void Log(string message, Microsoft.Extensions.Logging.LogLevel level, [CallerMemberName] string callerName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            // don't log
        }
    }
}
