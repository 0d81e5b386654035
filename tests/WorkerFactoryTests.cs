/*
 * xUnit creates a new instance of this class for each test, so each test gets its own config, poll
 * factory and WorkerFactory, while SerilogProvider.Instance is shared. The tests check which
 * getters return one held object and which build a new one, and that setting AppConfig reaches the
 * parameter engine, the indexer and the connection manager already handed out. The stubs keep
 * their constructor arguments, so the casts can read back what the factory passed in.
 */
using Common.Tools;
using Common.Tools.Background;
using JcaController.Communication;
using JcaController.Communication.BluetoothClassic;
using JcaController.Communication.ConnectionManager;
using JcaController.FileOperations;
using JcaController.BulkOperations;
using j1939PubSubClient.Common;
using Xunit;

namespace WindToolsService.Common.Tests
{
    public class WorkerFactoryTests
    {
        /// <summary>
        /// The tests compare this dictionary by reference, so the factory is expected to pass it
        /// on, not copy it.
        /// </summary>
        private readonly ApplicationConfiguration _config = new ApplicationConfiguration { DeviceMaps = new Dictionary<string, string> { ["1"] = "A", ["2"] = "B" } };
        private readonly BackgroundPollFactory _pollFactory = new BackgroundPollFactory();
        private readonly IWorkerFactory _factory;

        public WorkerFactoryTests()
        {
            _factory = NewFactory();
        }

        /// <summary>
        /// An empty device gives a distinct reference to check against the file service's target.
        /// </summary>
        private class Device : IDeviceConnection
        {
        }

        /// <summary>
        /// Null is the default adapter, so the factory is also built without Bluetooth Classic.
        /// </summary>
        private IWorkerFactory NewFactory(IBluetoothClassicAdapter? adapter = null)
        {
            return new WorkerFactory(SerilogProvider.Instance, new SocketFactory(), new J1939Client(), new SerialPortsFactory(SerilogProvider.Instance), adapter, _config, _pollFactory);
        }

        private static List<string> Addresses(List<TcpDeviceConnectionInfo> devices)
        {
            return devices.Select(device => device.Address + ":" + device.Port).ToList();
        }

        [Fact]
        public void BuildsIndexerAndConnectionManagerWithOrWithoutBluetoothClassic()
        {
            var adapter = new BluetoothClassicAdapter();
            var factory = NewFactory(adapter);
            var manager = (DeviceConnectionManager)factory.GetDeviceConnectionManager();

            Assert.Same(_config.DeviceMaps, ((DeviceIndexer)factory.GetDeviceIndexer()).DeviceMaps);
            Assert.Same(adapter, manager.BluetoothClassicAdapter);
            Assert.Equal(Addresses(factory.GetExpectedTcpDevices()), Addresses(manager.TcpDevices));
            // The stub starts SerialPolled as false, and only its two update methods set it, so
            // the factory is expected to call one of them with true.
            Assert.True(manager.SerialPolled);
            Assert.Null(((DeviceConnectionManager)NewFactory().GetDeviceConnectionManager()).BluetoothClassicAdapter);
        }

        [Fact]
        public void SettingAppConfigReachesEngineIndexerAndConnectionManager()
        {
            var manager = (DeviceConnectionManager)_factory.GetDeviceConnectionManager();
            var config = new ApplicationConfiguration
            {
                DeviceMaps = new Dictionary<string, string> { ["3"] = "C" },
                ExpectedTcpDevices = new List<TcpDeviceConnectionInfo> { new TcpDeviceConnectionInfo { Address = "127.0.0.1", Port = 1 }, new TcpDeviceConnectionInfo { Address = "127.0.0.1", Port = 2 } },
                DisableJ1939 = true,
            };

            _factory.AppConfig = config;

            Assert.Same(config, _factory.GetParameterManager().GetSetEngine.AppConfig);
            Assert.Same(config.DeviceMaps, ((DeviceIndexer)_factory.GetDeviceIndexer()).DeviceMaps);
            // Same reference: the configuration's own list reaches the manager.
            Assert.Same(config.ExpectedTcpDevices, manager.TcpDevices);
            Assert.True(manager.TcpPolled);
            Assert.False(manager.J1939Enabled);

            // An empty configuration has no ExpectedTcpDevices, DisableJ1939 false and no device
            // maps.
            _factory.AppConfig = new ApplicationConfiguration();

            // With no expected TCP devices, TCP polling is expected to stop.
            Assert.False(manager.TcpPolled);
            // The earlier list remains. In the stub this happens only when null is passed for the
            // TCP devices.
            Assert.Same(config.ExpectedTcpDevices, manager.TcpDevices);
            Assert.True(manager.J1939Enabled);
        }

        [Fact]
        public void ParameterManagerIsOneOverTheCurrentConfiguration()
        {
            Assert.Same(_factory.GetParameterManager(), _factory.GetParameterManager());
            Assert.Same(_config, _factory.GetParameterManager().GetSetEngine.AppConfig);
        }

        [Fact]
        public void ReprogrammerIsNewAndFileServiceAimsAtTheDevice()
        {
            var device = new Device();

            // Each call is expected to give a new reprogrammer.
            Assert.NotSame(_factory.GetReprogrammer(), _factory.GetReprogrammer());
            Assert.Same(device, ((FileService)_factory.GetFileOperationService(device)).TargetDevice);
            // A null device is accepted and kept as null.
            Assert.Null(((FileService)_factory.GetFileOperationService(null)).TargetDevice);
        }

        [Fact]
        public void LogListenerIsOne()
        {
            Assert.Same(_factory.GetLogListener(), _factory.GetLogListener());
        }

        [Fact]
        public void BulkOperationsManagerIsOneOnTheSameParameterManager()
        {
            var bulk = _factory.GetBulkOperationsManager();

            Assert.Same(bulk, _factory.GetBulkOperationsManager());
            Assert.Same(_factory.GetParameterManager(), ((BulkOperationsManager)bulk).ParameterManager);
        }

        [Fact]
        public void HandsOutWhatItHolds()
        {
            Assert.Same(_factory.GetDeviceConnectionManager(), _factory.GetDeviceConnectionManager());
            Assert.Same(_factory.GetDeviceIndexer(), _factory.GetDeviceIndexer());
            Assert.Same(SerilogProvider.Instance, _factory.GetLogProvider());
            Assert.Same(_pollFactory, _factory.GetBackgroundPollFactory());
            // The test config sets no ExpectedTcpDevices, so these two defaults are expected from
            // the factory itself.
            Assert.Equal(new[] { "192.168.5.1:2000", "127.0.0.1:2000" }, Addresses(_factory.GetExpectedTcpDevices()));
        }
    }
}
