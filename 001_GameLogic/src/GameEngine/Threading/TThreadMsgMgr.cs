using System.Threading;

namespace GameEngine.Threading
{
    /// <summary>
    /// One message queue per message type: any thread adds, the owning thread (for results, the
    /// main thread) takes them out and runs them with ExecMsg.
    /// </summary>
    public class TThreadMsgMgr<T> where T : CSThreadMsg
    {
        static TThreadMsgMgr<T> ms_Inst = new TThreadMsgMgr<T>();

        TLockFreeQueue<T> m_queMsg;
        int m_uID = 0;

        TThreadMsgMgr()
        {
            m_queMsg = new TLockFreeQueue<T>();
        }

        public static TThreadMsgMgr<T> f_Inst
        {
            get { return ms_Inst; }
        }

        public uint GenID()
        {
            return (uint)Interlocked.Increment(ref m_uID);
        }

        public void AddMsg(T msg)
        {
            m_queMsg.enqueue(msg);
        }

        //执行队列里的所有消息
        public void ExecMsg()
        {
            T msg = null;
            while (m_queMsg.deque(ref msg))
            {
                msg.Exec();
            }
        }
    }
}
