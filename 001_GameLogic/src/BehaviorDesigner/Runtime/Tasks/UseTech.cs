/*
 * Behavior-tree action that applies the configured tech type for the side given by PlayerTask.
 */
using UnityEngine;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.Tech;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("AI/Tech")]
    [TaskDescription("使用科技.")]
    [TaskIcon("{SkinColor}LogIcon.png")]
    public class UseTech : Action
    {
        public TaskTechStudyType tschType;

        public override void OnAwake()
        {
           
        }

        public override TaskStatus OnUpdate()
        {
            // The returned flag alone decides the status; nothing else is checked before or after
            // the call.
            bool bHaveLevel = CSBaseFortTech.UseTech(tschType, PlayerTask);
            if (!bHaveLevel)
                return BehaviorDesigner.Runtime.Tasks.TaskStatus.Failure;
            return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
        }

		public override void OnReset()
		{

		}
    }
}
