// Stand-in for JcaController.Communication, which is not served: it keeps what it is handed and dials nobody.
using Common.Tools;
using Common.Tools.Background;
using j1939PubSubClient.Common;
using JcaController.Communication.BluetoothClassic;

namespace JcaController.Communication
{
    public interface IDeviceConnection
    {
    }

    public interface IDeviceConnectionManager
    {
    }

    public interface ISocketFactory
    {
    }

    public class SocketFactory : ISocketFactory
    {
    }

    public class TcpDeviceConnectionInfo
    {
        public string Address { get; set; } = "";

        public int Port { get; set; }
    }

    public interface IDeviceIndexer
    {
        void UpdateIndexNameMaps(Dictionary<string, string> deviceMaps, List<IDeviceConnection> connectedDevices);
    }

    public class DeviceIndexer : IDeviceIndexer
    {
        public DeviceIndexer(Dictionary<string, string> deviceMaps, ILogProvider logProvider)
        {
            DeviceMaps = deviceMaps;
        }

        public Dictionary<string, string> DeviceMaps { get; private set; }

        public void UpdateIndexNameMaps(Dictionary<string, string> deviceMaps, List<IDeviceConnection> connectedDevices)
        {
            DeviceMaps = deviceMaps;
        }
    }
}

namespace JcaController.Communication.BluetoothClassic
{
    public interface IBluetoothClassicAdapter
    {
    }

    public class BluetoothClassicAdapter : IBluetoothClassicAdapter
    {
    }
}

namespace JcaController.Communication.ConnectionManager
{
    public class DeviceConnectionManager : IDeviceConnectionManager
    {
        public DeviceConnectionManager(ILogProvider logProvider, ISocketFactory socketFactory, List<TcpDeviceConnectionInfo> tcpDevices, IBluetoothClassicAdapter bluetoothClassicAdapter, Ij1939Client client, ISerialPortFactory serialPortFactory, IBackgroundPollFactory pollerFactory)
            : this(logProvider, socketFactory, tcpDevices, client, serialPortFactory, pollerFactory)
        {
            BluetoothClassicAdapter = bluetoothClassicAdapter;
        }

        public DeviceConnectionManager(ILogProvider logProvider, ISocketFactory socketFactory, List<TcpDeviceConnectionInfo> tcpDevices, Ij1939Client client, ISerialPortFactory serialPortFactory, IBackgroundPollFactory pollerFactory)
        {
            TcpDevices = tcpDevices;
        }

        public IBluetoothClassicAdapter? BluetoothClassicAdapter { get; private set; }

        public List<TcpDeviceConnectionInfo> TcpDevices { get; private set; }

        public bool TcpPolled { get; private set; } = true;

        public bool SerialPolled { get; private set; }

        public List<string> SerialPorts { get; private set; } = new List<string>();

        public bool J1939Enabled { get; private set; } = true;

        // No device connects to a stand-in.
        public List<IDeviceConnection> ConnectedDevices { get; } = new List<IDeviceConnection>();

        public void UpdateSerialPolledDevices(bool polledDevice, List<string> serialPorts)
        {
            SerialPolled = polledDevice;
            SerialPorts = serialPorts;
        }

        // A null argument leaves that part as it was.
        public void UpdateManagedDevices(bool tcpPolled, bool? serialPolled, List<TcpDeviceConnectionInfo>? tcpDevices, List<string>? serialPorts, IBluetoothClassicAdapter? bluetoothClassicAdapter)
        {
            TcpPolled = tcpPolled;
            SerialPolled = serialPolled ?? SerialPolled;
            TcpDevices = tcpDevices ?? TcpDevices;
            SerialPorts = serialPorts ?? SerialPorts;
            BluetoothClassicAdapter = bluetoothClassicAdapter ?? BluetoothClassicAdapter;
        }

        public void UpdateJ1939Enabled(bool enabled)
        {
            J1939Enabled = enabled;
        }
    }
}
