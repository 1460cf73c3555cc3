/*
 * Loads the passive-skill detail table once, from the static constructor, into a dictionary keyed
 * by skill name (the 技能名 column). GetData looks a row up by that name, and when it is missing it
 * logs an error and returns null, so callers must handle null. Each row carries prefab,
 * picture-in-picture prefab and animation, icon names and a cooldown.
 */
using System.Collections.Generic;
using GameEngine.Loader;
using UnityEngine;

namespace GameLogic.Config.PassiveSkill
{
    class CSHeroPassiveSkillDetailCfg
    {
        private string      m_sPassiveSkillName;            // 英雄含有的被动技能
        private string      m_sSkillDisplayName;            // 技能显示名
        private string      m_sPrafabName;                  // 技能对应的预制资源名
        private string      m_sPIPPrafabName;               // 画中画预整体设名
        private string      m_sPIPAniName;                  // 画中画动画名
        private string      m_sNormalSprite;                // 普通图标
        private string      m_sGraySprite;                  // 灰色图标
        private int         m_uCDTime;                      // 技能CD时间


        static CSHeroPassiveSkillDetailCfg()
        {
            m_dicPassiveSkillDetail = new Dictionary<string, CSHeroPassiveSkillDetailCfg>();

            Load("Fight/Skill/PassiveSkill/HeroPassiveSkillDetailCfg");
        }

        private static void Load(string sFileName)
        {
            // Rows are read from index 1; every listed column must exist, and CD时间 must parse as
            // an integer or the static constructor throws.
            List<Dictionary<string, string>> listCondition = CSCfgLoad.LoadTxtData(sFileName);
            // 读取头2行，不是真正数据
            for (int index = 1; index < listCondition.Count; ++index)
            {
                CSHeroPassiveSkillDetailCfg data = new CSHeroPassiveSkillDetailCfg();
                data.m_sPassiveSkillName = listCondition[index]["技能名"];
                data.m_sSkillDisplayName = listCondition[index]["技能显示名"];
                data.m_sPrafabName = listCondition[index]["预设名"];
                data.m_sPIPPrafabName = listCondition[index]["画中画预设名"];
                data.m_sPIPAniName = listCondition[index]["画中画动画名"];
                data.m_sNormalSprite = listCondition[index]["彩图标"];
                data.m_sGraySprite = listCondition[index]["灰图标"];
                data.m_uCDTime = int.Parse(listCondition[index]["CD时间"]);

                // Indexer assignment means a later row with the same skill name replaces the
                // earlier one instead of throwing.
                m_dicPassiveSkillDetail[data.m_sPassiveSkillName] = data;
            }
        }

        /// <summary>
        /// sHeroName is matched against the 技能名 values that Load used as keys.
        /// </summary>
        public static CSHeroPassiveSkillDetailCfg GetData(string sHeroName)
        {
            if (m_dicPassiveSkillDetail.ContainsKey(sHeroName))
            {
                return m_dicPassiveSkillDetail[sHeroName];
            }

            Debug.LogError("HeroPassiveSkillDetailCfg表中没有[" + sHeroName + "]此技能");

            return null;
        }

        public string f_sPrafabName { get { return m_sPrafabName; } }               // 技能对应的预制资源名
        public string f_sPIPPrafabName { get { return m_sPIPPrafabName; } }         // 画中画预整体设名
        public string f_sPIPAniName { get { return m_sPIPAniName; } }               // 画中画动画名
        public string f_sNormalSprite { get { return m_sNormalSprite; } }           // 普通图标
        public string f_sGraySprite { get { return m_sGraySprite; } }               // 灰色图标
        public int    f_uCDTime { get { return m_uCDTime; } }                       // 技能CD时间

#region 工程数据
        private static Dictionary<string, CSHeroPassiveSkillDetailCfg> m_dicPassiveSkillDetail;

#endregion
    }
}
