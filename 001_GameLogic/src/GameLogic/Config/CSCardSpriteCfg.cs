/*
 * Holds, for each unit name, the sprite names a card uses in battle and in unit selection, plus
 * the casualty sprite and its scale, read from the Item/Card/CardSpriteCfg table. The static
 * constructor loads the table the first time the class is used. GetData returns a row by name; for
 * an unknown name it logs an error and returns null, so callers must check the result for null.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using GameEngine.Loader;

namespace GameLogic.Config
{
    public class CSCardSpriteCfg
    {
        private string m_sName; //兵种名字
        private string m_sNormalSprite; //正常卡片
        private string m_sDisabledSprite; //灰色卡片
        private string m_sUsedBatterySprite; //用光电池卡片
        private string m_sSelectSprite; //拥有卡片
        private string m_sSelectUnSprite; //未拥有卡片
        private string m_sDeathSprite; //伤亡贴图
        private float m_uCardScale;     //伤亡卡片缩放系数
        static Dictionary<string, CSCardSpriteCfg> m_dictTextData;

        /// <summary>
        /// A parse error in the table makes the whole class unusable: it surfaces as
        /// TypeInitializationException on this access and on every later one.
        /// </summary>
        static CSCardSpriteCfg()
        {
            m_dictTextData = new Dictionary<string, CSCardSpriteCfg>();
            Load("Item/Card/CardSpriteCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> vec = CSCfgLoad.LoadTxtData(fileName);

            // Row 0 is skipped, and a repeated name overwrites the earlier row.
            for (int i = 1; i < vec.Count; i++)
            {
                CSCardSpriteCfg cfg = new CSCardSpriteCfg();
                cfg.m_sName = vec[i]["名字"];
                cfg.m_sNormalSprite = vec[i]["战斗可用贴图"];
                cfg.m_sDisabledSprite = vec[i]["战斗不可用贴图"];
                cfg.m_sUsedBatterySprite = vec[i]["出完电池的贴图"];
                cfg.m_sSelectSprite = vec[i]["选兵可用贴图"];
                cfg.m_sSelectUnSprite = vec[i]["选兵不可用贴图"];
                cfg.m_sDeathSprite = vec[i]["伤亡贴图"];
                // Parsed with the invariant culture, so the scale must use '.' as its decimal
                // separator whatever the device locale.
                cfg.m_uCardScale = float.Parse(vec[i]["伤亡贴图缩放"], CultureInfo.InvariantCulture);

                m_dictTextData[cfg.m_sName] = cfg;
            }
        }

        public string f_sNormalSprite
        {
            get
            {
                return m_sNormalSprite;
            }
        }

        public string f_sDisabledSprite
        {
            get
            {
                return m_sDisabledSprite;
            }
        }

        public string f_sUsedBatterySprite
        {
            get
            {
                return m_sUsedBatterySprite;
            }
        }

        public string f_sSelectSprite
        {
            get
            {
                return m_sSelectSprite;
            }
        }

        public string f_sSelectUnSprite
        {
            get
            {
                return m_sSelectUnSprite;
            }
        }

        public string f_sDeathSprite
        {
            get
            {
                return m_sDeathSprite;
            }
        }

        public float f_uCardScale
        {
            get
            {
                return m_uCardScale;
            }
        }

        /// <summary>
        /// Unlike the other config tables, a missing name does not throw: the error is logged with
        /// the name and null is returned.
        /// </summary>
        public static CSCardSpriteCfg GetData(string sName)
        {
            if (m_dictTextData.ContainsKey(sName))
            {
                return m_dictTextData[sName];
            }
            else
            {
                Debug.LogError("在配置表 Item/Card/CardSpriteCfg 中未找到[" + sName + "]的索引,请添加配置");
                return null;
            }
        }
    }
}
