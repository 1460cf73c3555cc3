/*
 * Rate-limits a branch. The condition succeeds at most once per fCDTime seconds of real time and
 * fails in between. m_fLastTime holds the time of the last success, with 0 meaning no success yet.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using GameLogic.Scene.BattleScene;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityAnimation
{
    [TaskCategory("AIConditionals/Easy")]
    [TaskDescription("CD时间.")]
    public class CDTime : Conditional
    {
        public float fCDTime;

        /// <summary>
        /// A value of 0 means no success yet, which makes the first update succeed at once.
        /// </summary>
        private float m_fLastTime;

        public override TaskStatus OnUpdate()
        {
            if (m_fLastTime == 0)
            {
                m_fLastTime = Time.realtimeSinceStartup;
                return TaskStatus.Success;
            }

            float fCurTime = Time.realtimeSinceStartup;


            // Example with fCDTime 0.5 and the last success at 10.0: at 10.3 the task fails, and
            // at 10.6 it succeeds and restarts the window from 10.6.
            if (fCurTime - m_fLastTime >= fCDTime)
            {
                m_fLastTime = Time.realtimeSinceStartup;
                return TaskStatus.Success;
            }
            return TaskStatus.Failure;
        }

        /// <summary>
        /// Restores the 0.5-second default and clears the timer, so the next update succeeds
        /// immediately.
        /// </summary>
        public override void OnReset()
        {
            fCDTime = 0.5f;
            m_fLastTime = 0;
        }
    }
}
