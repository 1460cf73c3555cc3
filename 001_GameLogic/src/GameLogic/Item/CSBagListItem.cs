/*
 * Creates and reuses bag grid entries, keeping one instance per item name across refreshes. Each
 * display pass starts at BeginShowBag and gives entries consecutive indices from 0. Game objects
 * are pooled by index in CSRefreshGrid, so an index reuses the same object across passes. The
 * index-to-item map lets other code resolve a slot back to its item data.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Config;
using GameLogic.Common;
using GameLogic.InitData;
using GameLogic.Framework;

namespace GameLogic.Item
{
    class CSBagListItem
    {
        GameObject m_goItem;
        static Dictionary<string, CSBagListItem> ms_dicHeroItems = new Dictionary<string, CSBagListItem>();
        static Dictionary<int, CSBagItemData> ms_dictItemNames = new Dictionary<int, CSBagItemData>();
        /// <summary>
        /// The next index to assign in the current pass; BeginShowBag resets it and ShowItem
        /// increments it.
        /// </summary>
        static int ms_uIndex = 0;

        // 一下成员变量 为gac 使用
        string m_sItemName;
        string m_sItemIcon;
        int m_uItemNum;
        int m_uIndex;
        
        string m_sItemQuality; 


        /// <summary>
        /// 根据物品数据，创建显示框
        /// </summary>
        /// <param name="ItemData">物品数据</param>
        /// <param name="goContent">放置的容器</param>
        /// <param name="uItemType">物品类型</param>
        void CreateItem(CSBagItemData ItemData, GameObject goContent, int uItemType)
        {
            m_sItemName = ItemData.f_sItemName;
            m_sItemIcon = ItemData.f_sItemImgId;
            m_uItemNum = ItemData.f_uItemCount;
            m_sItemQuality = ItemData.f_ItemQuality;
            m_uIndex = ms_uIndex;

			// Only indices 0 to 27 get a game object. Later items still have their fields set and
			// are recorded by ShowItem.
			if (m_uIndex >= 28)
			{
				return;
			}
			bool bIsHaveItem = false;
			// A pooled entry that is now null, such as an already destroyed object, is removed and
			// replaced with a fresh BagItem prefab.
			if (CSRefreshGrid.f_dictItemGoObj.ContainsKey(m_uIndex))
			{
				m_goItem = CSRefreshGrid.GetAllgoObj(m_uIndex);
				if (m_goItem != null)
				{
					bIsHaveItem = true;
				}
				else
				{
					CSRefreshGrid.f_dictItemGoObj.Remove(m_uIndex);
				}
			}

            if (bIsHaveItem == false)
            {
                GameObject goItem = CSPrefabMgr.CreateGameObject("BagItem");
                CSRefreshGrid.AddItemGoObj(m_uIndex, goItem);
                m_goItem = goItem;
                ResetBagListItem(ItemData, goContent);
            }
            else
            {
                ResetBagListItem(ItemData, goContent);
            }
        }

        /// <summary>
        /// Reparents under the container and resets position and scale before handing the slot data
        /// to CSDll2Unity.
        /// </summary>
        void ResetBagListItem(CSBagItemData ItemData, GameObject goContent)
        {
            m_goItem.transform.parent = goContent.transform;
            m_goItem.transform.localPosition = Vector3.zero;
            m_goItem.transform.localScale = Vector3.one;
            m_goItem.SetActive(true);
            CSDll2Unity.SetBagListItemMsg(m_goItem,m_uIndex,m_sItemName,m_uItemNum,ItemData.f_uItemType);
        }
        public void DestroyItem()
        {
            GameObject.Destroy(m_goItem);
        }

        //创建物品过程中记录索引。
        public static void BeginShowBag(GameObject go)
        {
            ms_uIndex = 0;
            ms_dictItemNames.Clear();
            SCR_BagScrollView pFis = go.GetComponent<SCR_BagScrollView>();
            if (pFis != null)
            {
                pFis.BeginShowList();
            }
        }

        //刷新物品个数
        public static void EndShowBag(GameObject go, int uCount)
        {
            SCR_BagScrollView pFis = go.GetComponent<SCR_BagScrollView>();
            if (pFis != null)
            {
				pFis.AddBagItemEnd(0, uCount);
            }
        }
        /// <summary>
        /// Instances are keyed by name, so showing the same name twice in one pass reuses one
        /// instance, and that instance then holds the later index.
        /// </summary>
        public static CSBagListItem ShowItem(CSBagItemData ItemData, GameObject goContent, int uItemType)
        {
            if (!ms_dicHeroItems.ContainsKey(ItemData.f_sItemName))
            {
                CSBagListItem pFis = new CSBagListItem();
                ms_dicHeroItems.Add(ItemData.f_sItemName, pFis);
            }
            ms_dicHeroItems[ItemData.f_sItemName].CreateItem(ItemData, goContent, uItemType); //记录索引
            ms_dictItemNames[ms_uIndex] = ItemData; //记录索引和name
            ms_uIndex++; //每加一个 + 1 
            return ms_dicHeroItems[ItemData.f_sItemName];
        }

        /// <summary>
        /// Valid only for indices assigned in the current pass; any index at or above the count
        /// returns null.
        /// </summary>
        public static CSBagItemData GetItemData(int uIndex)
        {
            if(uIndex < ms_uIndex)
                return ms_dictItemNames[uIndex];

            return null;

        }
    }

}
