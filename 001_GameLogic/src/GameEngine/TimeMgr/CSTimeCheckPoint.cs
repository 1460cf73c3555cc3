using UnityEngine;

namespace GameEngine.TimeMgr
{
    /// <summary>
    /// 时间检查点: remembers the game time (Time.time, in seconds) of the last SetCheckPoint;
    /// GetElapse gives the seconds passed since then. A new check point starts at its creation:
    /// its users read GetElapse from their first update without a SetCheckPoint.
    /// </summary>
    public class CSTimeCheckPoint
    {
        private float m_fLastTime = Time.time;

        public void SetCheckPoint()
        {
            m_fLastTime = Time.time;
        }

        public float GetElapse()
        {
            return Time.time - m_fLastTime;
        }

        public float GetLastTime()
        {
            return m_fLastTime;
        }
    }
}
