/*
 * Compares the population lead of the player team over the enemy team with m_iDiff using
 * strLogicOp. The task succeeds on a match and fails on a mismatch or an unknown operator string.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using GameLogic.Scene.BattleScene;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityAnimation
{
    [TaskCategory("AIConditionals/Solider")]
    [TaskDescription("Population difference ( Player vs Enemy )")]
    public class PopulationDiff : Conditional
    {
        [Tooltip("我方人口数量减去敌方人口数量 对比值")]
        public int m_iDiff;

        [Tooltip("逻辑操作 ( = , > , < , >=, <= )")]
        public string strLogicOp;

        public override void OnAwake()
        {

        }

        public override TaskStatus OnUpdate()
        {
            // A negative value means the enemy team has more units. Example: 12 − 9 = 3, so
            // m_iDiff 2 with ">" succeeds and m_iDiff 3 with "=" succeeds.
            int progress = CSBattleMgr.f_instance.f_playerTeam.f_uCurPopulation - CSBattleMgr.f_instance.f_enemyTeam.f_uCurPopulation;

            if (strLogicOp == "=" && progress == m_iDiff)
            {
                return TaskStatus.Success;
            }

            if (strLogicOp == ">" && progress > m_iDiff)
            {
                return TaskStatus.Success;
            }

            if (strLogicOp == ">=" && progress >= m_iDiff)
            {
                return TaskStatus.Success;
            }

            if (strLogicOp == "<" && progress < m_iDiff)
            {
                return TaskStatus.Success;
            }

            if (strLogicOp == "<=" && progress <= m_iDiff)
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
