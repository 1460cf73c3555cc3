/*
 * Reassembles length-prefixed packets from TCP receive callbacks and keeps the bytes of a partly
 * received packet for the next call. Buffers come from a static stack pool that starts with three
 * and grows one at a time when empty. Import appends the new bytes after the leftover and walks
 * complete packets from the start. Each packet is decoded through CSProtoPackage and queued on the
 * thread message manager. Any remaining partial bytes are then moved to the front of the stream.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Collections.Generic;
using GameEngine.Threading;

namespace GameEngine.NetWork.TCP
{
    public class CSRecvMsgBuffer
    {
        private static Stack<CSRecvMsgBuffer> m_stPool = new Stack<CSRecvMsgBuffer>();
        private static byte m_AllocBlock = 1;
        private static byte m_PreAlloc = 3;

        private static int ms_ID = 0;
        /// <summary>
        /// Ids start at 1 and appear in error messages to tell buffers apart.
        /// </summary>
        public static int GenID()
        {
            return ms_ID = ms_ID + 1;
        }

        #region 创建池化实例

        static CSRecvMsgBuffer()
        {
            Allocate(m_PreAlloc);
        }

        private static void Allocate(int uCount)
        {
            for (int i = 0; i < uCount; ++i)
            {
                CSRecvMsgBuffer buffer = new CSRecvMsgBuffer();
                buffer.m_uID = GenID();
                m_stPool.Push(buffer);
            }
        }

        public static void Push(CSRecvMsgBuffer buffer, ushort eConnID)
        {
            m_stPool.Push(buffer);
        }

        public static CSRecvMsgBuffer Pop(ushort eConnID)
        {
            if (m_stPool.Count > 0)
            {
                CSRecvMsgBuffer buffer = m_stPool.Pop();
                // Reset rewinds the stream and clears the flag an Import that threw left set.
                // Bytes left over from a previous owner stay in memory, but the next Import
                // overwrites from position 0.
                buffer.Reset();
                return buffer;
            }
            else
            {
                Allocate(m_AllocBlock);
                // The recursion stops after one step, because Allocate has just pushed a buffer.
                return Pop(eConnID);
            }
        }

        public static int Count()
        {
            return m_stPool.Count;
        }

        public static void Dispose()
        {
            if (m_stPool != null && m_stPool.Count > 0)
            {
                foreach (var it in m_stPool)
                {
                    it.Close();
                }
            }
        }
        #endregion

        private MemoryStream m_stream;

        /// <summary>
        /// Set while Import runs; a call made while it is set returns at once without taking the
        /// data.
        /// </summary>
        private bool m_bProcessing;

        private UInt16 m_nHeadLen;
        private UInt16 m_uTotalSize;
        private UInt16 m_uSingleSize;
        private UInt16 m_uProcessedSize;
        private UInt16 m_uLeftSize;
        private byte[] m_LeftBuffer;
        private byte[] m_Head;
        private int m_uID;

        private CSRecvMsgBuffer()
        {
            m_stream = new MemoryStream(4096);
            m_nHeadLen = 2;

            m_bProcessing = false;
            m_LeftBuffer = new byte[4096];
            m_Head = new byte[m_nHeadLen];
        }

        public void Import(SocketAsyncEventArgs saea, ushort eConnID)
        {
            if (m_bProcessing)
            {
                return;
            }
            m_bProcessing = true;
            // The stream position equals the leftover length from the last call. For example, 5
            // leftover bytes and 20 received bytes give a total of 25.
            m_uTotalSize = (ushort)(m_stream.Position + saea.BytesTransferred);
            m_stream.Write(saea.Buffer, 0, saea.BytesTransferred);
            m_uProcessedSize = 0;
            m_stream.Seek(0, SeekOrigin.Begin);

            while (true)
            {
                m_uLeftSize = (ushort)(m_uTotalSize - m_uProcessedSize);
                if (m_uLeftSize < m_nHeadLen) break;

                m_stream.Read(m_Head, 0, m_Head.Length);
                m_uSingleSize = BitConverter.ToUInt16(m_Head, 0);
                // Steps back after peeking at the size, so the whole packet, header included, is
                // read below.
                m_stream.Seek(-m_nHeadLen, SeekOrigin.Current);
                // Under 6 bytes cannot hold size, id and check. m_bProcessing is cleared before
                // throwing so later calls are not blocked.
                if (m_uSingleSize < m_nHeadLen * 3)
                {
                    m_bProcessing = false;
                    throw new Exception("消息长度错误！长度：" + m_uSingleSize + ", Conn: " + eConnID + ", buffer id: " + m_uID);
                }
                // Example: with 25 bytes and a first packet of 16, one packet is decoded and 9
                // bytes remain. If those start with size 12, the loop stops here and the 9 bytes
                // wait for more data.
                if (m_uLeftSize < m_uSingleSize) break;

                byte[] buffer = new byte[m_uSingleSize];
                m_stream.Read(buffer, 0, buffer.Length);

                string msgname;
                object message = CSProtoPackage.f_instance.UnPackMessage(eConnID, buffer, out msgname, m_uID);

                // Decoded messages are queued instead of handled here, so their handlers run
                // wherever that queue is drained.
                TThreadMsgMgr<CSConnClientResult>.f_Inst.AddMsg(new CSRecvMsgAsyncResult(eConnID, msgname, message));

                m_uProcessedSize += m_uSingleSize;
            }
            ClearProcessedBuffer();
            m_bProcessing = false;
        }

        /// <summary>
        /// Copies the unprocessed tail, from where the loop stopped, to offset 0 and leaves the
        /// position right after it; the next Import reads that position as the leftover length.
        /// m_LeftBuffer grows when the tail is larger than it.
        /// </summary>
        public void ClearProcessedBuffer()
        {
            if (m_uLeftSize > m_LeftBuffer.Length)
            {
                m_LeftBuffer = new byte[m_uLeftSize];
            }
            m_stream.Read(m_LeftBuffer, 0, m_uLeftSize);
            m_stream.Seek(0, SeekOrigin.Begin);
            m_stream.Write(m_LeftBuffer, 0, m_uLeftSize);
        }

        public void Reset()
        {
            m_stream.Seek(0, SeekOrigin.Begin);
            m_bProcessing = false;
        }

        public void Close()
        {
            m_stream.Close();
        }
    }
}
