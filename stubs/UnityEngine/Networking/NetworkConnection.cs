// Stand-in for UNet's connections (UnityEngine.Networking): NetworkConnection and the host's local
// pair ULocalConnectionToClient / ULocalConnectionToServer, headless. A connection sends finished
// messages through its transport (SendBytes) and runs the handler of each message it receives.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public abstract class NetworkConnection
    {
        /// <summary>-1 for the host's own pair of local connections.</summary>
        public int hostId = -1;
        public int connectionId;
        public bool isReady;

        internal bool connected = true;

        /// <summary>The handlers of the connection's side: one table for all of a server's
        /// connections, one for a client's.</summary>
        internal Dictionary<short, NetworkMessageDelegate> handlers;

        /// <summary>The player object this connection plays as.</summary>
        internal NetworkIdentity player;

        public void RegisterHandler(short msgType, NetworkMessageDelegate handler)
        {
            handlers[msgType] = handler;
        }

        public bool Send(short msgType, MessageBase msg) { return SendByChannel(msgType, msg, 0); }

        public bool SendByChannel(short msgType, MessageBase msg, int channelId)
        {
            var writer = new NetworkWriter();
            writer.StartMessage(msgType);
            msg.Serialize(writer);
            writer.FinishMessage();
            return SendWriter(writer, channelId);
        }

        public bool SendWriter(NetworkWriter writer, int channelId)
        {
            if (!connected)
            {
                Debug.LogError("Send on a closed connection, connectionId " + connectionId);
                return false;
            }
            SendBytes(writer.ToArray(), channelId);
            return true;
        }

        public abstract void Disconnect();

        /// <summary>The transport: hands one finished message to the other end.</summary>
        internal abstract void SendBytes(byte[] bytes, int channelId);

        /// <summary>Reads one message and runs the handler registered for its type.</summary>
        internal void HandleBytes(byte[] bytes, int channelId)
        {
            var reader = new NetworkReader(bytes);
            reader.ReadInt16();
            var msgType = reader.ReadInt16();
            NetworkMessageDelegate handler;
            if (!handlers.TryGetValue(msgType, out handler))
            {
                Debug.LogError("Unknown message ID " + msgType + " connId:" + connectionId);
                return;
            }
            try
            {
                handler(new NetworkMessage { msgType = msgType, conn = this, reader = reader, channelId = channelId });
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    /// <summary>The server's connection to the host's own client; a message is read by that client
    /// at once.</summary>
    public class ULocalConnectionToClient : NetworkConnection
    {
        internal ULocalConnectionToServer client;

        internal override void SendBytes(byte[] bytes, int channelId) { client.HandleBytes(bytes, channelId); }

        public override void Disconnect() { Close(true); }

        /// <summary>Closes both ends; with notify, the server and the client hear of it as of a lost
        /// connection.</summary>
        internal void Close(bool notify)
        {
            if (!connected)
                return;
            connected = client.connected = false;
            NetworkServer.RemoveConnection(this, notify);
            if (notify)
                client.owner.ConnectionLost();
        }
    }

    /// <summary>The host's own client's connection to the server in the same process.</summary>
    public class ULocalConnectionToServer : NetworkConnection
    {
        internal ULocalConnectionToClient server;
        internal NetworkClient owner;

        internal override void SendBytes(byte[] bytes, int channelId) { server.HandleBytes(bytes, channelId); }

        public override void Disconnect() { server.Close(true); }
    }
}
