/*
 * Loads the static text table into a map keyed by numeric id the first time the class is used, and
 * returns entries whose text callers read through f_sStaticText.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    /// <summary>
    ///静态文本配置表类
    /// </summary>
    class CSStaticTextCfg
    {
        static Dictionary<int, CSStaticTextCfg> m_dictTextData = new Dictionary<int, CSStaticTextCfg>();
        int m_uId = 0;
        string m_sStaticText = "";
        string m_sStaticDesc = "";

        /// <summary>
        /// Load can also be called later with another file; its rows are merged in and replace
        /// entries with the same id.
        /// </summary>
        static CSStaticTextCfg()
        {
            Load("Msg/StaticTextCfg");
        }

        public static void Load(string fileName)
        {
            //加载静态文本配置表
            List<Dictionary<string, string>> DictStr = CSCfgLoad.LoadTxtData(fileName);
            // Row 0 is skipped, and int.Parse throws on a non-numeric Id.
            for (int i = 1; i < DictStr.Count; i++)
            {
                CSStaticTextCfg data = new CSStaticTextCfg();
                data.m_uId = int.Parse(DictStr[i]["Id"]);
                data.m_sStaticText = DictStr[i]["文本信息"];
                data.m_sStaticDesc = DictStr[i]["文本描述"];
                m_dictTextData[data.m_uId] = data;
            }
        }

        /// <summary>
        ///根据静态文本编号来查静态文本
        /// </summary>
        public static CSStaticTextCfg GetData(int uId)
        {
            // An unknown id throws KeyNotFoundException instead of returning null.
            return m_dictTextData[uId];
        }

        public string f_sStaticText
        {
            get { return m_sStaticText; }
        }
    }
}
