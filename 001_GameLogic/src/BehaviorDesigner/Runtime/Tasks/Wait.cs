/*
 * Returns Running until waitTime seconds of game time have passed since OnStart, then returns
 * Success. OnPause moves the start time forward by the paused span, so time spent paused does not
 * count toward the wait.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("Wait a specified amount of time. The task will return running until the task is done waiting. It will " +
                     "return success after the wait time has elapsed.")]
    [TaskIcon("{SkinColor}WaitIcon.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=22")]
    public class Wait : Action
    {
        [Tooltip("The amount of time to wait")]
        public float waitTime = 1;

        private float startTime = 0;
        private float pauseTime = 0;

        /// <summary>
        /// Restarting the timer here makes every run of the task wait the full time again.
        /// </summary>
        public override void OnStart()
        {
            startTime = Time.time;
        }

        public override TaskStatus OnUpdate()
        {
            // The test is strict, so the task is still Running at exactly startTime + waitTime.
            // With start 2.0 and a wait of 1, it succeeds on the first frame after 3.0.
            if (startTime + waitTime < Time.time) {
                return TaskStatus.Success;
            }
            return TaskStatus.Running;
        }

        public override void OnPause(bool paused)
        {
            if (paused) {
                pauseTime = Time.time;
            } else {
                // Example: start 2.0, a wait of 1, paused at 2.5 and resumed at 4.0. The start
                // moves to 3.5, so the task succeeds after 4.5.
                startTime += (Time.time - pauseTime);
            }
        }

        /// <summary>
        /// Only the wait length goes back to its default of 1. The timers are set again by OnStart.
        /// </summary>
        public override void OnReset()
        {
            waitTime = 1;
        }
    }
}
