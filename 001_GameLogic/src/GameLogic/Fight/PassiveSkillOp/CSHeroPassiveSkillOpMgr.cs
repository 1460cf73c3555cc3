using GameLogic.Fight.PassiveSkillOp.PSOP;
using GameLogic.Fight.Sufferer;
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic.Fight.PassiveSkillOp
{
    /// <summary>
    /// Maps hero passive skill names to their operations, as CSMagicOpMgr does for skills. Only the
    /// player's heroes have passive skill buttons, so one instance per name serves.
    /// </summary>
    class CSHeroPassiveSkillOpMgr
    {
        static Dictionary<string, CSFunctionPassiveSkillOp> ms_dictPassiveSkillOp;

        static CSHeroPassiveSkillOpMgr()
        {
            ms_dictPassiveSkillOp = new Dictionary<string, CSFunctionPassiveSkillOp>();

            ms_dictPassiveSkillOp["英雄被动扇形冲击波"] = new CSPassiveSectorWavePSOP();
            ms_dictPassiveSkillOp["英雄被动纵向冲击波"] = new CSPassiveVerticalWavePSOP();
            ms_dictPassiveSkillOp["英雄被动回城"] = new CSPassiveGankPSOP();
            ms_dictPassiveSkillOp["英雄被动强化攻击"] = new CSStrengthenAtkPSOP();
        }

        /// <summary>
        /// An unknown name only logs an error.
        /// </summary>
        public static void DoPassiveSkillOp(string sSkillName, CSBaseSufferer battler)
        {
            if (!ms_dictPassiveSkillOp.ContainsKey(sSkillName))
            {
                Debug.LogError("没有该被动技能操作：" + sSkillName);
                return;
            }

            ms_dictPassiveSkillOp[sSkillName].Do(battler);
        }

        public static void DoPassiveSkillPress(string sSkillName, string sHeroName)
        {
            if (ms_dictPassiveSkillOp.ContainsKey(sSkillName))
            {
                ms_dictPassiveSkillOp[sSkillName].DoPress(sHeroName);
            }
        }

        public static void DoPassiveSkillPutup(string sSkillName)
        {
            if (ms_dictPassiveSkillOp.ContainsKey(sSkillName))
            {
                ms_dictPassiveSkillOp[sSkillName].DoPutup();
            }
        }

        /// <summary>
        /// True while any passive skill is still being released.
        /// </summary>
        public static bool IsReleaseSkill()
        {
            foreach (CSFunctionPassiveSkillOp op in ms_dictPassiveSkillOp.Values)
            {
                if (op.f_bIsSkilling)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
