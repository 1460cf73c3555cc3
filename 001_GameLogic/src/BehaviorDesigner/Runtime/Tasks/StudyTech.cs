/*
 * Behavior-tree action that asks the fort tech system to start researching the configured tech
 * type for the side given by PlayerTask. It returns Success when the study starts and Failure
 * otherwise.
 */
using GameLogic.Scene.BattleScene;
using UnityEngine;
using GameLogic.Scene.BattleScene.Tech;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("AI/Tech")]
    [TaskDescription("研究科技.")]
    [TaskIcon("{SkinColor}LogIcon.png")]
    public class StudyTech : Action
    {
        public TaskTechStudyType tschType;

        public override void OnAwake()
        {
           
        }

        public override TaskStatus OnUpdate()
        {
            bool bStudyStart = CSBaseFortTech.StudyTech(tschType, PlayerTask);
            if (!bStudyStart)
                return BehaviorDesigner.Runtime.Tasks.TaskStatus.Failure;
            return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
        }   

		public override void OnReset()
		{

		}
    }
}
