/*
 * Keeps one list entry per rune name in a static dictionary, each backed by a "RuneItem" prefab
 * instance that shows the rune's name, count and type through CSDll2Unity. ShowItem registers or
 * rebuilds an entry under a content parent and remembers that parent. UpdateItemInfo then creates
 * new entries under that remembered parent or refreshes an existing count. DestroyItem deletes the
 * object and frees the name. ShowItem has to run before UpdateItemInfo creates anything, because
 * ms_goContent is null until then.
 */
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.Framework;
using GameLogic.InitData;
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic.Item
{
    class CSRuneListItem
    {
        /// <summary>
        /// Keyed by item name and shared by every caller, so a rune name has at most one entry at a
        /// time.
        /// </summary>
        static Dictionary<string, CSRuneListItem> ms_dicHeroItems;
        /// <summary>
        /// The last parent passed to ShowItem; UpdateItemInfo places new entries under it.
        /// </summary>
        static GameObject ms_goContent;

        private GameObject m_goItem = null;

        private string m_sItemName;
        private string m_sItemIcon;
        private int m_uItemNum;
        private string m_sItemQuality;


        static CSRuneListItem()
        {
            ms_dicHeroItems = new Dictionary<string, CSRuneListItem>();
        }

        //第一次添加
        void CreateItem(CSBagItemData ItemData, GameObject goContent)
        {
            m_sItemName = ItemData.f_sItemName;
            m_sItemIcon = ItemData.f_sItemImgId;
            m_uItemNum = ItemData.f_uItemCount;
            m_sItemQuality = ItemData.f_ItemQuality;

            // A repeat ShowItem for the same rune reuses the existing object and only re-parents
            // and resets it.
            if (m_goItem == null)
            {
                m_goItem = CSPrefabMgr.CreateGameObject("RuneItem");
            }
            ResetRuneListItem(ItemData, goContent);
        }

        void ResetRuneListItem(CSBagItemData ItemData, GameObject goContent)
        {
            m_goItem.transform.parent = goContent.transform;
            m_goItem.transform.localPosition = Vector3.zero;
            // The scale is taken from a config row, so that row must exist.
            m_goItem.transform.localScale = CSBaseScaleValueCfg.GetData("符文物品显示").f_fItemScale * Vector3.one;
            m_goItem.SetActive(true);

            CSDll2Unity.SetRuneListItemMsg(m_goItem, m_sItemName, m_uItemNum, ItemData.f_uItemType);
        }

        public void DestroyItem()
        {
            GameObject.Destroy(m_goItem);
            // Removing the key lets a later ShowItem or UpdateItemInfo create a fresh entry for
            // the same name.
            ms_dicHeroItems.Remove(m_sItemName);
        }
        public static void UpdateItemInfo(CSBagItemData ItemData)
        {
            // An unknown name gets a new entry. A known name only has its count updated; the
            // stored icon and quality keep their first values.
            if (!ms_dicHeroItems.ContainsKey(ItemData.f_sItemName))
            {
                CSRuneListItem rune = new CSRuneListItem();
                ms_dicHeroItems.Add(ItemData.f_sItemName,rune);
                ms_dicHeroItems[ItemData.f_sItemName].CreateItem(ItemData, ms_goContent);
            }
            else
            {
                CSRuneListItem rune = ms_dicHeroItems[ItemData.f_sItemName];
                rune.m_uItemNum = ItemData.f_uItemCount;

                CSDll2Unity.SetRuneListItemMsg(rune.m_goItem, rune.m_sItemName, rune.m_uItemNum, ItemData.f_uItemType);
            }
        }
        public static CSRuneListItem ShowItem(CSBagItemData ItemData, GameObject goContent)
        {
            if (!ms_dicHeroItems.ContainsKey(ItemData.f_sItemName))
            {
                CSRuneListItem rune = new CSRuneListItem();
                ms_dicHeroItems.Add(ItemData.f_sItemName, rune);
            }
            ms_goContent = goContent;
            ms_dicHeroItems[ItemData.f_sItemName].CreateItem(ItemData, goContent);
            return ms_dicHeroItems[ItemData.f_sItemName];
        }

        /// <summary>
        /// Returns null when the name has no entry.
        /// </summary>
        public static CSRuneListItem GetItem(string sItemName)
        {
            if (ms_dicHeroItems.ContainsKey(sItemName))
            {
                return ms_dicHeroItems[sItemName];
            }
            return null;
        }
    }
}
