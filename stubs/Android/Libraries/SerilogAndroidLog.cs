// Stand-in for Serilog.Sinks.Xamarin's Android log sink (WriteTo.AndroidLog): the Android log is
// this host's console, so events go to Serilog's Console sink with the same template.
using Serilog.Configuration;
using Serilog.Events;

namespace Serilog
{
    public static class LoggerConfigurationAndroidExtensions
    {
        public static LoggerConfiguration AndroidLog(this LoggerSinkConfiguration sinkConfiguration,
            LogEventLevel restrictedToMinimumLevel, string outputTemplate)
            => sinkConfiguration.Console(restrictedToMinimumLevel, outputTemplate + "{NewLine}");
    }
}
