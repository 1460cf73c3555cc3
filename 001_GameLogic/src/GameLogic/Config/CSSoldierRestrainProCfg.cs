/*
 * Holds attack-versus-defense multipliers. Each row of "Hero/SoldierRestrainProCfg" pairs a
 * special attack type with a special defense type and a float multiplier. Rows are grouped into
 * lists by attack type. GetData scans that list for the matching defense and falls back to 0 when
 * either side has no row.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    /// <summary>
    /// 兵种克制倍率
    /// </summary>
    public class CSSoldierRestrainProCfg
    {
        private string m_sSpecificAttack;
        private string m_sSpecificDefense;
        private float m_fReducebloodPercentage;


        private static Dictionary<string, List<CSSoldierRestrainProCfg>> m_dictTextData
            = new Dictionary<string, List<CSSoldierRestrainProCfg>>();

        static CSSoldierRestrainProCfg()
        {
            Load("Hero/SoldierRestrainProCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> TxtData;
            TxtData = CSCfgLoad.LoadTxtData(fileName);

            for (int i = 1; i < TxtData.Count; i++)
            {
                CSSoldierRestrainProCfg info = new CSSoldierRestrainProCfg();

                info.m_sSpecificAttack = TxtData[i]["特殊攻击"];

                info.m_sSpecificDefense = TxtData[i]["特殊防御"];

                info.m_fReducebloodPercentage = float.Parse(TxtData[i]["攻击力倍数"]);

                // Creates the list on the first row for an attack type. Later rows with the same
                // attack type append to it in file order.
                if (!m_dictTextData.ContainsKey(info.m_sSpecificAttack))
                {
                    m_dictTextData[info.m_sSpecificAttack] = new List<CSSoldierRestrainProCfg>();
                }

                m_dictTextData[info.m_sSpecificAttack].Add(info);

            }
        }

        public string f_sSpecificAttack
        {
            get
            {
                return m_sSpecificAttack;
            }
        }

        public string f_sSpecificDefense
        {
            get
            {
                return m_sSpecificDefense;
            }
        }

        public float f_fReducebloodPercentage
        {
            get
            {
                return m_fReducebloodPercentage;
            }
        }

        /// <summary>
        /// Example: rows (A, B, 1.5) and (A, C, 0.8) give GetData("A","C") = 0.8, GetData("A","D")
        /// = 0 and GetData("X","B") = 0. The first matching row wins, so a repeated pair keeps its
        /// earliest multiplier. A result of 0 does not tell a missing pair apart from one
        /// configured as 0.
        /// </summary>
        public static float GetData(string sSpecificAttack, string sSpecificDefense)
        {
            float fReducebloodPercentage = 0;

            if (m_dictTextData.ContainsKey(sSpecificAttack))
            {
                List<CSSoldierRestrainProCfg> list = m_dictTextData[sSpecificAttack];

                for (int i = 0; i < list.Count; i++)
                {
                    // Uses ordinal string equality, so case and surrounding spaces must match the
                    // file exactly.
                    if (list[i].f_sSpecificDefense == sSpecificDefense)
                    {
                        fReducebloodPercentage = list[i].f_fReducebloodPercentage;
                        break;
                    }
                }
            }

            return fReducebloodPercentage;

        }
    }
}
