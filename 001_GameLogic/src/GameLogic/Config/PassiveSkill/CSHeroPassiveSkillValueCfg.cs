/*
 * Loads the passive-skill value table once, from the static constructor, into a dictionary keyed
 * by skill name. Each entry holds five float tuning values: hurt range, speed, attack range, hurt
 * scale and hurt angle. GetData returns the row for a name, or logs an error and returns null, the
 * same load-and-lookup pattern as CSHeroPassiveSkillDetailCfg.
 */
using System.Collections.Generic;
using System.Globalization;
using GameEngine.Loader;
using UnityEngine;

namespace GameLogic.Config.PassiveSkill
{
    class CSHeroPassiveSKillValueCfg
    {
        private string      m_sPassiveSkillName;                    // 技能名
        private float       m_fHurtRange;                           // 伤害范围
        private float       m_fSpeed;                               // 速度
        private float       m_fAttackRange;                         // 射程
        private float       m_fHurtScale;                           // 伤害比
        private float       m_fHurtAngle;                           // 伤害角度

        static CSHeroPassiveSKillValueCfg()
        {
            m_dicPassiveSkillValue = new Dictionary<string, CSHeroPassiveSKillValueCfg>();

            Load("Fight/Skill/PassiveSkill/HeroPassiveSKillValueCfg");
        }

        private static void Load(string sFileName)
        {
            // Rows start at index 1 of the loaded list; each needs a 技能名 key plus the five numeric
            // columns.
            List<Dictionary<string, string>> listCondition = CSCfgLoad.LoadTxtData(sFileName);
            // 读取头2行，不是真正数据
            for (int index = 1; index < listCondition.Count; ++index)
            {
                CSHeroPassiveSKillValueCfg data = new CSHeroPassiveSKillValueCfg();
                data.m_sPassiveSkillName = listCondition[index]["技能名"];
                // float.Parse uses the invariant culture, and every one of these columns must hold a
                // number or the static constructor throws.
                data.m_fHurtRange = float.Parse(listCondition[index]["伤害范围"], CultureInfo.InvariantCulture);
                data.m_fSpeed = float.Parse(listCondition[index]["速度"], CultureInfo.InvariantCulture);
                data.m_fAttackRange = float.Parse(listCondition[index]["射程"], CultureInfo.InvariantCulture);
                data.m_fHurtScale = float.Parse(listCondition[index]["伤害比"], CultureInfo.InvariantCulture);
                data.m_fHurtAngle = float.Parse(listCondition[index]["伤害角度"], CultureInfo.InvariantCulture);

                // A repeated skill name overwrites the earlier row rather than throwing.
                m_dicPassiveSkillValue[data.m_sPassiveSkillName] = data;
            }
        }

        /// <summary>
        /// The argument is compared against the 技能名 keys, so a miss yields null after the error log
        /// and callers must check before reading the float properties.
        /// </summary>
        public static CSHeroPassiveSKillValueCfg GetData(string sHeroName)
        {
            if (m_dicPassiveSkillValue.ContainsKey(sHeroName))
            {
                return m_dicPassiveSkillValue[sHeroName];
            }

            Debug.LogError("HeroPassiveSkillValueCfg表中没有[" + sHeroName + "]此技能");

            return null;
        }

        public float f_fHurtRange { get { return m_fHurtRange; } }                         // 伤害范围
        public float f_fSpeed { get { return m_fSpeed; } }                                 // 速度
        public float f_fAttackRange { get { return m_fAttackRange; } }                     // 射程
        public float f_fHurtScale { get { return m_fHurtScale; } }                         // 伤害比
        public float f_fHurtAngle { get { return m_fHurtAngle; } }                         // 伤害角度

#region 工程数据
        private static Dictionary<string, CSHeroPassiveSKillValueCfg> m_dicPassiveSkillValue;
#endregion
    }
}
