/*
 * Loads the monster table once into a static dictionary keyed by monster name. Each record holds
 * model, type, AI and health-bar names, plus collider data parsed from bracketed vector strings.
 * It also keeps per-stage names and health values, and the stage-count column sets how many.
 * GetData returns a record, or null for an unknown name.
 */
using System;
using System.Collections.Generic;
using GameEngine.Loader;
using UnityEngine;

namespace GameLogic.Config
{
    public class CSMonsterCfg
    {
        private string m_sName;
        private string m_sModelName;
        private string m_sMonsterType;
        private string m_sAI;
        private string m_sBloodsType;
        private int m_uStageNum;
        /// <summary>
        /// Both stage arrays have length stage count + 1 and use indices 1 through the stage count;
        /// index 0 stays null or 0.
        /// </summary>
        private string[] m_arrStage;
        private float[] m_arrBloods;
        private string m_ColliderType;
        private Vector3 m_BoxColliderSize;
        private float m_fRadius;
        private Vector3 m_ColliderCenter;
        private float m_fWallPosX;
        private static Dictionary<string, CSMonsterCfg> m_dictTextData;

        static CSMonsterCfg()
        {
            CSMonsterCfg.m_dictTextData = new Dictionary<string, CSMonsterCfg>();
            CSMonsterCfg.Load("Fight/Monster/MonsterCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < list.Count; i++)
            {
                CSMonsterCfg cSMonsterCfg = new CSMonsterCfg();
                cSMonsterCfg.m_sName = list[i]["怪物名称"];
                cSMonsterCfg.m_sModelName = list[i]["怪物模型"];
                cSMonsterCfg.m_sMonsterType = list[i]["怪物类型"];
                cSMonsterCfg.m_sAI = list[i]["怪物AI"];
                cSMonsterCfg.m_sBloodsType = list[i]["血条类型"];
                cSMonsterCfg.m_fRadius = float.Parse(list[i]["怪物半径"]);
                cSMonsterCfg.m_fWallPosX = float.Parse(list[i]["保护墙Boss距离"]);
                cSMonsterCfg.m_uStageNum = int.Parse(list[i]["阶段数"]);
                cSMonsterCfg.m_ColliderType = list[i]["碰撞体类型"];
                // Collider size and center go through StringToVector, which turns a blank cell
                // into Vector3.zero instead of throwing.
                cSMonsterCfg.m_BoxColliderSize = cSMonsterCfg.StringToVector(list[i]["碰撞体尺寸"]);
                cSMonsterCfg.m_ColliderCenter = cSMonsterCfg.StringToVector(list[i]["碰撞体中心"]);
                // With a stage count of 2, both arrays get length 3, and slots 1 and 2 are filled
                // from the columns whose keys end in 1 and 2. A stage count of 0 leaves only the
                // unused slot 0, and a negative count throws when the array is created.
                cSMonsterCfg.m_arrStage = new string[cSMonsterCfg.m_uStageNum + 1];
                cSMonsterCfg.m_arrBloods = new float[cSMonsterCfg.m_uStageNum + 1];
                for (int j = 1; j <= cSMonsterCfg.m_uStageNum; j++)
                {
                    cSMonsterCfg.m_arrStage[j] = list[i]["阶段" + j];
                    cSMonsterCfg.m_arrBloods[j] = float.Parse(list[i]["阶段血值" + j]);
                }
                // A repeated monster name keeps the last row.
                CSMonsterCfg.m_dictTextData[cSMonsterCfg.m_sName] = cSMonsterCfg;
            }
        }

        /// <summary>
        /// Strings of length 2 or less, such as an empty cell or "()", give Vector3.zero. Longer
        /// strings lose their first and last characters and must then hold three comma-separated
        /// floats, so "(1,0.5,2)" gives (1, 0.5, 2).
        /// </summary>
        private Vector3 StringToVector(string sPos)
        {
            Vector3 zero = Vector3.zero;
            if (sPos.Length > 2)
            {
                sPos = sPos.Substring(1, sPos.Length - 2);
                string[] array = sPos.Split(new char[]
				{
					','
				});
                zero.x = float.Parse(array[0]);
                zero.y = float.Parse(array[1]);
                zero.z = float.Parse(array[2]);
            }
            return zero;
        }

        public string f_sMonsterName
        {
            get
            {
                return this.m_sName;
            }
        }

        public string f_sModelName
        {
            get
            {
                return this.m_sModelName;
            }
        }

        public string f_sAI
        {
            get
            {
                return this.m_sAI;
            }
        }

        public float f_fRadius
        {
            get
            {
                return this.m_fRadius;
            }
        }

        public string f_sBloodsType
        {
            get
            {
                return this.m_sBloodsType;
            }
        }

        public string f_sMonsterType
        {
            get
            {
                return this.m_sMonsterType;
            }
        }

        public int f_uStageNum
        {
            get
            {
                return this.m_uStageNum;
            }
        }

        /// <summary>
        /// Returns the internal array, so writes by a caller change the shared record.
        /// </summary>
        public string[] f_arrStage
        {
            get
            {
                return this.m_arrStage;
            }
        }

        /// <summary>
        /// Indexed the same way as f_arrStage: slot j holds the health value for stage j, and slot
        /// 0 is unused.
        /// </summary>
        public float[] f_arrBlood
        {
            get
            {
                return this.m_arrBloods;
            }
        }

        public float f_fWallPosX
        {
            get
            {
                return this.m_fWallPosX;
            }
        }

        public string f_ColliderType
        {
            get
            {
                return this.m_ColliderType;
            }
        }

        public Vector3 f_BoxColliderSize
        {
            get
            {
                return this.m_BoxColliderSize;
            }
        }

        public Vector3 f_ColliderCenter
        {
            get
            {
                return this.m_ColliderCenter;
            }
        }

        public static CSMonsterCfg GetData(string sName)
        {
            if (CSMonsterCfg.m_dictTextData.ContainsKey(sName))
            {
                return CSMonsterCfg.m_dictTextData[sName];
            }
            return null;
        }
    }
}
