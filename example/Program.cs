/*
 * Builds a WorkerFactory the way the service does, from the Serilog log provider, a serial port
 * factory, stub socket, J1939 and Bluetooth Classic objects and a configuration with two device
 * maps. It prints the serial ports, the data paths and the type name of each worker. It takes the
 * connection manager once, then replaces the factory's AppConfig. Printing that same manager
 * before and after the swap shows what the setter changes on an object already handed out.
 */
using Common.Tools;
using Common.Tools.Background;
using JcaController.Communication;
using JcaController.Communication.BluetoothClassic;
using JcaController.Communication.ConnectionManager;
using j1939PubSubClient.Common;
using WindToolsService.Common;

namespace WindToolsService.Common.Example
{
    // Does the service's part: builds the workers as the service does, with the stand-ins of stubs/.
    public static class Program
    {
        public static void Main()
        {
            var logProvider = SerilogProvider.Instance;
            var serialPorts = new SerialPortsFactory(logProvider);
            var config = new ApplicationConfiguration
            {
                DeviceMaps = new Dictionary<string, string> { ["1"] = "Controller A", ["2"] = "Controller B" },
            };
            // A non-null Bluetooth Classic adapter is passed, so the manager is expected to keep
            // it, and the printout shows True for it.
            var factory = new WorkerFactory(logProvider, new SocketFactory(), new J1939Client(), serialPorts, new BluetoothClassicAdapter(), config, new BackgroundPollFactory());

            Console.WriteLine("Serial ports: " + string.Join(", ", serialPorts.AvailableSerialPorts()));
            Console.WriteLine(string.Join(Environment.NewLine, "Data paths:", FilePaths.CONFIG_FILES_PATH, FilePaths.CONFIG_IMAGES_PATH, FilePaths.CUMULUS_FILES_PATH, FilePaths.TCP_ENUMERATION_MODEL_PATH, FilePaths.SERIAL_ENUMERATION_MODEL_PATH, FilePaths.LOG_FILES_PATH));

            // Null is passed as the target device, which the file service accepts. The names
            // printed are the runtime types behind the factory's interfaces.
            Console.WriteLine("Workers: " + string.Join(", ", new object[] { factory.GetParameterManager(), factory.GetReprogrammer(), factory.GetFileOperationService(null), factory.GetLogListener(), factory.GetBulkOperationsManager() }.Select(worker => worker.GetType().Name)));

            // The cast gives access to the manager's state properties. It throws
            // InvalidCastException if the factory returns another implementation.
            var manager = (DeviceConnectionManager)factory.GetDeviceConnectionManager();
            Print("Before", manager);
            factory.AppConfig = new ApplicationConfiguration
            {
                DeviceMaps = new Dictionary<string, string> { ["3"] = "Controller C" },
                ExpectedTcpDevices = new List<TcpDeviceConnectionInfo> { new TcpDeviceConnectionInfo { Address = "127.0.0.1", Port = 2001 } },
                DisableJ1939 = true,
            };
            Print("After", manager);

            logProvider.GetLogger<WorkerFactory>().Info("Example done");
            // Flushing before exit lets the buffered log events, including the line just written,
            // reach the log file.
            logProvider.CloseAndFlush();
        }

        private static void Print(string when, DeviceConnectionManager manager)
        {
            // The Bluetooth part prints True or False depending on whether the manager holds an
            // adapter.
            Console.WriteLine($"{when}: TCP devices {string.Join(", ", manager.TcpDevices.Select(device => device.Address + ":" + device.Port))}, TCP polled {manager.TcpPolled}, serial polled {manager.SerialPolled}, J1939 {(manager.J1939Enabled ? "on" : "off")}, Bluetooth Classic {manager.BluetoothClassicAdapter != null}");
        }
    }
}
