/*
 * Runs the start-of-battle sequence for the battle scene. Show restores time scale, then takes one
 * of two paths. If the current field is the configured hero-control field and that guide is
 * unfinished, it hands off straight to DestroyBattleStartTips. Otherwise it shows the task goal or
 * calls ShowDown. DestroyTips then splits on ms_bIsOpenHeroGuide. When the flag is set, it shows
 * the fort and starts the prologue at once, leaving enemy setup to HeroGuideEndBattleStart. When
 * it is not, it schedules BattleStart on a one-shot tick; BattleStart also sets up enemy troops,
 * spawning, mana recovery and the population display, then calls SetRest.
 */
using GameEngine.Pool;
using GameEngine.Tick;
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.ConcretEntity.Building.Fort;
using GameLogic.Fight.Attacker;
using GameLogic.Framework;
using GameLogic.Scene.BattleScene.RefreshSoldiers;
using GameLogic.UI.Demo2Scene.Fort;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace GameLogic.Scene.BattleScene
{
    class CSBattleStartTips
    {
        GameObject m_goUIBattleStart;
        CSTick m_tickBattleStart = null;

        public void Reset()
        {
            Despawn();
        }

        public void DestroyTips()
        {
            // Set by Show when the hero-control guide is pending. In that case, enemy setup waits
            // for HeroGuideEndBattleStart.
            if (SCR_Demo2SceneObj.ms_bIsOpenHeroGuide)
            {
                CSBattleMgr.f_instance.ShowFort();
                CSBattleMgr.f_instance.UnRegisterTick(m_tickBattleStart);
                SCR_BattleScene.m_scrBattleStartEffect.PrologueGuide();
                CSDll2Unity.OnBattleStart();
            }
            else
            {
                CSDll2Unity.InitArmsBtnPanel();

                // BattleStart unregisters this tick on its first run, so the start happens once,
                // after one interval of 1000.
                m_tickBattleStart = CSBattleMgr.f_instance.RegisterTick(BattleStart, 1000);
            }
        }

        void BattleStart()
        {
            CSBattleMgr.f_instance.ShowFort();
            CSBattleMgr.f_instance.UnRegisterTick(m_tickBattleStart);
            SCR_BattleScene.m_scrBattleStartEffect.PrologueGuide();
            CSDll2Unity.OnBattleStart();

            //敌方创建军队
            SCR_EnemyBattleSoldiersMgr.f_instance.Init();

            //刷兵开始
            CSRefreshSoldiersMgr.instance.StartEnemyRefreshSoliders();

            //开始每秒自动恢复法力
            CSBattleMgr.f_instance.f_playerTeam.f_fort.StartRecoverMp();
            // The enemy side may have no fort. In that case its Boss supplies the population
            // figures below.
            if (CSBattleMgr.f_instance.f_enemyTeam.f_fort != null)
            {
                CSBattleMgr.f_instance.f_enemyTeam.f_fort.StartRecoverMp();
            }

            Despawn();

            CSFort playerFort = CSBattleMgr.f_instance.f_playerTeam.f_fort;
            CSBaseAttacker enemyFort;
            if (CSBattleMgr.f_instance.f_enemyTeam.f_fort != null)
            {
                enemyFort = CSBattleMgr.f_instance.f_enemyTeam.f_fort;
            }
            else
            {
                enemyFort = CSBattleMgr.f_instance.f_enemyTeam.f_Boss;
            }

            // Both population limits come from the current field's config. The enemy call reads
            // f_uEmenyPopulationLimit.
            CSDll2Unity.SetPopulation(true, playerFort.f_ownTeam.f_uCurPopulation,
                playerFort.f_ownTeam.f_bMaxGatherNum,
                CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId).f_uPlayerPopulationLimit);


            CSDll2Unity.SetPopulation(false, enemyFort.f_ownTeam.f_uCurPopulation, enemyFort.f_ownTeam.f_bMaxGatherNum,
                CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId).f_uEmenyPopulationLimit);

            //开始暂停
            CSBattleMgr.f_instance.SetRest(false, false, false);

            PVP.CSPVPMgr.SetPVPAutoFish();
        }

        /// <summary>
        /// 创建敌方部队，刷兵开始，开始每秒自动恢复法力
        /// </summary>
        public void HeroGuideEndBattleStart()
        {
            //敌方创建军队
            SCR_EnemyBattleSoldiersMgr.f_instance.Init();

            //刷兵开始
            CSRefreshSoldiersMgr.instance.StartEnemyRefreshSoliders();

            //开始每秒自动恢复法力
            CSBattleMgr.f_instance.f_playerTeam.f_fort.StartRecoverMp();
            if (CSBattleMgr.f_instance.f_enemyTeam.f_fort != null)
            {
                CSBattleMgr.f_instance.f_enemyTeam.f_fort.StartRecoverMp();
            }

            Despawn();

            CSFort playerFort = CSBattleMgr.f_instance.f_playerTeam.f_fort;
            CSBaseAttacker enemyFort;
            if (CSBattleMgr.f_instance.f_enemyTeam.f_fort != null)
            {
                enemyFort = CSBattleMgr.f_instance.f_enemyTeam.f_fort;
            }
            else
            {
                enemyFort = CSBattleMgr.f_instance.f_enemyTeam.f_Boss;
            }

            CSDll2Unity.SetPopulation(true, playerFort.f_ownTeam.f_uCurPopulation,
                playerFort.f_ownTeam.f_bMaxGatherNum,
                CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId).f_uPlayerPopulationLimit);


            CSDll2Unity.SetPopulation(false, enemyFort.f_ownTeam.f_uCurPopulation, enemyFort.f_ownTeam.f_bMaxGatherNum,
                CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId).f_uEmenyPopulationLimit);

            PVP.CSPVPMgr.SetPVPAutoFish();
        }

        /// <summary>
        /// 序章引导结束：恢复时间，重置CD
        /// </summary>
        public void PrologueGuideEnd()
        {
            Time.timeScale = 1f;
            CSDll2Unity.ClearSoldierCD();
        }

        /// <summary>
        /// 显示副本开始动画：1.增加任务目标，2.直接显示倒计时
        /// </summary>
        public void Show(float fTime = 1)
        {
            // Config value naming the field where the hero-control guide runs.
            string sHeroControlGuide = CSBattleStrValueCfg.GetData("可添加英雄").Value;

            Time.timeScale = 1;

            string scenceId = CSSceneMgr.f_sCurFieldId;

            // Guide case: no task goal is shown, and DestroyBattleStartTips is called directly.
            if (scenceId == sHeroControlGuide && !I_Unity2Dll.CheckFinished("英雄控制指引"))
            {
                SCR_Demo2SceneObj.ms_bIsOpenHeroGuide = true;
                I_Unity2Dll.DestroyBattleStartTips();
                return;
            }

            if (CSBattleTaskGaolCfg.HasTaskGoal(CSSceneMgr.f_sCurFieldId))
            {
                TaskGoal.CSTaskGoalStar.ShowTaskGoal(true);
            }
            else
            {
                TaskGoal.CSTaskGoalStar.ShowTaskGoal(false);
                SCR_Demo2SceneObj.f_instance.ShowDown();
            }
        }

        void Despawn()
        {
            // Nulling the reference after returning it to the pool makes repeat calls, such as
            // Reset after BattleStart, do nothing.
            if (m_goUIBattleStart != null)
            {
                CSPoolManager.Despawn(m_goUIBattleStart);
                m_goUIBattleStart = null;
            }
        }
    }
}
