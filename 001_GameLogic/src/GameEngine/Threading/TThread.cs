/*
 * Runs a background loop. Each pass empties the job queue, then calls the main frame delegate. A
 * block thread first waits on an auto-reset event that AddJob or InvokeBlockedThread sets.
 * StopThread queues a stop job and joins, and the loop ends once the state leaves running.
 */
using System.Threading;

namespace GameEngine.Threading
{
    public delegate void ThreadMainFrame();

    /// <summary>
    /// A worker thread: each loop runs the queued job messages, then the main frame function. A
    /// block thread sleeps between loops until InvokeBlockedThread wakes it.
    /// </summary>
    public class TThread<JobMsgType, ResultMsgType> : IThread where JobMsgType : CSThreadMsg where ResultMsgType : CSThreadMsg
    {
        Thread m_thread;
        TLockFreeQueue<CSThreadMsg> m_queJob;
        AutoResetEvent m_eventBlock;
        ThreadMainFrame m_funcMainFrame;
        EThreadType m_eThreadType;
        /// <summary>
        /// Volatile, so every pass of the loop rereads the state after a job changes it.
        /// </summary>
        volatile EThreadState m_eThreadState;

        public TThread(ThreadMainFrame funcMainFrame, EThreadType eThreadType)
        {
            m_queJob = new TLockFreeQueue<CSThreadMsg>();
            m_eventBlock = new AutoResetEvent(false);
            m_funcMainFrame = funcMainFrame;
            m_eThreadType = eThreadType;
            m_eThreadState = EThreadState.eTS_Running;

            m_thread = new Thread(Run);
            // A background thread does not keep the process alive on exit.
            m_thread.IsBackground = true;
            m_thread.Start();
        }

        public EThreadType f_ThreadType
        {
            get { return m_eThreadType; }
        }

        public void AddJob(CSThreadMsg job)
        {
            m_queJob.enqueue(job);
            // The event stays set until one wait takes it, so a job added while the loop is busy
            // still wakes the next wait.
            InvokeBlockedThread();
        }

        public void InvokeBlockedThread()
        {
            m_eventBlock.Set();
        }

        //通知线程结束，并等待其退出
        public void StopThread()
        {
            AddJob(new TStopThreadJobMsg<JobMsgType, ResultMsgType>(this));
            // Blocks the caller until Run returns, so calling this from the worker thread itself
            // would never return.
            m_thread.Join();
        }

        //在本线程内执行
        public void IntStopThread()
        {
            m_eThreadState = EThreadState.eTS_Stop;
        }

        void Run()
        {
            while (m_eThreadState == EThreadState.eTS_Running)
            {
                if (m_eThreadType == EThreadType.eTT_Block)
                {
                    // A non-block thread skips this wait and loops without pause.
                    m_eventBlock.WaitOne();
                }

                CSThreadMsg job = null;
                while (m_queJob.deque(ref job))
                {
                    job.Exec();
                }

                // A job run above may have stopped the thread, and then the frame function is
                // skipped.
                if (m_eThreadState == EThreadState.eTS_Running)
                {
                    m_funcMainFrame();
                }
            }
        }
    }
}
