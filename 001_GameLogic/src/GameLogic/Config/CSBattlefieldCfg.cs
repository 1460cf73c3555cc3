/*
 * Loads the building and monster placement rows of each level from the Scene/BattlefieldCfg table
 * on first use of the class, grouping them by level id. GetData hands out those groups.
 */
using System.Collections.Generic;

using UnityEngine;

using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSBattlefieldCfg
    {
        /// <summary>
        /// Maps each level id to all of its rows, in table order.
        /// </summary>
        static private Dictionary<string, List<CSBattlefieldCfg>> m_dictTextData;
        static CSBattlefieldCfg()
        {
            m_dictTextData = new Dictionary<string, List<CSBattlefieldCfg>>();
            Load("Scene/BattlefieldCfg");
        }

        static public void Load(string fileName)
        {
            List<Dictionary<string, string>> lstKeyWords = CSCfgLoad.LoadTxtData(fileName);

            // Starts at 1, so the first entry from LoadTxtData is never read. A second Load
            // appends to existing lists instead of replacing them.
            for (int i = 1; i < lstKeyWords.Count; ++i)
            {
                CSBattlefieldCfg data = new CSBattlefieldCfg();
                data.m_sFieldId = lstKeyWords[i]["关卡ID"];
                data.m_sBuildingName = lstKeyWords[i]["建筑名称"];
                data.m_sMonsterName = lstKeyWords[i]["怪物名称"];
                data.m_bIsPlayer = lstKeyWords[i]["是否友方"] == "1";
                float fX = float.Parse(lstKeyWords[i]["坐标x"]);
                float fZ = float.Parse(lstKeyWords[i]["坐标z"]);
                // Rows whose building name is "矿山" are placed at y -0.5; all others at y 0.
                if(data.m_sBuildingName == "矿山")
                {
                    data.m_vec3Pos = new Vector3(fX, -0.5f, fZ);
                }
                else
                {
                    data.m_vec3Pos = new Vector3(fX, 0, fZ);
                }
                data.m_fAngle = float.Parse(lstKeyWords[i]["朝向角度"]);
                if (!m_dictTextData.ContainsKey(data.m_sFieldId))
                {
                    m_dictTextData[data.m_sFieldId] = new List<CSBattlefieldCfg>();
                }
                m_dictTextData[data.m_sFieldId].Add(data);
            }
        }

        /// <summary>
        /// Returns the shared list itself, or logs and returns null when the id is absent.
        /// </summary>
        static public List<CSBattlefieldCfg> GetData(string sFieldId)
        {
            if (m_dictTextData.ContainsKey(sFieldId))
            {
                return (m_dictTextData[sFieldId]);
            }
            Debug.Log("配置表Scene/BattlefieldCfg中缺少该行数据：" + sFieldId);
            return null;
        }

        public string f_sBuildingName
        {
            get { return m_sBuildingName; }
        }

        public string f_sMonsterName
        {
            get { return m_sMonsterName; }
        }

        public bool f_bIsPlayer
        {
            get { return m_bIsPlayer; }
        }

        public Vector3 f_vec3Pos
        {
            get { return m_vec3Pos; }
        }

        public float f_fAngle
        {
            get { return m_fAngle; }
        }

        private string m_sFieldId;
        private string m_sBuildingName;
        private string m_sMonsterName;
        private bool m_bIsPlayer;
        private Vector3 m_vec3Pos;
        private float m_fAngle;
    }
}
