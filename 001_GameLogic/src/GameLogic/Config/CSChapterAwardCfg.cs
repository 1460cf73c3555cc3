/*
 * Groups chapter award rows by level ID, so each key maps to a list of every row with that ID in
 * file order. HasChapterAward tests for a key. RetChapterAward flattens one level's list into an
 * item name to count map, and returns an empty map for an unknown level.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    /// <summary>
    /// 编辑器不识别英文逗号，故使用制表符
    /// </summary>
    class CSChapterAwardCfg
    {
        string m_sFieldID;
        string m_sItemName;
        int m_uItemType;
        int m_uItemNum;
        /// <summary>
        /// Unlike most configs here, a key maps to a list, so several rows per level are kept
        /// rather than replaced.
        /// </summary>
        static Dictionary<string, List<CSChapterAwardCfg>> m_dictTextData = new Dictionary<string, List<CSChapterAwardCfg>>();
        static CSChapterAwardCfg()
        {
            Load("Scene/Award/ChapterAwardCfg");
        }
        //读取指定text文件中的数据
        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> out_dictTextData = CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < out_dictTextData.Count; ++i)
            {
                CSChapterAwardCfg data = new CSChapterAwardCfg();

                data.m_sFieldID = out_dictTextData[i]["关卡ID"];
                data.m_sItemName = out_dictTextData[i]["掉落物品"];
                // A non-numeric type or count cell throws FormatException and ends the load at
                // that row.
                data.m_uItemType = int.Parse(out_dictTextData[i]["掉落类型"]);
                data.m_uItemNum = int.Parse(out_dictTextData[i]["掉落数量"]);
                // Creates the list on the first row seen for an ID, so rows for one level need not
                // be adjacent in the file.
                if (!m_dictTextData.ContainsKey(data.m_sFieldID))
                {
                    m_dictTextData[data.m_sFieldID] = new List<CSChapterAwardCfg>();
                }

                m_dictTextData[data.m_sFieldID].Add(data);
            }
        }

        public static bool HasChapterAward(string sFieldID)
        {
            return m_dictTextData.ContainsKey(sFieldID);
        }
        public static Dictionary<string, int> RetChapterAward(string sFieldID)
        {
            Dictionary<string, int> dictAward = new Dictionary<string, int>();
            if (m_dictTextData.ContainsKey(sFieldID) == true)
            {
                int uCount = m_dictTextData[sFieldID].Count;
                for (int i = 0; i < uCount; ++i)
                {
                    // Repeated item names in one level overwrite rather than add. For example,
                    // rows (gold,10) and (gold,5) give gold=5.
                    dictAward[m_dictTextData[sFieldID][i].m_sItemName] = m_dictTextData[sFieldID][i].m_uItemNum;
                }
            }
            return dictAward;
        }
    }
}
