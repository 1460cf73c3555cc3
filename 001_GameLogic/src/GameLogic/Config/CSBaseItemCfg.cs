/*
 * Loads the item table once, the first time the class is used, into three static collections. The
 * first holds records keyed by internal item name. The second lists every internal name in row
 * order. The third maps each display name to all internal names that share it. GetData and
 * GetAllItem read these collections. GM_AddItem resolves a name through them and then makes one
 * CSGac2GasShellCall.GM_AddItem call per matching item. All data comes from the static
 * constructor's Load call unless Load is called again.
 */
using System.Collections.Generic;
using GameEngine.Loader;
using GameLogic.Rpc;
using UnityEngine;

namespace GameLogic.Config
{
    /// <summary>
    /// One row of the item table; instances are created only inside Load, and the properties expose
    /// the parsed columns without setters.
    /// </summary>
    internal class CSBaseItemCfg
    {
        private string m_sItemName;
        private int m_uItemType;
        private string m_sDisPlayName;
        private string m_sColorIconId;
        private string m_sGreyIconId;
        private string m_sSmallImgId;
        private string m_sQualityImageId;
        private int m_uNeedLevel;
        private int m_uPrice;
        private string m_sItemDes;
        /// <summary>
        /// Maps internal item name to its record; a later row with the same name replaces the
        /// earlier one.
        /// </summary>
        private static Dictionary<string, CSBaseItemCfg> m_dictTextData;
        /// <summary>
        /// Maps a display name to every internal item name loaded with that display name, in row
        /// order, because several items can share one display name.
        /// </summary>
        private static Dictionary<string, List<string>> ms_dictRealItemName;
        /// <summary>
        /// Holds every internal name in row order, including repeats, so it can have more entries
        /// than m_dictTextData.
        /// </summary>
        private static List<string> m_lstItemName;

        /// <summary>
        /// Runs once, before the first access to the type; an exception from Load, such as
        /// int.Parse on a non-numeric cell, surfaces as TypeInitializationException and leaves the
        /// type unusable afterwards.
        /// </summary>
        static CSBaseItemCfg()
        {
            CSBaseItemCfg.ms_dictRealItemName = new Dictionary<string, List<string>>();
            CSBaseItemCfg.m_dictTextData = new Dictionary<string, CSBaseItemCfg>();
            CSBaseItemCfg.m_lstItemName = new List<string>();
            CSBaseItemCfg.Load("Item/BaseItemCfg");
        }

        /// <summary>
        /// Calling Load again appends to the existing data: the name list and display-name groups
        /// grow, while keyed records are overwritten.
        /// </summary>
        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = CSCfgLoad.LoadTxtData(fileName);
            // Starts at index 1, so the first dictionary returned by LoadTxtData never becomes a
            // record.
            for (int i = 1; i < list.Count; i++)
            {
                CSBaseItemCfg cSBaseItemCfg = new CSBaseItemCfg();
                cSBaseItemCfg.m_sItemName = list[i]["物品名"];
                CSBaseItemCfg.m_lstItemName.Add(cSBaseItemCfg.m_sItemName);
                // int.Parse throws on an empty or non-numeric cell, which aborts the whole load.
                cSBaseItemCfg.m_uItemType = int.Parse(list[i]["物品类型"]);
                cSBaseItemCfg.m_sDisPlayName = list[i]["显示名"];
                cSBaseItemCfg.m_sColorIconId = list[i]["彩图标"];
                cSBaseItemCfg.m_sGreyIconId = list[i]["灰图标"];
                cSBaseItemCfg.m_sSmallImgId = list[i]["小图标"];
                cSBaseItemCfg.m_sQualityImageId = list[i]["品质边框图标"];
                cSBaseItemCfg.m_uNeedLevel = int.Parse(list[i]["需要等级"]);
                cSBaseItemCfg.m_uPrice = int.Parse(list[i]["出售价格"]);
                cSBaseItemCfg.m_sItemDes = list[i]["物品描述"];
                CSBaseItemCfg.m_dictTextData[cSBaseItemCfg.m_sItemName] = cSBaseItemCfg;
                if (!CSBaseItemCfg.ms_dictRealItemName.ContainsKey(cSBaseItemCfg.m_sDisPlayName))
                {
                    CSBaseItemCfg.ms_dictRealItemName[cSBaseItemCfg.m_sDisPlayName] = new List<string>();
                }
                CSBaseItemCfg.ms_dictRealItemName[cSBaseItemCfg.m_sDisPlayName].Add(cSBaseItemCfg.m_sItemName);
            }
        }

        public string f_sItemName
        {
            get
            {
                return this.m_sItemName;
            }
        }

        public int f_uItemType
        {
            get
            {
                return this.m_uItemType;
            }
        }

        public string f_sDisPlayName
        {
            get
            {
                return this.m_sDisPlayName;
            }
        }

        public string f_sColorIconId
        {
            get
            {
                return this.m_sColorIconId;
            }
        }

        public string f_sGreyIconId
        {
            get
            {
                return this.m_sGreyIconId;
            }
        }

        public string f_sSmallImgId
        {
            get
            {
                return this.m_sSmallImgId;
            }
        }

        public string f_sQualityImageId
        {
            get
            {
                return this.m_sQualityImageId;
            }
        }

        public int f_uNeedLevel
        {
            get
            {
                return this.m_uNeedLevel;
            }
        }

        public string f_sItemDes
        {
            get
            {
                return this.m_sItemDes;
            }
        }

        public int f_uPrice
        {
            get
            {
                return this.m_uPrice;
            }
        }

        /// <summary>
        /// Returns null for an unknown name after logging it, so callers must check the result.
        /// </summary>
        public static CSBaseItemCfg GetData(string sItemName)
        {
            if (CSBaseItemCfg.m_dictTextData.ContainsKey(sItemName))
            {
                return CSBaseItemCfg.m_dictTextData[sItemName];
            }
            Debug.Log("配置表BaseItemCfg中缺少改行数据：" + sItemName);
            return null;
        }

        /// <summary>
        /// Returns the live list rather than a copy, so changes made by one caller are seen by
        /// every later caller.
        /// </summary>
        public static List<string> GetAllItem()
        {
            return CSBaseItemCfg.m_lstItemName;
        }

        /// <summary>
        /// A display-name match wins over an internal-name match. If the name is a display name
        /// shared by two items, two calls go out, each with uCount. Only when no display name
        /// matches is the name tried as an internal name. An unknown name sends nothing.
        /// </summary>
        public static void GM_AddItem(string sItemName, int uCount)
        {
            if (CSBaseItemCfg.ms_dictRealItemName.ContainsKey(sItemName))
            {
                for (int i = 0; i < CSBaseItemCfg.ms_dictRealItemName[sItemName].Count; i++)
                {
                    CSGac2GasShellCall.GM_AddItem(CSBaseItemCfg.ms_dictRealItemName[sItemName][i], uCount);
                }
                return;
            }
            if (CSBaseItemCfg.m_dictTextData.ContainsKey(sItemName))
            {
                CSGac2GasShellCall.GM_AddItem(sItemName, uCount);
            }
        }
    }
}
