/*
 * Maps a skill level to the gold needed to upgrade it, loaded from
 * "Fight/Skill/UpgradeHeroSkillMoneyCfg". GetMoney shifts the level by an offset chosen by the
 * skill index before it looks up the cost, so one level column serves several skill indices.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    /// <summary>
    /// 战斗技能升级需要金币
    /// </summary>
    //- [Name(战斗技能升级需要金币)]
    internal class CSUpgradeHeroSkillMoneyCfg
    {
        //- [FiledName(技能等级)]
        private int m_uSkillLevel;

        //- [FiledName(需要金币)]
        private int m_uNeedMoney;


        private static Dictionary<int, CSUpgradeHeroSkillMoneyCfg> m_dictTextData;
        static CSUpgradeHeroSkillMoneyCfg()
        {
            m_dictTextData = new Dictionary<int, CSUpgradeHeroSkillMoneyCfg>();
            Load("Fight/Skill/UpgradeHeroSkillMoneyCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> iResult = CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < iResult.Count; i++)
            {
                CSUpgradeHeroSkillMoneyCfg pTmp = new CSUpgradeHeroSkillMoneyCfg();
                pTmp.m_uSkillLevel = int.Parse(iResult[i]["技能等级"]);
                pTmp.m_uNeedMoney = int.Parse(iResult[i]["需要金币"]);
                // A level that appears twice keeps the later row.
                m_dictTextData[pTmp.m_uSkillLevel] = pTmp;
            }
        }

        public int f_uNeedMoney { get { return m_uNeedMoney; } }

        /// <summary>
        /// The key is the level plus 20 for index 3, or plus 40 for index 4. Any other index uses
        /// the level as it is. Example: level 5 with index 4 looks up key 45.
        /// </summary>
        public static int GetMoney(int uLevel, int uIndex)
        {
            int uValue = uLevel;
            if (uIndex == 3)
            {
                uValue += 20;
            }
            else if (uIndex == 4)
            {
                uValue += 40;
            }

            // A key with no row returns 0 instead of throwing.
            if (m_dictTextData.ContainsKey(uValue))
            {
                return m_dictTextData[uValue].m_uNeedMoney;
            }

            return 0;
        }
    }
}
