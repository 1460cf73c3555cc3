/*
 * Loads rune suits from Item/Rune/RuneSuitCfg the first time the type is used, caching each suit's
 * display name and description by suit name. While loading, it also builds a reverse map from the
 * rune named in each of four part columns to its suit. GetDataByRuneName uses that map to go from
 * a rune to its suit in two lookups.
 */
using System.Collections.Generic;
using GameEngine.Loader;
using UnityEngine;


namespace GameLogic.Config
{
    /// <summary>
    /// 符文套装信息
    /// </summary>
    public class CSRuneSuitCfg
    {
        private static Dictionary<string, CSRuneSuitCfg> m_dictTextData = new Dictionary<string, CSRuneSuitCfg>();
        /// <summary>
        /// Maps rune name to suit name. If two suits list the same rune, the later row wins.
        /// </summary>
        private static Dictionary<string, string> ms_dictRuneSuitName = new Dictionary<string, string>();

        static CSRuneSuitCfg()
        {
            Load("Item/Rune/RuneSuitCfg");
        }

        private string m_sSuitName;

        private string m_sDisPlayName;

        private string m_sDes;


        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = (GameEngine.Loader.CSCfgLoad.LoadTxtData(fileName));

            for (int i = 1; i < list.Count; ++i)
            {
                CSRuneSuitCfg oTextData = new CSRuneSuitCfg();

                oTextData.m_sSuitName = list[i]["套装名称"];
                oTextData.m_sDisPlayName = list[i]["显示名称"];
                oTextData.m_sDes = list[i]["套装描述"];

                // Columns for parts 1 through 4 must exist in every row, or the indexer throws and
                // the load stops.
                for (int j = 1; j <= 4; j++)
                {
                    string sRuneName = list[i]["部位" + j];
                    ms_dictRuneSuitName[sRuneName] = oTextData.m_sSuitName;
                }

                m_dictTextData[oTextData.m_sSuitName] = oTextData;
            }
        }

        public string f_sSuitName
        {
            get { return m_sSuitName; }
        }

        public string f_sDisPlayName
        {
            get { return m_sDisPlayName; }
        }

        public string f_sDes
        {
            get { return m_sDes; }
        }

        public static CSRuneSuitCfg GetData(string sName)
        {
            if (!m_dictTextData.ContainsKey(sName))
            {
                UnityEngine.Debug.LogError("CSRuneSuitCfg 表 没有" + sName + " 信息");
            }

            return m_dictTextData[sName];
        }

        /// <summary>
        /// An unknown rune is logged, and then the first lookup throws. A suit name found in the
        /// reverse map was added to m_dictTextData from the same row, so the second lookup finds
        /// it.
        /// </summary>
        public static CSRuneSuitCfg GetDataByRuneName(string sName)
        {
            if (!ms_dictRuneSuitName.ContainsKey(sName))
            {
                UnityEngine.Debug.LogError("CSRuneSuitCfg 表 没有套装使用" + sName);
            }

            string sSuitName = ms_dictRuneSuitName[sName];
            return m_dictTextData[sSuitName];
        }
    }

}
