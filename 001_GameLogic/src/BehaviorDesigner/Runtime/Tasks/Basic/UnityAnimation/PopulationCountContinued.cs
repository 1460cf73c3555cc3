/*
 * Succeeds only after a population comparison has held without a break for longer than fTime
 * seconds of real time. The team is picked by bPlayer. fLastTime marks when the current streak
 * began, with 0 meaning there is no streak. The first passing tick only starts the timer, and a
 * failing tick clears it.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using GameLogic.Scene.BattleScene;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityAnimation
{
    [TaskCategory("AIConditionals/Solider")]
    [TaskDescription("人口数量持续判断")]
    public class PopulationCountContinued : Conditional
    {
        [Tooltip("逻辑操作 ( = , > , < , >=, <= )")]
        public string strLogicOp;

        public bool bPlayer;

        public int uNum;

        public float fTime;

        /// <summary>
        /// Holds the real-time start of the current passing streak. It stays 0 while the comparison
        /// is not met.
        /// </summary>
        private float fLastTime;

        public override TaskStatus OnUpdate()
        {
            int count = bPlayer ? CSBattleMgr.f_instance.f_playerTeam.f_uCurPopulation : CSBattleMgr.f_instance.f_enemyTeam.f_uCurPopulation;

            bool bOk = false;

            if (strLogicOp == ">" && count > uNum)
            {
                bOk = true;
            }

            if (strLogicOp == ">=" && count >= uNum)
            {
                bOk = true;
            }
            if (strLogicOp == "=" && count == uNum)
            {
                bOk = true;
            }
            if (strLogicOp == "<=" && count <= uNum)
            {
                bOk = true;
            }
            if (strLogicOp == "<" && count < uNum)
            {
                bOk = true;
            }

            if (bOk)
            {
                if (fLastTime == 0)
                {

                    // The first passing tick only records the start and still returns Failure.
                    fLastTime = Time.realtimeSinceStartup;
                }
                else
                {
                    // Example with fTime 2: the condition first holds at 5.0, so a tick at 6.9
                    // fails and a tick at 7.1 succeeds. Success does not clear fLastTime, so every
                    // later tick also succeeds while the condition keeps holding.
                    if (Time.realtimeSinceStartup - fLastTime > fTime)
                    {
                        return TaskStatus.Success;
                    }
                }
            }
            else
            {
                // Any tick that fails the comparison restarts the streak from zero.
                fLastTime = 0;
            }

            return TaskStatus.Failure;
        }

        public override void OnReset()
        {
            
        }
    }
}
