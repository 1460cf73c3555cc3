/*
 * Loads rows from "Scene/PlayerAddSoldierCfg" that pair a soldier count with a position, keyed by
 * the Index column as a string. Load converts each position cell to a Vector3 once, so armsPos is
 * ready without further parsing.
 */
using System;
using System.Collections.Generic;
using GameEngine.Loader;
using UnityEngine;

namespace GameLogic.Config
{
    class CSPlayerAddSoldierCfg
    {
        // 数据集
        static Dictionary<string, CSPlayerAddSoldierCfg> m_dictTextData = new Dictionary<string, CSPlayerAddSoldierCfg>();

        //ID
        private string m_uIndex;
        //小兵数量
        private int m_uArmsCount;
        //小兵的站位
        private string m_uArmsPos;

        private Vector3 m_vecArmsPos;

        static CSPlayerAddSoldierCfg()
        {
            Load("Scene/PlayerAddSoldierCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < list.Count; i++)
            {
                CSPlayerAddSoldierCfg data = new CSPlayerAddSoldierCfg();
                data.m_uIndex = list[i]["Index"];
                data.m_uArmsCount = int.Parse(list[i]["ArmsCount"]);
                data.m_uArmsPos = list[i]["ArmsPos"];
                // Must run after m_uArmsPos is set, because it reads that string.
                data.StringToVector();
                m_dictTextData[data.m_uIndex] = data;
            }
        }

        private void StringToVector()
        {
            m_vecArmsPos = Vector3.zero;

            string str = m_uArmsPos;
            // Drops the first and last character and splits on commas, so "(1,2,3)" becomes x=1,
            // y=2, z=3. Fewer than three parts throws IndexOutOfRangeException; parts past the
            // third are ignored.
            str = str.Substring(1, str.Length - 2);
            string[] pos = str.Split(new char[] { ',' });
            m_vecArmsPos.x = float.Parse(pos[0]);
            m_vecArmsPos.y = float.Parse(pos[1]);
            m_vecArmsPos.z = float.Parse(pos[2]);
        }

        public int armsCount
        {
            get
            {
                return this.m_uArmsCount;
            }
        }

        public Vector3 armsPos
        {
            get
            {
                return m_vecArmsPos;
            }
        }

        public static CSPlayerAddSoldierCfg GetDataByIndex(int uIndex)
        {
            // Converts the int to its decimal string, so a key such as "01" is never matched by 1.
            // An unknown index throws.
            return m_dictTextData[uIndex.ToString()];
        }
    }
}
