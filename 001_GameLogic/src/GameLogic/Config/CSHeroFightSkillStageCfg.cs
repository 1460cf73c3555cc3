/*
 * Turns a table of hero stage rows, each giving only a maximum level, into level ranges per hero.
 * GetStage then maps a hero's level to its stage. Each row's minimum level is derived from the row
 * loaded just before it, so the order of rows in the file decides the ranges.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    //- [Name(战斗技能阶段控制)]
    internal class CSHeroFightSkillStageCfg
    {
        private static Dictionary<string, List<CSHeroFightSkillStageCfg>> m_dictTextData;
        /// <summary>
        /// Scratch state for Load holding the next row's minimum level. It keeps its last value
        /// after loading ends.
        /// </summary>
        private static int m_uLevel = 1;


        //- [FiledName(英雄名)]
        private string m_sHeroName;
        //- [FiledName(阶段)]
        private int m_uStage;
        /// <summary>
        /// Not read from the table. Load derives it from the preceding row.
        /// </summary>
        private int m_uMinLevel;
        //- [FiledName(最大等级)]
        private int m_uMaxLevel;


        static CSHeroFightSkillStageCfg()
        {
            m_dictTextData = new Dictionary<string, List<CSHeroFightSkillStageCfg>>();
            Load("Fight/Skill/HeroFightSkillStageCfg");
        }

        public static void Load(string fileName)
        {
            //============= 载入文本文件数据 =============
            List<Dictionary<string, string>> iResult = CSCfgLoad.LoadTxtData(fileName);
            //============= 新建配置 =============
            for (int i = 1; i < iResult.Count; i++)
            {
                CSHeroFightSkillStageCfg pTmp = new CSHeroFightSkillStageCfg();
                pTmp.m_sHeroName = iResult[i]["英雄名"];
                pTmp.m_uStage = int.Parse(iResult[i]["阶段"]);

                // The first row seen for a hero starts its range at level 1.
                if (!m_dictTextData.ContainsKey(pTmp.m_sHeroName))
                {
                    m_uLevel = 1;
                }

                pTmp.m_uMinLevel = m_uLevel;
                pTmp.m_uMaxLevel = int.Parse(iResult[i]["最大等级"]);

                if (!m_dictTextData.ContainsKey(pTmp.m_sHeroName))
                {
                    m_dictTextData[pTmp.m_sHeroName] = new List<CSHeroFightSkillStageCfg>();
                }

                m_dictTextData[pTmp.m_sHeroName].Add(pTmp);

                // Example for hero H with rows (stage 1, max 10) and (stage 2, max 20): the ranges
                // become [1,10] and [11,20]. Because this carries over from the row just before, a
                // hero's own previous row is used only when that hero's rows are contiguous.
                m_uLevel = pTmp.m_uMaxLevel + 1;
            }
        }

        //根据等级获取到此时的阶段
        public static int GetStage(string sHeroName, int uLevel)
        {
            // Returns 0 for an unknown hero, or for a level that no range covers, for example 25
            // in the example above.
            int uStage = 0;

            if (m_dictTextData.ContainsKey(sHeroName))
            {
                for (int i = 0; i < m_dictTextData[sHeroName].Count; ++i)
                {
                    // Both bounds are inclusive. The first matching row in load order wins.
                    if (uLevel >= m_dictTextData[sHeroName][i].m_uMinLevel &&
                        uLevel <= m_dictTextData[sHeroName][i].m_uMaxLevel)
                    {
                        uStage = m_dictTextData[sHeroName][i].m_uStage;
                        break;
                    }
                }
            }

            return uStage;
        }
    }
}
