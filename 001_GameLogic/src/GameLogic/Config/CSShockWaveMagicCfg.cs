/*
 * Loads shock wave entries from "Fight/ShockWaveMagic" into a static dictionary keyed by the 名称
 * column, and returns one entry by name. Load is private, so the static constructor's single call
 * is the only way rows enter the table. The properties only read what that call parsed.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSShockWaveMagicCfg
    {
        /// <summary>
        /// Filled once by the static constructor and only read afterwards.
        /// </summary>
        static Dictionary<string, CSShockWaveMagicCfg> ms_dictTextData = new Dictionary<string, CSShockWaveMagicCfg>();

        //名称
        private string m_sName;
        //预制名称
        private string m_sPrefabName;
        
        //范围
        private float m_fScope;
        //速度
        private float m_fSpeed;
        //射程
        private float m_fRange;
        //伤害
        private int m_uDmg;

        /// <summary>
        /// 静态构造函数
        /// </summary>
        static CSShockWaveMagicCfg()
        {
            Load("Fight/ShockWaveMagic");
        }

        /// <summary>
        /// 加载表格数据
        /// </summary>
        private static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = CSCfgLoad.LoadTxtData(fileName);
            // Index 0 is skipped, and for a duplicate name the last row read wins.
            for (int i = 1; i < list.Count; i++)
            {
                CSShockWaveMagicCfg cfg = new CSShockWaveMagicCfg();
                cfg.m_sName = list[i]["名称"];
                cfg.m_sPrefabName = list[i]["预设名称"];
                // The three float columns and the int damage column throw on an empty or malformed
                // cell, which aborts type initialisation.
                cfg.m_fScope = float.Parse(list[i]["范围"]);
                cfg.m_fSpeed = float.Parse(list[i]["速度"]);
                cfg.m_fRange = float.Parse(list[i]["射程"]);
                cfg.m_uDmg = int.Parse(list[i]["伤害"]);

                ms_dictTextData[cfg.m_sName] = cfg;
            }
        }

        /// <summary>
        /// 根据技能的名称获取技能的数据
        /// </summary>
        /// <param name="sName"></param>
        /// <returns></returns>
        public static CSShockWaveMagicCfg GetData(string sName)
        {
            // An unknown name throws KeyNotFoundException, so callers must pass a name present in
            // the table.
            return ms_dictTextData[sName];
        }

        /// <summary>
        /// 预制名称
        /// </summary>
        public string prefabName
        {
            get { return m_sPrefabName; }
        }

        /// <summary>
        /// 范围
        /// </summary>
        public float scope
        {
            get { return m_fScope; }
        }

        /// <summary>
        /// 速度
        /// </summary>
        public float speed
        {
            get { return m_fSpeed; }
        }

        /// <summary>
        /// 射程
        /// </summary>
        public float range
        {
            get { return m_fRange; }
        }

        /// <summary>
        /// 伤害
        /// </summary>
        public int dmg
        {
            // Parsed with int.Parse, so a fractional value in the table fails to load rather than
            // being rounded.
            get { return m_uDmg; }
        }
    }
}
