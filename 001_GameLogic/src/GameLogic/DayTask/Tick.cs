/*
 * Wraps a one-shot timer: the constructor registers CheckOnlineTask with the interval multiplied
 * by 1000 (30 becomes 30000). When it fires, it sends the type-1 or type-2 online check for the
 * task, then unregisters itself and clears f_tickOnline, which CSDayTaskMemo reads as already
 * fired.
 */
using GameEngine.Tick;
using GameLogic.Rpc;

namespace GameLogic.DayTask
{

    class Tick
    {
        private CSTick m_tickOnline; 
        private string m_sTaskName;
        private int m_uType;

        public Tick(string sTaskName, int uType, int uTickInterval)
        {
            m_sTaskName = sTaskName;
            m_uType = uType;
            m_tickOnline = SCR_TickMgr.RegisterTick(CheckOnlineTask, uTickInterval*1000);
        }

        private void CheckOnlineTask()
        {
            if (m_uType == 1)
            {
                CSGac2GasShellCall.CheckOnlineTask(m_sTaskName);
            }
            else if (m_uType == 2)
            {
                CSGac2GasShellCall.CheckTimeOnlineTask(m_sTaskName);
            }
            SCR_TickMgr.UnRegisterTick(m_tickOnline);
            m_tickOnline = null;
        }

        public CSTick f_tickOnline { get { return m_tickOnline; } }
    }
}
