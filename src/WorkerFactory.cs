/*
 * Builds and holds the service's shared components. The constructor creates one device indexer and
 * one connection manager. The parameter manager, log listener and bulk-operations manager are
 * created on first request and then cached, while reprogrammers and file services are new on every
 * call. Assigning AppConfig pushes the new settings into the parameter engine, the indexer and the
 * connection manager.
 */
using Common.Tools;

using JcaController.Communication;
using JcaController.Communication.BluetoothClassic;
using JcaController.Communication.ConnectionManager;
using JcaController.FileOperations;
using JcaController.LoggingInterface;
using JcaController.Parameters;
using JcaController.Reprogramming;
using j1939PubSubClient.Common;

using JcaController.BulkOperations;

using Common.Tools.Background;

namespace WindToolsService.Common
{
    public class WorkerFactory : IWorkerFactory
    {
        private readonly ILogProvider _logProvider;
        private readonly IBackgroundPollFactory _pollerFactory;
        private readonly DeviceConnectionManager _deviceConnectionManager;
        private IParameterManager _parameterManager;
        private ILogListener _logListener;
        private readonly IDeviceIndexer _deviceIndexer;
        private IBulkOperationsManager _bulkOperationsManager;
        private ApplicationConfiguration _appConfig;

        public WorkerFactory(ILogProvider logProvider, ISocketFactory socketFactory, Ij1939Client client, ISerialPortFactory serialPortFactory, IBluetoothClassicAdapter? bluetoothClassicAdapter, ApplicationConfiguration appConfig, IBackgroundPollFactory pollerFactory)
        {
            _logProvider = logProvider;
            _appConfig = appConfig;
            _pollerFactory = pollerFactory;
            // The indexer is built from the initial configuration's device maps before the
            // connection manager exists.
            _deviceIndexer = new DeviceIndexer(_appConfig.DeviceMaps, logProvider);
            // A null adapter selects the overload without Bluetooth Classic. In both overloads the
            // TCP list comes from the fixed endpoints below, not from the configuration.
            _deviceConnectionManager = bluetoothClassicAdapter != null ? new DeviceConnectionManager(logProvider, socketFactory, GetExpectedTcpDevices(), bluetoothClassicAdapter, client, serialPortFactory, pollerFactory) : new DeviceConnectionManager(logProvider, socketFactory, GetExpectedTcpDevices(), client, serialPortFactory, pollerFactory);
            // Registers an empty serial port list with polledDevice set, before any configuration
            // update.
            _deviceConnectionManager.UpdateSerialPolledDevices(polledDevice: true, new List<string>());
        }

        public ApplicationConfiguration AppConfig { get { return _appConfig; } set
            {
                // The field must be set first, because GetParameterManager may build the engine
                // from _appConfig right after this line. Setting the property also creates the
                // parameter manager if it does not exist yet.
                _appConfig = value;
                GetParameterManager().GetSetEngine.AppConfig = _appConfig;
                // Rebuilds the index name maps against a snapshot of the devices connected right
                // now.
                _deviceIndexer.UpdateIndexNameMaps(_appConfig.DeviceMaps, _deviceConnectionManager.ConnectedDevices.ToList());
                // TCP polling is turned on only when the new configuration lists expected TCP
                // devices. Otherwise null is passed as the list.
                bool tcpPolled = _appConfig.ExpectedTcpDevices != null;
                _deviceConnectionManager.UpdateManagedDevices(tcpPolled, null, _appConfig.ExpectedTcpDevices, null, null);
                // The configuration stores a disable flag, so it is negated to give the enabled
                // state.
                _deviceConnectionManager.UpdateJ1939Enabled(!_appConfig.DisableJ1939);
            } }

        /// <summary>
        /// Created on first call and reused, so callers and the AppConfig setter all share one
        /// engine.
        /// </summary>
        public IParameterManager GetParameterManager()
        {
            if (_parameterManager == null)
            {
                var engine = new ParameterGetSetEngine(_pollerFactory, _deviceConnectionManager, _appConfig, _deviceIndexer, _logProvider);
                _parameterManager = new ParameterManager(engine);
            }
            return _parameterManager;
        }

        public IReprogrammer GetReprogrammer()
        {
            // A new reprogrammer is returned on every call, with no shared state.
            return new Reprogrammer(_logProvider);
        }

        public IFileService GetFileOperationService(IDeviceConnection? targetDevice = null)
        {
            return new FileService(targetDevice, _logProvider);
        }

        public IDeviceConnectionManager GetDeviceConnectionManager()
        {
            return _deviceConnectionManager;
        }

        /// <summary>
        /// Returns a new list of two fixed endpoints on each call, so callers can change their copy
        /// freely.
        /// </summary>
        public List<TcpDeviceConnectionInfo> GetExpectedTcpDevices()
        {
            return new List<TcpDeviceConnectionInfo>()
            {
                new TcpDeviceConnectionInfo() { Address = "192.168.5.1", Port = 2000 },
                new TcpDeviceConnectionInfo() { Address = "127.0.0.1", Port = 2000 },
            };
        }

        public IDeviceIndexer GetDeviceIndexer()
        {
            return _deviceIndexer;
        }

        public ILogProvider GetLogProvider()
        {
            return _logProvider;
        }

        public IBackgroundPollFactory GetBackgroundPollFactory() { 
            return _pollerFactory;
        }

        /// <summary>
        /// Created on first call around the shared connection manager and cached in _logListener.
        /// </summary>
        public ILogListener GetLogListener() => _logListener ??= new LogListener(this.GetDeviceConnectionManager());
        public IBulkOperationsManager GetBulkOperationsManager()
        {
            if (_bulkOperationsManager == null)
            {
                // Combines the shared indexer and parameter manager with a new reprogrammer and a
                // file service that has no target device.
                _bulkOperationsManager = new BulkOperationsManager(GetDeviceIndexer(), GetReprogrammer(), GetFileOperationService(), GetParameterManager(), GetLogProvider());
            }
            return _bulkOperationsManager;
        }
    }
}
