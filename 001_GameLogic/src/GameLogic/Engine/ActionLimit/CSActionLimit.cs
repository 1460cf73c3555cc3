/*
 * Maps a number to a limit value through a list of threshold entries, re-evaluated on each
 * CheckActionLimit call, with an optional callback afterwards. The constructor evaluates once at 0
 * before the callback is stored, so that first pass never calls it.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Config;


namespace GameLogic.Engine.ActionLimit
{
    class CSActionLimit
    {
        public List<CSActionLimitCfg> m_LstActionLimitCfg;

        private float        m_fActionValue;                // 当前所开启的值，若-1则所有都关闭
        private ActionLimitDelegate m_Func;

        public CSActionLimit(List<CSActionLimitCfg> lstActionLimitCfg, ActionLimitDelegate func = null)
        {
            m_LstActionLimitCfg = lstActionLimitCfg;
            CheckActionLimit(0);
            m_Func = func;
        }

        /// <summary>
        /// With entries sorted ascending, the last match wins: thresholds 0, 5 and 10 with input 7
        /// give the value of the 5 entry, and an input below every threshold leaves -1.
        /// </summary>
        public void CheckActionLimit(float uSoldierNum)
        {
            int uCount = m_LstActionLimitCfg.Count;
            m_fActionValue = -1;
            for (int index = 0; index < uCount; index++)
            {
                if (uSoldierNum >= m_LstActionLimitCfg[index].f_sLimitCondition)
                {
                    m_fActionValue = m_LstActionLimitCfg[index].f_sLimitValue;
                }
            }
            if (m_Func != null)
            {
                m_Func();
            }
        }

        public float f_fActionValue { get { return m_fActionValue; } }
    }
}
