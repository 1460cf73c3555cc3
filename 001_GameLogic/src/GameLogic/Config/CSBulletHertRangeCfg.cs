/*
 * Loads per-hero range entries keyed by the hero name column, with one record per row. All three
 * range values stay as raw strings, even though their property names suggest numbers, so any
 * parsing is left to the caller. GetData returns null for unknown names.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    /// <summary>
    /// 编辑器不识别英文逗号，故使用制表符
    /// </summary>
    class CSBulletHertRangeCfg
    {
        static Dictionary<string, CSBulletHertRangeCfg> m_dictTextData = new Dictionary<string, CSBulletHertRangeCfg>();
        static CSBulletHertRangeCfg()
        {
            Load("Hero/HurtRange/BulletHurtRangeCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> out_dictTextData = CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < out_dictTextData.Count; ++i)
            {
                CSBulletHertRangeCfg data = new CSBulletHertRangeCfg();

                // The name column is both stored and used as the key, so f_sHeroName always equals
                // the key the record was found under.
                data.m_sHeroName = out_dictTextData[i]["名字"];
                data.m_sBaseHurtRange = out_dictTextData[i]["自身距离"];
                data.m_sStarHurtRange = out_dictTextData[i]["升星距离"];
                data.m_sStageHurtRange = out_dictTextData[i]["进阶距离"];

                string key = data.m_sHeroName;
                // A later row with the same name replaces the earlier record.
                m_dictTextData[key] = data;
            }
        }

        public string f_sHeroName
        {
            get { return m_sHeroName; }
        }

        public string f_uBaseHurtRange
        {
            get { return m_sBaseHurtRange; }
        }

        public string f_uStarHurtRange
        {
            get { return m_sStarHurtRange; }
        }

        public string f_uStageHurtRange
        {
            get { return m_sStageHurtRange; }
        }

        //通过中文名字，获取数据
        public static CSBulletHertRangeCfg GetData(string sName)
        {
            // Missing names give null instead of an exception.
            if (!m_dictTextData.ContainsKey(sName))
            {
                return null;
            }

            return m_dictTextData[sName];
        }

        string m_sHeroName;
        string m_sBaseHurtRange;
        string m_sStarHurtRange;
        string m_sStageHurtRange;
    }
}
