using System.Linq;
using System.Net.NetworkInformation;
using cyvavo.utilities;

namespace cyvavo.soft.manager
{
    public class HardwareInfo
    {
        /// <summary>
        /// Whether a local TCP port is taken by a listener.
        /// </summary>
        public bool PortInUse(int port)
        {
            return IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(p => p.Port == port);
        }

        /// <summary>
        /// This machine's hardware number: the MD5 of the network cards' physical addresses and the
        /// processor count, so it stays the same across starts.
        /// </summary>
        public string GetRegistNum()
        {
            var macs = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(n => n.GetPhysicalAddress().ToString())
                .Where(mac => mac.Length > 0)
                .OrderBy(mac => mac);
            return StringHelper.GetMD5(string.Join("-", macs) + "|" + System.Environment.ProcessorCount);
        }
    }
}
