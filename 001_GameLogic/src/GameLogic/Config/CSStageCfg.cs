/*
 * Per-stage display settings from "Hero/StageCfg", keyed by integer stage: icon, colour, level
 * text, and in-battle and out-of-battle quality frame textures. While loading, it also builds a
 * list of the stage numbers whose open-new-skill cell is 1. That list is exposed as
 * f_lstOpenSkillStage, so callers can find the skill-unlocking stages without fetching each
 * record.
 */
using UnityEngine;
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSStageCfg
    {
        private int m_uStage;//阶数
        private string m_sIcon;//对应图片
        private string m_sColor;//颜色
        private int m_uOpenNewSkill;//开启新技能
        private string m_slevel;//进阶 程度
        private string m_sInBattleQuality;//战斗中品质边框贴图
        private string m_sOutBattleQuality;//战斗外品质边框贴图

        private static Dictionary<int, CSStageCfg> m_dictTextData =
        new Dictionary<int, CSStageCfg>();

        private static List<int> ms_lstOpenSkillStage = new List<int>();

        static CSStageCfg()
        {
            Load("Hero/StageCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> TxtData;
            TxtData = CSCfgLoad.LoadTxtData(fileName);

            for (int i = 1; i < TxtData.Count; i++)
            {
                CSStageCfg CSArouserCfg = new CSStageCfg();
                CSArouserCfg.m_uStage = int.Parse(TxtData[i]["阶数"]);
                CSArouserCfg.m_sIcon = TxtData[i]["对应图片"];
                CSArouserCfg.m_sColor = TxtData[i]["颜色"];
                CSArouserCfg.m_uOpenNewSkill = int.Parse(TxtData[i]["开启新技能"]);
                CSArouserCfg.m_slevel = TxtData[i]["进阶程度"];
                CSArouserCfg.m_sInBattleQuality = TxtData[i]["战斗中品质边框贴图"];
                CSArouserCfg.m_sOutBattleQuality = TxtData[i]["战斗外品质边框贴图"];

                // Only the exact value 1 counts; 0, 2 or any other integer leaves the stage out.
                // Stages are added in file order, and a repeated stage number with 1 is added
                // twice.
                if (CSArouserCfg.m_uOpenNewSkill == 1)
                {
                    ms_lstOpenSkillStage.Add(CSArouserCfg.m_uStage);
                }

                m_dictTextData[CSArouserCfg.m_uStage] = CSArouserCfg;
            }
        }

        /// <summary>
        /// A stage with no row throws KeyNotFoundException.
        /// </summary>
        public static CSStageCfg GetData(int uStage)
        {
            return m_dictTextData[uStage];
        }

        /// <summary>
        /// Returns the live list, which is shared by all callers.
        /// </summary>
        public static List<int> f_lstOpenSkillStage                    { get { return ms_lstOpenSkillStage;    } }

        public int f_uStage{get{return m_uStage;}}
        public string f_sIcon { get { return m_sIcon; } }
        public string f_sColor { get { return m_sColor; } }
        public string f_slevel { get { return m_slevel; } }
        public string f_sInBattleQuality { get { return m_sInBattleQuality; } }
        public string f_sOutBattleQuality { get { return m_sOutBattleQuality; } }





    }
}
