/*
 * Runs a chain of enemy spawn waves for a match field. InitMatchMpWaveRefreshSolider builds one
 * instance per wave config into a static dictionary keyed by wave index, and links each wave to
 * the next. StartRefreshSolider starts wave 0, which arms a timer that shows a next-wave button.
 * Spawning a wave places its soldiers near the camera, records the following index in
 * ms_uWaveIndex and starts the next wave's button timer. A wave can be spawned by the button or by
 * a low enemy population. The static dictionary, ms_uWaveIndex and m_tickCheckNextWave are shared
 * by all waves, so Init must run before the other static entry points.
 */
using System;
using System.Collections.Generic;
using GameEngine.Tick;
using GameLogic.Config;
using GameLogic.Framework;
using GameLogic.Scene.BattleScene.RefreshSoldiers.PlayerRefreshSoldiers;
using UnityEngine;

namespace GameLogic.Scene.BattleScene.RefreshSoldiers.EnemyRefreshSoldiers
{
    internal class CSMatchMpWaveRefreshSoldiers : CSMatchMpRefreshSoldiers
    {
        // 多波刷怪使用
        private static Dictionary<int, CSMatchMpWaveRefreshSoldiers> ms_dictRefreshSolider = null;
        // 当前刷怪次数
        private static int ms_uWaveIndex = 0;

        // 下一波刷怪数据
        private CSMatchMpWaveRefreshSoldiers m_nextWaveSoliders = null;
        // 提示波数定时器
        private CSTick m_tickShowBtn = null;
        // 显示下一波按钮的时间
        private float m_fShowBtnTime = 0.0f;
        // 当前波次编号
        private int m_uWaveIndex = 0;
        // 是否有下一波刷怪
        private bool m_bHaveNextWaveSolider = false;

        /// <summary>
        /// Static, so there is one population check timer across all waves; registering a new one
        /// first cancels the old one.
        /// </summary>
        private static CSTick m_tickCheckNextWave = null;

        /// <summary>
        /// nextSolider is null only for the last wave, which then has no follower to start or
        /// refresh.
        /// </summary>
        private CSMatchMpWaveRefreshSoldiers(CSMatchMpRefreshSoliderCfg soliderCfg, CSMatchMpWaveRefreshSoldiers nextSolider, int uWaveIndex)
            :base(soliderCfg)
        {
            m_fShowBtnTime = soliderCfg.f_fWaveBtnTime;
            m_nextWaveSoliders = nextSolider;
            m_bHaveNextWaveSolider = (null != m_nextWaveSoliders);
            m_uWaveIndex = uWaveIndex;
            // Every construction resets the shared index, so after Init it points at wave 0 until
            // a wave spawns.
            ms_uWaveIndex = 0;
        }

        #region 刷兵
        public override void OnStartRefreshSolider()
        {
            base.OnStartRefreshSolider();
            if (0.0f < m_fShowBtnTime)
            {
                // Seconds from config become milliseconds, e.g. 2.5 becomes 2500; a zero or
                // negative time arms no button timer.
                m_tickShowBtn = CSBattleMgr.f_instance.RegisterTick(this.OnTickShowBtn, (int)(m_fShowBtnTime * 1000));
            }
        }

        public override void OnStopRefreshSolider()
        {
            base.OnStopRefreshSolider();
            // Only the button timer is cancelled here; the shared population check timer is left
            // alone.
            if (null != m_tickShowBtn)
            { 
                CSBattleMgr.f_instance.UnRegisterTick(m_tickShowBtn);
            }
        }

