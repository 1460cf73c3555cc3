/*
 * Loads the level table once into a static dictionary from level number to the experience needed
 * to level up from it; GetData is a direct lookup.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    public class CSLevelParametersCfg
    {
        private static Dictionary<int, CSLevelParametersCfg> m_dictTextData;
        private int m_uLevel;
        private int m_uExpOfCurLevelUp;

        static CSLevelParametersCfg()
        {
            CSLevelParametersCfg.m_dictTextData = new Dictionary<int, CSLevelParametersCfg>();
            CSLevelParametersCfg.Load("Hero/LevelParametersCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < list.Count; i++)
            {
                CSLevelParametersCfg cSLevelParametersCfg = new CSLevelParametersCfg();
                cSLevelParametersCfg.m_uLevel = int.Parse(list[i]["等级"]);
                cSLevelParametersCfg.m_uExpOfCurLevelUp = int.Parse(list[i]["升级经验值"]);
                // Keyed by the parsed level, so a repeated level keeps the last row.
                CSLevelParametersCfg.m_dictTextData[cSLevelParametersCfg.m_uLevel] = cSLevelParametersCfg;
            }
        }

        public int f_uLevel
        {
            get
            {
                return this.m_uLevel;
            }
        }

        public int f_uExpOfCurLevelUp
        {
            get
            {
                return this.m_uExpOfCurLevelUp;
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for a level with no row, for example one past the last level
        /// in the table.
        /// </summary>
        public static CSLevelParametersCfg GetData(int uLevel)
        {
            return CSLevelParametersCfg.m_dictTextData[uLevel];
        }
    }
}
