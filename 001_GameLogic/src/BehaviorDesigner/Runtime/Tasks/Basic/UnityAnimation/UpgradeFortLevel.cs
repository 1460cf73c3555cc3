/*
 * Succeeds when the team's base has reached the required level. The enemy side takes that level
 * from the battlefield config loaded in OnAwake. The player side takes it from the tech level in
 * SCR_AutoFishFightBtn. A missing team or fort leaves the current level at 0.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using GameLogic.Scene;
using GameLogic.Scene.BattleScene;
using GameLogic.Config;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityAnimation
{
    [TaskCategory("AIConditionals/Fort")]
    [TaskDescription("基地提升最大等级.")]
    public class UpgradeFortLevel : Conditional
    {
        private CSBattlefieldSoliderCfg m_BattlefieldSolidesCfg;

        public override void OnAwake()
        {
            // Loaded once for the current field. A null config leaves the enemy's required level
            // at 0, and then every check succeeds.
            m_BattlefieldSolidesCfg = CSBattlefieldSoliderCfg.GetData(CSSceneMgr.f_sCurFieldId);
        }

        public override TaskStatus OnUpdate()
        {
            float f_CurFortLevel = 0.0f;
            float fNeedLevel = 0.0f;

            CSTeam team = PlayerTask ? CSBattleMgr.f_instance.f_playerTeam : CSBattleMgr.f_instance.f_enemyTeam;

            if (team != null && team.f_fort != null)
            {
                f_CurFortLevel = team.f_fort.f_fFortLevel;
            }

            if(!PlayerTask)
            {
                if (m_BattlefieldSolidesCfg != null)
                {
                    fNeedLevel = m_BattlefieldSolidesCfg.f_fFortLevel;
                }
            }
            else
            {
                fNeedLevel = SCR_AutoFishFightBtn.f_instance.f_fFortTechLevel;
                // As a side effect, this writes the player's required level into the fort's max
                // level on every check where the fort exists.
                if (team != null && team.f_fort != null)
                {
                    team.f_fort.f_fFortMaxLevel = fNeedLevel;
                }
            }

            // Example: current level 2 with a required level of 3 fails, while equal levels
            // succeed.
            if (f_CurFortLevel < fNeedLevel)
            {
                return TaskStatus.Failure;
            }

            return TaskStatus.Success;
        }
    }
}
