// Stand-in for UNet's transport between processes (UnityEngine.Networking.NetworkTransport): the
// same messages over TCP on this machine's loopback, one connection a client. Sockets are read on
// background threads; what they receive is handled on the main thread at the start of each frame,
// and while a socket is open the frames are paced to the wall clock, so two programs advance together.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine.Networking
{
    public static class NetworkTransport
    {
        static readonly ConcurrentQueue<Action> received = new ConcurrentQueue<Action>();
        static readonly List<NetworkTcpConnection> open = new List<NetworkTcpConnection>();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static TcpListener listener;
        static int nextConnectionId = 1;
        static double pacedWall = -1;
        static float pacedGame;

        /// <summary>Open discovery sockets (broadcasting or listening), and connections being made.</summary>
        internal static int discoveries, connecting;

        /// <summary>Set by the program: it also paces its frames while a broadcast is sent or listened
        /// for, so that a typed wait takes the time another program's broadcast needs.</summary>
        public static bool paceBroadcasts;

        /// <summary>True while a socket is open: the program keeps stepping frames between commands.</summary>
        public static bool IsStarted { get { return listener != null || open.Count > 0 || discoveries > 0 || connecting > 0; } }

        /// <summary>Runs an action on the main thread at the next frame.</summary>
        internal static void Post(Action action)
        {
            received.Enqueue(action);
            PlayerLoop.networkStep = Pump;
        }

        /// <summary>A port as used on this machine: shifted by the setting GAME_NET_PORT_OFFSET, so
        /// programs that should not meet (parallel test runs) use ports of their own.</summary>
        internal static int Port(int port)
        {
            int offset;
            int.TryParse(Environment.GetEnvironmentVariable("GAME_NET_PORT_OFFSET"), out offset);
            return port + offset;
        }

        /// <summary>Only this machine is reachable: the loopback addresses and "localhost".</summary>
        internal static IPAddress Loopback(string address)
        {
            IPAddress ip;
            if (address == "localhost")
                return IPAddress.Loopback;
            if (!IPAddress.TryParse(address, out ip))
                return null;
            if (ip.IsIPv4MappedToIPv6)
                ip = ip.MapToIPv4();
            return IPAddress.IsLoopback(ip) ? ip : null;
        }

        /// <summary>The server listens on port of the loopback; false when the port is taken.</summary>
        internal static bool Listen(int port)
        {
            StopListening();
            try
            {
                listener = new TcpListener(IPAddress.Loopback, Port(port));
                listener.Start();
            }
            catch (SocketException e)
            {
                Debug.LogWarning("NetworkServer: cannot listen on port " + Port(port) + " (" + e.SocketErrorCode + "); only the host's own client can play.");
                listener = null;
                return false;
            }
            var l = listener;
            new Thread(() => Accept(l)) { IsBackground = true, Name = "NetworkServer accept" }.Start();
            PlayerLoop.networkStep = Pump;
            return true;
        }

        static void Accept(TcpListener l)
        {
            try
            {
                while (true)
                {
                    var tcp = l.AcceptTcpClient();
                    Post(() =>
                    {
                        if (l != listener || !NetworkServer.active)
                        {
                            tcp.Close();
                            return;
                        }
                        var conn = new NetworkTcpConnection(tcp, nextConnectionId++, null);
                        NetworkRemote.ServerConnected(conn);
                    });
                }
            }
            catch (Exception)
            {
                // the listener was stopped
            }
        }

        /// <summary>Stops listening and closes every connection the server had, without callbacks.</summary>
        internal static void StopListening()
        {
            if (listener != null)
                listener.Stop();
            listener = null;
            foreach (var conn in open.ToArray())
                if (conn.client == null)
                    conn.Close();
        }

        /// <summary>Connects to address:port in the background; connected or failed is told on the
        /// main thread.</summary>
        internal static void Connect(NetworkClient client, string address, int port, Action<NetworkTcpConnection> connected, Action failed)
        {
            PlayerLoop.networkStep = Pump;
            var ip = Loopback(address);
            if (ip == null)
            {
                Debug.LogError("Could not connect to " + address + ":" + port + ": only this machine (loopback) is reachable here.");
                Post(failed);
                return;
            }
            connecting++;
            new Thread(() =>
            {
                var tcp = new TcpClient(AddressFamily.InterNetwork);
                bool ok;
                try
                {
                    ok = tcp.ConnectAsync(ip, Port(port)).Wait(5000) && tcp.Connected;
                }
                catch (Exception)
                {
                    ok = false;
                }
                Post(() =>
                {
                    connecting--;
                    if (!ok)
                    {
                        tcp.Close();
                        Debug.LogError("Could not connect to " + address + ":" + port + ".");
                        failed();
                        return;
                    }
                    connected(new NetworkTcpConnection(tcp, 0, client));
                });
            }) { IsBackground = true, Name = "NetworkClient connect" }.Start();
        }

        /// <summary>Closes the client side connections of client, without callbacks.</summary>
        internal static void CloseClient(NetworkClient client)
        {
            foreach (var conn in open.ToArray())
                if (conn.client == client)
                    conn.Close();
        }

        internal static void Opened(NetworkTcpConnection conn) { open.Add(conn); }

        internal static void Closed(NetworkTcpConnection conn) { open.Remove(conn); }

        /// <summary>At the start of a frame: handles what arrived, sends the servers' changed
        /// SyncVars, and paces the frame to the wall clock while connected to another process.</summary>
        internal static void Pump()
        {
            Action action;
            int n = received.Count;
            while (n-- > 0 && received.TryDequeue(out action))
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            NetworkRemote.SendChangedVars();
            Pace();
        }

        static void Pace()
        {
            if (open.Count == 0 && connecting == 0 && (discoveries == 0 || !paceBroadcasts))
            {
                pacedWall = -1;
                return;
            }
            double wall = clock.Elapsed.TotalSeconds;
            float game = Time.unscaledTime;
            if (pacedWall < 0 || game < pacedGame || wall - pacedWall > game - pacedGame + 0.5)
            {
                pacedWall = wall;
                pacedGame = game;
                return;
            }
            double ahead = (game - pacedGame) - (wall - pacedWall);
            if (ahead > 0)
                Thread.Sleep(TimeSpan.FromSeconds(ahead));
        }
    }

    /// <summary>A connection to another process over TCP: each message goes out as its channel byte
    /// and the writer's bytes (2-byte size, 2-byte type, payload).</summary>
    internal class NetworkTcpConnection : NetworkConnection
    {
        readonly TcpClient tcp;
        readonly NetworkStream stream;

        /// <summary>The client this connection belongs to; null on the server's side.</summary>
        internal readonly NetworkClient client;

        /// <summary>The objects the other end has been sent (server side).</summary>
        internal readonly Dictionary<NetworkInstanceId, byte[]> shown = new Dictionary<NetworkInstanceId, byte[]>();

        internal NetworkTcpConnection(TcpClient tcp, int id, NetworkClient client)
        {
            hostId = 0;
            connectionId = id;
            this.tcp = tcp;
            this.client = client;
            tcp.NoDelay = true;
            stream = tcp.GetStream();
            NetworkTransport.Opened(this);
            new Thread(Receive) { IsBackground = true, Name = "NetworkConnection " + id }.Start();
        }

        public string address { get { return ((IPEndPoint)tcp.Client.RemoteEndPoint).Address.MapToIPv4().ToString(); } }

        void Receive()
        {
            var header = new byte[5];
            try
            {
                while (Read(header, 0, 5))
                {
                    int channel = header[0];
                    var bytes = new byte[4 + (header[1] | (header[2] << 8))];
                    Array.Copy(header, 1, bytes, 0, 4);
                    if (!Read(bytes, 4, bytes.Length - 4))
                        break;
                    NetworkTransport.Post(() =>
                    {
                        if (connected)
                            HandleBytes(bytes, channel);
                    });
                }
            }
            catch (Exception)
            {
                // closed
            }
            NetworkTransport.Post(() => Lost(true));
        }

        bool Read(byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                int got = stream.Read(buffer, offset, count);
                if (got <= 0)
                    return false;
                offset += got;
                count -= got;
            }
            return true;
        }

        internal override void SendBytes(byte[] bytes, int channelId)
        {
            var frame = new byte[bytes.Length + 1];
            frame[0] = (byte)channelId;
            Array.Copy(bytes, 0, frame, 1, bytes.Length);
            try
            {
                stream.Write(frame, 0, frame.Length);
            }
            catch (Exception)
            {
                // the reader hears of the lost connection
            }
        }

        /// <summary>Closes the connection; this side hears of it as of a lost connection.</summary>
        public override void Disconnect() { Lost(true); }

        /// <summary>Closes the socket without callbacks.</summary>
        internal void Close() { Lost(false); }

        void Lost(bool notify)
        {
            bool was = connected;
            connected = false;
            isReady = false;
            NetworkTransport.Closed(this);
            tcp.Close();
            if (!was || !notify)
                return;
            if (client != null)
                client.ConnectionLost();
            else
                NetworkServer.RemoveConnection(this, true);
        }
    }
}
