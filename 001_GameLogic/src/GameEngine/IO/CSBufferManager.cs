using System.Collections.Generic;

namespace GameEngine.IO
{
    /// <summary>
    /// 接收缓冲池: pool of 4096-byte socket receive buffers. Pop runs on the thread that builds a
    /// connection, Push on whichever thread shuts it down, so both lock.
    /// </summary>
    public class CSBufferManager
    {
        const int BUFFER_SIZE = 4096;

        static Stack<byte[]> ms_stPool = new Stack<byte[]>();

        public static byte[] Pop()
        {
            lock (ms_stPool)
            {
                if (ms_stPool.Count > 0)
                    return ms_stPool.Pop();
            }
            return new byte[BUFFER_SIZE];
        }

        public static void Push(byte[] buffer)
        {
            lock (ms_stPool)
            {
                ms_stPool.Push(buffer);
            }
        }
    }
}
