using System.Collections.Generic;

namespace GameEngine.NetWork.TCP
{
    /// <summary>
    /// 消息包池
    /// </summary>
    public class CSSendMsgPool<T> where T : new()
    {
        // 单位分配包的数量
        byte m_AllocBlock = 1;

        // 初始分配包数量
        byte m_PreAlloc = 3;

        /// <summary>
        /// There is one pool per T, created lazily and pre-filled with m_PreAlloc (3) instances.
        /// </summary>
        static CSSendMsgPool<T> m_Inst;
        Stack<T> m_stackPool;

        CSSendMsgPool()
        {
            m_stackPool = new Stack<T>();

            Allocate(m_PreAlloc);
        }

        public static CSSendMsgPool<T> f_Inst
        {
            get
            {
                if (CSSendMsgPool<T>.m_Inst == null)
                    CSSendMsgPool<T>.m_Inst = new CSSendMsgPool<T>();

                return CSSendMsgPool<T>.m_Inst;
            }
        }

        public void Allocate(int uCount)
        {
            for (int i = 0; i < uCount; i++)
            {
                T t = new T();
                m_stackPool.Push(t);
            }
        }

        /// <summary>
        /// No check for duplicates is made. Pushing the same object twice means two later Pop calls
        /// return the same instance.
        /// </summary>
        public void Push(T cmd)
        {
            lock (this)
            {
                m_stackPool.Push(cmd);
            }
        }

        public T Pop()
        {
            lock (this)
            {
                if (m_stackPool.Count > 0)
                {
                    return m_stackPool.Pop();
                }
            }

            // Allocate runs under the lock, but another thread may still take the new item first, which is
            // why Pop retries through recursion instead of returning directly.
            lock (this)
            {
                Allocate(m_AllocBlock);
            }

            return Pop();
        }
    }
}
