/*
 * Keeps every registered CSActionLimit in a static list and re-evaluates them by limit type.
 * RegisterActionLimit fetches the named config list, sorts it, wraps it and stores it;
 * CheckActionLimit then passes a new number to each registered limit whose first entry's type
 * matches.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Rpc;
using GameEngine.Tick;
using System.Linq;
using GameLogic.Config;

namespace GameLogic.Engine.ActionLimit
{
    class CSActionLimitMgr
    {
        private static List<CSActionLimit> m_lstActionLimit = new List<CSActionLimit>(); 

        // 不需要注销，都要一直生效。
        public static CSActionLimit RegisterActionLimit(string sLimitName, ActionLimitDelegate func = null)
        {
            List<CSActionLimitCfg> lstActionLimitCfg = CSActionLimitCfg.GetLstData(sLimitName);

            // 排序下
            int uCount = lstActionLimitCfg.Count();
            // Bubble sort in place, ascending by f_sLimitCondition, which
            // CSActionLimit.CheckActionLimit relies on so that its last match is the highest
            // threshold reached; for example, conditions 10, 0, 5 become 0, 5, 10. Entries with
            // equal conditions keep their order.
            for (int i = 0; i < uCount - 1; i++)
            {
                for (int j = 0; j < uCount - 1 - i; j++)
                {
                    if (lstActionLimitCfg[j].f_sLimitCondition > lstActionLimitCfg[j + 1].f_sLimitCondition)
                    {
                        CSActionLimitCfg temp = lstActionLimitCfg[j];
                        lstActionLimitCfg[j] = lstActionLimitCfg[j + 1];
                        lstActionLimitCfg[j + 1] = temp;
                    }
                }
            }

            CSActionLimit actionLimit = new CSActionLimit(lstActionLimitCfg, func);
            if (!m_lstActionLimit.Contains(actionLimit))
            {
                m_lstActionLimit.Add(actionLimit);
            }

            return actionLimit; 
        }

        public static void UnRegisterActionLimit(CSActionLimit actionLimit)
        {
            if (m_lstActionLimit.Contains(actionLimit))
            {
                m_lstActionLimit.Remove(actionLimit);
            }
         }

        // 触发行为限制
        public static void CheckActionLimit(string sLimitType, float uSoldierNum)
        {
            int uCount = m_lstActionLimit.Count();
            for (int index = 0; index < uCount; index++)
            {
                // Only entry 0's type is read, so every registered limit needs at least one config
                // entry.
                if (m_lstActionLimit[index].m_LstActionLimitCfg[0].f_sLimitType == sLimitType)
                {
                    m_lstActionLimit[index].CheckActionLimit(uSoldierNum);
                }
            }
        }
    }
}
