/*
 * A job message that, when executed, calls IntStopThread on the thread it was built for; its ID
 * comes from the job-message manager's GenID, like other job messages.
 */
namespace GameEngine.Threading
{
    /// <summary>
    /// 终止线程的消息
    /// </summary>
    class TStopThreadJobMsg<JobMsgType, ResultMsgType> : CSThreadMsg where JobMsgType : CSThreadMsg where ResultMsgType : CSThreadMsg
    {
        public TThread<JobMsgType, ResultMsgType> m_objThread;
        
        public TStopThreadJobMsg(TThread<JobMsgType, ResultMsgType> objThread)
            : base(TThreadMsgMgr<JobMsgType>.f_Inst.GenID())
        {
            m_objThread = objThread;
        }

        public override void Exec()
        {
            m_objThread.IntStopThread();
        }
    }
}
