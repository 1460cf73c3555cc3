/*
 * Compares a team's base health, as a percentage of its maximum, against fHPNum using the operator
 * named in strLogicOp. The team comes from PlayerTask. The task fails when the team or fort is
 * missing, or when strLogicOp is not one of the five listed operators.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using GameLogic.Scene.BattleScene;
using GameLogic.Config;
using GameLogic.ConcretEntity.Building.Fort;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityAnimation
{
    [TaskCategory("AIConditionals/Fort")]
    [TaskDescription("基地血值.")]
    public class CheckFortHP : Conditional
    {
        [Tooltip("逻辑操作 ( = , > , < , >=, <= )")]
        public string strLogicOp;
        /// <summary>
        /// This value is a percentage, because the ratio below is scaled by 100. For example, 30
        /// means 30 percent of maximum health.
        /// </summary>
        public float fHPNum;


        public override TaskStatus OnUpdate()
        {
            float fHP = 0.0f;
            float fMaxHP = 1.0f;

            CSTeam team = PlayerTask ? CSBattleMgr.f_instance.f_playerTeam : CSBattleMgr.f_instance.f_enemyTeam;

            if (team == null)
                return TaskStatus.Failure;

            CSFort fort = team.f_fort;

            if (fort == null)
                return TaskStatus.Failure;


            // Scaling by 100 turns the ratio into a percentage. Example: health 300 and maximum
            // 1000 give 30000 / 1000 = 30, so the ">=" operator with fHPNum 25 succeeds.
            fHP = fort.f_fFortHp * 100;
            fMaxHP = fort.f_fFortMaxHp;

            if (strLogicOp == ">" && fHP / fMaxHP > fHPNum)
            {
                return TaskStatus.Success;
            }

            if (strLogicOp == ">=" && fHP / fMaxHP >= fHPNum)
            {
                return TaskStatus.Success;
            }

            // The "=" operator compares floats exactly, so it matches only when the percentage
            // equals fHPNum exactly.
            if (strLogicOp == "=" && fHP / fMaxHP == fHPNum)
            {
                return TaskStatus.Success;
            }

            if (strLogicOp == "<=" && fHP / fMaxHP <= fHPNum)
            {
                return TaskStatus.Success;
            }

            if (strLogicOp == "<" && fHP / fMaxHP < fHPNum)
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}
