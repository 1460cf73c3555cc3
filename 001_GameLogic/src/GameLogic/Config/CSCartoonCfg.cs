/*
 * Loads cartoon records keyed by cartoon ID, one per row, each holding a type, background,
 * next-cartoon ID, world text and bubble ID as raw strings. HasCartoon and GetData both test the
 * same dictionary; GetData returns null where HasCartoon returns false. f_sNextCartoon holds
 * another cartoon ID that can be fed back into GetData.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    /// <summary>
    /// 编辑器不识别英文逗号，故使用制表符
    /// </summary>
    class CSCartoonCfg
    {
        static Dictionary<string, CSCartoonCfg> m_dictTextData = new Dictionary<string, CSCartoonCfg>();
        static CSCartoonCfg()
        {
            Load("Guide/Cartoon/CartoonCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> out_dictTextData = CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < out_dictTextData.Count; ++i)
            {
                CSCartoonCfg data = new CSCartoonCfg();

                data.m_sCartoonID = out_dictTextData[i]["漫画ID"];
                data.m_sCartoonType = out_dictTextData[i]["漫画类型"];
                data.m_sCartoonBg = out_dictTextData[i]["漫画背景"];
                data.m_sNextCartoon = out_dictTextData[i]["Next漫画"];
                data.m_sWorldDesc = out_dictTextData[i]["世界观概况"];
                data.m_sBubblegID = out_dictTextData[i]["气泡ID"];
                // A later row with the same cartoon ID replaces the earlier one.
                string key = data.m_sCartoonID;
                m_dictTextData[key] = data;
            }
        }

        public static CSCartoonCfg GetData(string sName)
        {
            if (!m_dictTextData.ContainsKey(sName))
            {
                return null;
            }

            return m_dictTextData[sName];
        }

        /// <summary>
        /// Gives the same answer as GetData(sName) != null.
        /// </summary>
        public static bool HasCartoon(string sName)
        {
            if (m_dictTextData.ContainsKey(sName) == true)
            {
                return true;
            }
            return false;
        }

        public string f_sCartoonType
        {
            // Setters write into the single cached instance, so every later GetData for this ID
            // sees the change.
            set { m_sCartoonType = value; }
            get { return m_sCartoonType; }
        }
        public string f_sCartoonBg
        {
            set { m_sCartoonBg = value; }
            get { return m_sCartoonBg; }
        }
        public string f_sNextCartoon
        {
            set { m_sNextCartoon = value; }
            get { return m_sNextCartoon; }
        }
        public string f_sWorldDesc
        {
            set { m_sWorldDesc = value; }
            get { return m_sWorldDesc; }
        }
        public string f_sBubblegID
        {
            set { m_sBubblegID = value; }
            get { return m_sBubblegID; }
        }

        /// <summary>
        /// Serves only as the dictionary key; no property exposes it.
        /// </summary>
        string m_sCartoonID;
        string m_sCartoonType;
        string m_sCartoonBg;
        string m_sNextCartoon;
        string m_sWorldDesc;
        string m_sBubblegID;
    }
}
