/*
 * Loads loading-screen entries from Scene/LoadingCfg the first time the type is used, and groups
 * them by their type column. This lets several backgrounds, titles and texts share one type.
 * GetData picks one entry of the requested type at random on every call.
 */
using System;
using System.Collections.Generic;
using GameEngine.Loader;
using UnityEngine;

namespace GameLogic.Config
{
    /// <summary>
    /// 加载界面表
    /// </summary>
    internal class CSLoadingCfg
    {
        /// <summary>
        /// Each list holds all rows of one type in file order. A list is created only just before
        /// its first row is added, so no list is ever empty.
        /// </summary>
        private static Dictionary<string, List<CSLoadingCfg>> m_dictTextData = new Dictionary<string, List<CSLoadingCfg>>();
        private string m_sName;
        private string m_sType;
        private string m_sBackGround;
        private string m_sTitle;
        private string m_sDes;

        static CSLoadingCfg()
        {
            Load("Scene/LoadingCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = (GameEngine.Loader.CSCfgLoad.LoadTxtData(fileName));
            for (int i = 1; i < list.Count; ++i)
            {
                CSLoadingCfg oTextData = new CSLoadingCfg();
                oTextData.m_sName = list[i]["名字"];
                oTextData.m_sType = list[i]["类型"];
                oTextData.m_sBackGround = list[i]["背景图"];
                oTextData.m_sTitle = list[i]["标题"];
                oTextData.m_sDes = list[i]["内容"];
                // The name is stored but is not a key, so rows with the same name and type are all
                // kept.
                if (!m_dictTextData.ContainsKey(oTextData.m_sType))
                {
                    List<CSLoadingCfg> lstData = new List<CSLoadingCfg>();
                    m_dictTextData[oTextData.m_sType] = lstData;
                }
                m_dictTextData[oTextData.m_sType].Add(oTextData);
            }
        }

        public string f_sName
        {
            get { return m_sName; }
        }

        public string f_sBackGround
        {
            get { return m_sBackGround; }
        }

        public string f_sTitle
        {
            get { return m_sTitle; }
        }

        public string f_sDes
        {
            get { return m_sDes; }
        }

        /// <summary>
        /// Returns null for a type with no rows. Repeated calls for the same type may return
        /// different entries.
        /// </summary>
        public static CSLoadingCfg GetData(string sType)
        {
            if (!m_dictTextData.ContainsKey(sType))
            {
                return null;
            }
            List<CSLoadingCfg> lst = m_dictTextData[sType];

            // The int overload of Random.Range excludes its upper bound, so with three entries the
            // index is 0, 1 or 2.
            int idnex = UnityEngine.Random.Range(0, lst.Count);
            if (idnex >= lst.Count)
                idnex = lst.Count;

            return lst[idnex];
        }
    }
}
