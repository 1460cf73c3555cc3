/*
 * Loads a list of ForceX floats for each integer Id, parsed from a comma-separated cell. It loads
 * only when the source text file exists under the project's Resources folder. If the file is
 * absent, the map stays null, and GetForceX logs an error and returns null for every index.
 */
namespace GameLogic.Config
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using UnityEngine;

    internal class CSBallGameLineCfg
    {
        private static Dictionary<int, List<float>> m_dicTextData;

        static CSBallGameLineCfg()
        {
            FileInfo info = new FileInfo(Application.dataPath + "//Resources//Cfg//Src//Scene//Award//BallGameLineCfg.txt");
            if (info.Exists)
            {
                Load("Scene/Award/BallGameLineCfg");
            }
        }

        public static List<float> GetForceX(int uIndex)
        {
            if (m_dicTextData != null && m_dicTextData.ContainsKey(uIndex))
            {
                return m_dicTextData[uIndex];
            }
            Debug.LogError("不存在" + uIndex + "下标");
            return null;
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = GameEngine.Loader.CSCfgLoad.LoadTxtData(fileName);
            // The map is recreated on each Load, so a reload replaces earlier data instead of
            // adding to it.
            m_dicTextData = new Dictionary<int, List<float>>();
            for (int i = 1; i < list.Count; i++)
            {
                List<float> lstForceX = new List<float>();
                int key = int.Parse(list[i]["Id"]);
                string s = list[i]["ForceX"];
                // "1.5,2,3" yields [1.5, 2, 3]. An empty piece, such as one left by a trailing
                // comma, fails float.Parse.
                string[] strArray = s.Split(new char[] { ',' });
                for (int j = 0; j < strArray.Length; j++)
                {
                    lstForceX.Add(float.Parse(strArray[j]));
                }
                m_dicTextData[key] = lstForceX;
            }
        }
    }
}
