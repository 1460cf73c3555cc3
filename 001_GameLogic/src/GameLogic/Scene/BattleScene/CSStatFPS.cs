/*
 * Samples the frame rate during a battle and, at the end, moves material and effect quality one
 * step down or up. Stating must be called every frame: it collects per-frame rates in three-second
 * windows and adds each window's average to fps. EndStat averages those window values, lowers both
 * levels one step if the result is below 25 or raises them otherwise, saves any level that
 * changed, and resets the counters. CloseAutoStatFPS turns both methods off for the rest of the
 * run.
 */
using GameEngine.SaveData;
using GameLogic.Config.MultiLevelMatEffect;

namespace GameLogic.Scene.BattleScene
{
    class CSStatFPS
    {
        static bool m_AutoStat = true;
        const int fpsUpdateInterval = 3000;
        static int sampleCount;
        static float fps;
        static float fpsAccum;
        static int fpsFrames;
        /// <summary>
        /// Starts at 0, so the first window closes on the first sampled frame; later windows last
        /// three seconds.
        /// </summary>
        static float fpsTimeleft;
        public static void Stating()
        {
            if(m_AutoStat == false)
            {
                return;
            }
            float dt = UnityEngine.Time.deltaTime;
            if (dt <= 0.0f)
            {
                return;
            }
            float multiple = UnityEngine.Time.timeScale;
            fpsTimeleft -= dt;
            // timeScale divided by deltaTime gives the unscaled frame rate; for example, dt 0.01
            // at timeScale 0.5 gives 50, which is 1/0.02 real seconds.
            fpsAccum += multiple / dt;
            ++fpsFrames;

            if (fpsTimeleft <= 0.0f)
            {
                fps += fpsAccum / fpsFrames;

                sampleCount++;

                fpsTimeleft = 3f;
                fpsAccum = 0.0f;
                fpsFrames = 0;
            }
        }

        public static void EndStat()
        {
            if (m_AutoStat == false)
            {
                return;
            }
            // The average is taken over windows, not frames; for example, windows of 30 and 18
            // give 24, which lowers quality.
            float result_fps = fps / sampleCount;
            

            if (result_fps < 25.0f)
            {
                if (CSMultiLevelMatEffect.f_CurMaterialLevel != EMaterialLevel.eML_Low)
                {
                    // Steps the enum down one member; the guard above stops it at Low.
                    CSMultiLevelMatEffect.f_CurMaterialLevel--;
                    CSSaveData.saveData("材质等级", (int)CSMultiLevelMatEffect.f_CurMaterialLevel, "登录前数据");
                }
                if (CSMultiLevelMatEffect.f_CurEffectComplexLevel != EEffectComplexLevel.eECL_Low)
                {
                    CSMultiLevelMatEffect.f_CurEffectComplexLevel--;
                    CSSaveData.saveData("特效等级", (int)CSMultiLevelMatEffect.f_CurEffectComplexLevel, "登录前数据"); 
                }
            }
            else
            {
                if (CSMultiLevelMatEffect.f_CurMaterialLevel != EMaterialLevel.eML_High)
                {
                    // Steps the enum up one member; the guard above stops it at High.
                    CSMultiLevelMatEffect.f_CurMaterialLevel++;
                    CSSaveData.saveData("材质等级", (int)CSMultiLevelMatEffect.f_CurMaterialLevel, "登录前数据");
                }
                if (CSMultiLevelMatEffect.f_CurEffectComplexLevel != EEffectComplexLevel.eECL_High)
                {
                    CSMultiLevelMatEffect.f_CurEffectComplexLevel++;
                    CSSaveData.saveData("特效等级", (int)CSMultiLevelMatEffect.f_CurEffectComplexLevel, "登录前数据");
                }
            }
            // Resets all counters so the next battle starts with a fresh full three-second window.
            sampleCount = 0;
            fps = 0;
            fpsAccum = 0.0f;
            fpsFrames = 0;
            fpsTimeleft = 3f;
        }

        public static void CloseAutoStatFPS()
        {
            m_AutoStat = false;
        }
    }
}
