/*
 * Counts the units of one formation type for the side given by PlayerTask and compares the count
 * with uNum using strLogicOp. Each TaskSoliderType case queries CSBattleMgr with a matching type
 * string.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using GameLogic.Scene.BattleScene;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityAnimation
{
    [TaskCategory("AIConditionals/Solider")]
    [TaskDescription("人口数量判断")]
    public class SoliderTypeCount : Conditional
    {
        [Tooltip("逻辑操作 ( = , > , < , >=, <= )")]
        public string strLogicOp;

        public int uNum;

        public TaskSoliderType SoliderType;

        public override TaskStatus OnUpdate()
        {
            int count = 0;

            // A SoliderType outside the three cases leaves count at 0, so only comparisons that 0
            // satisfies can succeed.
            switch (SoliderType)
            {
                case TaskSoliderType.前排:
                    count = CSBattleMgr.f_instance.GetTypeSoliderNum(PlayerTask, "前排");
                    break;
                case TaskSoliderType.后排:
                    count = CSBattleMgr.f_instance.GetTypeSoliderNum(PlayerTask, "后排");
                    break;
                case TaskSoliderType.中排:
                    count = CSBattleMgr.f_instance.GetTypeSoliderNum(PlayerTask, "中排");
                    break;
            }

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
