/*
 * Schedules repeated enemy waves from timers: an optional start delay, then a repeating refresh
 * tick that spawns the soldiers listed in a config string, plus a one-off warning prompt shown a
 * configured lead time before the first wave. Second values are turned into tick periods by
 * multiplying by 1000. Each handler unregisters its own tick and nulls the field when it is done,
 * and the null checks in the other handlers rely on this. The value "无" disables either prompt.
 */
using System;
using GameEngine.Tick;
using GameLogic.Scene.BattleScene.RefreshSoldiers.PlayerRefreshSoldiers;
using GameLogic.Scene.BattleScene.RefreshSoldiers.EnemyRefreshSoldiers;
using UnityEngine;
using GameLogic.Config;
using GameEngine.Pool;
using GameLogic.ConcretEntity.Character;
using GameLogic.Common.Audio;
using GameLogic.Framework;

namespace GameLogic.Scene.BattleScene.RefreshSoldiers.EnemyRefreshSoldiers
{
    class CSTickRefreshSoldiers
    {
        private int m_uCurRefreshCount = 0;                    // 当前刷新次数     
        /// <summary>
        /// Zero or negative means unlimited: OnTick counts waves and stops the tick only when this
        /// is positive.
        /// </summary>
        private int m_uRefreshCount;                           // 总计刷新次数
        /// <summary>
        /// RefreshSoliders parses this as one wrapping character at each end, then comma-separated
        /// name=count pairs.
        /// </summary>
        private string m_sRefreshSoldiers = "";                 // 刷新士兵信息
        private CSTick m_tickImp;                               // 刷新兵Tick
        private CSTick m_tickDelay;                             // 延迟出兵Tick
        private CSTick m_tickPrompt;                            // 提示Tick
        private int m_uRefreshTime;                             // 刷新时间
        private string m_uShowPrompt;                           // 刷新提示
        private string m_sShowForwardPrompt;                    // 提前提示
        public CSTickRefreshSoldiers(int refreshTime, int refreshCount,string refreshSoldiders,int delayTime, string showPrompt, string sShowForwardPrompt)
        {
            m_uRefreshCount = refreshCount;
            m_sRefreshSoldiers = refreshSoldiders;
            m_uRefreshTime = refreshTime;
            m_uShowPrompt = showPrompt;
            m_sShowForwardPrompt = sShowForwardPrompt;
            // With a nonzero delay, the refresh and prompt ticks are set up only when the delay
            // tick fires; otherwise they start here.
            if (m_tickDelay == null && delayTime != 0)
            {
                m_tickDelay = CSBattleMgr.f_instance.RegisterTick(OnDelayTick, delayTime * 1000);
            }
            else
            {
                if (m_tickImp == null)
                {
                    m_tickImp = CSBattleMgr.f_instance.RegisterTick(OnTick, m_uRefreshTime * 1000);
                    // The prompt fires the configured lead time before the first refresh; for
                    // example, a refresh time of 10 and a lead of 3 give 7000, against the first
                    // wave at 10000.
                    if(m_tickPrompt == null && m_sShowForwardPrompt != "无")
                        m_tickPrompt = CSBattleMgr.f_instance.RegisterTick(ShowForwardPrompt, (m_uRefreshTime - CSBattleValueCfg.GetData("战斗提示提前出现的时间").num) * 1000);
                }
            }
        }

        // 延迟刷怪Tick
        private void OnDelayTick()
        {
            // One-shot: the delay tick removes itself before it starts the repeating refresh tick.
            CSBattleMgr.f_instance.UnRegisterTick(m_tickDelay);
            m_tickDelay = null;
            if (m_tickImp == null)
            {
                m_tickImp = CSBattleMgr.f_instance.RegisterTick(OnTick, m_uRefreshTime * 1000);
                if (m_tickPrompt == null && m_sShowForwardPrompt != "无")
                    m_tickPrompt = CSBattleMgr.f_instance.RegisterTick(ShowForwardPrompt, (m_uRefreshTime - CSBattleValueCfg.GetData("战斗提示提前出现的时间").num) * 1000);
            }
        }

        // 提前提示
        private void ShowForwardPrompt()
        {
            // The prompt tick is also one-shot and unregisters after showing once.
            if (m_tickPrompt != null && m_sShowForwardPrompt != "无")
            {
                CSDll2Unity.CreateFightPrompt(false, m_sShowForwardPrompt, "");
                CSBattleMgr.f_instance.UnRegisterTick(m_tickPrompt);
                m_tickPrompt = null;
            }
        }

        // Tick
        private bool m_bFisrt = true;
        private void OnTick()
        {
            // Example: with a count of 3, the tick unregisters on its third firing, and that third
            // firing still spawns a wave.
            if (m_uRefreshCount > 0)
            {
                m_uCurRefreshCount++;
                if (m_uCurRefreshCount >= m_uRefreshCount)
                {
                    CSBattleMgr.f_instance.UnRegisterTick(m_tickImp);
                    m_tickImp = null;
                }
            }
            // The wave prompt is shown only on the first refresh.
            if (m_bFisrt && m_uShowPrompt != "无")
            {
                CSDll2Unity.CreateFightPrompt(false, m_uShowPrompt, "");
                m_bFisrt = false;
            }
            RefreshSoliders();
        }

        // 刷怪
        private void RefreshSoliders()
        {
            string name = m_sRefreshSoldiers;
            // Drops the first and last characters, so "[A=2,B=1]" becomes "A=2,B=1".
            name = name.Substring(1, name.Length - 2);
            string[] strArray = name.Split(',');
            for (int n = 0; n < strArray.Length; n++)
            {
                // An empty entry ends the whole refresh, and any pairs after it are skipped.
                if (strArray[n].Length == 0)
                    return;

                string[] equalArr = strArray[n].Split('=');
                string strName = equalArr[0];
                // Spawn count is the listed number times the soldier config's refresh number, so 2
                // with a refresh number of 3 gives 6; a malformed count throws here.
                int iNum = int.Parse(equalArr[1]) * CSSoldierCfg.GetData(strName).f_uRefreshNum;
                // Every soldier of the wave spawns at one point: 5 units right of the camera, at
                // fixed height 3 and depth 9.
                float playerWarringPosX = SCR_BattleCameraMove.f_instance.f_CameraPosition.x + 5;
                Vector3 vecRefreshPos = new Vector3(playerWarringPosX, 3.0f, 9f);
                for (int i = 0; i < iNum; ++i)
                {
                    // 召唤
                    CSParabolicRefreshSoldiers.RecruitSoldiersAndUseMP(
                        strName,
                        vecRefreshPos,
                        false,
                        false,
                        true,
                        false,
                        0
                        );
                }
            }
        }
    }
}
