/*
 * Holds one shared table of synchronous connections keyed by connection ID, together with a
 * network thread. StartThread must run before EndThread, since EndThread stops the thread that
 * StartThread creates. Nothing here adds clients to the table.
 */
using System.Net.Sockets;
using System.Collections.Generic;
using GameEngine.Threading;
using GameEngine.IO;

namespace GameEngine.NetWork.TCP
{
    public class CSSyncConnClientMgr
    {
        static CSSyncConnClientMgr ms_Inst;
        // 连接列表
        private Dictionary<ushort, CSSyncConnClient> m_dicSyncConnClient;
        TThread<CSConnClientJob, CSConnClientResult> m_NetWorkThread;

        CSSyncConnClientMgr()
        {
            m_dicSyncConnClient = new Dictionary<ushort, CSSyncConnClient>();
        }

        public static CSSyncConnClientMgr f_Inst
        {
            get
            {
                if (ms_Inst == null)
                    ms_Inst = new CSSyncConnClientMgr();
                return ms_Inst;
            }
        }

        public void StartThread()
        {
            m_NetWorkThread = new TThread<CSConnClientJob, CSConnClientResult>(MainFrame, EThreadType.eTT_Block);           
        }

        public void EndThread()
        {
            m_NetWorkThread.StopThread();
        }

        public Dictionary<ushort, CSSyncConnClient> f_dicSyncConnClient
        {
            get { return m_dicSyncConnClient; }
            // The setter replaces the whole table, so anyone holding the old dictionary no longer
            // sees the one in use.
            set { m_dicSyncConnClient = value; }
        }

        public void MainFrame()
        {
            return;
        }
    }
}
