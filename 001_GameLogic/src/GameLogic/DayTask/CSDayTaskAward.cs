/*
 * Holds chest-award state in a static dictionary keyed by an integer number, each entry a complete
 * flag and a received flag. SetDayTaskAward inserts or updates in place, so repeated calls for the
 * same number keep one entry; GetDayTaskAward logs and returns null for unknown numbers.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Rpc;

namespace GameLogic.DayTask
{
    class CSDayTaskAward
    {   
        private bool            m_bComplete;
        private bool            m_bReceive;

        private static Dictionary<int, CSDayTaskAward> m_dictDayTaskAward;

        static CSDayTaskAward()
        {
            m_dictDayTaskAward = new Dictionary<int, CSDayTaskAward>();
        }

        /// <summary>
        /// Returns the live dictionary, so callers iterate the current state.
        /// </summary>
        public static Dictionary<int, CSDayTaskAward> GetDict()
        {
            return m_dictDayTaskAward;
        }

        public static void SetDayTaskAward(int uTaskNum, bool bComplete, bool bReceive)
        {
            if (m_dictDayTaskAward.ContainsKey(uTaskNum))
            {
                CSDayTaskAward data = m_dictDayTaskAward[uTaskNum];
                data.m_bComplete = bComplete;
                data.m_bReceive = bReceive;
            }
            else
            {
                CSDayTaskAward data = new CSDayTaskAward();
                data.m_bComplete = bComplete;
                data.m_bReceive = bReceive;

                m_dictDayTaskAward.Add(uTaskNum, data);
            }
        }

        public static CSDayTaskAward GetDayTaskAward(int uTaskNum)
        {
            if (!m_dictDayTaskAward.ContainsKey(uTaskNum))
            {
                Debug.Log("没有这个任务数：" + uTaskNum);
                return null;
            }
            CSDayTaskAward data = m_dictDayTaskAward[uTaskNum];
            return data;
        }

        /// <summary>
        /// Only sends the claim request; local flags stay unchanged until SetDayTaskAward is called
        /// again.
        /// </summary>
        public static void DayTaskAwardReceive(int uTaskNum)
        {
            CSGac2GasShellCall.DayTaskAwardReceive(uTaskNum);
        }

        public bool     f_bComplete { get { return m_bComplete; } }
        public bool     f_bReceive { get { return m_bReceive; } }
    }
}
