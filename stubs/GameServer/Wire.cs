// Stand-in for the game server: the wire format shared with the client (SCR_AsyncConnClient,
// CSProtoPackage, CSWriteStream/CSReadStream). Frames [u16 size][i16 msgId][protobuf body][u16 ~size],
// little-endian; msg id 1 = ShellRpcCmd{bytes message = 1}; shell payload
// [u16 rpcId][u16 rpcId^55555][u16 argLen][args]; args fixed-size little-endian, strings u16 length + UTF-8.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GameServer
{
    public static class Wire
    {
        public const short ShellRpcCmdId = 1;
        public const short TestRpc1Id = 2;          // Gac2GasTestRpc1, answered by Gas2GacTestRpc1 (5) of the same fields
        public const short TestRpc1ReplyId = 5;
        public const short TellErrorId = 7;
        public const int MaxFrame = 4096;

        /// <summary>Reads one frame; returns null at the end of the stream. Throws on a bad frame.</summary>
        public static byte[] ReadFrame(Stream s, out short msgId)
        {
            msgId = 0;
            byte[] head = ReadExact(s, 2);
            if (head == null)
                return null;
            int size = BitConverter.ToUInt16(head, 0);
            if (size < 6)
                throw new InvalidDataException("frame size " + size);
            byte[] rest = ReadExact(s, size - 2);
            if (rest == null)
                return null;
            msgId = BitConverter.ToInt16(rest, 0);
            ushort check = BitConverter.ToUInt16(rest, size - 4);
            if (check != (ushort)~size)
                throw new InvalidDataException("frame check word");
            byte[] body = new byte[size - 6];
            Array.Copy(rest, 2, body, 0, body.Length);
            return body;
        }

        static byte[] ReadExact(Stream s, int n)
        {
            byte[] buf = new byte[n];
            int got = 0;
            while (got < n)
            {
                int r = s.Read(buf, got, n - got);
                if (r <= 0)
                    return null;
                got += r;
            }
            return buf;
        }

        public static byte[] Frame(short msgId, byte[] body)
        {
            int size = body.Length + 6;
            if (size > MaxFrame)
                throw new InvalidOperationException("frame over " + MaxFrame + " bytes");
            byte[] f = new byte[size];
            BitConverter.GetBytes((ushort)size).CopyTo(f, 0);
            BitConverter.GetBytes(msgId).CopyTo(f, 2);
            body.CopyTo(f, 4);
            BitConverter.GetBytes((ushort)~size).CopyTo(f, size - 2);
            return f;
        }

        /// <summary>ShellRpcCmd body: protobuf field 1 (wire type 2) = the shell bytes.</summary>
        public static byte[] EncodeShellRpcCmd(byte[] message)
        {
            MemoryStream ms = new MemoryStream();
            ms.WriteByte(0x0A);
            uint len = (uint)message.Length;
            while (len >= 0x80)
            {
                ms.WriteByte((byte)(len | 0x80));
                len >>= 7;
            }
            ms.WriteByte((byte)len);
            ms.Write(message, 0, message.Length);
            return ms.ToArray();
        }

        /// <summary>Field 1 of a ShellRpcCmd body; other fields are skipped. Empty when absent.</summary>
        public static byte[] DecodeShellRpcCmd(byte[] body)
        {
            int pos = 0;
            byte[] message = new byte[0];
            while (pos < body.Length)
            {
                ulong key = ReadVarint(body, ref pos);
                int wireType = (int)(key & 7);
                int field = (int)(key >> 3);
                switch (wireType)
                {
                    case 0: ReadVarint(body, ref pos); break;
                    case 1: pos += 8; break;
                    case 5: pos += 4; break;
                    case 2:
                        int len = (int)ReadVarint(body, ref pos);
                        if (field == 1)
                        {
                            message = new byte[len];
                            Array.Copy(body, pos, message, 0, len);
                        }
                        pos += len;
                        break;
                    // Only wire types 0, 1, 2 and 5 are skipped here, so group fields (wire types
                    // 3 and 4) end in InvalidDataException; a standard protobuf parser such as
                    // Google.Protobuf skips unknown group fields instead of failing.
                    default: throw new InvalidDataException("protobuf wire type " + wireType);
                }
            }
            return message;
        }

        static ulong ReadVarint(byte[] b, ref int pos)
        {
            ulong v = 0;
            int shift = 0;
            while (true)
            {
                byte x = b[pos++];
                v |= (ulong)(x & 0x7F) << shift;
                if ((x & 0x80) == 0)
                    return v;
                shift += 7;
            }
        }

        public static byte[] Shell(ushort rpcId, byte[] args)
        {
            byte[] m = new byte[6 + args.Length];
            BitConverter.GetBytes(rpcId).CopyTo(m, 0);
            BitConverter.GetBytes((ushort)(rpcId ^ 55555)).CopyTo(m, 2);
            BitConverter.GetBytes((ushort)args.Length).CopyTo(m, 4);
            args.CopyTo(m, 6);
            return m;
        }

        public static ushort ParseShell(byte[] m, out byte[] args)
        {
            ushort id = BitConverter.ToUInt16(m, 0);
            ushort check = BitConverter.ToUInt16(m, 2);
            if (check != (ushort)(id ^ 55555))
                throw new InvalidDataException("shell check word");
            int len = BitConverter.ToUInt16(m, 4);
            args = new byte[len];
            Array.Copy(m, 6, args, 0, len);
            return id;
        }

        /// <summary>Encodes values by a format string (c C b h H i I f d s S).</summary>
        public static byte[] EncodeArgs(string format, object[] values)
        {
            if (values.Length != format.Length)
                throw new ArgumentException("format \"" + format + "\" takes " + format.Length + " values, got " + values.Length);
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            for (int i = 0; i < format.Length; i++)
            {
                object v = values[i];
                switch (format[i])
                {
                    case 'c': w.Write(Convert.ToSByte(v)); break;
                    case 'C': w.Write(Convert.ToByte(v)); break;
                    case 'b': w.Write((byte)((bool)v ? 1 : 0)); break;
                    case 'h': w.Write(Convert.ToInt16(v)); break;
                    case 'H': w.Write(Convert.ToUInt16(v)); break;
                    case 'i': w.Write(Convert.ToInt32(v)); break;
                    case 'I': w.Write(Convert.ToUInt32(v)); break;
                    case 'f': w.Write(Convert.ToSingle(v)); break;
                    case 'd': w.Write(Convert.ToDouble(v)); break;
                    case 's':
                    case 'S':
                        byte[] str = Encoding.UTF8.GetBytes((string)v ?? "");
                        w.Write((ushort)str.Length);
                        w.Write(str);
                        break;
                    default: throw new ArgumentException("format char " + format[i]);
                }
            }
            return ms.ToArray();
        }

        public static object[] DecodeArgs(string format, byte[] args)
        {
            BinaryReader r = new BinaryReader(new MemoryStream(args));
            List<object> values = new List<object>();
            foreach (char c in format)
            {
                switch (c)
                {
                    case 'c': values.Add(r.ReadSByte()); break;
                    case 'C': values.Add(r.ReadByte()); break;
                    case 'b': values.Add(r.ReadByte() != 0); break;
                    case 'h': values.Add(r.ReadInt16()); break;
                    case 'H': values.Add(r.ReadUInt16()); break;
                    case 'i': values.Add(r.ReadInt32()); break;
                    case 'I': values.Add(r.ReadUInt32()); break;
                    case 'f': values.Add(r.ReadSingle()); break;
                    case 'd': values.Add(r.ReadDouble()); break;
                    case 's':
                    case 'S':
                        int len = r.ReadUInt16();
                        values.Add(Encoding.UTF8.GetString(r.ReadBytes(len)));
                        break;
                    default: throw new InvalidDataException("format char " + c);
                }
            }
            return values.ToArray();
        }
    }
}
