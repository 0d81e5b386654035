/*
 * Contract for the service's composition root. Callers get device-connection, indexing, parameter,
 * reprogramming, file, logging, polling and bulk-operation services from one object, and can
 * replace the application configuration at run time through AppConfig.
 */
using Common.Tools;
using Common.Tools.Background;
using JcaController.BulkOperations;
using JcaController.Communication;
using JcaController.FileOperations;
using JcaController.LoggingInterface;
using JcaController.Parameters;
using JcaController.Reprogramming;

namespace WindToolsService.Common
{
    public interface IWorkerFactory
    {
        public ApplicationConfiguration AppConfig { get; set; }
        IParameterManager GetParameterManager();
        IReprogrammer GetReprogrammer();
        /// <summary>
        /// Passing null requests a file service that has no target device.
        /// </summary>
        IFileService GetFileOperationService(IDeviceConnection? targetDevice);
        IDeviceConnectionManager GetDeviceConnectionManager();
        List<TcpDeviceConnectionInfo> GetExpectedTcpDevices();
        IDeviceIndexer GetDeviceIndexer();
        ILogProvider GetLogProvider();
        IBackgroundPollFactory GetBackgroundPollFactory();
        ILogListener GetLogListener();
        IBulkOperationsManager GetBulkOperationsManager();
    }
}
