using System.Net.Sockets;
using GameEngine.Threading;

namespace GameEngine.NetWork.TCP
{
    /// <summary>
    /// What the socket threads hand to the main thread; SCR_AsyncConnClient runs Exec each frame.
    /// </summary>
    public abstract class CSConnClientResult : CSThreadMsg
    {
        protected ushort m_eConnID;

        protected CSConnClientResult(ushort eConnID)
            : base(TThreadMsgMgr<CSConnClientResult>.f_Inst.GenID())
        {
            m_eConnID = eConnID;
        }
    }

    /// <summary>
    /// A connect, connect failure or disconnect, passed on to the connection's IConnMgrHandler.
    /// </summary>
    public class CSConnMgrHandlerResult : CSConnClientResult
    {
        IConnMgrHandler m_IHandler;
        EConnState m_eConnState;
        SocketAsyncEventArgs m_saea;

        public CSConnMgrHandlerResult(IConnMgrHandler iHandler, EConnState eConnState, SocketAsyncEventArgs saea, ushort eConnID)
            : base(eConnID)
        {
            m_IHandler = iHandler;
            m_eConnState = eConnState;
            m_saea = saea;
        }

        public override void Exec()
        {
            switch (m_eConnState)
            {
                case EConnState.eCS_OnConnected:
                    m_IHandler.OnConnected(m_eConnID, m_saea);
                    break;
                case EConnState.eCS_OnConnectedFailed:
                    m_IHandler.OnConnectedFailed(m_eConnID, m_saea);
                    break;
                case EConnState.eCS_OnDisConnected:
                    m_IHandler.OnDisConnected(m_eConnID, m_saea);
                    break;
            }
        }
    }

    /// <summary>
    /// A message decoded on the socket thread, dispatched to its CSServerCoreCmd handler.
    /// </summary>
    public class CSRecvMsgAsyncResult : CSConnClientResult
    {
        string m_sMsgName;
        object m_message;

        public CSRecvMsgAsyncResult(ushort eConnID, string sMsgName, object message)
            : base(eConnID)
        {
            m_sMsgName = sMsgName;
            m_message = message;
        }

        public override void Exec()
        {
            CSProtoPackage.f_instance.OnRecvMessage(m_message, m_sMsgName, m_eConnID);
        }
    }
}
