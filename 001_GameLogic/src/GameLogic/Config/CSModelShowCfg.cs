/*
 * Loads the model-show table once into a static dictionary keyed by name. Each record holds a
 * prefab path, several animation names and an introduction text for a displayed model. GetData
 * returns a record by name. StringToVector3 is a standalone helper that parses a bracketed
 * coordinate string.
 */
using System;
using System.Collections.Generic;
using GameEngine.Loader;
using UnityEngine;

namespace GameLogic.Config
{
    internal class CSModelShowCfg
    {
        private string m_sName;
        private string m_sShowModelPrePath;
        private string m_sBirthAni;
        private string m_sStandbyAni;
        private string m_sSelectedAni;
        private string m_sOnclickAni;
        private string m_sIntroduction;
        private string m_sInlaySucAni;
        private static Dictionary<string, CSModelShowCfg> m_dictTextData;

        static CSModelShowCfg()
        {
            CSModelShowCfg.m_dictTextData = new Dictionary<string, CSModelShowCfg>();
            CSModelShowCfg.Load("UIRes/ModelShow/ModelShowCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < list.Count; i++)
            {
                CSModelShowCfg cSModelShowCfg = new CSModelShowCfg();
                // Column keys here are English; each one must exist in every row, or the indexer
                // throws inside the static constructor.
                cSModelShowCfg.m_sName = list[i]["Name"];
                cSModelShowCfg.m_sShowModelPrePath = list[i]["ShowModelPrePath"];
                cSModelShowCfg.m_sBirthAni = list[i]["BirthAni"];
                cSModelShowCfg.m_sStandbyAni = list[i]["StandbyAni"];
                cSModelShowCfg.m_sSelectedAni = list[i]["SelectedAni"];
                cSModelShowCfg.m_sOnclickAni = list[i]["OnclickAni"];
                cSModelShowCfg.m_sIntroduction = list[i]["Introduction"];
                cSModelShowCfg.m_sInlaySucAni = list[i]["InlaySucAni"];
                // A repeated name keeps the last row.
                CSModelShowCfg.m_dictTextData[cSModelShowCfg.m_sName] = cSModelShowCfg;
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown name.
        /// </summary>
        public static CSModelShowCfg GetData(string sName)
        {
            return CSModelShowCfg.m_dictTextData[sName];
        }

        public string f_sName
        {
            get
            {
                return this.m_sName;
            }
        }

        public string f_sShowModelPrePath
        {
            get
            {
                return this.m_sShowModelPrePath;
            }
        }

        public string f_sBirthAni
        {
            get
            {
                return this.m_sBirthAni;
            }
        }

        public string f_sStandbyAni
        {
            get
            {
                return this.m_sStandbyAni;
            }
        }

        public string f_sSelectedAni
        {
            get
            {
                return this.m_sSelectedAni;
            }
        }

        public string f_sOnclickAni
        {
            get
            {
                return this.m_sOnclickAni;
            }
        }

        public string f_sIntroduction
        {
            get
            {
                return this.m_sIntroduction;
            }
        }

        public string f_sInlaySucAni
        {
            get
            {
                return this.m_sInlaySucAni;
            }
        }

        /// <summary>
        /// Drops the first and last characters, then splits on commas: "(1,2,3)" becomes "1,2,3"
        /// and then Vector3(1, 2, 3). The input needs at least two characters and three
        /// comma-separated numbers, or it throws. Values after the third are ignored.
        /// </summary>
        public static Vector3 StringToVector3(string sPosition)
        {
            string sCoords = sPosition.Substring(1, sPosition.Length - 2);
            string[] arrCoords = sCoords.Split(new char[]
			{
				','
			});
            // float.Parse uses the current culture, so the decimal separator in the string must
            // match it.
            return new Vector3(float.Parse(arrCoords[0]), float.Parse(arrCoords[1]), float.Parse(arrCoords[2]));
        }
    }
}
