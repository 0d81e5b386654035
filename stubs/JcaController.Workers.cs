// Stand-in for the JcaController worker libraries, which are not served: they keep what they are handed and
// drive no device.
using Common.Tools;
using Common.Tools.Background;
using JcaController.Communication;
using JcaController.FileOperations;
using JcaController.Parameters;
using JcaController.Reprogramming;

namespace JcaController.Parameters
{
    public class ParameterGetSetEngine
    {
        public ParameterGetSetEngine(IBackgroundPollFactory pollerFactory, IDeviceConnectionManager deviceConnectionManager, ApplicationConfiguration appConfig, IDeviceIndexer deviceIndexer, ILogProvider logProvider)
        {
            AppConfig = appConfig;
        }

        public ApplicationConfiguration AppConfig { get; set; }
    }

    public interface IParameterManager
    {
        ParameterGetSetEngine GetSetEngine { get; }
    }

    public class ParameterManager : IParameterManager
    {
        public ParameterManager(ParameterGetSetEngine engine)
        {
            GetSetEngine = engine;
        }

        public ParameterGetSetEngine GetSetEngine { get; }
    }
}

namespace JcaController.Reprogramming
{
    public interface IReprogrammer
    {
    }

    public class Reprogrammer : IReprogrammer
    {
        public Reprogrammer(ILogProvider logProvider)
        {
        }
    }
}

namespace JcaController.FileOperations
{
    public interface IFileService
    {
    }

    public class FileService : IFileService
    {
        public FileService(IDeviceConnection? targetDevice, ILogProvider logProvider)
        {
            TargetDevice = targetDevice;
        }

        public IDeviceConnection? TargetDevice { get; }
    }
}

namespace JcaController.LoggingInterface
{
    public interface ILogListener
    {
    }

    public class LogListener : ILogListener
    {
        public LogListener(IDeviceConnectionManager connectionManager)
        {
        }
    }
}

namespace JcaController.BulkOperations
{
    public interface IBulkOperationsManager
    {
    }

    public class BulkOperationsManager : IBulkOperationsManager
    {
        public BulkOperationsManager(IDeviceIndexer deviceIndexer, IReprogrammer reprogrammer, IFileService fileService, IParameterManager parameterManager, ILogProvider logProvider)
        {
            ParameterManager = parameterManager;
        }

        public IParameterManager ParameterManager { get; }
    }
}
