/*
 * Counts down the seconds until the next stamina recovery in fixed time. Init records the start
 * time and switches counting on; FixedUpdate then subtracts the elapsed fixed time. When the count
 * reaches zero, it is reloaded from the config value in minutes times 60. The remaining time can
 * be read and set through f_fSurplusTime.
 */
using UnityEngine;
using GameLogic.Config;

namespace GameLogic.InitData
{
    public class SCR_PlayerHPReply : MonoBehaviour
    {
        private static float ms_flastFixedTime = 0;
        private static float ms_fSurplusTime = 0;
        private static bool ms_bIsBeginTime = false;
        void FixedUpdate()
        {
            if (ms_bIsBeginTime)
            {
                // ms_flastFixedTime is set in Init, so only the fixed time elapsed since then is
                // subtracted.
                float deltaTime = Time.fixedTime - ms_flastFixedTime;
                ms_flastFixedTime = Time.fixedTime;
                ms_fSurplusTime -= deltaTime;
                if (ms_fSurplusTime <= 0)
                {
                    // Example: a config value of 5 reloads 300 seconds; any overshoot below zero
                    // is dropped rather than carried over.
                    ms_fSurplusTime = CSUserValueCfg.GetData("每次恢复体力时间").f_fNum * 60;
                }
            }
        }

        public static void Init()
        {
            ms_flastFixedTime = Time.fixedTime;
            ms_bIsBeginTime = true;
        }

        public static float f_fSurplusTime
        {
            get { return ms_fSurplusTime; }
            set { ms_fSurplusTime = value; }
        }
    }
}
