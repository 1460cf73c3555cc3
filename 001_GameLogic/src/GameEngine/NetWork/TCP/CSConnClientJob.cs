using GameEngine.Threading;

namespace GameEngine.NetWork.TCP
{
    /// <summary>
    /// Job message type of the network thread.
    /// </summary>
    public abstract class CSConnClientJob : CSThreadMsg
    {
        protected CSConnClientJob()
            : base(TThreadMsgMgr<CSConnClientJob>.f_Inst.GenID())
        {
        }
    }
}
