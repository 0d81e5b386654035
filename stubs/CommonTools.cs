// Stand-in for the Common.Tools library, which is not served: only the members that WindToolsService.Common calls.
using Common.Logging;

namespace Common.Tools
{
    public interface ILogProvider
    {
        ILog GetLogger<T>();
    }

    public interface ISerialPortFactory
    {
        List<string> AvailableSerialPorts();
    }

    public class ApplicationConfiguration
    {
        public Dictionary<string, string> DeviceMaps { get; set; } = new Dictionary<string, string>();

        public List<JcaController.Communication.TcpDeviceConnectionInfo>? ExpectedTcpDevices { get; set; }

        public bool DisableJ1939 { get; set; }
    }
}

namespace Common.Tools.Background
{
    public interface IBackgroundPollFactory
    {
    }

    // What the service hands in; polls nothing here.
    public class BackgroundPollFactory : IBackgroundPollFactory
    {
    }
}
