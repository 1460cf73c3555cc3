/*
 * Loads guide-soldier placement rows into a shared static list, once, through the static
 * constructor. Load turns each row after the first into an entry holding a name, a position and a
 * player flag. pos builds a new Vector3 from the three stored floats on every read.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic.Config
{
    internal class CSGuideSoldierCfg
    {
        private string m_sName;
        private float m_fPosX;
        private float m_fPosY;
        private float m_fPosZ;
        private bool m_bIsPlayer;
        private static List<CSGuideSoldierCfg> m_lstTextData;

        static CSGuideSoldierCfg()
        {
            m_lstTextData = new List<CSGuideSoldierCfg>();
            Load("Guide/GuideSoldierCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> stDictList = GameEngine.Loader.CSCfgLoad.LoadTxtData(fileName);
            // Starts at 1, so the first dictionary returned by the loader never becomes an entry.
            for (int i = 1; i < stDictList.Count; ++i)
            {
                CSGuideSoldierCfg data = new CSGuideSoldierCfg();
                data.m_sName = stDictList[i]["sName"];
                data.m_fPosX = float.Parse(stDictList[i]["fPosX"]);
                data.m_fPosY = float.Parse(stDictList[i]["fPosY"]);
                data.m_fPosZ = float.Parse(stDictList[i]["fPosZ"]);
                // Only the value 1 marks a player; other integers give false, and non-numeric text
                // throws FormatException, as the float.Parse calls above do.
                data.m_bIsPlayer = int.Parse(stDictList[i]["bIsPlayer"]) == 1 ? true : false;
                m_lstTextData.Add(data);
            }
        }

        public static List<CSGuideSoldierCfg> GetDictionary()
        {
            // Returns the shared list itself, so changes made by callers and entries added by
            // extra Load calls are visible to every reader.
            return m_lstTextData;
        }

        public string name { get { return m_sName; } }

        public Vector3 pos { get { return new Vector3(m_fPosX, m_fPosY, m_fPosZ); } }

        public bool isPlayer { get { return m_bIsPlayer; } }
    }
}
