/*
 * Builds the bag list UI through a lazily created singleton. A static table maps each bag tab to
 * the item types it shows, and showing a tab creates one list entry per stored item of each of
 * those types, type by type. The items are counted first, and the scroll view is sized with that
 * count after all entries exist.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Config;
using GameLogic.Common;
using GameLogic.InitData;
using GameLogic.Framework;

namespace GameLogic.Item
{
    class CSBag
    {
        List<CSBagListItem> m_lstHeroItem = new List<CSBagListItem>();
        static CSBag ms_instance = null;
        /// <summary>
        /// Filled by the static constructor: the all-items tab covers six item types, the rune tab
        /// three, and every other tab one.
        /// </summary>
        static Dictionary<int, List<int>> ms_ShowType = new Dictionary<int,List<int>>();
        static CSBag()
        { 
            List<int> lstItemType;
            ms_ShowType = new Dictionary<int,List<int>>();
            lstItemType = new List<int>();
            lstItemType.Add((int)EBagItemType.e_EquipStone);
			lstItemType.Add((int)EBagItemType.e_RuneCurse);
			lstItemType.Add((int)EBagItemType.e_Consumables);
			lstItemType.Add((int)EBagItemType.e_RuneLight);
			lstItemType.Add((int)EBagItemType.e_Fragment);
            lstItemType.Add((int)EBagItemType.e_Material);
            ms_ShowType[(int)EBagListType.e_All] = lstItemType;

            lstItemType = new List<int>();
            lstItemType.Add((int)EBagItemType.e_EquipStone);
            ms_ShowType[(int)EBagListType.e_EquipStone] = lstItemType;

            lstItemType = new List<int>();
            lstItemType.Add((int)EBagItemType.e_Fragment);
            ms_ShowType[(int)EBagListType.e_Fragment] = lstItemType;

			lstItemType = new List<int>();
			lstItemType.Add((int)EBagItemType.e_RuneCurse);
			lstItemType.Add((int)EBagItemType.e_RuneLight);
			lstItemType.Add((int)EBagItemType.e_Material);
			ms_ShowType[(int)EBagListType.e_Rune] = lstItemType;

			lstItemType = new List<int>();
			lstItemType.Add((int)EBagItemType.e_Consumables);
			ms_ShowType[(int)EBagListType.e_Consumables] = lstItemType;
        }

        public static CSBag f_instance
        {
            get
            {
                if (ms_instance == null)
                {
                    ms_instance = new CSBag();
                }
                return ms_instance;
            }
        }
        private void ClearList()
        {
            m_lstHeroItem.Clear();
        }

        /// <summary>
        /// Entries follow the enumeration order of the item data for that type, and a null result
        /// adds nothing.
        /// </summary>
        private void ShowBagListByType(GameObject goContent, int uItemType)
        {
            Dictionary<string, CSBagItemData> pAllItem = CSBagItemData.GetBagItem(uItemType);
            if (pAllItem != null)
            {
                CSBagListItem pItem;
                foreach (var kv in pAllItem)
                {
                    pItem = CSBagListItem.ShowItem(kv.Value, goContent, uItemType);
                    m_lstHeroItem.Add(pItem);
                }
            }
        }
        /// <summary>
        /// 根据物品类型，显示物品
        /// </summary>
        /// <param name="goContent">父物体</param>
        /// <param name="uItemType">物品类型</param>
        public void ShowBagList(GameObject goContent, int uItemType)
        {
            // The tracked entries are emptied on every call, even when uItemType is not a known
            // tab and nothing is shown.
            ClearList();

            if(ms_ShowType.ContainsKey(uItemType))
            {
                List<int> typeList = ms_ShowType[uItemType];
                int itemNum = 0;
                for(int i=0;i<typeList.Count;i++)
                {
                    Dictionary<string, CSBagItemData> itemList = CSBagItemData.GetBagItem(typeList[i]);
                    itemNum += (itemList != null) ? itemList.Count : 0;
                }
                CSBagListItem.BeginShowBag(goContent);
                for(int i =0;i< typeList.Count;i ++)
                {
                    ShowBagListByType(goContent,typeList[i]);
                }

                // Uses integer division, so 10 items pass 2 and 3 items pass 0.
                CSBagListItem.EndShowBag(goContent, itemNum / 4); // gridLayout 的 maxperline 是根据组件决定数量。
            }
           
        }
    }
}
