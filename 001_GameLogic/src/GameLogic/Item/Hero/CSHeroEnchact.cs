/*
 * Prepares hero and equipment data for the enchant screen. SetEnchactHeroList walks the unlocked
 * heroes and sends parallel lists of name, death sprite, star and level. RetEnchantEquip sends
 * five parallel lists for equipment slots 1 to 6, filling inlaid slots from the advance config of
 * the current stage and leaving the others empty. RetEnchantEquipItemMsg works out the enchant
 * level, points and needed points for one item and only writes them to the log.
 */
#region 命名空间引用
using System;
using System.Collections.Generic;
using GameLogic.InitData;

using GameLogic.Item.Equip;
using UnityEngine;
using GameLogic.Config;
using GameLogic.Rpc;
using GameLogic.Framework;

#endregion 命名空间引用

namespace GameLogic.Item.Hero
{
    class CSHeroEnchact
    {
        static CSHeroEnchact()
        { 
			
        }
        
        #region
        /// <summary>
        /// 设置英雄列表
        /// </summary>
        public static void SetEnchactHeroList()
        {
            //读内存
            string sAllHeroName = CSInitHeroData.GetAllUnlockedHeroName();
            // The unlocked names come as one comma-separated string.
            string[] arrHeroName = sAllHeroName.Split(',');

            List<string> lstHeroName = new List<string>();
            List<string> lstDeathSprite = new List<string>();
            List<int> lstStateLevel = new List<int>();
            List<int> lstLevel = new List<int>();

            for (int i = 0; i < arrHeroName.Length; i++)
            {
                #region 发送英雄列表所需数据（精英猎手 攻速减慢 5/5 99 ）

                //读配表
                CSHeroData m_dicHeroData = CSHeroData.GetHeroData(arrHeroName[i]);
                // A hero without data counts as star, stage and level 1.
                int uStar = (m_dicHeroData == null) ? 1 : m_dicHeroData.f_uStarLevel;;
                int uStage = (m_dicHeroData == null) ? 1 : m_dicHeroData.f_uHeroStage;;
                int uLevel = (m_dicHeroData == null) ? 1 : m_dicHeroData.f_uCurHeroLevel;

                CSCardSpriteCfg cardData = CSCardSpriteCfg.GetData(arrHeroName[i]);
                CSHeroSoulStoneCfg soulStoneData = CSHeroSoulStoneCfg.GetData(arrHeroName[i], uStar);
                Dictionary<int, string> dicEquipMsg = CSInitHeroData.GetHeroEquipInlayMsg(arrHeroName[i]);

                string sSprite = cardData.f_sDeathSprite;

                lstHeroName.Add(arrHeroName[i]);
                lstDeathSprite.Add(sSprite);
                // Despite its name, this list carries the star level.
                lstStateLevel.Add(uStar);
                lstLevel.Add(uLevel); 

                #endregion
            }
           // All four lists hold one entry per unlocked name, in the same order.
           CSDll2Unity.SetEnchactHeroList(lstHeroName, lstDeathSprite, lstStateLevel, lstLevel); 
        }

        /// <summary>
        /// 设置英雄的镶嵌装备的信息
        /// </summary>
        public static void RetEnchantEquip(string sHeroName)
        {
            int uStage = CSHeroData.GetHeroData(sHeroName).f_uHeroStage;//进阶
            CSHeroAdvanceCfg heroAdvanceData = CSHeroAdvanceCfg.GetData(sHeroName + "_" + uStage);//hero_advance
            Dictionary<int, string> dicEquipMsg = CSInitHeroData.GetHeroEquipInlayMsg(sHeroName);
            List<string> lstItemColorID = new List<string>();
            List<string> lstQualityImageID = new List<string>();  
            List<string> lstItemName = new List<string>();
            List<int> lstLevel = new List<int>();
            List<bool> lstIsInlay=new List<bool>();
            // Every slot adds one entry to each list, so all five lists have six entries and index
            // i-1 belongs to slot i.
            for (int i = 1; i <= 6; i++)
            {
                // Defaults for slots without inlaid equipment: empty name and icons, level 0, not
                // inlaid.
                int uLevel=0;
                string sColorIconId = "",sQualityIconId="";
                bool bIsInlay=false;//是否英雄已经镶嵌                
                string sItemName="";//部件名称

                if (dicEquipMsg != null && dicEquipMsg.ContainsKey(i))
                {
                    // The name comes from the stage's advance config for that slot, not from the
                    // stored inlay data.
                    sItemName = heroAdvanceData.GetNeedItemName(i);
                    CSEquipEnchantData heroEnchantData = CSEquipEnchantData.GetHeroEnchantMsg(sHeroName, i);
                    CSBaseItemCfg itemMsg = CSBaseItemCfg.GetData(sItemName);
                    // A slot with no enchant record shows level 0.
                    uLevel = (heroEnchantData == null) ? 0 : heroEnchantData.f_uEnchantLevel;
                    sColorIconId = itemMsg.f_sColorIconId;
                    sQualityIconId = itemMsg.f_sQualityImageId;
                    bIsInlay = true;
                }

                lstItemName.Add(sItemName);//device_itemdatabaseinfo
                lstItemColorID.Add(sColorIconId);//icon_colorique
                lstQualityImageID.Add(sQualityIconId);//icon_qualityborder
                lstLevel.Add(uLevel);//(hero_enchant
                lstIsInlay.Add(bIsInlay);//镶嵌的索引
            }
            CSDll2Unity.SetEnchantEquip(lstItemName, lstItemColorID, lstQualityImageID, lstLevel, lstIsInlay);
        }

        /// <summary>
        /// 设置英雄装备的附魔信息
        /// </summary>
        public static void RetEnchantEquipItemMsg(string sHeroName, string sItemName)
        {
            int uStage = CSHeroData.GetHeroData(sHeroName).f_uHeroStage;//进阶
            CSEquipEnchantData heroEnchantData = CSEquipEnchantData.GetHeroEnchantMsgByName(sHeroName, sItemName);
            int uEnchantLevel = (heroEnchantData == null) ? 0 : heroEnchantData.f_uEnchantLevel;
            int uEnchantPoints = (heroEnchantData == null) ? 0 : heroEnchantData.f_uEnchantPoints;
            int uEnchantNeedPoints;
            // With no enchant record yet, the needed points are read from the enchant config by
            // stage name and level 0. The stage indexes ms_arrStageName directly, so it must be 0
            // to 11.
            if (heroEnchantData == null)
            {
                uEnchantNeedPoints = CSEquipEnchantCfg.GetData(GameLogic.Item.Equip.CSHeroAdvance.ms_arrStageName[uStage], uEnchantLevel).f_uNeedPoints;
            }
            else
            {
               uEnchantNeedPoints = heroEnchantData.f_uEnchantNeedPoints;
            }
            
            // A hero with no enchant record counts as not at max level.
            bool bIsMaxLevel= (heroEnchantData==null)?false: heroEnchantData.f_bMaxLevel;
            // The values are only logged; nothing is sent to the view.
            Debug.Log(uEnchantPoints + " " + bIsMaxLevel + " " + uEnchantLevel);
        }
        #endregion region
    }
}
