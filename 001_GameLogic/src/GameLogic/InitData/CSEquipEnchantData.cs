/*
 * Holds enchant progress for each hero and item in a static map keyed by hero name, then item
 * name. UpdateHeroEnchantMsg creates or overwrites an entry and derives the points needed from the
 * hero's current stage and the enchant config. GetHeroEnchantMsg finds the item for an equipment
 * slot through the hero advance config, while GetHeroEnchantMsgByName looks it up directly. Both
 * return null when nothing has been recorded.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Item.Equip;
using GameLogic.Config;

namespace GameLogic.InitData
{
    public class CSEquipEnchantData
    {
        #region 成员变量

        /// <summary>
        /// 英雄附魔信息
        /// sHeroName_sItemName:信息
        /// </summary>
        static Dictionary<string, Dictionary<string, CSEquipEnchantData>> ms_dcitHeroEnchant = new Dictionary<string, Dictionary<string, CSEquipEnchantData>>();

        //英雄名
        string m_sHeroName;
        //物品名
        string m_sItemName;
        //附魔等级
        int m_uEnchantLevel;
        //附魔值
        int m_uEnchantPoints;
        //升级附魔等级所需附魔值
        int m_uEnchantNeedPoints;
        //是否满级
        bool m_bIsMaxLevel;

        #endregion //成员变量


        #region 属性

        public string f_sHeroName
        {
            get
            {
                return m_sHeroName;
            }
        }

        public string f_sItemName
        {
            get
            {
                return m_sItemName;
            }
        }

        //附魔等级
        public int f_uEnchantLevel
        {
            get
            {
                return m_uEnchantLevel;
            }
        }

        //附魔值
        public int f_uEnchantPoints
        {
            get
            {
                return m_uEnchantPoints;
            }
        }

        //升级附魔等级所需附魔
        public int f_uEnchantNeedPoints
        {
            get
            {
                return m_uEnchantNeedPoints;
            }
        }

        public bool f_bMaxLevel
        {
            get
            {
                return m_bIsMaxLevel;
            }
        }

        #endregion //属性

        public static void UpdateHeroEnchantMsg(string sHeroName, string sItemName, int uEnchantLevel, int uEnchantPoints)
        {
            // Entries are created once and then reused, so repeat calls overwrite the same object
            // and references handed out earlier see the new values.
            if (!ms_dcitHeroEnchant.ContainsKey(sHeroName))
            {
                Dictionary<string, CSEquipEnchantData> dicHeroEnchant = new Dictionary<string, CSEquipEnchantData>();
                ms_dcitHeroEnchant[sHeroName] = dicHeroEnchant;
            }

            if (!ms_dcitHeroEnchant[sHeroName].ContainsKey(sItemName))
            {
                CSEquipEnchantData newHeroEnchant = new CSEquipEnchantData();
                ms_dcitHeroEnchant[sHeroName][sItemName] = newHeroEnchant;
            }
            Debug.Log(sHeroName);
            // The hero must already exist in CSHeroData. Its stage picks the stage name that is
            // passed, together with the enchant level, to the enchant config.
            int uHeroStage = CSHeroData.GetHeroData(sHeroName).f_uHeroStage;

            CSEquipEnchantData heroEnchantData = ms_dcitHeroEnchant[sHeroName][sItemName];
            heroEnchantData.m_sHeroName = sHeroName;
            heroEnchantData.m_sItemName = sItemName;
            heroEnchantData.m_uEnchantLevel = uEnchantLevel;
            heroEnchantData.m_uEnchantPoints = uEnchantPoints;
            heroEnchantData.m_uEnchantNeedPoints = CSEquipEnchantCfg.GetData(CSHeroAdvance.ms_arrStageName[uHeroStage], uEnchantLevel).f_uNeedPoints;
            // Worked case: if the row for this level needs 100 points, holding 120 sets the flag
            // to true and holding 80 sets it to false.
            heroEnchantData.m_bIsMaxLevel = (heroEnchantData.m_uEnchantNeedPoints <= heroEnchantData.m_uEnchantPoints);
            UnityEngine.Debug.Log(sHeroName + " " + sItemName + " " + uEnchantLevel + " " + uEnchantPoints);
        }

        //参数：部位
        //返回：所需数据
        //以附魔位置得到所需数据
        public static CSEquipEnchantData GetHeroEnchantMsg(string sHeroName, int uPart)
        {
            // The slot is resolved through the advance config row keyed as hero name, underscore,
            // current stage, so a hero at stage 2 uses name_2. An item recorded for a different
            // stage can only be reached by name.
            int uHeroState = CSHeroData.GetHeroData(sHeroName).f_uHeroStage;
            string sItemName = CSHeroAdvanceCfg.GetData(sHeroName + "_" + uHeroState).GetNeedItemName(uPart); 
            
            if (ms_dcitHeroEnchant.ContainsKey(sHeroName) && ms_dcitHeroEnchant[sHeroName].ContainsKey(sItemName))
            {
                return ms_dcitHeroEnchant[sHeroName][sItemName];
            }
            return null;
        }

        //参数1：英雄名称
        //参数2：物品名称
        //返回所需数据
        //以物品名称得到所需数据
        public static CSEquipEnchantData GetHeroEnchantMsgByName(string sHeroName, string sItemName)
        {
            // Skips the stage lookup, so unlike GetHeroEnchantMsg it does not read CSHeroData.
            if (ms_dcitHeroEnchant.ContainsKey(sHeroName) && ms_dcitHeroEnchant[sHeroName].ContainsKey(sItemName))
            {
                return ms_dcitHeroEnchant[sHeroName][sItemName];
            }
            return null;
        }

        //清空数据
        public static void ClearData()
        {
            if (ms_dcitHeroEnchant != null)
            {
                ms_dcitHeroEnchant.Clear();
            }
        }
    }
}
