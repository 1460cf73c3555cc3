/*
 * Behavior tree condition that asks CSBaseFortTech for the tech state of the configured studyType
 * and succeeds only when that state is efts_Study; every other state gives Failure.
 */
using GameLogic.Scene.BattleScene.Tech;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityAnimation
{
    [TaskCategory("AIConditionals/可以是否研究")]
    [TaskDescription("Returns failure.")]
    public class CheckTech : Conditional
    {
        public TaskTechStudyType studyType = TaskTechStudyType.出农民;

        public override void OnAwake()
        {
        } 
        public override TaskStatus OnUpdate()
        {                      
            // The state is queried again on each tick, so the result follows tech changes without
            // being cached.
            EFortTechState iComplete = CSBaseFortTech.GetFortTechState(studyType,false);
            if (iComplete == EFortTechState.efts_Study)
                return TaskStatus.Success;
        
            return TaskStatus.Failure;         
        }
    }
}
