/*
 * Holds initial bullet settings per soldier, loaded once by the static constructor and grouped by
 * soldier name. Load turns each row after the first into an instance and appends it to the list
 * for its Name, so a soldier with several rows keeps them in file order. GetData hands back that
 * list.
 */
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

namespace GameLogic.Config
{
    class CSSoldierInitBullectCfg
    {
        private static Dictionary<string, List<CSSoldierInitBullectCfg>> m_dictTextData;

        private string m_sSoliderName;
        private string m_sButtleType;
        private string m_sButtleInModel;

        static CSSoldierInitBullectCfg()
        {
            m_dictTextData = new Dictionary<string, List<CSSoldierInitBullectCfg>>();
            Load("Fight/SoldierInitBulletCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> retDictList = GameEngine.Loader.CSCfgLoad.LoadTxtData(fileName);
            // Row 0 is skipped here, as in the guide-soldier loader.
            for (int i = 1; i < retDictList.Count; ++i)
            {
                CSSoldierInitBullectCfg data = new CSSoldierInitBullectCfg();

                data.m_sSoliderName = retDictList[i]["Name"];
                data.m_sButtleType  = retDictList[i]["BullectName"];
                data.m_sButtleInModel = retDictList[i]["BulletInModel"];

                // Creates the list on a name's first row; later rows with the same name are
                // appended rather than replacing it.
                if (!m_dictTextData.ContainsKey(data.m_sSoliderName))
                {
                    m_dictTextData[data.m_sSoliderName] = new List<CSSoldierInitBullectCfg>();
                }
                m_dictTextData[data.m_sSoliderName].Add(data);
            }
        }

        public static List<CSSoldierInitBullectCfg> GetData(string sName)
        {
            if (m_dictTextData.ContainsKey(sName))
            {
                return m_dictTextData[sName];
            }
            // An unknown name gives null, not an empty list, so callers must check the result
            // before iterating.
            return null;
        }

        public string f_sSoliderName
        {
            get
            {
                return m_sSoliderName;
            }
        }

        public string f_sButtleType
        {
            get
            {
                return m_sButtleType;
            }
        }

        public string f_sButtleInModel
        {
            get
            {
                return m_sButtleInModel;
            }
        }
    }
}
