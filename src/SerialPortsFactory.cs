/*
 * Lists serial port names for the service. On Windows it queries WMI for Plug and Play entities,
 * skips Bluetooth entries, and takes the COM name from each caption containing "(COM". On other
 * platforms it returns the names reported by the .NET serial port API. A WMI failure is logged,
 * and the ports collected before it are still returned.
 */
using Common.Logging;
using Common.Tools;
using System.Management;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace WindToolsService.Common
{
    public class SerialPortsFactory : ISerialPortFactory
    {
        private ILog _logger;

        public SerialPortsFactory(ILogProvider logProvider)
        {
            _logger = logProvider.GetLogger<SerialPortsFactory>();
        }

        /// <summary>
        /// Virtual, so a subclass can supply its own port list.
        /// </summary>
        public virtual List<string> AvailableSerialPorts()
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return FilteredSerialPortsList();
            }
            return System.IO.Ports.SerialPort.GetPortNames().ToList();
        }

        private List<string> FilteredSerialPortsList()
        {
            List<string> foundPorts = new List<string>();
            try
            {
                using ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PnPEntity");
                using ManagementObjectCollection devices = searcher.Get();
                // Each device is disposed in the finally block, including devices skipped by
                // continue.
                foreach (var device in devices)
                {
                    try
                    {
                        var captionObj = device["Caption"];
                        if (captionObj is null)
                        {
                            continue;
                        }
                        var caption = captionObj.ToString();
                        // The substring checks are case-sensitive, so only captions containing
                        // exactly "Bluetooth" are excluded.
                        if (!caption.Contains("Bluetooth"))
                        {
                            if (caption.Contains("(COM"))
                            {
                                // Both .* parts are greedy. For "USB Serial Device (COM3)" the
                                // outer .* backtracks to the last "(" that is followed by COM, and
                                // group 1 captures "COM3", up to the last ")".
                                var regex = new Regex($@".*{Regex.Escape("(")}(COM.*){Regex.Escape(")")}.*");
                                var matchCollection = regex.Matches(caption);
                                // Group 1 is read by index because the pattern defines exactly one
                                // capturing group after the whole-match group 0.
                                if (matchCollection.Count > 0 && matchCollection[0].Groups.Count > 0)
                                {
                                    var name = matchCollection[0].Groups[1].Value;
                                    foundPorts.Add(name);
                                }
                            }
                        }
                    }
                    catch (NullReferenceException e)
                    {
                        // A null caption value is only traced, and the loop moves on to the next
                        // device.
                        _logger?.Trace("serial port null " + e.Message);
                    }
                    finally
                    {
                        device.Dispose();
                    }
                }
            }
            catch (ManagementException e)
            {
                // Errors from the query or the enumeration end the scan, and the list keeps
                // whatever was added before the error.
                _logger?.Error("serial port ManagementException ", e);
            }
            return foundPorts;
        }
    }
}
