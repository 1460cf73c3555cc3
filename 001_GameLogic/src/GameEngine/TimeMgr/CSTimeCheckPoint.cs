using UnityEngine;

namespace GameEngine.TimeMgr
{
    /// <summary>
    /// 时间检查点: remembers the game time (Time.time, in seconds) of the last SetCheckPoint;
    /// GetElapse gives the seconds passed since then. Before the first check point the last time
    /// is 0.
    /// </summary>
    public class CSTimeCheckPoint
    {
        private float m_fLastTime = 0f;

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
