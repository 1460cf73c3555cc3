using System.Collections.Generic;
using GameEngine.Tick;
using GameLogic.Config;
using GameLogic.Framework;
using GameLogic.Scene.BattleScene;

namespace GameLogic.Buff
{
    /// <summary>
    /// A battle buff. CSTeam.InitBuff creates the battle's buffs by name, and they start later by
    /// name: the speed buffs from morale (SetSoldierSpeed), the berserk buff from the player base's
    /// HP percentage (SetHpValue). DoBuff starts a buff and DoBuffEnd ends it.
    /// Berserk ("狂暴") is this class itself: for the time (seconds) of its BuffCfg row, the arms buttons show
    /// the berserk mark and refresh with the buff's CD factor (SCR_ArmsBtnCDMgr reads both from BuffCfg).
    /// A time of 0 never ends.
    /// </summary>
    class CSBuff
    {
        private static Dictionary<string, CSBuff> ms_dictBuff = new Dictionary<string, CSBuff>();

        protected string m_sBuffName;
        protected bool m_bIsBuffed;
        private CSTick m_tickBuffEnd;

        /// <summary>
        /// Both teams create the same names, so the buff created last is the one kept.
        /// </summary>
        public static void CreateBuff(string sBuffName, bool bIsPlayer)
        {
            CSBuff buff;
            if (sBuffName == "狂暴")
            {
                buff = new CSBuff();
            }
            else
            {
                buff = new CSSpeedBuff(bIsPlayer);
            }
            buff.SetBuffInfo(sBuffName);
            ms_dictBuff[sBuffName] = buff;
        }

        public static void SetSoldierSpeed(string sBuffName)
        {
            CSBuff buff;
            if (ms_dictBuff.TryGetValue(sBuffName, out buff) && buff is CSSpeedBuff)
            {
                (buff as CSSpeedBuff).SetSoldierSpeed();
            }
        }

        /// <summary>
        /// The berserk buff starts once, when the player base's HP percentage falls to the int value
        /// of its BuffCfg row.
        /// </summary>
        public static void SetHpValue(int uCurPercentage)
        {
            CSBuff buff;
            if (ms_dictBuff.TryGetValue("狂暴", out buff) && !buff.m_bIsBuffed && uCurPercentage <= CSBuffCfg.GetData("狂暴").f_uBuffInt)
            {
                buff.DoBuff();
            }
        }

        protected virtual void SetBuffInfo(string sBuffName)
        {
            m_sBuffName = sBuffName;
            m_bIsBuffed = false;
        }

        protected virtual void DoBuff()
        {
            m_bIsBuffed = true;
            if (m_sBuffName == "狂暴")
            {
                CSDll2Unity.BerserkBuffBegin();
                int uBuffTime = CSBuffCfg.GetData(m_sBuffName).f_uBuffTime;
                if (uBuffTime > 0)
                {
                    m_tickBuffEnd = CSBattleMgr.f_instance.RegisterTick(OnTickBuffEnd, uBuffTime * 1000);
                }
            }
        }

        protected virtual void DoBuffEnd()
        {
            if (m_sBuffName == "狂暴")
            {
                CSDll2Unity.BerserkBuffEnd();
            }
        }

        private void OnTickBuffEnd()
        {
            CSBattleMgr.f_instance.UnRegisterTick(m_tickBuffEnd);
            m_tickBuffEnd = null;
            DoBuffEnd();
        }
    }
}
