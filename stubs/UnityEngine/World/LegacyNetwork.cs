// Stand-in for Unity's legacy Network class (UnityEngine): only Network.player.ipAddress, this
// machine's own IPv4 address on its network (127.0.0.1 without one), headless.
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace UnityEngine
{
    public struct NetworkPlayer
    {
        public string ipAddress { get; internal set; }
    }

    public static class Network
    {
        public static NetworkPlayer player
        {
            get
            {
                var address = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                    .Select(a => a.Address)
                    .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
                return new NetworkPlayer { ipAddress = address == null ? "127.0.0.1" : address.ToString() };
            }
        }
    }
}
