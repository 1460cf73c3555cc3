/*
 * Keeps one shared instance that builds the rune list from rune bag items, keeps it in step with
 * the bag after a rune is inlaid or removed, and fills the rune window for one hero part.
 * ShowRuneList creates entries through CSRuneListItem for bag runes whose config part matches.
 * UpdateRuneInfo stores the pair of names and refreshes or destroys their entries, and
 * UpdateRuneInfoEnd replays the stored pair. RetRuneWndInfo caches the window and part, gathers
 * the slot's state, names, description and suit values, and hands them to CSDll2Unity.
 */
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.Framework;
using GameLogic.InitData;
using GameLogic.Item.Hero;
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic.Item
{
    class CSRune
    {
        /// <summary>
        /// Created on the first read of f_instance and reused after that.
        /// </summary>
        static CSRune ms_instance;
        /// <summary>
        /// Entries added by ShowRuneList; UpdateItemInfo drops an entry once its rune has left the
        /// bag. ClearList only empties this list and does not destroy the objects.
        /// </summary>
        private List<CSRuneListItem> m_lstItem = new List<CSRuneListItem>();
        /// <summary>
        /// Names from the last UpdateRuneInfo call; UpdateRuneInfoEnd uses these rather than its
        /// own arguments.
        /// </summary>
        private string m_sInlayRuneName = "";
        private string m_sRemoveRuneName = "";
        /// <summary>
        /// Cached by RetRuneWndInfo whenever a non-null window is passed, so later calls with a
        /// null window can refresh the same window.
        /// </summary>
        private GameObject m_goRuneWnd = null;
        private int m_uCurPart = 0;

        public static CSRune f_instance
        {
            get
            {
                if (ms_instance == null)
                {
                    ms_instance = new CSRune();
                }
                return ms_instance;
            }
        }

        void ClearList()
        {
            m_lstItem.Clear();
        }

        /// <summary>
        /// m_lstItem is not cleared here, so a second call appends the shared entries for the same
        /// runes again.
        /// </summary>
        public void ShowRuneList(GameObject goContent,int uRuneType)
        {
            Dictionary<string, CSBagItemData> Dic = CSBagItemData.GetBagItem((int)EBagItemType.e_RuneLight);
            if (Dic != null)
            {
                foreach (var VARIABLE in Dic.Keys)
                {
                    CSRuneItemCfg cfg = CSRuneItemCfg.GetData(VARIABLE);
                    // Only runes whose config part equals the requested part are shown; ShowItem
                    // creates or reuses the entry under goContent.
                    if (cfg.f_uRunePart == uRuneType)
                    {
                        CSRuneListItem item = CSRuneListItem.ShowItem(Dic[VARIABLE],goContent);
                        m_lstItem.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Both parameters are ignored; the refresh replays the names stored by the last
        /// UpdateRuneInfo.
        /// </summary>
        public void UpdateRuneInfoEnd(string sAddRuneName, string sDelRuneName)
        {
            UpdateItemInfo(m_sInlayRuneName, m_sRemoveRuneName);
        }

        public void UpdateRuneInfo(string sAddRuneName,string sDelRuneName)
        {
            m_sInlayRuneName = sAddRuneName;
            m_sRemoveRuneName = sDelRuneName;
            UpdateItemInfo(sAddRuneName, sDelRuneName);
        }

        /// <summary>
        /// Each name is handled in the same way: if the bag still holds the rune, its entry is
        /// created or its count refreshed; otherwise its entry is destroyed and dropped from
        /// m_lstItem. For example, if the bag still holds two of rune B but none of rune A, A's
        /// entry is removed and B's shows count 2.
        /// </summary>
        void UpdateItemInfo(string sAddRuneName, string sDelRuneName)
        {
            Dictionary<string, CSBagItemData> Dic = CSBagItemData.GetBagItem((int)EBagItemType.e_RuneLight);
            if (Dic == null)
            {
                return;
            }
            // When both names are equal, no entry is changed.
            if (sAddRuneName == sDelRuneName)
            {
                return;
            }
            if (Dic.ContainsKey(sAddRuneName))
            {
                CSRuneListItem.UpdateItemInfo(Dic[sAddRuneName]);
            }
            else
            {
                CSRuneListItem item = CSRuneListItem.GetItem(sAddRuneName);
                if (item != null)
                {
                    item.DestroyItem();
                    m_lstItem.Remove(item);
                }
            }

            if (Dic.ContainsKey(sDelRuneName))
            {
                CSRuneListItem.UpdateItemInfo(Dic[sDelRuneName]);
            }
            else
            {
                CSRuneListItem item = CSRuneListItem.GetItem(sDelRuneName);
                if (item != null)
                {
                    item.DestroyItem();
                    m_lstItem.Remove(item);
                }
            }
        }

        /// <summary>
        /// A non-null obj replaces the cached window and part. A null obj reuses the cached window
        /// but goes on only when uPart matches the cached part. For example, after opening with
        /// part 2, a call with (null, hero, 3) returns early, while (null, hero, 2) refreshes the
        /// window.
        /// </summary>
        public void RetRuneWndInfo(UnityEngine.GameObject obj, string sHeroName,int uPart)
        {
            if (obj == null && m_goRuneWnd == null)
            {
                return;
            }
            if (obj == null)
            {
                obj = m_goRuneWnd;
            }
            else
            {
                m_uCurPart = uPart;
                m_goRuneWnd = obj;
            }

            if (uPart != m_uCurPart)
            {
                return;
            }


            int uRuneState = CSHeroMain.RetRuneState(sHeroName, uPart);
            string sRuneName = "";
            string sInlayRuneName = "";
            // Stays all null unless a suit config is found, and is still passed on as is.
            string[] arrPropertyValue = new string[4];
            int uRuneCount = 0;
            string sRuneDes = "";
            CSHeroRuneData heroRune = CSHeroRuneData.GetData(sHeroName);

            if (heroRune != null)
            {
                // The value "none" is treated as an empty slot; the window then gets only the
                // state, with empty names, count 0 and no description.
                if (heroRune.GetRuneNameByPart(uPart) != "none")
                {
                    sInlayRuneName = heroRune.GetRuneNameByPart(uPart);
                    uRuneCount = heroRune.GetRuneCountByPart(uPart);
                    CSBaseItemCfg item = CSBaseItemCfg.GetData(sInlayRuneName);
                    // sRuneName keeps the config key while sInlayRuneName becomes display text, so
                    // the suit lookup below has to use sRuneName.
                    sRuneName = sInlayRuneName;
                    if (item != null)
                    {
                        sInlayRuneName = item.f_sDisPlayName;
                        sRuneDes = item.f_sItemDes;
                    }
                    string sRuneSuitName = "";
                    // The suit is looked up by the rune name, since sInlayRuneName has already
                    // been replaced by f_sDisPlayName when the item config exists.
                    CSRuneSuitCfg cfg = CSRuneSuitCfg.GetDataByRuneName(sRuneName);
                    if (cfg != null)
                    {
                        sRuneSuitName = cfg.f_sDisPlayName;
                        // The shown name becomes "<rune display name>.<suit display name>".
                        sInlayRuneName += "." + sRuneSuitName;
                        CSRuneSuitPropertyCfg propertycfg = CSRuneSuitPropertyCfg.GetData(cfg.f_sSuitName);
                        // Reads exactly four suit values, so propertycfg must exist and
                        // f_arrProValue must hold at least four entries.
                        for (int i = 0; i < 4; i++)
                        {
                             arrPropertyValue[i] = propertycfg.f_sProType + "  +  " + propertycfg.f_arrProValue[i];
                        }
                        
                    }
                }
            }
            
            CSDll2Unity.RetRuneWndInfo(obj, uRuneState, sRuneName, sInlayRuneName, arrPropertyValue, uRuneCount, sRuneDes);
            
        }
    }
}
