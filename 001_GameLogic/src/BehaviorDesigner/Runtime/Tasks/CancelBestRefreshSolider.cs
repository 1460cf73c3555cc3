/*
 * Behavior-tree action tasks that control soldier production for either the player or the enemy
 * side, chosen by PlayerTask when the task awakes. Two of the tasks only switch the fort's
 * best-refresh flag off or on. AutoRefreshSolider takes the soldier in its LocalID slot of the
 * side's auto list and spawns it only when population, MP and a cooldown all allow it. Paid MP and
 * a passed cooldown are kept in fields, so they carry over between updates until a spawn succeeds
 * and clears them.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    using UnityEngine;
    using GameLogic.Scene.BattleScene;
    using GameLogic.Scene.BattleScene.RefreshSoldiers;
    using GameLogic.Config;
    using GameLogic.Scene;
    using GameLogic.Framework;

    [TaskCategory("AI")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=16")]
    [TaskDescription("全力出兵.")]
    [TaskIcon("{SkinColor}LogIcon.png")] 
    public class CancelBestRefreshSolider : Action
    {
        /// <summary>
        /// Set once in OnAwake, so the battle manager's teams must already exist when the tree
        /// awakes.
        /// </summary>
        CSTeam m_team;
        public override void OnAwake() {
            m_team = this.PlayerTask ? CSBattleMgr.f_instance.f_playerTeam : CSBattleMgr.f_instance.f_enemyTeam;
        }
        public override TaskStatus OnUpdate() {
            // When the team has no fort the call is skipped, and the task still reports Success.
            if (m_team.f_fort != null)
            {
                m_team.f_fort.SetBestRefreshState(false);
            }
            return TaskStatus.Success;
        }
    }

    [TaskCategory("AI")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=16")]
    [TaskDescription("全力出兵.")]
    [TaskIcon("{SkinColor}LogIcon.png")]
    public class BestRefreshSolider : Action
    {
        CSTeam m_team;
        public override void OnAwake() {
            m_team = this.PlayerTask ? CSBattleMgr.f_instance.f_playerTeam : CSBattleMgr.f_instance.f_enemyTeam;
        }

        public override TaskStatus OnUpdate() {
            m_team.f_fort.SetBestRefreshState(true);
            return TaskStatus.Success;
        }
    }

    [TaskCategory("AI")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=16")]
    [TaskDescription("Refresh Sholider.")]
    [TaskIcon("{SkinColor}LogIcon.png")] 
    public class AutoRefreshSolider : Action
    {
        CSBattlefieldSoliderCfg m_BattlefieldSolidesCfg;
        CSTeam m_team;
        /// <summary>
        /// Name of the soldier chosen in this update; CheckMoney and RefreshSolider read it, so
        /// OnUpdate must set it before calling them.
        /// </summary>
        string sName;

        float CDTime;
        /// <summary>
        /// Starts far in the past so that the first cooldown check passes at once.
        /// </summary>
        float m_fLastTime = -9999;
        /// <summary>
        /// Set to true once MP has been paid for the pending soldier, so later updates don't pay
        /// again.
        /// </summary>
        bool bMoneyEnouh = false;
        /// <summary>
        /// Set to true once the cooldown has elapsed, and stays set until a spawn succeeds.
        /// </summary>
        bool bCanRefresh = false;

        public override void OnAwake()
        {
            m_BattlefieldSolidesCfg = CSBattlefieldSoliderCfg.GetData(CSSceneMgr.f_sCurFieldId);
            m_team = this.PlayerTask ? CSBattleMgr.f_instance.f_playerTeam : CSBattleMgr.f_instance.f_enemyTeam;
            bCanRefresh = false;
            bMoneyEnouh = false;
        }

        public override TaskStatus OnUpdate()
        {
            // A null list means this side has no auto soldiers, and that counts as Success.
            // LocalID is one-based: LocalID 1 reads index 0.
            string[] fsSoliders = CSRefreshSoldiersMgr.instance.GetAutoSolider(PlayerTask);
            if (fsSoliders == null)
                return TaskStatus.Success;
            sName = fsSoliders[LocalID - 1];
            if (!CheckPopulation(sName))
            {
                return TaskStatus.Failure;
            }
            bool bOk = false;
            
            // Example: a base CD of 10 with a PVP speed value of 2 gives a cooldown of 5 seconds.
            CDTime = (float)GameLogic.Config.CSSoldierCfg.GetData(fsSoliders[LocalID-1]).f_uArmsCD;
            if (CSSceneMgr.f_sCurFieldId.Contains("pvp") && GameLogic.Scene.BattleScene.PVP.CSPVPMgr.ms_bPVPStartPre)
            {
                float fSpeedPerc = CSPVPValueCfg.GetData("出兵速度").f_fPVPValue;
                CDTime = CDTime/fSpeedPerc;
            }
            if (!bMoneyEnouh)
            {
                CheckMoney();
            }
            if (!bMoneyEnouh)
            {
                // Not having enough MP returns Success rather than Failure, so the task fails only
                // on population or on a failed spawn.
                return TaskStatus.Success;
            }
            float fCurTime = Time.realtimeSinceStartup;
            // Real time since startup is used, so the cooldown is not affected by the time scale.
            if (fCurTime - m_fLastTime >= CDTime)
            {
                m_fLastTime = fCurTime;
                bCanRefresh = true;
            }
            if (bCanRefresh)
            {
                bOk = RefreshSolider();
            }

            // Failure also covers the case where the cooldown has not yet elapsed, because bOk
            // stays false then.
            if (!bOk)
                return TaskStatus.Failure;
            return TaskStatus.Success;
        }

        private bool CheckPopulation(string sHeroName)
        {
            int uPopulation = GameLogic.Config.CSSoldierCfg.GetData(sHeroName).population;
            int uPlayerPopu = CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId).f_uPlayerPopulationLimit;
            int uEnemyPopu = CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId).f_uEmenyPopulationLimit;

            int iPopu = PlayerTask ? uPlayerPopu : uEnemyPopu;
            CSTeam csTeam = PlayerTask ? CSBattleMgr.f_instance.f_playerTeam : CSBattleMgr.f_instance.f_enemyTeam;
            if (csTeam == null)
            {
                return false;
            }
            // The limit is exclusive. With a limit of 20 and 18 in use, a unit of population 2
            // gives 20 and is refused.
            if ((csTeam.f_uCurPopulation + uPopulation) >= iPopu)
            {
                return false;
            }
            return true;
        }

        private void CheckMoney()
        {
            int iMp = GameLogic.Config.CSSoldierCfg.GetData(sName).f_uArmsDamageFortMP;
            // MP is taken as soon as there is enough, before the cooldown is checked.
            bMoneyEnouh = m_team.f_fort.IsHaveEnoughMP(iMp);
            if (bMoneyEnouh)
            {
                m_team.f_fort.UseMP(iMp);
            }
        }

        bool RefreshSolider()
        {
            // The spawn point is 5 units past the camera's x, at height 3 and depth 9.
            UnityEngine.Vector3 soliderPos = new UnityEngine.Vector3(SCR_BattleCameraMove.f_instance.f_CameraPosition.x + 5f, 3, 9f);
            bool bOk=GameLogic.Scene.BattleScene.RefreshSoldiers.PlayerRefreshSoldiers.CSParabolicRefreshSoldiers.RecruitSoldiersAndUseMP(sName, soliderPos, this.PlayerTask, false);
            if (bOk)
            {
                if (PlayerTask)
                {
                    //生成兵种的时候播放按钮动画
                    CSDll2Unity.ClickPlayerArmsBtn(true, sName);
                }
                // Clearing both flags makes the next soldier pay MP and wait a full cooldown
                // again.
                this.bCanRefresh=false;
                this.bMoneyEnouh=false;
            }
            return bOk;
        }
    }
}
