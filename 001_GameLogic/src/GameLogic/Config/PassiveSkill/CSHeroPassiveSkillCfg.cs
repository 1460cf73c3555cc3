/*
 * Loads the hero passive-skill table once, from the static constructor on first use of the class,
 * and groups its rows by hero name into lists that keep file order. GetData hands back the stored
 * list for a hero, or null when the hero has no rows.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config.PassiveSkill
{
    class CSHeroPassiveSkillCfg
    {
        private string m_sHeroName;             // 英雄名
        private string m_sPassiveSkillName;     // 被动技能名
        private string m_sHeroOrder;            // 英雄推荐的被动技能选择顺序
        private int    m_sShowOrder;            // 显示顺序

        static CSHeroPassiveSkillCfg()
        {
            m_dicPassiveSkill = new Dictionary<string, List<CSHeroPassiveSkillCfg>>();

            Load("Fight/Skill/PassiveSkill/HeroPassiveSkillCfg");
        }

        private static void Load(string sFileName)
        {
            // The loop starts at index 1, so entry 0 of the loaded list is never read as data;
            // every row needs 英雄名, 技能名, 技能顺序 and 显示顺序 keys, and 显示顺序 must parse as an integer or
            // the static constructor throws.
            List<Dictionary<string, string>> listCondition = CSCfgLoad.LoadTxtData(sFileName);
            // 读取头2行，不是真正数据
            for (int index = 1; index < listCondition.Count; ++index)
            {
                CSHeroPassiveSkillCfg data = new CSHeroPassiveSkillCfg();
                data.m_sHeroName = listCondition[index]["英雄名"];
                data.m_sPassiveSkillName = listCondition[index]["技能名"];
                // A null or empty 技能顺序 becomes "", so f_sHeroOrder is never null.
                data.m_sHeroOrder = (listCondition[index]["技能顺序"] == null || listCondition[index]["技能顺序"] == "") ? "" : listCondition[index]["技能顺序"];
                data.m_sShowOrder = int.Parse(listCondition[index]["显示顺序"]);

                if (!m_dicPassiveSkill.ContainsKey(data.m_sHeroName))
                {
                    m_dicPassiveSkill[data.m_sHeroName] = new List<CSHeroPassiveSkillCfg>();
                }

                m_dicPassiveSkill[data.m_sHeroName].Add(data);
            }
        }

        public static List<CSHeroPassiveSkillCfg> GetData(string sHeroName)
        {
            if (m_dicPassiveSkill.ContainsKey(sHeroName))
            {
                return m_dicPassiveSkill[sHeroName];
            }

            return null;
        }

        public string  f_sPassiveSkillName { get { return m_sPassiveSkillName; } } // 被动技能名
        public string  f_sHeroOrder { get { return m_sHeroOrder; } }            // 英雄推荐的被动技能选择顺序
        public int f_sShowOrder { get { return m_sShowOrder; } }            // 显示顺序

#region 工程数据
        private static Dictionary<string, List<CSHeroPassiveSkillCfg>> m_dicPassiveSkill;

#endregion
    }
}
