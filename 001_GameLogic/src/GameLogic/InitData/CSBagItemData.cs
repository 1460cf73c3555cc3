/*
 * Keeps the player's bag in memory as a two-level static map: item type to item name to one
 * CSBagItemData, filled through AddBagItem. Each entry stores the count last passed in, plus the
 * quality and icon ids copied from the item config when the entry is first created. GetBagItem
 * looks items up by type; GetItemCount looks them up by name, finding the type through the item
 * config. ClearData empties the whole map.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

using GameLogic.Config;
using GameLogic.Rpc;
using GameLogic.Common;
using GameLogic.Scene.BattleScene;

namespace GameLogic.InitData
{
    //用户背包内物品数据
    class CSBagItemData
    {
        private string m_sItemName;
        private int m_uItemType;
        private int m_uItemCount;
        private string m_sItemQuality;
        private string m_sItemImgId;

        /// <summary>
        /// Private, so entries are created only inside AddBagItem.
        /// </summary>
        private CSBagItemData()
        {
        }

        /// <summary>
        /// The config ids are copied once here; later updates change only the count.
        /// </summary>
        private void UpDateItem(string sItemName, int uItemType, int uItemCount)
        {
            m_sItemName = sItemName;
            m_uItemType = uItemType;
            m_uItemCount = uItemCount;

            CSBaseItemCfg itemCfg = CSBaseItemCfg.GetData(sItemName);
            m_sItemQuality = itemCfg.f_sQualityImageId;
            m_sItemImgId = itemCfg.f_sColorIconId;
        }

        /// <summary>
        /// Used when the entry already exists; the type and config ids keep their first values.
        /// </summary>
        private void UpDateItemCount(int uItemCount)
        {
            m_uItemCount = uItemCount;
        }
        
        //获取物品名字
        public string f_sItemName
        {
            get
            {
                return m_sItemName;
            }
        }

        //获取物品类型
        public int f_uItemType
        {
            get
            {
                return m_uItemType;
            }
        }

        //获取物品数量
        public int f_uItemCount
        {
            get
            {
                return m_uItemCount;
            }
        }

        public string f_ItemQuality
        {
            get 
            {
                return m_sItemQuality;
            }
        }

        public string f_sItemImgId
        {
            get
            {
                return m_sItemImgId;
            }
        }

        //增加物品
        static public void AddBagItem(string sItemName, int uItemType, int uItemCount)
        {
            // The count replaces the stored one rather than adding to it, so 5 then 3 leaves 3. A
            // count of zero or less removes the item but keeps its type map, even if empty, and
            // returns before the salvage button refresh.
            if (uItemCount <= 0)
            {
                if (ms_dicTypeItem.ContainsKey(uItemType) && ms_dicTypeItem[uItemType].ContainsKey(sItemName))
                {
                    ms_dicTypeItem[uItemType].Remove(sItemName);
                }
                return;
            }

            if (!ms_dicTypeItem.ContainsKey(uItemType))
            {
                Dictionary<string, CSBagItemData> dicMapItem = new Dictionary<string, CSBagItemData>();
                ms_dicTypeItem.Add(uItemType, dicMapItem);
            }

            if (!ms_dicTypeItem[uItemType].ContainsKey(sItemName))
            {
                CSBagItemData itemData = new CSBagItemData();
                itemData.UpDateItem(sItemName, uItemType, uItemCount);
                ms_dicTypeItem[uItemType].Add(sItemName, itemData);
            }
            else
            {
                ms_dicTypeItem[uItemType][sItemName].UpDateItemCount(uItemCount);
            }

            //刷新拆分按钮
            if (SCR_OpenCardWnd.f_instance != null)
            {
                SCR_OpenCardWnd.f_instance.RefreshSalvageBtn();
            }
        }

        //得到某个类型背包
        static public Dictionary<string, CSBagItemData> GetBagItem(int uItemType)
        {
            // Returns the stored inner dictionary itself, so callers see later changes and any
            // edit they make alters the bag. Returns null when the type was never added.
            if (ms_dicTypeItem.ContainsKey(uItemType))
            {
                return ms_dicTypeItem[uItemType];
            }
            return null;
        }

        //得到某个物品数量
        static public int GetItemCount(string sItemName)
        {
            // The type comes from the item config. An item stored under a type other than its
            // config type reports 0, as does an unknown or removed name.
            CSBaseItemCfg itemCfg = CSBaseItemCfg.GetData(sItemName);
            if (itemCfg != null && ms_dicTypeItem.ContainsKey(itemCfg.f_uItemType)
                && ms_dicTypeItem[itemCfg.f_uItemType].ContainsKey(sItemName))
            {
                return ms_dicTypeItem[itemCfg.f_uItemType][sItemName].f_uItemCount;
            }

            return 0;
        }

        //清空数据
        static public void ClearData()
        {
            if (ms_dicTypeItem != null)
            {
                ms_dicTypeItem.Clear();
            }
        }

        /// <summary>
        /// Static initializers run before any static member is used, so the map exists before the
        /// first AddBagItem call even though it is declared last.
        /// </summary>
        static private Dictionary<int, Dictionary<string, CSBagItemData>> ms_dicTypeItem = new Dictionary<int, Dictionary<string, CSBagItemData>>();
    }
}
