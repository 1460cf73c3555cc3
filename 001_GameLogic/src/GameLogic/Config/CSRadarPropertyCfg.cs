/*
 * Loads per-name radar values from Hero/RadarPropertyCfg the first time the type is used, caching
 * one row per name. Each row holds five pairs of a current value and a matching maximum. All
 * values are read as floats and exposed unchanged through properties. GetData is the only lookup,
 * and it expects a configured name.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    /// <summary>
    /// 英雄雷达属性表数据
    /// </summary>
    internal class CSRadarPropertyCfg
    {
        private string m_sName;

        private float m_fCurAttackPower;
        private float m_fMaxAttackPower;
        private float m_fCurLifeValue;
        /// <summary>
        /// Paired with m_fCurLifeValue as its maximum, and exposed through f_fMaxLifeSpeed.
        /// </summary>
        private float m_fMaxLifeSpeed;
        private float m_fCurAttackRange;
        private float m_fMaxAttackRange;
        private float m_fCurHurtRange;
        private float m_fMaxHurtRange;
        private float m_fCurMoveSpeed;
        private float m_fMaxMoveSpeed;

        /// <summary>
        /// A later row with the same name replaces the earlier one.
        /// </summary>
        private static Dictionary<string, CSRadarPropertyCfg> m_dictTextData = new Dictionary<string, CSRadarPropertyCfg>();
        static CSRadarPropertyCfg()
        {
            Load("Hero/RadarPropertyCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = (GameEngine.Loader.CSCfgLoad.LoadTxtData(fileName));

            // Fields are read in current and maximum pairs. float.Parse uses the current culture,
            // and any bad cell throws and stops the loop, leaving only the earlier rows cached.
            for (int i = 1; i < list.Count; ++i)
            {
                CSRadarPropertyCfg oTextData = new CSRadarPropertyCfg();

                oTextData.m_sName = list[i]["名字"];
                oTextData.m_fCurAttackPower = float.Parse(list[i]["攻击能力"]);
                oTextData.m_fMaxAttackPower = float.Parse(list[i]["最大攻击能力"]);
                oTextData.m_fCurLifeValue = float.Parse(list[i]["生命值"]);
                oTextData.m_fMaxLifeSpeed = float.Parse(list[i]["最大生命值"]);
                oTextData.m_fCurMoveSpeed = float.Parse(list[i]["移速"]);
                oTextData.m_fMaxMoveSpeed = float.Parse(list[i]["最大移速值"]);
                oTextData.m_fCurAttackRange = float.Parse(list[i]["射程"]);
                oTextData.m_fMaxAttackRange = float.Parse(list[i]["最大射程值"]);
                oTextData.m_fCurHurtRange = float.Parse(list[i]["伤害范围"]);
                oTextData.m_fMaxHurtRange = float.Parse(list[i]["最大伤害范围值"]);

                m_dictTextData[oTextData.m_sName] = oTextData;
            }
        }

        /// <summary>
        /// There is no existence check, so an unknown name throws KeyNotFoundException.
        /// </summary>
        public static CSRadarPropertyCfg GetData(string sName)
        {
            return m_dictTextData[sName];
        }

        public float f_fCurAttackPower
        {
            get { return m_fCurAttackPower; }
        }

        public float f_fMaxAttackPower
        {
            get { return m_fMaxAttackPower; }
        }

        public float f_fCurAttackRange
        {
            get { return m_fCurAttackRange; }
        }

        public float f_fMaxAttackRange
        {
            get { return m_fMaxAttackRange; }
        }

        public float f_fCurLifeValue
        {
            get { return m_fCurLifeValue; }
        }

        public float f_fMaxLifeSpeed
        {
            get { return m_fMaxLifeSpeed; }
        }

        public float f_fCurHurtRange
        {
            get { return m_fCurHurtRange; }
        }

        public float f_fMaxHurtRange
        {
            get { return m_fMaxHurtRange; }
        }

        public float f_fCurMoveSpeed
        {
            get { return m_fCurMoveSpeed; }
        }

        public float f_fMaxMoveSpeed
        {
            get { return m_fMaxMoveSpeed; }
        }
    }

}
