/*
 * Holds per-hero sector damage range and angle settings from "Hero/HurtRange/SectorHurtRangeCfg".
 * The static constructor loads them into a name-keyed dictionary before any member is used. Each
 * row stores base, star-up and stage-up distances and angles as raw strings, which callers read
 * through the f_u properties and must parse themselves. GetData returns null for a hero with no
 * row.
 */
using UnityEngine;
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSSectorHertRangeCfg
    {
        private string m_sHeroName;//名字
        private string m_sBaseHurtRange;//自身距离
        private string m_sStarHurtRange;//升星距离
        private string m_sStageHurtRange;//进阶距离
        private string m_sBaseHurtAngle;//自身角度
        private string m_sStarHurtAngle;//升星角度
        private string m_sStageHurtAngle;//进阶角度

        private static Dictionary<string, CSSectorHertRangeCfg> m_dictTextData =
        new Dictionary<string, CSSectorHertRangeCfg>();

        /// <summary>
        /// 扇形伤害范围配置
        /// </summary>
        static CSSectorHertRangeCfg()
        {
            Load("Hero/HurtRange/SectorHurtRangeCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> TxtData;
            TxtData = CSCfgLoad.LoadTxtData(fileName);

            // Row 0 is skipped and a repeated hero name keeps only the last row. A row missing any
            // of the seven columns throws and stops the rest of the load.
            for (int i = 1; i < TxtData.Count; i++)
            {
                CSSectorHertRangeCfg CSSectorHertRangeCfg = new CSSectorHertRangeCfg();
                
                CSSectorHertRangeCfg.m_sHeroName = TxtData[i]["名字"];
                CSSectorHertRangeCfg.m_sBaseHurtRange = TxtData[i]["自身距离"];
                CSSectorHertRangeCfg.m_sStarHurtRange = TxtData[i]["升星距离"];
                CSSectorHertRangeCfg.m_sStageHurtRange = TxtData[i]["进阶距离"];
                CSSectorHertRangeCfg.m_sBaseHurtAngle = TxtData[i]["自身角度"];
                CSSectorHertRangeCfg.m_sStarHurtAngle = TxtData[i]["升星角度"];
                CSSectorHertRangeCfg.m_sStageHurtAngle = TxtData[i]["进阶角度"];

                m_dictTextData[CSSectorHertRangeCfg.m_sHeroName] = CSSectorHertRangeCfg;
            }
        }

        /// <summary>
        /// Despite the u prefix, every accessor returns the cell text unparsed, so an empty cell
        /// comes back as an empty string.
        /// </summary>
        public string f_sHeroName { get { return m_sHeroName; } }
        public string f_uBaseHurtRange { get { return m_sBaseHurtRange; } }
        public string f_uStarHurtRange { get { return m_sStarHurtRange; } }
        public string f_uStageHurtRange { get { return m_sStageHurtRange; } }
        public string f_uBaseHurtAngle { get { return m_sBaseHurtAngle; } }
        public string f_uStarHurtAngle { get { return m_sStarHurtAngle; } }
        public string f_uStageHurtAngle { get { return m_sStageHurtAngle; } }

        public static CSSectorHertRangeCfg GetData(string sName)
        {
            // A missing hero gives null with nothing logged, so a null result is the normal sign
            // that a hero has no sector range.
            if(!m_dictTextData.ContainsKey(sName))
            {
                return null;
            }
            
            return  m_dictTextData[sName];
        }




    }
}
