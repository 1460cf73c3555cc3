/*
 * Throttles per-frame logic by letting only every Nth call through, with N taken from the logic
 * update frequency setting.
 */
using System;
using GameLogic.Settings;
using Object = UnityEngine.Object;

namespace GameLogic.Performance
{
    internal class CSUpdateController
    {
        private enum EUpateFreq
        {
            eUF_Full = 0,
            eUF_Half = 2,
            eUF_Quarter = 4,
            eUF_Eighth = 8
        }

        private int m_uCount;
        public CSUpdateController()
        {
            m_uCount = 0;
        }

        public bool CanUpdate()
        {
            EUpateFreq eUpdateFreq = EUpateFreq.eUF_Full;
            // Settings 0 to 3 map to every call, every 2nd, every 4th or every 8th call; any other
            // value falls back to every call.
            switch (CSPerformanceSettings.Inst().f_LogicUpdateFreq)
            {
                case 0:
                    eUpdateFreq = EUpateFreq.eUF_Full;
                    break;

                case 1:
                    eUpdateFreq = EUpateFreq.eUF_Half;
                    break;

                case 2:
                    eUpdateFreq = EUpateFreq.eUF_Quarter;
                    break;

                case 3:
                    eUpdateFreq = EUpateFreq.eUF_Eighth;
                    break;
            }

            if (eUpdateFreq == EUpateFreq.eUF_Full)
            {
                return true;
            }

            // The counter belongs to this instance and advances only on throttled calls. At
            // quarter rate, calls 4, 8 and 12 return true. After a setting change, the first true
            // depends on the count already reached.
            m_uCount++;
            if (m_uCount % (int)eUpdateFreq != 0)
            {
                return false;
            }

            return true;
        }
    }
}
