/*
 * Writes RPC arguments into a pooled in-memory buffer, little-endian as BinaryWriter always writes
 * them. Pop hands out a pooled writer or a new one, the caller writes values in order, ToArray
 * copies the bytes out, and Push empties the writer and returns it to the pool for reuse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GameEngine.NetWork.TCP
{
    /// <summary>
    /// 写流: typed little-endian writes of RPC arguments, the mirror of CSReadStream. A bool is one
    /// byte (0/1), a string ('s' or 'S') is a u16 byte length followed by UTF-8 bytes.
    /// </summary>
    public class CSWriteStream
    {
        /// <summary>
        /// The pool is shared by all threads, so Pop and Push both lock it.
        /// </summary>
        static Stack<CSWriteStream> ms_stPool = new Stack<CSWriteStream>();

        public static CSWriteStream Pop()
        {
            lock (ms_stPool)
            {
                if (ms_stPool.Count > 0)
                    return ms_stPool.Pop();
            }
            return new CSWriteStream();
        }

        public static void Push(CSWriteStream stream)
        {
            // Truncating to zero also moves the position back to 0, so the next user writes from
            // the front.
            stream.m_stream.SetLength(0);
            lock (ms_stPool)
            {
                ms_stPool.Push(stream);
            }
        }

        MemoryStream m_stream;
        BinaryWriter m_writer;

        /// <summary>
        /// The constructor is private, so writers are only created by Pop.
        /// </summary>
        CSWriteStream()
        {
            m_stream = new MemoryStream();
            m_writer = new BinaryWriter(m_stream, Encoding.UTF8);
        }

        public byte[] ToArray()
        {
            // The flush moves any bytes still held by the writer into the stream before the copy
            // is taken.
            m_writer.Flush();
            return m_stream.ToArray();
        }

        public void WriteSByte(SByte value)
        {
            m_writer.Write(value);
        }

        public void WriteByte(Byte value)
        {
            m_writer.Write(value);
        }

        public void WriteBool(Boolean value)
        {
            m_writer.Write((byte)(value ? 1 : 0));
        }

        public void WriteShort(Int16 value)
        {
            m_writer.Write(value);
        }

        public void WriteUShort(UInt16 value)
        {
            m_writer.Write(value);
        }

        public void WriteInt32(Int32 value)
        {
            m_writer.Write(value);
        }

        public void WriteUInt32(UInt32 value)
        {
            m_writer.Write(value);
        }

        public void WriteFloat(float value)
        {
            m_writer.Write(value);
        }

        public void WriteDouble(double value)
        {
            m_writer.Write(value);
        }

        // 'S' and 's' strings are laid out alike; null is written as ""
        public void WriteString(String value, bool bUpperS)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? "");
            // The length counts UTF-8 bytes, not characters: "ab" becomes 02 00 61 62, while "中"
            // takes 3 bytes and gets length 03 00.
            m_writer.Write((UInt16)bytes.Length);
            m_writer.Write(bytes);
        }
    }
}
