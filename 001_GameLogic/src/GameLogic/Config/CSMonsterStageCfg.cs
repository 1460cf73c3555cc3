/*
 * Loads monster stage skill rows once and groups them by stage name. One stage can list several
 * skills, each with a cooldown, delay, charge time and a list of integer range values. GetAllData
 * returns the group for a stage.
 */
using System;
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    public class CSMonsterStageCfg
    {
        private string m_sStageName;
        private string m_sSkillName;
        private int m_uSkillCD;
        private int m_uSkillDelayTime;
        private List<int> m_lstSkillRange;
        private int m_uSkillReadyTime;
        private static Dictionary<string, List<CSMonsterStageCfg>> m_dictTextData;

        static CSMonsterStageCfg()
        {
            CSMonsterStageCfg.m_dictTextData = new Dictionary<string, List<CSMonsterStageCfg>>();
            CSMonsterStageCfg.Load("Fight/Monster/MonsterStageCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < list.Count; i++)
            {
                CSMonsterStageCfg cSMonsterStageCfg = new CSMonsterStageCfg();
                cSMonsterStageCfg.m_sStageName = list[i]["阶段名"];
                cSMonsterStageCfg.m_sSkillName = list[i]["技能名称"];
                cSMonsterStageCfg.m_uSkillCD = int.Parse(list[i]["技能CD"]);
                // An empty delay cell becomes 0 instead of failing; the other numeric columns have
                // no such fallback.
                cSMonsterStageCfg.m_uSkillDelayTime = ((list[i]["技能延时"].Length == 0) ? 0 : int.Parse(list[i]["技能延时"]));
                string sSkillRange = list[i]["技能范围"];
                // The range cell loses its first and last characters and is split on commas, so
                // "(3,5)" yields [3, 5]. A cell shorter than two characters throws here. Empty
                // brackets leave one empty piece, which int.Parse rejects.
                sSkillRange = sSkillRange.Substring(1, sSkillRange.Length - 2);
                cSMonsterStageCfg.m_lstSkillRange = new List<int>();
                string[] arrSkillRange = sSkillRange.Split(new char[]
				{
					','
				});
                for (int j = 0; j < arrSkillRange.Length; j++)
                {
                    cSMonsterStageCfg.m_lstSkillRange.Add(int.Parse(arrSkillRange[j]));
                }
                cSMonsterStageCfg.m_uSkillReadyTime = int.Parse(list[i]["技能蓄力"]);
                // Rows for a stage accumulate in file order, and rows for one stage need not be
                // adjacent.
                if (!CSMonsterStageCfg.m_dictTextData.ContainsKey(cSMonsterStageCfg.m_sStageName))
                {
                    CSMonsterStageCfg.m_dictTextData[cSMonsterStageCfg.m_sStageName] = new List<CSMonsterStageCfg>();
                }
                CSMonsterStageCfg.m_dictTextData[cSMonsterStageCfg.m_sStageName].Add(cSMonsterStageCfg);
            }
        }

        /// <summary>
        /// Returns null for an unknown stage, otherwise the live list.
        /// </summary>
        public static List<CSMonsterStageCfg> GetAllData(string sStageName)
        {
            if (!CSMonsterStageCfg.m_dictTextData.ContainsKey(sStageName))
            {
                return null;
            }
            return CSMonsterStageCfg.m_dictTextData[sStageName];
        }

        public string f_sStageName
        {
            get
            {
                return this.m_sStageName;
            }
        }

        public string f_sSkillName
        {
            get
            {
                return this.m_sSkillName;
            }
        }

        public int f_uSkillCD
        {
            get
            {
                return this.m_uSkillCD;
            }
        }

        public int f_uSkillDelayTime
        {
            get
            {
                return this.m_uSkillDelayTime;
            }
        }

        /// <summary>
        /// Returns the stored list itself, so a caller that modifies it changes it for every other
        /// caller.
        /// </summary>
        public List<int> f_lstSkillRange
        {
            get
            {
                return this.m_lstSkillRange;
            }
        }

        public int f_uSkillReadyTime
        {
            get
            {
                return this.m_uSkillReadyTime;
            }
        }
    }
}
