using GameEngine.Tick;
using GameLogic.Config;
using GameLogic.Framework;
using GameLogic.Scene.BattleScene;

namespace GameLogic.Buff
{
    /// <summary>
    /// Berserk ("狂暴"): for the time (seconds) of its BuffCfg row, the arms buttons show the berserk
    /// mark and refresh with the buff's CD factor (SCR_ArmsBtnCDMgr reads both from BuffCfg). A time
    /// of 0 never ends.
    /// </summary>
    class CSBerserkBuff : CSBuff
    {
        private CSTick m_tickBuffEnd;

        protected override void DoBuff()
        {
            base.DoBuff();
            CSDll2Unity.BerserkBuffBegin();
            int uBuffTime = CSBuffCfg.GetData(m_sBuffName).f_uBuffTime;
            if (uBuffTime > 0)
            {
                m_tickBuffEnd = CSBattleMgr.f_instance.RegisterTick(OnTickBuffEnd, uBuffTime * 1000);
            }
        }

        protected override void DoBuffEnd()
        {
            CSDll2Unity.BerserkBuffEnd();
        }

        private void OnTickBuffEnd()
        {
            CSBattleMgr.f_instance.UnRegisterTick(m_tickBuffEnd);
            m_tickBuffEnd = null;
            DoBuffEnd();
        }
    }
}
