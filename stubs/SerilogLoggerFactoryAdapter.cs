// Stand-in for a Common.Logging adapter to Serilog, which no served package makes: each message goes to Serilog's
// global Log.Logger at the matching level, with the logger's name as its source context.
using Common.Logging.Factory;
using Common.Logging.Simple;
using Serilog;
using Serilog.Core;
using Serilog.Events;

namespace Common.Logging.Serilog
{
    public class SerilogLoggerFactoryAdapter : AbstractSimpleLoggerFactoryAdapter
    {
        // Passes every level on, so that Serilog's own minimum level decides.
        public SerilogLoggerFactoryAdapter()
            : base(LogLevel.All, false, false, false, null)
        {
        }

        protected override ILog CreateLogger(string name, LogLevel level, bool showLevel, bool showDateTime, bool showLogName, string dateTimeFormat)
        {
            return new SerilogLogger(name, level, showLevel, showDateTime, showLogName, dateTimeFormat);
        }
    }

    public class SerilogLogger : AbstractSimpleLogger
    {
        public SerilogLogger(string logName, LogLevel logLevel, bool showLevel, bool showDateTime, bool showLogName, string dateTimeFormat)
            : base(logName, logLevel, showLevel, showDateTime, showLogName, dateTimeFormat)
        {
        }

        protected override void WriteInternal(LogLevel level, object message, Exception exception)
        {
            var serilogLevel = level switch
            {
                LogLevel.Trace => LogEventLevel.Verbose,
                LogLevel.Debug => LogEventLevel.Debug,
                LogLevel.Info => LogEventLevel.Information,
                LogLevel.Warn => LogEventLevel.Warning,
                LogLevel.Error => LogEventLevel.Error,
                _ => LogEventLevel.Fatal,
            };
            Log.Logger.ForContext(Constants.SourceContextPropertyName, Name).Write(serilogLevel, exception, "{Message:l}", message?.ToString());
        }
    }
}
