/*
 * Checks three things on Linux: that the data paths are fixed under /var/lib/windtools, that the
 * serial port list equals the system's own, and that loggers write to the log folder filtered by
 * the provider's shared level switch. Parallel runs are switched off because the singleton
 * provider and Serilog's global logger are shared.
 */
using System.IO.Ports;
using Serilog.Events;
using Xunit;

// Every test shares SerilogProvider.Instance and Serilog's global logger.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WindToolsService.Common.Tests
{
    public class SerilogProviderTests
    {
        [Fact]
        public void DataPathsLieUnderVarLibOnLinux()
        {
            Assert.Equal("/var/lib/windtools/config-files", FilePaths.CONFIG_FILES_PATH);
            Assert.Equal("/var/lib/windtools/config-images", FilePaths.CONFIG_IMAGES_PATH);
            Assert.Equal("/var/lib/windtools/cumulus-files", FilePaths.CUMULUS_FILES_PATH);
            Assert.Equal("/var/lib/windtools/enumeration-models/TcpEnumerationModel.json", FilePaths.TCP_ENUMERATION_MODEL_PATH);
            Assert.Equal("/var/lib/windtools/enumeration-models/SerialEnumerationModel.json", FilePaths.SERIAL_ENUMERATION_MODEL_PATH);
        }

        [Fact]
        public void SerialPortsAreTheSystemsOnLinux()
        {
            // Asserts the same port names in the same order.
            Assert.Equal(SerialPort.GetPortNames(), new SerialPortsFactory(SerilogProvider.Instance).AvailableSerialPorts());
        }

        [Fact]
        public void LoggersWriteToTheLogFileThroughTheLevelSwitch()
        {
            var provider = SerilogProvider.Instance;
            Assert.Same(provider, SerilogProvider.Instance);
            var logger = provider.GetLogger<SerilogProviderTests>();
            // The GUID makes these lines unique, so text left by earlier runs in the same log
            // folder cannot satisfy the asserts.
            var id = Guid.NewGuid().ToString();

            logger.Info(id + " info before");
            logger.Debug(id + " debug before");
            provider.LevelSwitch.MinimumLevel = LogEventLevel.Warning;
            logger.Info(id + " info after");
            logger.Warn(id + " warn after");
            // Closing flushes the file sink before the files are read.
            provider.CloseAndFlush();
            // Puts the shared switch back to Debug, the level at which the "debug before" line is
            // expected to be written.
            provider.LevelSwitch.MinimumLevel = LogEventLevel.Debug;

            // Reads every file in the folder, since the lines may be spread over more than one.
            // Their order does not matter to the Contains checks.
            var log = string.Concat(Directory.GetFiles(FilePaths.LOG_FILES_PATH).Select(File.ReadAllText));
            Assert.Contains(id + " info before", log);
            Assert.Contains(id + " debug before", log);
            Assert.Contains(id + " warn after", log);
            // Shows that changing the switch affects a logger created before the change.
            Assert.DoesNotContain(id + " info after", log);
        }
    }
}
