/*
 * Checks whether the team's base holds enough resource to pay for the unit in this task's slot of
 * the auto-refresh list. The cost comes from that unit's f_uArmsDamageFortMP and is passed to the
 * fort's IsHaveEnoughMP. The task succeeds with no list, and fails without a team or fort or when
 * funds are short.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using GameLogic.Scene;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.RefreshSoldiers;
using GameLogic.Config;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityAnimation
{
    [TaskCategory("AIConditionals/Solider")]
    [TaskDescription("Money Enough Check.")]
    public class SoliderMoneyEnough : Conditional
    {
        private CSBattlefieldSoliderCfg m_BattlefieldSolidesCfg;

        private CSTeam m_team;

        private float m_fNeedMoney;

        public override void OnAwake()
        {
            m_BattlefieldSolidesCfg = CSBattlefieldSoliderCfg.GetData(CSSceneMgr.f_sCurFieldId);
            m_team = PlayerTask ? CSBattleMgr.f_instance.f_playerTeam : CSBattleMgr.f_instance.f_enemyTeam;
        }

        public override TaskStatus OnUpdate()
        {
            // Auto Refresh Timer Soldier
            String[] solider = CSRefreshSoldiersMgr.instance.GetAutoSolider(PlayerTask);
            if (solider == null)
            {
                return TaskStatus.Success;
            }

            // LocalID is 1-based here: LocalID 1 reads solider[0]. The cost is stored as a float
            // and cast back to int for the check.
            m_fNeedMoney = CSSoldierCfg.GetData(solider[LocalID - 1]).f_uArmsDamageFortMP;

            if (m_team != null && m_team.f_fort != null)
            {
                // This only tests the funds. Nothing is spent here.
                bool bCanRefresh = m_team.f_fort.IsHaveEnoughMP((int)m_fNeedMoney, 1);

                if (bCanRefresh)
                {
                    return TaskStatus.Success;
                }
            }

            return TaskStatus.Failure;
        }
    }
}
