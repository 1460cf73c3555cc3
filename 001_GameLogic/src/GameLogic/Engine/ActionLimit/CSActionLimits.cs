using GameLogic.Config;

namespace GameLogic.Engine.ActionLimit
{
    /// <summary>
    /// The action limits that the AIs and the effect pools read, each registered with
    /// CSActionLimitMgr under its ActionLimitCfg name. SCR_GameMain creates the one instance at start
    /// and destroys the limits when it goes.
    /// </summary>
    class CSActionLimits
    {
        public static CSActionLimits fs_ActionLimits;

        private CSActionLimit m_CheckTargetLimit;           // 寻找目标的间隔
        private CSActionLimit m_CheckViewLimit;             // 视野检测的间隔
        private CSActionLimit m_CheckAttackEffectLimit;     // 攻击特效个数
        private CSActionLimit m_CheckSuffererEffectLimit;   // 受击特效个数
        private CSActionLimit m_CheckSkillEffectLimit;      // 技能特效个数
        private CSActionLimit m_CheckDieEffectLimit;        // 死亡特效个数

        public CSActionLimits()
        {
            fs_ActionLimits = this;
            m_CheckTargetLimit = Register("限制寻找目标");
            m_CheckViewLimit = Register("限制视野检测");
            m_CheckAttackEffectLimit = Register("限制攻击特效");
            m_CheckSuffererEffectLimit = Register("限制受击特效");
            m_CheckSkillEffectLimit = Register("限制技能特效");
            m_CheckDieEffectLimit = Register("限制死亡特效");
        }

        /// <summary>
        /// A limit with no ActionLimitCfg rows stays null, which the readers check for.
        /// </summary>
        private static CSActionLimit Register(string sLimitName)
        {
            if (CSActionLimitCfg.GetLstData(sLimitName) == null)
            {
                return null;
            }
            return CSActionLimitMgr.RegisterActionLimit(sLimitName);
        }

        /// <summary>
        /// Unregisters every limit. The readers then see null limits.
        /// </summary>
        public void DestroyActionLimits()
        {
            CSActionLimitMgr.UnRegisterActionLimit(m_CheckTargetLimit);
            CSActionLimitMgr.UnRegisterActionLimit(m_CheckViewLimit);
            CSActionLimitMgr.UnRegisterActionLimit(m_CheckAttackEffectLimit);
            CSActionLimitMgr.UnRegisterActionLimit(m_CheckSuffererEffectLimit);
            CSActionLimitMgr.UnRegisterActionLimit(m_CheckSkillEffectLimit);
            CSActionLimitMgr.UnRegisterActionLimit(m_CheckDieEffectLimit);
            m_CheckTargetLimit = null;
            m_CheckViewLimit = null;
            m_CheckAttackEffectLimit = null;
            m_CheckSuffererEffectLimit = null;
            m_CheckSkillEffectLimit = null;
            m_CheckDieEffectLimit = null;
        }

        public CSActionLimit f_CheckTargetLimit { get { return m_CheckTargetLimit; } }
        public CSActionLimit f_CheckViewLimit { get { return m_CheckViewLimit; } }
        public CSActionLimit f_CheckAttackEffectLimit { get { return m_CheckAttackEffectLimit; } }
        public CSActionLimit f_CheckSuffererEffectLimit { get { return m_CheckSuffererEffectLimit; } }
        public CSActionLimit f_CheckSkillEffectLimit { get { return m_CheckSkillEffectLimit; } }
        public CSActionLimit f_CheckDieEffectLimit { get { return m_CheckDieEffectLimit; } }
    }
}
