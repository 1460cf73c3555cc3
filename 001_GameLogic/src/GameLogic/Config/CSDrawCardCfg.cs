/*
 * Loads the draw-card table from "Item/Card/DrawCardCfg" the first time the class is used, storing
 * one entry per Index column value. GetData logs an error through Unity and returns null for an
 * unknown index, so callers must handle null. f_uAllItemCount reports how many distinct indices
 * were stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSDrawCardCfg
    {
        private int m_uIndex;           //编号
        private string m_sName;         //名字
        private string m_sType;         //类型
        private int m_uNeedLevelFloor;  //下限等级
        private int m_uNeedLevelUpper;  //上限等级
        private int m_uItemCount;       //物品数量

        //<卡迪编号，卡迪配置数据>
        private static Dictionary<int, CSDrawCardCfg> m_dictTextData = null;

        static CSDrawCardCfg()
        {
            m_dictTextData = new Dictionary<int, CSDrawCardCfg>();

            Load("Item/Card/DrawCardCfg");
        }

        public static void Load(string fileName)
        {
            //打开TXT
            List<Dictionary<string, string>> list = CSCfgLoad.LoadTxtData(fileName);

            // Row 0 of the loaded list is skipped, and every other row must have integer Index,
            // level and count cells or int.Parse throws.
            for (int i = 1; i < list.Count; i++)
            {
                CSDrawCardCfg item = new CSDrawCardCfg();

                item.m_uIndex = int.Parse(list[i]["Index"]);
                item.m_sName = list[i]["Name"];
                item.m_sType = list[i]["Type"];
                item.m_uNeedLevelFloor = int.Parse(list[i]["NeedLevelFloor"]);
                item.m_uNeedLevelUpper = int.Parse(list[i]["NeedLevelUpper"]);
                item.m_uItemCount = int.Parse(list[i]["ItemCount"]);

                // A repeated Index overwrites the earlier row, so f_uAllItemCount counts distinct
                // indices, not data rows.
                m_dictTextData[item.m_uIndex] = item;
            }
        }

        public static CSDrawCardCfg GetData(int uIndx)
        {
            if (m_dictTextData.ContainsKey(uIndx))
                return m_dictTextData[uIndx];

            // Logs the missing index with Debug.LogError and still returns null instead of
            // throwing.
            Debug.LogError("Item/Card/DrawCardCfg表中没有[" + uIndx + "]此索引");
            return null;
        }

        /// <summary>
        /// Equals the number of stored indices; it does not show that indices run from 1 to this
        /// count.
        /// </summary>
        public static int f_uAllItemCount
        {
            get
            {
                return m_dictTextData.Count;
            }
        }

        public string f_sName
        {
            get
            {
                return m_sName;
            }
        }

        public string f_sType
        {
            get
            {
                return m_sType;
            }
        }

        public int f_uNeedLevelFloor
        {
            get
            {
                return m_uNeedLevelFloor;
            }
        }

        public int f_uNeedLevelUpper
        {
            get
            {
                return m_uNeedLevelUpper;
            }
        }

        public int f_uItemCount
        {
            get
            {
                return m_uItemCount;
            }
        }
    }
}
