/*
 * Camera placement per gear level. Rows from "Hero/SoldierGears" give a camera Y and Z position
 * and an X rotation. They are stored in a dictionary keyed by the integer gear, and GetData
 * returns the whole row.
 */
using UnityEngine;
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSSoldierGearsCfg
    {
        private int m_uGears;//档位
        private float m_fPositionY;//摄像机Y位置
        private float m_fPositionZ;//摄像机的Z位置
        private float m_fRotationX;//摄像机的X旋转

        private static Dictionary<int, CSSoldierGearsCfg> m_dictTextData =
        new Dictionary<int, CSSoldierGearsCfg>();

        static CSSoldierGearsCfg()
        {
            Load("Hero/SoldierGears");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> TxtData;
            TxtData = CSCfgLoad.LoadTxtData(fileName);

            // Every column is parsed as a number, so a blank or non-numeric cell throws and stops
            // the load. A repeated gear keeps the last row.
            for (int i = 1; i < TxtData.Count; i++)
            {
                CSSoldierGearsCfg CSSoldierGearsCfg = new CSSoldierGearsCfg();
                CSSoldierGearsCfg.m_uGears = int.Parse(TxtData[i]["档位"]);
                CSSoldierGearsCfg.m_fPositionY = float.Parse(TxtData[i]["摄像机Y位置"]);
                CSSoldierGearsCfg.m_fPositionZ = float.Parse(TxtData[i]["摄像机的Z位置"]);
                CSSoldierGearsCfg.m_fRotationX = float.Parse(TxtData[i]["摄像机的X旋转"]);

                m_dictTextData[CSSoldierGearsCfg.m_uGears] = CSSoldierGearsCfg;
            }
        }

        /// <summary>
        /// There is no presence check, so a gear with no row throws KeyNotFoundException.
        /// </summary>
        public static CSSoldierGearsCfg GetData(int uGears)
        {
            return m_dictTextData[uGears];
        }


        public int f_uGears{get{return m_uGears;}}

        public float f_fPositionY { get { return m_fPositionY; } }

        public float f_fPositionZ { get { return m_fPositionZ; } }

        public  float f_fRotationX { get { return m_fRotationX; } }





    }
}
