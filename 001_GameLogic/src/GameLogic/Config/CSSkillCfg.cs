/*
 * Loads skill rows from "Fight/Skill/SkillCfg" into a dictionary keyed by skill name. It also
 * records every loaded name, in file order, in a static list. Each record carries a description,
 * picture-in-picture prefab and animation names, the consumed item and its count, and two icon
 * names for the normal and resource-short states. GetData fetches one skill, and f_lstSkillNames
 * lets callers walk all of them.
 */
using UnityEngine;
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSSkillCfg
    {
        private string m_sSkillName;//技能名
        private string m_sSkillDesc;//技能描述
        private string m_sPIPPrafabName;//画中画预设
        private string m_sPIPAniName;//技能发射动画名
        private string m_sConsumeItem;//消耗物品
        private int m_uConsumeCount;//消耗物品数量
        private string m_sNormalPropn;//正常道具图标
        private string m_sDisabledPropn;//资源不足道具图标

        private static Dictionary<string, CSSkillCfg> m_dictTextData =
            new Dictionary<string, CSSkillCfg>();

        /// <summary>
        /// Keeps the file's row order and, unlike the dictionary, keeps duplicates. A name
        /// appearing twice is listed twice, while GetData returns only the later row. Each further
        /// call to Load appends its names again.
        /// </summary>
        private static List<string> ms_lstSkillName = new List<string>();

        static CSSkillCfg()
        {
            Load("Fight/Skill/SkillCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> TxtData;
            TxtData = CSCfgLoad.LoadTxtData(fileName);

            for (int i = 1; i < TxtData.Count; i++)
            {
                CSSkillCfg CSSkillCfg = new CSSkillCfg();
                CSSkillCfg.m_sSkillName = TxtData[i]["技能名"];
                CSSkillCfg.m_sSkillDesc = TxtData[i]["技能描述"];
                CSSkillCfg.m_sPIPPrafabName = TxtData[i]["画中画预设"];
                CSSkillCfg.m_sPIPAniName = TxtData[i]["画中画动画名"];
                CSSkillCfg.m_sConsumeItem = TxtData[i]["消耗物品"];
                // int.Parse throws FormatException on an empty or non-integer cell, which aborts
                // loading of all later rows.
                CSSkillCfg.m_uConsumeCount = int.Parse(TxtData[i]["消耗物品数量"]);
                CSSkillCfg.m_sNormalPropn = TxtData[i]["未消耗时道具图标"];
                CSSkillCfg.m_sDisabledPropn = TxtData[i]["已消耗时道具图标"];
                
                ms_lstSkillName.Add(CSSkillCfg.m_sSkillName);

                m_dictTextData[CSSkillCfg.m_sSkillName] = CSSkillCfg;
            }
        }

        /// <summary>
        /// An unknown name throws KeyNotFoundException, while names taken from f_lstSkillNames are
        /// always present.
        /// </summary>
        public static CSSkillCfg GetData(string sSkillIndex)
        {
            return m_dictTextData[sSkillIndex];
        }

        /// <summary>
        /// Exposes the live list, so a caller adding or removing entries changes what every other
        /// caller sees.
        /// </summary>
        public static List<string> f_lstSkillNames                  { get { return ms_lstSkillName;         } }
        public string f_sSkillName                                  { get { return m_sSkillName;            } }
        public string f_sSkillDesc                                  { get { return m_sSkillDesc;            } }
        public string f_sPIPPrafabName                              { get { return m_sPIPPrafabName;        } }
        public string f_sPIPAniName                                 { get { return m_sPIPAniName;           } }
        public string f_sConsumeItem                                { get { return m_sConsumeItem;          } }
        public int f_uConsumeCount                                  { get { return m_uConsumeCount;         } }
        public string f_sNormalPropn                                { get { return m_sNormalPropn;          } }
        public string f_sDisabledPropn                              { get { return m_sDisabledPropn;        } }





    }
}
