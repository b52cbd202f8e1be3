// Stand-in for SQL Server: the TDS packet layer (messages split into packets) and the
// token writer that builds the server's answers.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>
    /// Packet types and token values of TDS 7.4 used by this server.
    /// </summary>
    static class Tds
    {
        public const byte PacketSqlBatch = 0x01;
        public const byte PacketRpc = 0x03;
        public const byte PacketReply = 0x04;
        public const byte PacketAttention = 0x06;
        public const byte PacketTransaction = 0x0E;
        public const byte PacketLogin7 = 0x10;
        public const byte PacketPrelogin = 0x12;

        public const byte StatusEom = 0x01;
        public const byte StatusResetConnection = 0x08;
        public const byte StatusResetConnectionSkipTran = 0x10;

        public const byte TokenColMetadata = 0x81;
        public const byte TokenError = 0xAA;
        public const byte TokenInfo = 0xAB;
        public const byte TokenLoginAck = 0xAD;
        public const byte TokenRow = 0xD1;
        public const byte TokenEnvChange = 0xE3;
        public const byte TokenReturnStatus = 0x79;
        public const byte TokenDone = 0xFD;
        public const byte TokenDoneProc = 0xFE;
        public const byte TokenDoneInProc = 0xFF;

        public const ushort DoneFinal = 0x00;
        public const ushort DoneMore = 0x01;
        public const ushort DoneError = 0x02;
        public const ushort DoneCount = 0x10;
        public const ushort DoneAttention = 0x20;

        // Data types (TYPE_INFO).
        public const byte TypeNull = 0x1F;
        public const byte TypeInt1 = 0x30;
        public const byte TypeBit = 0x32;
        public const byte TypeInt2 = 0x34;
        public const byte TypeInt4 = 0x38;
        public const byte TypeDateTime4 = 0x3A;
        public const byte TypeFloat4 = 0x3B;
        public const byte TypeMoney = 0x3C;
        public const byte TypeDateTime = 0x3D;
        public const byte TypeFloat8 = 0x3E;
        public const byte TypeMoney4 = 0x7A;
        public const byte TypeInt8 = 0x7F;
        public const byte TypeGuid = 0x24;
        public const byte TypeIntN = 0x26;
        public const byte TypeDateN = 0x28;
        public const byte TypeTimeN = 0x29;
        public const byte TypeDateTime2N = 0x2A;
        public const byte TypeDateTimeOffsetN = 0x2B;
        public const byte TypeDecimal = 0x37;
        public const byte TypeNumeric = 0x3F;
        public const byte TypeBitN = 0x68;
        public const byte TypeDecimalN = 0x6A;
        public const byte TypeNumericN = 0x6C;
        public const byte TypeFloatN = 0x6D;
        public const byte TypeMoneyN = 0x6E;
        public const byte TypeDateTimeN = 0x6F;
        public const byte TypeImage = 0x22;
        public const byte TypeText = 0x23;
        public const byte TypeNText = 0x63;
        public const byte TypeBigVarBinary = 0xA5;
        public const byte TypeBigVarChar = 0xA7;
        public const byte TypeBigBinary = 0xAD;
        public const byte TypeBigChar = 0xAF;
        public const byte TypeNVarChar = 0xE7;
        public const byte TypeNChar = 0xEF;

        // Latin1_General_CI_AS, the collation this server reports and gives its text columns.
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    }

    /// <summary>
    /// One client message: its packet type, the status of its first packet and its payload.
    /// </summary>
    class TdsMessage
    {
        public byte mType;
        public byte mStatus;
        public byte[] mData;
    }

    /// <summary>
    /// Reads messages from and writes replies to one client socket.
    /// </summary>
    class TdsStream
    {
        private NetworkStream mStream;
        public int mPacketSize = 4096;

        public TdsStream(NetworkStream stream)
        {
            mStream = stream;
        }

        private bool ReadExactly(byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = mStream.Read(buffer, read, count - read);
                if (n <= 0) return false;
                read += n;
            }
            return true;
        }

        /// <summary>
        /// Reads packets up to the end-of-message one; null when the client has gone.
        /// </summary>
        public TdsMessage ReadMessage()
        {
            MemoryStream data = new MemoryStream();
            byte[] header = new byte[8];
            TdsMessage message = null;
            while (true)
            {
                if (!ReadExactly(header, 8)) return null;
                int length = (header[2] << 8) | header[3];
                if (length < 8) throw new IOException("Bad TDS packet length " + length);
                byte[] body = new byte[length - 8];
                if (!ReadExactly(body, body.Length)) return null;
                if (message == null)
                    message = new TdsMessage { mType = header[0], mStatus = header[1] };
                data.Write(body, 0, body.Length);
                if ((header[1] & Tds.StatusEom) != 0) break;
            }
            message.mData = data.ToArray();
            return message;
        }

        /// <summary>
        /// Sends a whole reply, split into packets of the negotiated size.
        /// </summary>
        public void WriteMessage(byte type, byte[] payload)
        {
            int max = Math.Max(512, mPacketSize) - 8;
            int offset = 0;
            byte packetId = 1;
            do
            {
                int count = Math.Min(max, payload.Length - offset);
                bool last = offset + count >= payload.Length;
                byte[] packet = new byte[count + 8];
                packet[0] = type;
                packet[1] = last ? Tds.StatusEom : (byte)0;
                packet[2] = (byte)((count + 8) >> 8);
                packet[3] = (byte)(count + 8);
                packet[4] = 0;
                packet[5] = 0;
                packet[6] = packetId++;
                packet[7] = 0;
                Buffer.BlockCopy(payload, offset, packet, 8, count);
                mStream.Write(packet, 0, packet.Length);
                offset += count;
            }
            while (offset < payload.Length);
            mStream.Flush();
        }
    }

    /// <summary>
    /// Builds a reply payload out of tokens. Little-endian unless a name says otherwise.
    /// </summary>
    class TdsWriter
    {
        private MemoryStream mData = new MemoryStream();
        // The last DONE-type token is held back until the next one comes, so that only the
        // final one goes out without the DONE_MORE bit.
        private bool mDonePending = false;
        private byte mDoneToken;
        private ushort mDoneStatus;
        private ushort mDoneCommand;
        private long mDoneCount;

        public void Byte(byte value) { FlushDone(); mData.WriteByte(value); }
        public void Bytes(byte[] value) { FlushDone(); mData.Write(value, 0, value.Length); }
        public void UShort(int value) { Byte((byte)value); Byte((byte)(value >> 8)); }
        public void Int(int value) { UShort(value & 0xFFFF); UShort((value >> 16) & 0xFFFF); }
        public void UInt(uint value) { Int(unchecked((int)value)); }
        public void Long(long value) { Int((int)(value & 0xFFFFFFFF)); Int((int)(value >> 32)); }

        public void UnicodeRaw(string value) { Bytes(Encoding.Unicode.GetBytes(value ?? "")); }

        /// <summary>B_VARCHAR: a length in characters (one byte), then UTF-16 text.</summary>
        public void BVarChar(string value)
        {
            value = value ?? "";
            if (value.Length > 255) value = value.Substring(0, 255);
            Byte((byte)value.Length);
            UnicodeRaw(value);
        }

        /// <summary>US_VARCHAR: a length in characters (two bytes), then UTF-16 text.</summary>
        public void USVarChar(string value)
        {
            value = value ?? "";
            if (value.Length > 65535) value = value.Substring(0, 65535);
            UShort(value.Length);
            UnicodeRaw(value);
        }

        /// <summary>A token with a two-byte length made from the bytes that follow it.</summary>
        public void LengthToken(byte token, Action<TdsWriter> body)
        {
            TdsWriter inner = new TdsWriter();
            body(inner);
            byte[] bytes = inner.ToArray();
            Byte(token);
            UShort(bytes.Length);
            Bytes(bytes);
        }

        public void EnvChange(byte type, string newValue, string oldValue)
        {
            LengthToken(Tds.TokenEnvChange, w => { w.Byte(type); w.BVarChar(newValue); w.BVarChar(oldValue); });
        }

        public void EnvChangeCollation()
        {
            LengthToken(Tds.TokenEnvChange, w =>
            {
                w.Byte(7);
                w.Byte((byte)Tds.Collation.Length);
                w.Bytes(Tds.Collation);
                w.Byte(0);
            });
        }

        public void Message(byte token, int number, byte state, byte severity, string text, string server, int line)
        {
            LengthToken(token, w =>
            {
                w.Int(number);
                w.Byte(state);
                w.Byte(severity);
                w.USVarChar(text);
                w.BVarChar(server);
                w.BVarChar("");
                w.Int(line);
            });
        }

        public void Error(int number, byte state, byte severity, string text, string server)
        {
            Message(Tds.TokenError, number, state, severity, text, server, 1);
        }

        public void ReturnStatus(int value)
        {
            Byte(Tds.TokenReturnStatus);
            Int(value);
        }

        /// <summary>
        /// Queues a DONE, DONEPROC or DONEINPROC token; DONE_MORE is set on it if another
        /// DONE-type token follows before the reply is taken.
        /// </summary>
        public void Done(byte token, ushort status, ushort command, long count)
        {
            FlushDone();
            mDonePending = true;
            mDoneToken = token;
            mDoneStatus = status;
            mDoneCommand = command;
            mDoneCount = count;
        }

        private void FlushDone()
        {
            if (!mDonePending) return;
            mDonePending = false;
            WriteDone((ushort)(mDoneStatus | Tds.DoneMore));
        }

        private void WriteDone(ushort status)
        {
            mData.WriteByte(mDoneToken);
            mData.WriteByte((byte)status);
            mData.WriteByte((byte)(status >> 8));
            mData.WriteByte((byte)mDoneCommand);
            mData.WriteByte((byte)(mDoneCommand >> 8));
            byte[] count = BitConverter.GetBytes(mDoneCount);
            mData.Write(count, 0, 8);
        }

        public byte[] ToArray()
        {
            if (mDonePending)
            {
                mDonePending = false;
                WriteDone((ushort)(mDoneStatus & ~Tds.DoneMore));
            }
            return mData.ToArray();
        }
    }

    /// <summary>
    /// Reads the little-endian fields of a client message.
    /// </summary>
    class TdsReader
    {
        private byte[] mData;
        public int mPos;

        public TdsReader(byte[] data, int pos = 0)
        {
            mData = data;
            mPos = pos;
        }

        public bool End { get { return mPos >= mData.Length; } }
        public int Remaining { get { return mData.Length - mPos; } }

        private void Need(int count)
        {
            if (mPos + count > mData.Length) throw new IOException("TDS message ends too early");
        }

        public byte Byte() { Need(1); return mData[mPos++]; }
        public ushort UShort() { Need(2); ushort v = (ushort)(mData[mPos] | (mData[mPos + 1] << 8)); mPos += 2; return v; }
        public int Int() { Need(4); int v = BitConverter.ToInt32(mData, mPos); mPos += 4; return v; }
        public uint UInt() { return unchecked((uint)Int()); }
        public long Long() { Need(8); long v = BitConverter.ToInt64(mData, mPos); mPos += 8; return v; }
        public ulong ULong() { return unchecked((ulong)Long()); }
        public byte[] Bytes(int count) { Need(count); byte[] v = new byte[count]; Buffer.BlockCopy(mData, mPos, v, 0, count); mPos += count; return v; }
        public string Unicode(int chars) { Need(chars * 2); string v = Encoding.Unicode.GetString(mData, mPos, chars * 2); mPos += chars * 2; return v; }
        public string BVarChar() { return Unicode(Byte()); }
        public string USVarChar() { return Unicode(UShort()); }

        /// <summary>A PLP value: total length, then chunks up to a zero-length one; null for PLP NULL.</summary>
        public byte[] Plp()
        {
            ulong total = ULong();
            if (total == 0xFFFFFFFFFFFFFFFF) return null;
            MemoryStream data = new MemoryStream();
            while (true)
            {
                uint chunk = UInt();
                if (chunk == 0) break;
                byte[] part = Bytes((int)chunk);
                data.Write(part, 0, part.Length);
            }
            return data.ToArray();
        }

        /// <summary>Skips the ALL_HEADERS block that starts SQL batch, RPC and transaction requests.</summary>
        public void SkipAllHeaders()
        {
            if (Remaining < 4) return;
            int total = BitConverter.ToInt32(mData, mPos);
            // TDS 7.2 and later always send it; its length covers itself.
            if (total >= 4 && total <= Remaining) mPos += total;
        }
    }
}
