/*
 * Compares a team's current population with uNum using the operator in strLogicOp. Which team is
 * counted depends on bEnemy and PlayerTask as traced below. An unrecognised operator string falls
 * through every test and yields Failure.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using GameLogic.Scene.BattleScene;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityAnimation
{
    [TaskCategory("AIConditionals/Solider")]
    [TaskDescription("人口数量判断")]
    public class PopulationCount : Conditional
    {
        [Tooltip("逻辑操作 ( = , > , < , >=, <= )")]
        public string strLogicOp;

        public bool bEnemy;

        public int uNum;

        public override TaskStatus OnUpdate()
        {
            int count = 0;

            // If bEnemy is set and PlayerTask is true,
            // the enemy team is counted.
            if (bEnemy && PlayerTask)
            {
                count = PlayerTask ? CSBattleMgr.f_instance.f_enemyTeam.f_uCurPopulation : CSBattleMgr.f_instance.f_playerTeam.f_uCurPopulation;
            }
            else
            {
                // When this branch runs with PlayerTask false, the player team is counted. When it
                // runs with PlayerTask true and bEnemy false, the enemy team is counted.
                count = !PlayerTask ? CSBattleMgr.f_instance.f_playerTeam.f_uCurPopulation : CSBattleMgr.f_instance.f_enemyTeam.f_uCurPopulation;
            }

            // Example: with count 8, uNum 5 and ">", the task succeeds. With "<=" the same values
            // fail.
            if (strLogicOp == ">" && count > uNum)
            {
                return TaskStatus.Success;
            }

            if (strLogicOp == ">=" && count >= uNum)
            {
                return TaskStatus.Success;
            }
            if (strLogicOp == "=" && count == uNum)
            {
                return TaskStatus.Success;
            }
            if (strLogicOp == "<=" && count <= uNum)
            {
                return TaskStatus.Success;
            }
            if (strLogicOp == "<" && count < uNum)
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }

        public override void OnReset()
        {

        }
    }
}
