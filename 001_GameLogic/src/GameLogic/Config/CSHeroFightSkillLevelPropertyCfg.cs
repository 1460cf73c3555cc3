/*
 * Loads the skill attack and life bonus values for each skill level from
 * "Fight/Skill/HeroFightSkillPropertyCfg". Each row becomes one record keyed by its level, which
 * GetData looks up. The static constructor loads the table before first use.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    //- [Name(战斗技能属性控制等级)]
    internal class CSHeroFightSkillLevelPropertyCfg
    {
        private static Dictionary<int, CSHeroFightSkillLevelPropertyCfg> m_dictTextData;
        //- [FiledName(技能等级)]
        private int m_uSkillLevel;
        //- [FiledName(战斗技能2攻击力加成)]
        private float m_fSkillTwoAtk;
        //- [FiledName(战斗技能3生命加成)]
        private float m_fSkillThreeHp;
        //- [FiledName(战斗技能4攻击力加成)]
        private float m_fSkillFourAtk;
        //- [FiledName(战斗技能4生命加成)]
        private float m_fSkillFourHp;


        static CSHeroFightSkillLevelPropertyCfg()
        {
            m_dictTextData = new Dictionary<int, CSHeroFightSkillLevelPropertyCfg>();
            Load("Fight/Skill/HeroFightSkillPropertyCfg");
        }

        public static void Load(string fileName)
        {
            //============= 载入文本文件数据 =============
            List<Dictionary<string, string>> iResult = CSCfgLoad.LoadTxtData(fileName);
            //============= 新建配置 =============
            for (int i = 1; i < iResult.Count; i++)
            {
                CSHeroFightSkillLevelPropertyCfg pTmp = new CSHeroFightSkillLevelPropertyCfg();
                pTmp.m_uSkillLevel = int.Parse(iResult[i]["技能等级"]);
                // float.Parse reads with the current culture, so the decimal separator in the
                // table has to match it. A blank cell throws FormatException.
                pTmp.m_fSkillTwoAtk = float.Parse(iResult[i]["技能2攻击"]);
                pTmp.m_fSkillThreeHp = float.Parse(iResult[i]["技能3生命"]);
                pTmp.m_fSkillFourAtk = float.Parse(iResult[i]["技能4攻击"]);
                pTmp.m_fSkillFourHp = float.Parse(iResult[i]["技能4生命"]);
                // A level that appears twice keeps the later row.
                m_dictTextData[pTmp.m_uSkillLevel] = pTmp;
            }
        }

        public float f_fSkillTwoAtk
        {
            get { return m_fSkillTwoAtk; }
        }

        public float f_fSkillThreeHp
        {
            get { return m_fSkillThreeHp; }
        }

        public float f_fSkillFourAtk
        {
            get { return m_fSkillFourAtk; }
        }

        public float f_fSkillFourHp
        {
            get { return m_fSkillFourHp; }
        }


        /// <summary>
        /// The argument is matched against the level column. A missing key throws
        /// KeyNotFoundException.
        /// </summary>
        public static CSHeroFightSkillLevelPropertyCfg GetData(int uSkillIndex)
        {
            return m_dictTextData[uSkillIndex];
        }
    }
}
