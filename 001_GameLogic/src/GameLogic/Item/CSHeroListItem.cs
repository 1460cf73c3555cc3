/*
 * Builds and refreshes the individual rows of the hero list. ShowItem keeps one row object per
 * display index in a static map and reuses it across list builds. It points the row at the hero
 * and the content object, then calls CreateItem and UpDateItem in that order. CreateItem attaches
 * a HeroListItem parent object under the content and picks the summoned or unsummoned child.
 * UpDateItem gathers config, hero, stone and equipment data and sends it to the view, while the
 * static UpDateItem refreshes an existing parent object for one hero without using the map.
 */
#region 命名空间引用

using System;
using System.Collections.Generic;
using GameLogic.InitData;
using UnityEngine;
using GameLogic.Config;

using GameLogic.Framework;
#endregion 命名空间引用
namespace GameLogic.Item { 
    class CSHeroListItem
    {
        /// <summary>
        /// Row objects keyed by display index; ShowItem creates entries on demand and reuses them
        /// on later builds.
        /// </summary>
        private static Dictionary<int, CSHeroListItem> ms_dicHeroItems;
        private GameObject m_goContent;
        private GameObject m_goParentItem;
        private GameObject m_goItem;

        private string m_sHeroName;
        private string m_sImgId;
        private string m_sHeroDisPlayName;
        private string m_sStageImgId;
        private int m_uStarLevel;
        private int m_uLevel;
        private int m_uStage;
        private int m_uStoneNum;
        private int m_uMaxStoneNum;

        /// <summary>
        /// Six equipment slots keyed 0 to 5, refilled on every UpDateItem.
        /// </summary>
        private Dictionary<int, string> m_dicEguipItemName=new Dictionary<int,string>();

        private bool m_bSunmmon;

        static CSHeroListItem()
        {
            ms_dicHeroItems = new Dictionary<int, CSHeroListItem>();
        }

        /// <summary>
        /// 创建一个英雄条目
        /// </summary>
        private void CreateItem()
        {
			// The parent object is created only while no child has been picked yet. A reused row
			// keeps its existing parent and only reattaches it and re-selects its child.
			if (m_goItem==null)
			{
                m_goParentItem= GameLogic.Framework.I_Unity2Dll.CreateGameObject("HeroListItem");
			}

            SCR_HeroListParentItem parentSrc = m_goParentItem.GetComponent<SCR_HeroListParentItem>();
            
            // The child is chosen before SetShowChildren runs, using the summon flag set by
            // ShowItem.
            m_goItem = parentSrc.GetShowChildren(m_bSunmmon);

            // Reparenting with zero position and unit scale places the row at the content origin
            // with no inherited scaling.
            m_goParentItem.transform.parent = m_goContent.transform;
            m_goParentItem.transform.localPosition = Vector3.zero;
            m_goParentItem.transform.localScale = Vector3.one;
            m_goParentItem.SetActive(true);

            parentSrc.SetShowChildren(m_bSunmmon);
        }
        private void UpDateItem()
        {
            #region 发送英雄列表条目所需数据（头像 星级 等级 碎片数量 装备）

            CSSoldierCfg HeroData = CSSoldierCfg.GetData(m_sHeroName);
            CSCardSpriteCfg CardData = CSCardSpriteCfg.GetData(m_sHeroName);
            CSHeroData heroData = CSHeroData.GetHeroData(m_sHeroName);
            Dictionary<int, string> dicEquipMsg = CSInitHeroData.GetHeroEquipInlayMsg(m_sHeroName);

            m_sImgId = (m_bSunmmon)?CardData.f_sSelectSprite : CardData.f_sSelectUnSprite; 
            m_sHeroDisPlayName = HeroData.f_sDisplayName;
            // Without hero data, as for an unsummoned hero, star, stage and level default to 1.
            m_uStarLevel = (heroData != null) ? heroData.f_uStarLevel : 1;
            m_uStage = (heroData != null) ? heroData.f_uHeroStage : 1;
            m_uLevel = (heroData != null) ? heroData.f_uCurHeroLevel : 1;
            m_sStageImgId = "1";

            CSHeroSoulStoneCfg soulStoneData = CSHeroSoulStoneCfg.GetData(m_sHeroName, m_uStarLevel);
            // Summoned rows count the rising-star stone for the current star level; unsummoned
            // rows count the summon stone. With no soul stone row, both the count and the maximum
            // are 0.
            m_uStoneNum = (soulStoneData != null) ? ((m_bSunmmon) ? (CSBagItemData.GetItemCount(soulStoneData.f_sRisingStarNeedStoneName)) : (CSBagItemData.GetItemCount(soulStoneData.f_sSummonStoneName))) : 0;
            m_uMaxStoneNum =(soulStoneData != null) ? ((m_bSunmmon) ? soulStoneData.f_sRisingStarNeedStoneNum : soulStoneData.f_uSummonStoneNum):0;

            m_dicEguipItemName.Clear();
            // Stage quality is read for every row, including unsummoned ones that use the default
            // stage 1.
            string sTakeOutBattleQuality = CSStageCfg.GetData(m_uStage).f_sOutBattleQuality;
			
            // Inlay slots are keyed 1 to 6 while this map uses 0 to 5; an empty slot gets the
            // marker none.
            for (int i = 0; i < 6; i++)
            {
                if (dicEquipMsg == null || !dicEquipMsg.ContainsKey(i + 1))
                {
                    m_dicEguipItemName.Add(i, "none");
                }
                else
                {
                    m_dicEguipItemName.Add(i, dicEquipMsg[i + 1]);
                }
            }

            if (m_bSunmmon)
            {
                CSDll2Unity.SetHeroListSummonItemMsg(m_goItem, m_sHeroName, m_sHeroDisPlayName, m_sImgId,
                    m_uStarLevel, m_uLevel, m_sStageImgId, m_dicEguipItemName, sTakeOutBattleQuality);
            }
            else
            {
                CSDll2Unity.SetHeroListUnSummonItemMsg(m_goItem, m_sHeroName, m_sHeroDisPlayName, m_sImgId,
                    m_uStoneNum, m_uMaxStoneNum);
            }

            // Registers the row with the view after its data has been set.
            CSDll2Unity.AddShowHeroList(m_goItem);
            #endregion
        }

