// Stand-in for UNet's NetworkDiscovery (UnityEngine.Networking): a component that announces a game
// (as server) or listens for announcements (as client) on broadcastPort, headless. The broadcast
// is UDP on this machine only (the loopback's broadcast address), every broadcastInterval ms; what
// a listener hears reaches OnReceivedBroadcast on the main thread.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace UnityEngine.Networking
{
    public class NetworkDiscovery : MonoBehaviour
    {
        const int MaxBroadcastData = 1024;
        static readonly IPAddress LoopbackBroadcast = IPAddress.Parse("127.255.255.255");

        public int broadcastPort = 47777;
        public int broadcastInterval = 1000;
        public string broadcastData = "HELLO";

        public bool running { get; private set; }
        public bool isServer { get; private set; }
        public bool isClient { get; private set; }

        UdpClient socket;
        Timer timer;

        public bool Initialize()
        {
            if (broadcastData.Length >= MaxBroadcastData)
            {
                Debug.LogError("NetworkDiscovery Initialize - data too large. max is " + MaxBroadcastData);
                return false;
            }
            return true;
        }

        public bool StartAsServer()
        {
            if (running)
            {
                Debug.LogError("NetworkDiscovery StartAsServer already started");
                return false;
            }
            var udp = new UdpClient(AddressFamily.InterNetwork) { EnableBroadcast = true };
            var to = new IPEndPoint(LoopbackBroadcast, NetworkTransport.Port(broadcastPort));
            timer = new Timer(_ =>
            {
                try
                {
                    var bytes = Encoding.UTF8.GetBytes(broadcastData);
                    udp.Send(bytes, bytes.Length, to);
                }
                catch (Exception)
                {
                    // stopped
                }
            }, null, 0, broadcastInterval);
            Open(udp);
            running = isServer = true;
            return true;
        }

        public bool StartAsClient()
        {
            if (running)
            {
                Debug.LogError("NetworkDiscovery StartAsClient already started");
                return false;
            }
            var udp = new UdpClient(AddressFamily.InterNetwork);
            try
            {
                udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                udp.Client.Bind(new IPEndPoint(LoopbackBroadcast, NetworkTransport.Port(broadcastPort)));
            }
            catch (SocketException e)
            {
                udp.Close();
                Debug.LogError("NetworkDiscovery StartAsClient - cannot listen on port " + broadcastPort + ": " + e.SocketErrorCode);
                return false;
            }
            new Thread(() => Listen(udp)) { IsBackground = true, Name = "NetworkDiscovery" }.Start();
            Open(udp);
            running = isClient = true;
            return true;
        }

        void Listen(UdpClient udp)
        {
            try
            {
                while (true)
                {
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    // Every datagram on the port reaches OnReceivedBroadcast as data in this stub.
                    // Unity's discovery only hands on broadcasts whose broadcastKey,
                    // broadcastVersion and broadcastSubVersion match the listener's, and this stub
                    // has none of those credentials.
                    var data = Encoding.UTF8.GetString(udp.Receive(ref from));
                    var address = from.Address.ToString();
                    NetworkTransport.Post(() =>
                    {
                        if (socket == udp && this != null)
                            OnReceivedBroadcast(address, data);
                    });
                }
            }
            catch (Exception)
            {
                // stopped
            }
        }

        void Open(UdpClient udp)
        {
            socket = udp;
            NetworkTransport.discoveries++;
            PlayerLoop.networkStep = NetworkTransport.Pump;
        }

        public void StopBroadcast()
        {
            // Stopping when nothing was started only resets the flags here, with nothing logged.
            // Unity's StopBroadcast logs an error when not initialized, or a warning when not
            // started.
            if (socket != null)
            {
                timer?.Dispose();
                socket.Close();
                NetworkTransport.discoveries--;
            }
            timer = null;
            socket = null;
            running = isServer = isClient = false;
        }

        void OnDestroy()
        {
            StopBroadcast();
        }

        public virtual void OnReceivedBroadcast(string fromAddress, string data) { }
    }
}