        // 开始下一波刷兵
        public void RefreshSolider()
        {
            // A wave that has already finished is not spawned again, so repeated button presses or
            // population checks are ignored.
            if (true == m_bRefrshFinish)
            {
                return;
            }
            this.OnRefreshTick();
            // 如果下一个波次有时间限制，取消定时器
            if (0.0f < m_fShowBtnTime && null != m_tickShowBtn)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tickShowBtn);
            }
            // The button is hidden even when no timer was armed.
            CSDll2Unity.HideNextWaveBtn(m_uWaveIndex);
        }
        #endregion

        #region 刷怪相关

        protected override void OnRefreshSolider()
        {
            string sSoliderId;
            int uRefreshCount;
            // 出生位置
            foreach(var refresh in m_dictSoliderCount)
            {
                sSoliderId = refresh.Key;
                uRefreshCount = refresh.Value;
                CSSoldierCfg soliderCfg = CSSoldierCfg.GetData(sSoliderId);
                // Config counts are groups, so 3 groups with f_uRefreshNum 2 spawn 6 soldiers of
                // that id.
                uRefreshCount *= soliderCfg.f_uRefreshNum;
                // All soldiers spawn at one point 5 units right of the camera's current x, at
                // fixed height 3 and depth 9.
                float fPosX = SCR_BattleCameraMove.f_instance.f_CameraPosition.x + 5.0f;
                Vector3 vBornPos = new Vector3(fPosX, 3.0f, 9f);
                for (int i = 0; i < uRefreshCount; ++i )
                {
                    CSParabolicRefreshSoldiers.RecruitSoldiersWaveIndex(sSoliderId, vBornPos, true, m_uWaveIndex, false);
                }
            }

            // Points the shared index at the following wave, so after wave 2 spawns, automatic
            // refills target wave 3.
            ms_uWaveIndex = m_uWaveIndex + 1;
            //刷怪结束
            this.RefreshSoliderEnd();

            // Only fields whose id contains threeMinutes get a check two seconds after each spawn;
            // elsewhere only soldier deaths trigger the check.
            if (CSSceneMgr.f_sCurFieldId.Contains("threeMinutes"))
            {
                if (null != m_tickCheckNextWave)
                {
                    CSBattleMgr.f_instance.UnRegisterTick(m_tickCheckNextWave);
                }
                m_tickCheckNextWave = CSBattleMgr.f_instance.RegisterTick(this.OnTickCheckNextWave, 2 * 1000);
            }
        }

        /// <summary>
        /// Runs once: the timer unregisters itself and clears the static handle so OnSoliderDie can
        /// check again.
        /// </summary>
        private void OnTickCheckNextWave()
        {
            if (null != m_tickCheckNextWave)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tickCheckNextWave);
                m_tickCheckNextWave = null;
            }

            int minNum = CSActivitiesValueCfg.GetData("限时杀敌最小人口数").num;
            int curNum = CSBattleMgr.f_instance.f_enemyTeam.f_uCurPopulation;
            // If the enemy population is below the configured minimum, the wave at ms_uWaveIndex
            // is spawned at once without waiting for the button.
            if (curNum < minNum)
            {
                // 人口小于最小人口数时自动刷
                RefreshNextWaveSoliders(ms_uWaveIndex);
            }
        }

        // 改写刷怪结束：开始波次
        protected override void RefreshSoliderEnd()
        {
            // Spawning this wave starts the next wave's button timer, so waves advance one at a
            // time.
            CSDll2Unity.HideNextWaveBtn(m_uWaveIndex);
            if (m_bHaveNextWaveSolider)
            {
                m_nextWaveSoliders.OnStartRefreshSolider();
            }
        }

        // 开始下一波（用户点击，手动开始）
        public void RefreshNextWaveSoliders()
        {
            // The last wave has no follower, so a click there does nothing.
            if (m_bHaveNextWaveSolider)
            {
                m_nextWaveSoliders.RefreshSolider();
            }
        }

        public void OnSoliderDie()
        {
            // While a post-spawn check is pending, deaths skip the check and leave it to that
            // timer.
            if (null == m_tickCheckNextWave)
            {
                int minNum = CSActivitiesValueCfg.GetData("限时杀敌最小人口数").num;
                int curNum = CSBattleMgr.f_instance.f_enemyTeam.f_uCurPopulation;
                if (curNum < minNum)
                {
                    // 人口小于最小人口数时自动刷
                    RefreshNextWaveSoliders(ms_uWaveIndex);
                }
            }
        }


        // 定时器显示下一波按钮
        private void OnTickShowBtn()
        {
            if (null != m_tickShowBtn)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tickShowBtn);
            }
            // Sends this wave's index, delay and soldier counts to the UI to show the button.
            CSDll2Unity.NextWaveSoldiers(m_uWaveIndex, m_fShowBtnTime, m_dictSoliderCount);
        }
        #endregion

        #region 静态方法

        /// <summary>
        /// Calling again for another field clears the old waves first.
        /// </summary>
        public static void InitMatchMpWaveRefreshSolider(string sFieldId)
        {
            if(null == ms_dictRefreshSolider)
            {
                ms_dictRefreshSolider = new Dictionary<int, CSMatchMpWaveRefreshSoldiers>();
            }
            else
            {
                ms_dictRefreshSolider.Clear();
            }

            List<CSMatchMpRefreshSoliderCfg> listSoliders = CSMatchMpRefreshSoliderCfg.GetDataByType(sFieldId, (int)EMatchMpRefreshType.REFRESH_WAVE);
            // A null list leaves the dictionary empty, so the other static entry points do
            // nothing.
            if(null == listSoliders)
            {
                return;
            }

            CSMatchMpWaveRefreshSoldiers nextSolider = null;
            // Building from the last config backwards lets each wave receive its already built
            // follower: with 3 configs, wave 2 gets null, wave 1 gets wave 2, and wave 0 gets wave
            // 1.
            for(int i = listSoliders.Count - 1; 0 <= i; --i )
            {
                CSMatchMpWaveRefreshSoldiers soliders = new CSMatchMpWaveRefreshSoldiers(listSoliders[i], nextSolider, i);
                ms_dictRefreshSolider[i] = soliders;
                nextSolider = soliders;
            }
        }

        // 开始刷兵
        public static void StartRefreshSolider()
        {
            // Only wave 0 is started here; later waves start in turn when the previous one spawns.
            if (null != ms_dictRefreshSolider && true == ms_dictRefreshSolider.ContainsKey(0))
            {
                ms_dictRefreshSolider[0].OnStartRefreshSolider();
            }
        }

        public static void StopRefreshSolider()
        {
            if (null != ms_dictRefreshSolider)
            {
                // Stops every wave's button timer.
                foreach(var waveSolider in ms_dictRefreshSolider)
                {
                    waveSolider.Value.OnStopRefreshSolider();
                }
            }
        }

        /// <summary>
        /// Routes a death to the wave with that index; unknown indexes are ignored.
        /// </summary>
        public static void WaveSoliderDie(int uIndex)
        {
            if(null != ms_dictRefreshSolider && true == ms_dictRefreshSolider.ContainsKey(uIndex))
            {
                ms_dictRefreshSolider[uIndex].OnSoliderDie();
            }
        }

        /// <summary>
        /// Used by the population checks with ms_uWaveIndex; an index with no entry, such as one
        /// past the last wave, is ignored.
        /// </summary>
        public static void RefreshNextWaveSoliders(int uIndex)
        {
            if (null != ms_dictRefreshSolider && true == ms_dictRefreshSolider.ContainsKey(uIndex))
            {
                ms_dictRefreshSolider[uIndex].RefreshSolider();
            }
        }
        #endregion
    }
}