        /// <summary>
        /// 更新英雄条目
        /// </summary>
        public static void UpDateItem(string sHeroName, GameObject goParentItem)
        {
            #region	传GameObject

            // Summoned means the name occurs anywhere in the comma-joined string of unlocked
            // heroes; this is a substring test, not a split into names.
            bool bSummon = false;
            string sAllHeroName = CSInitHeroData.GetAllUnlockedHeroName();
            if (sAllHeroName.Contains(sHeroName))
            {
                bSummon = true;
            }
            SCR_HeroListParentItem parentSrc=goParentItem.GetComponent<SCR_HeroListParentItem>();
            // Here the child is switched before it is fetched. The row is not registered through
            // AddShowHeroList, so this call only refreshes an existing object.
            parentSrc.SetShowChildren(bSummon);

            GameObject goItem = parentSrc.GetShowChildren(bSummon) ;
			  
			CSSoldierCfg HeroData = CSSoldierCfg.GetData(sHeroName);
            CSCardSpriteCfg CardData = CSCardSpriteCfg.GetData(sHeroName);
           
            string sHeroDisPlayName = HeroData.f_sDisplayName;
			
			string sImgId;
            int uStarLevel ;
            int uStage;
            int uLevel ;
            
			string sStageImgId;
			if (bSummon==true)
			{
                CSHeroData heroData = CSHeroData.GetHeroData(sHeroName);
                Dictionary<int, string> dicEquipMsg = CSInitHeroData.GetHeroEquipInlayMsg(sHeroName);
                sImgId = CardData.f_sSelectSprite;
                uStarLevel = (heroData != null) ? heroData.f_uStarLevel : 1;
                uStage = (heroData != null) ? heroData.f_uHeroStage : 1;
                uLevel = (heroData != null) ? heroData.f_uCurHeroLevel : 1;
                sStageImgId = "1";

                CSHeroSoulStoneCfg soulStoneData = CSHeroSoulStoneCfg.GetData(sHeroName, uStarLevel);
                int uStoneNum = (soulStoneData != null) ? CSBagItemData.GetItemCount(soulStoneData.f_sRisingStarNeedStoneName) : 0;
                int uMaxStoneNum = (soulStoneData != null) ? soulStoneData.f_sRisingStarNeedStoneNum : 0;
                Dictionary<int, string> dicEquipItemName = new Dictionary<int, string>();
                string sTakeOutBattleQuality = CSStageCfg.GetData(uStage).f_sOutBattleQuality;
				
                for (int i = 0; i < 6; i++)
                {
                    if (dicEquipMsg == null || !dicEquipMsg.ContainsKey(i + 1))
                    {
                        dicEquipItemName.Add(i, "none");
                    }
                    else
                    {
                        CSBaseItemCfg cfg = CSBaseItemCfg.GetData(dicEquipMsg[i + 1]);
                        dicEquipItemName.Add(i, dicEquipMsg[i + 1]);
                    }
                }

                CSDll2Unity.SetHeroListSummonItemMsg(goItem, sHeroName, sHeroDisPlayName, sImgId,
                    uStarLevel, uLevel, sStageImgId, dicEquipItemName, sTakeOutBattleQuality);
			}else{
				sImgId = CardData.f_sSelectUnSprite;
                // Unsummoned heroes use the star 1 soul stone row and its summon stone; with no
                // row the count and the requirement are both 0.
                CSHeroSoulStoneCfg soulStoneData = CSHeroSoulStoneCfg.GetData(sHeroName, 1);
                int uStoneNum = (soulStoneData != null) ? CSBagItemData.GetItemCount(soulStoneData.f_sSummonStoneName) : 0;
                int uMaxStoneNum = (soulStoneData != null) ? soulStoneData.f_uSummonStoneNum : 0;
                CSDll2Unity.SetHeroListUnSummonItemMsg(goItem, sHeroName, sHeroDisPlayName, sImgId,
                    uStoneNum, uMaxStoneNum);
			}

            #endregion
        }
        /// <summary>
        /// Destroys only the shown child; the parent object and the map entry remain.
        /// </summary>
        public void DestroyItem()
        { 
            GameObject.Destroy(m_goItem);
        }
        /// <summary>
        /// Fields are set before CreateItem so it picks the right child. CreateItem must run before
        /// UpDateItem because UpDateItem writes into the child that CreateItem selects.
        /// </summary>
        public static CSHeroListItem ShowItem(int uIndex, string sHeroName,GameObject goContent,bool bSunmmon)
        {
            if (!ms_dicHeroItems.ContainsKey(uIndex))
            {
                CSHeroListItem heroItem = new CSHeroListItem();
                ms_dicHeroItems.Add(uIndex, heroItem);
            }

            ms_dicHeroItems[uIndex].m_sHeroName = sHeroName;
            ms_dicHeroItems[uIndex].m_bSunmmon = bSunmmon;
            ms_dicHeroItems[uIndex].m_goContent = goContent;

            ms_dicHeroItems[uIndex].CreateItem();
            ms_dicHeroItems[uIndex].UpDateItem();

            return ms_dicHeroItems[uIndex];
        }
    }
}
