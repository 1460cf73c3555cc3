/*
 * Supplies a hero's current stats for level selection, both as raw values and as fractions of
 * configured maxima. Both public methods first call SetCurProperty. It copies five current values
 * from CSRadarPropertyCfg and the avoid value from CSHeroProperyData into fields, and the methods
 * then read those fields. The fields therefore always hold the last hero requested.
 */
using System.Collections.Generic;
using GameLogic.Config;
using GameLogic.Common;
using GameLogic.Framework;
using GameLogic.InitData;

namespace GameLogic.Scene.selectLevelScene
{
    class CSSelectLevelMgr
    {
        private static CSSelectLevelMgr ms_instance = null;
        public static CSSelectLevelMgr f_instance
        {
            get
            {
                if (ms_instance == null)
                {
                    ms_instance = new CSSelectLevelMgr();
                }
                return ms_instance;
            }
        }

        /// <summary>
        /// Filled by SetCurProperty; valid only right after it runs for the same name.
        /// </summary>
        private float fCurAttackPower = 0;
        private float m_fCurLifeValue = 0;
        private float m_fCurMoveSpeed = 0;
        private float m_fCurAttackRange = 0;
        private float m_fCurHurtRange = 0;
        private float m_fAvdioCur = 0;
        
        /// <summary>
        /// Replaced by a new list on each GetCurProperty call, so later calls do not change a list
        /// returned earlier.
        /// </summary>
        private List<float> m_curPropertyList = null;
        /// <summary>
        /// 设置人物属性
        /// </summary>
        private void SetCurProperty(string sName)
        {
            CSRadarPropertyCfg csRPC = CSRadarPropertyCfg.GetData(sName);
            fCurAttackPower = csRPC.f_fCurAttackPower;
            m_fCurLifeValue = csRPC.f_fCurLifeValue;
            m_fCurMoveSpeed = csRPC.f_fCurMoveSpeed;
            m_fCurAttackRange = csRPC.f_fCurAttackRange;
            m_fCurHurtRange = csRPC.f_fCurHurtRange;
            CSHeroProperyData cs = CSHeroProperyData.GetData(sName);
            m_fAvdioCur = cs.f_fAvoid;
        }

        /// <summary>
        /// 攻击力/生命/移动速度/攻击距离/伤害距离/缩放最大值成比例
        /// </summary>
        public List<float> GetPropertyScale(string sName)
        {
            // Returns attack power, life, move speed, attack range and hurt range, in that order,
            // each as current divided by max. A max of 0 gives 0 instead of dividing; for example,
            // current attack 50 with max 200 gives 0.25. Avoid is not included.
            SetCurProperty(sName);
            CSRadarPropertyCfg csRPC = CSRadarPropertyCfg.GetData(sName);
            List<float> fList = new List<float>();
            float fMaxAttackPower = csRPC.f_fMaxAttackPower;
            float fMaxLifeSpeed = csRPC.f_fMaxLifeSpeed;
            float fMaxMoveSpeed = csRPC.f_fMaxMoveSpeed;
            float fMaxAttackRange = csRPC.f_fMaxAttackRange;
            float fMaxHurtRange = csRPC.f_fMaxHurtRange;
            if (fMaxAttackPower != 0)
            {
                fList.Add(fCurAttackPower / fMaxAttackPower);
            }
            else
            {
                fList.Add(0);
            }
            if (fMaxLifeSpeed != 0)
            {
                fList.Add(m_fCurLifeValue / fMaxLifeSpeed);
            }
            else
            {
                fList.Add(0);
            }
            if (fMaxMoveSpeed != 0)
            {
                fList.Add(m_fCurMoveSpeed / fMaxMoveSpeed);
            }
            else
            {
                fList.Add(0);
            }
            if (fMaxAttackRange != 0)
            {
                fList.Add(m_fCurAttackRange / fMaxAttackRange);
            }
            else
            {
                fList.Add(0);
            }
            if (fMaxHurtRange != 0)
            {
                fList.Add(m_fCurHurtRange / fMaxHurtRange);
            }
            else
            {
                fList.Add(0);
            }
            return fList;
        }

        /// <summary>
        /// Returns six raw values in a different order from GetPropertyScale: attack power, attack
        /// range, life, hurt range, move speed, then avoid.
        /// </summary>
        public List<float> GetCurProperty(string sName)
        {
            SetCurProperty(sName);
            m_curPropertyList = new List<float>();
            m_curPropertyList.Add(fCurAttackPower);
            m_curPropertyList.Add(m_fCurAttackRange);
            m_curPropertyList.Add(m_fCurLifeValue);
            m_curPropertyList.Add(m_fCurHurtRange);
            m_curPropertyList.Add(m_fCurMoveSpeed);
            m_curPropertyList.Add(m_fAvdioCur);
            return m_curPropertyList;
        }
    }
}
