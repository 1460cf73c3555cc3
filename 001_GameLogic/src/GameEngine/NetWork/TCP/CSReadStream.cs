/*
 * Pooled little-endian reader. A caller copies bytes in with WriteToMemory, which leaves the
 * position at the end of what was written, so SetStreamPosition must move it back before any Read
 * call. Pop reuses a pooled reader or makes a new one, and Push empties it and returns it to the
 * pool. Both lock the shared stack because they may run on different threads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GameEngine.NetWork.TCP
{
    /// <summary>
    /// 读流: typed little-endian reads of RPC arguments. Numbers are fixed size, a bool is one
    /// byte (0/1), a string ('s' or 'S') is a u16 byte length followed by UTF-8 bytes.
    /// </summary>
    public class CSReadStream
    {
        static Stack<CSReadStream> ms_stPool = new Stack<CSReadStream>();

        public static CSReadStream Pop()
        {
            lock (ms_stPool)
            {
                if (ms_stPool.Count > 0)
                    return ms_stPool.Pop();
            }
            return new CSReadStream();
        }

        public static void Push(CSReadStream stream)
        {
            // Shrinking the length to 0 also moves the position back to 0, so the next
            // WriteToMemory fills the stream from the start.
            stream.m_stream.SetLength(0);
            lock (ms_stPool)
            {
                ms_stPool.Push(stream);
            }
        }

        MemoryStream m_stream;
        BinaryReader m_reader;

        CSReadStream()
        {
            m_stream = new MemoryStream();
            m_reader = new BinaryReader(m_stream, Encoding.UTF8);
        }

        public void WriteToMemory(byte[] buffer, int offset, int count)
        {
            m_stream.Write(buffer, offset, count);
        }

        public void SetStreamPosition(long position)
        {
            m_stream.Position = position;
        }

        public SByte ReadSByte()
        {
            return m_reader.ReadSByte();
        }

        public Byte ReadByte()
        {
            return m_reader.ReadByte();
        }

        public Boolean ReadBoolean()
        {
            // Any nonzero byte reads as true, not only 1.
            return m_reader.ReadByte() != 0;
        }

        public Int16 ReadShort()
        {
            return m_reader.ReadInt16();
        }

        public UInt16 ReadUShort()
        {
            return m_reader.ReadUInt16();
        }

        public Int32 ReadInt32()
        {
            return m_reader.ReadInt32();
        }

        public UInt32 ReadUInt32()
        {
            return m_reader.ReadUInt32();
        }

        public float ReadFloat()
        {
            return m_reader.ReadSingle();
        }

        public double ReadDouble()
        {
            return m_reader.ReadDouble();
        }

        // 'S' and 's' strings are laid out alike
        public String ReadString(bool bUpperS)
        {
            // The prefix counts UTF-8 bytes, not characters. For example, "中" is sent as length 3
            // followed by its 3 bytes.
            ushort uLen = m_reader.ReadUInt16();
            return Encoding.UTF8.GetString(m_reader.ReadBytes(uLen));
        }

        public byte[] ReadBytes(int count)
        {
            // At the end of the stream BinaryReader returns fewer bytes than asked for instead of
            // throwing.
            return m_reader.ReadBytes(count);
        }
    }
}
