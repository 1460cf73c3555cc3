/*
 * Loads the draw-card dialogue lines from "Item/Card/DrawCardDialogCfg" in the static constructor,
 * one entry per Index. GetData reads the dictionary directly and throws for an unknown index.
 */
using System;
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSDrawCardDialogCfg
    {
        private int m_uIndex;           //卡迪编号
        private bool m_bIsSelf;         //是否主角
        private string m_sContent;      //说的话

        //<卡迪编号，卡迪配置数据>
        private static Dictionary<int, CSDrawCardDialogCfg> m_dictTextData = null;

        static CSDrawCardDialogCfg()
        {
            m_dictTextData = new Dictionary<int, CSDrawCardDialogCfg>();

            Load("Item/Card/DrawCardDialogCfg");
        }

        public static void Load(string fileName)
        {
            //打开TXT
            List<Dictionary<string, string>> list = CSCfgLoad.LoadTxtData(fileName);

            for (int i = 1; i < list.Count; i++)
            {
                CSDrawCardDialogCfg item = new CSDrawCardDialogCfg();
                item.m_uIndex = int.Parse(list[i]["Index"]);
                // bool.Parse accepts only "True" or "False" in any case, with surrounding spaces
                // allowed; a cell holding 1 or 0 throws.
                item.m_bIsSelf = bool.Parse(list[i]["IsSelf"]);
                item.m_sContent = list[i]["Content"];
                m_dictTextData[item.m_uIndex] = item;
            }
        }

        public static CSDrawCardDialogCfg GetData(int uIndex)
        {
            // Throws KeyNotFoundException for an index that was not loaded.
            return m_dictTextData[uIndex];
        }

        /// <summary>
        /// Counts stored indices, which may be fewer than data rows when an Index repeats.
        /// </summary>
        public static int GetDialogLength()
        {
            return m_dictTextData.Count;
        }

        public bool f_bIsSelf
        {
            get
            {
                return m_bIsSelf;
            }
        }

        public string f_sContent
        {
            get
            {
                return m_sContent;
            }
        }
    }
}
