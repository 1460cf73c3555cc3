/*
 * Loads crafting recipes from "Item/Equip/EquipComplex", where each row names an equipment piece,
 * one material and the amount needed. Rows are grouped into a list per equipment name in file
 * order, so one equipment entry holds all of its materials. RetBottomItem and GetData read those
 * lists, and RetComplexChipInfo pairs each required amount with the player's bag count and sends
 * them out through CSDll2Unity.
 */
using System.Collections.Generic;
using GameLogic.Framework;
using UnityEngine;
using GameLogic.InitData;
using GameEngine.Loader;

namespace GameLogic.Config
{
    public class CSEquipComplexCfg
    {
        private string m_sEquipName;       //装备名字
        private string m_sItemName;        //碎片名字
        private int m_uItemCount;       //碎片数量

        //<装备名字，底图物品配置数据>
        private static Dictionary<string, List<CSEquipComplexCfg>> m_dictTextData = null;

        static CSEquipComplexCfg()
        {
            m_dictTextData = new Dictionary<string, List<CSEquipComplexCfg>>();

            Load("Item/Equip/EquipComplex");
        }

        public static void Load(string fileName)
        {
            //打开TXT
            List<Dictionary<string, string>> list = CSCfgLoad.LoadTxtData(fileName);

            for (int i = 1; i < list.Count; i++)
            {
                CSEquipComplexCfg item = new CSEquipComplexCfg();

                item.m_sEquipName = list[i]["合成装备名称"];
                item.m_sItemName = list[i]["材料物品名称"];
                item.m_uItemCount = int.Parse(list[i]["材料数量"]);

                // Creates the list on the first row for an equipment name; later rows for the same
                // name add to it instead of replacing it.
                if (!m_dictTextData.ContainsKey(item.m_sEquipName))
                {
                    m_dictTextData[item.m_sEquipName] = new List<CSEquipComplexCfg>();
                }

                m_dictTextData[item.m_sEquipName].Add(item);
            }
        }
        //检索底图中的物品
        public static List<string> RetBottomItem(string sEquipName)
        {
            List<string> lstItemName = new List<string>();
            List<CSEquipComplexCfg> lstItemNeed= GetData(sEquipName);

            if (lstItemNeed != null)
            {
                for (int i = 0; i < lstItemNeed.Count; i++)
                {
                    lstItemName.Add(lstItemNeed[i].f_sItemName);
                }
            }

            return lstItemName;
        }
        //查询碎片合成装备表并返回所有合成信息
        public static List<CSEquipComplexCfg> GetData(string sName)
        {
            if (!m_dictTextData.ContainsKey(sName))
            {
                return null;
            }

            return m_dictTextData[sName];
        }
        /// <summary>
        /// 得到碎片兑换合成表的所有数据
        /// </summary>
        public static Dictionary<string, List<CSEquipComplexCfg>> GetEquipComplexData()
        {
            // Exposes the whole live dictionary, so callers can read and also change every recipe
            // list.
            return m_dictTextData;
        }
        //Dll读取底图物品配置的信息
        public static void RetComplexChipInfo(string sEquipName)
        {
            CSDll2Unity.RetComplexChipInfoBegin();

            if (m_dictTextData.ContainsKey(sEquipName))
            {
                for (int i = 0; i < m_dictTextData[sEquipName].Count; i++)
                {
                    string sItemName = m_dictTextData[sEquipName][i].m_sItemName;
                    int sItemCount = m_dictTextData[sEquipName][i].m_uItemCount;
                    // The owned count comes from the hero's bag at call time, so each call reports
                    // current inventory beside the fixed requirement.
                    int nCount = CSInitHeroData.GetBagItemCount(sItemName);
                    CSDll2Unity.RetComplexChipInfo(sItemName, sItemCount, nCount);
                }
            }
            CSDll2Unity.RetComplexChipInfoEnd();
        }

        public string f_sEquipName
        {
            get { return m_sEquipName; }
        }

        public string f_sItemName
        {
            get { return m_sItemName; }
        }

        public int f_uItemCount
        {
            get { return m_uItemCount; }
        }
    }
}
