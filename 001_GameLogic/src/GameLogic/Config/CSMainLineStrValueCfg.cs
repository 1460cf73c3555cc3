/*
 * Loads name-to-text pairs from "Scene/MainLineStrValue" for the main line. A later row with the
 * same name replaces the earlier one. Unlike the other lookups here, GetData logs and returns null
 * for an unknown name instead of throwing, so callers must check for null before reading SContent.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    //- [Name(主线使用的字符串富文本)]
    internal class CSMainLineStrValueCfg
    {
        //- [FiledName(参数)]
        private string m_sName;
        //- [FiledName(内容)]
        private string m_sContent;

        private static Dictionary<string, CSMainLineStrValueCfg> m_dictTextData;

        static CSMainLineStrValueCfg()
        {
            m_dictTextData = new Dictionary<string, CSMainLineStrValueCfg>();
            Load("Scene/MainLineStrValue");
        }

        public static void Load(string fileName)
        {
            //============= 载入文本文件数据 =============
            List<Dictionary<string, string>> iResult = CSCfgLoad.LoadTxtData(fileName);
            //============= 新建配置 =============
            for (int i = 1; i < iResult.Count; i++)
            {
                CSMainLineStrValueCfg pTmp = new CSMainLineStrValueCfg();
                pTmp.m_sName = iResult[i]["Name"];
                pTmp.m_sContent = iResult[i]["Value"];

                m_dictTextData[pTmp.m_sName] = pTmp;
            }
        }

        public string SContent { get { return m_sContent; }}

        /// <summary>
        /// Returns null after logging when the name is unknown.
        /// </summary>
        public static CSMainLineStrValueCfg GetData(string sName)
        {
            if (m_dictTextData.ContainsKey(sName) == false)
            {
                UnityEngine.Debug.LogError("CSBattleValueCfg中不存在该索引：" + sName);
                return null;
            }

            return m_dictTextData[sName];
        }
    }
}
