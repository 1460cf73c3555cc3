using GameLogic.Framework;

namespace GameLogic.Buff
{
    /// <summary>
    /// Berserk ("狂暴"): while it lasts, the arms buttons show the berserk mark and refresh with the
    /// buff's CD factor (SCR_ArmsBtnCDMgr reads both from BuffCfg).
    /// </summary>
    class CSBerserkBuff : CSBuff
    {
        protected override void DoBuff()
        {
            CSDll2Unity.BerserkBuffBegin();
            base.DoBuff();
        }

        protected override void DoBuffEnd()
        {
            CSDll2Unity.BerserkBuffEnd();
        }
    }
}
