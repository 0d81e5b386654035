/*
 * Lazily creates one provider that hands out Common.Logging loggers per type and holds one shared
 * Serilog level switch whose level can be changed at runtime. At shutdown, it flushes Serilog's
 * global logger.
 */
#region Using Directives

using Common.Logging;
using Common.Logging.Serilog;

using Common.Tools;

using Serilog;
using Serilog.Core;
using Serilog.Events;
using Serilog.Filters;
using Serilog.Sinks.File;


#endregion

namespace WindToolsService.Common
{
    public sealed class SerilogProvider : ILogProvider
    {
        /// <summary>
        /// Created on the first read of Instance; every later read returns this same object.
        /// </summary>
        private static SerilogProvider instance;
        /// <summary>
        /// Static, so every reader of LevelSwitch shares one switch and sees level changes made
        /// through it.
        /// </summary>
        private static LoggingLevelSwitch levelSwitch;
        // max file size for linux before a save can happen and a new file is opened, will be cut off for one MB
        private const int maxFileSizeLinux = 1048576;
        // amount of files that will be managed afterwards, all other files will be deleted
        private const int maxFileCountLinux = 5;

        private SerilogProvider()
        {
            Log.Logger = new LoggerConfiguration()
                .MinimumLevel.ControlledBy(LevelSwitch)
                .WriteTo.File(Path.Combine(FilePaths.LOG_FILES_PATH, "log.txt"), fileSizeLimitBytes: maxFileSizeLinux, rollOnFileSizeLimit: true, retainedFileCountLimit: maxFileCountLinux)
                .CreateLogger();
            LogManager.Adapter = new SerilogLoggerFactoryAdapter();
        }

        public static SerilogProvider Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SerilogProvider();
                }
                return instance;
            }
        }

        public LoggingLevelSwitch LevelSwitch
        {
            get
            {
                if (levelSwitch == null)
                {
                    levelSwitch = new LoggingLevelSwitch(LogEventLevel.Debug);
                }

                return levelSwitch;
            }
        }

        public ILog GetLogger<T>()
        {
            // Loggers come from Common.Logging's LogManager, keyed by T, not from this provider's
            // level switch.
            return LogManager.GetLogger<T>();
        }

        public void CloseAndFlush()
        {
            // Flushes and disposes Serilog's static Log.Logger, so call this last at shutdown.
            Log.CloseAndFlush();
        }

    }
}
