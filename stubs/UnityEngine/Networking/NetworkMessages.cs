// Stand-in for UNet's messages (UnityEngine.Networking): NetworkWriter and NetworkReader (the wire
// format), MessageBase, NetworkMessage, NetworkInstanceId and NetworkCRC, headless.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
    public delegate void NetworkMessageDelegate(NetworkMessage netMsg);

    /// <summary>The message types the stand-in itself sends; the scripts' own start at 48.</summary>
    internal static class MsgType
    {
        public const short Rpc = 2;
        public const short Command = 5;
        public const short Ready = 35;
        public const short AddPlayer = 37;
        public const short LobbyReadyToBegin = 43;
    }

    /// <summary>Writes values little-endian into a growing buffer. A message is a 2-byte size, a
    /// 2-byte type and its payload; FinishMessage fills in the size.</summary>
    public class NetworkWriter
    {
        byte[] buffer = new byte[64];
        int position;

        public byte[] ToArray()
        {
            var bytes = new byte[position];
            Array.Copy(buffer, bytes, position);
            return bytes;
        }

        public void StartMessage(short msgType)
        {
            position = 0;
            Write((short)0);
            Write(msgType);
        }

        public void FinishMessage()
        {
            int size = position - 4;
            buffer[0] = (byte)size;
            buffer[1] = (byte)(size >> 8);
        }

        public void Write(byte value)
        {
            if (position == buffer.Length)
                Array.Resize(ref buffer, buffer.Length * 2);
            buffer[position++] = value;
        }

        public void Write(bool value) { Write((byte)(value ? 1 : 0)); }

        public void Write(short value)
        {
            Write((byte)value);
            Write((byte)(value >> 8));
        }

        public void Write(int value)
        {
            for (int i = 0; i < 4; i++)
                Write((byte)(value >> (8 * i)));
        }

        public void Write(float value) { Write(BitConverter.SingleToInt32Bits(value)); }

        /// <summary>UTF-8 bytes after their count; null is written as the empty string.</summary>
        public void Write(string value)
        {
            var bytes = Encoding.UTF8.GetBytes(value ?? "");
            WritePackedUInt32((uint)bytes.Length);
            foreach (var b in bytes)
                Write(b);
        }

        public void Write(Vector3 value)
        {
            Write(value.x);
            Write(value.y);
            Write(value.z);
        }

        public void Write(NetworkInstanceId value) { WritePackedUInt32(value.Value); }

        /// <summary>Seven bits a byte, low bits first; the high bit says another byte follows.</summary>
        public void WritePackedUInt32(uint value)
        {
            while (value >= 0x80)
            {
                Write((byte)(value | 0x80));
                value >>= 7;
            }
            Write((byte)value);
        }
    }

    /// <summary>Reads back what NetworkWriter wrote, in the same order.</summary>
    public class NetworkReader
    {
        readonly byte[] buffer;
        int position;

        internal NetworkReader(byte[] buffer)
        {
            this.buffer = buffer;
        }

        public byte ReadByte()
        {
            if (position >= buffer.Length)
                throw new IndexOutOfRangeException("NetworkReader:ReadByte out of range at " + position);
            return buffer[position++];
        }

        public bool ReadBoolean() { return ReadByte() != 0; }

        public short ReadInt16() { return (short)(ReadByte() | (ReadByte() << 8)); }

        public int ReadInt32()
        {
            int value = 0;
            for (int i = 0; i < 4; i++)
                value |= ReadByte() << (8 * i);
            return value;
        }

        public float ReadSingle() { return BitConverter.Int32BitsToSingle(ReadInt32()); }

        public string ReadString()
        {
            int count = (int)ReadPackedUInt32();
            if (position + count > buffer.Length)
                throw new IndexOutOfRangeException("NetworkReader:ReadString out of range at " + position);
            string value = Encoding.UTF8.GetString(buffer, position, count);
            position += count;
            return value;
        }

        public Vector3 ReadVector3() { return new Vector3(ReadSingle(), ReadSingle(), ReadSingle()); }

        public NetworkInstanceId ReadNetworkId() { return new NetworkInstanceId(ReadPackedUInt32()); }

        public uint ReadPackedUInt32()
        {
            uint value = 0;
            for (int shift = 0; shift < 35; shift += 7)
            {
                byte b = ReadByte();
                value |= (uint)(b & 0x7F) << shift;
                if (b < 0x80)
                    break;
            }
            return value;
        }
    }

    /// <summary>A message the scripts define: its fields go out through Serialize and come back
    /// through Deserialize.</summary>
    public abstract class MessageBase
    {
        public virtual void Serialize(NetworkWriter writer) { }
        public virtual void Deserialize(NetworkReader reader) { }
    }

    /// <summary>One received message, as a handler gets it.</summary>
    public class NetworkMessage
    {
        public short msgType;
        public NetworkConnection conn;
        public NetworkReader reader;
        public int channelId;

        public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new()
        {
            var msg = new TMsg();
            msg.Deserialize(reader);
            return msg;
        }
    }

    /// <summary>The id the server gives a spawned object, the same in every process; 0 is none.</summary>
    public struct NetworkInstanceId
    {
        readonly uint value;

        public NetworkInstanceId(uint value)
        {
            this.value = value;
        }

        public uint Value { get { return value; } }
        public bool IsEmpty() { return value == 0; }

        public static bool operator ==(NetworkInstanceId a, NetworkInstanceId b) { return a.value == b.value; }
        public static bool operator !=(NetworkInstanceId a, NetworkInstanceId b) { return a.value != b.value; }
        public override bool Equals(object obj) { return obj is NetworkInstanceId other && other.value == value; }
        public override int GetHashCode() { return (int)value; }
        public override string ToString() { return value.ToString(); }
    }

    /// <summary>The networked script names and their channels, which peers compare.</summary>
    public class NetworkCRC
    {
        internal static readonly Dictionary<string, int> scripts = new Dictionary<string, int>();

        public static void RegisterBehaviour(string name, int channel)
        {
            scripts[name] = channel;
        }
    }
}
