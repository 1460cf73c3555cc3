/*
 * Behavior-tree action that asks the battle manager to upgrade the fort of the side given by
 * PlayerTask, and fails when the upgrade is refused.
 */
using GameLogic.Scene.BattleScene;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("AI")]
    [TaskDescription("基地升级.")]
    [TaskIcon("{SkinColor}LogIcon.png")]
    public class UpGradeFort : Action
    {
        public override TaskStatus OnUpdate()
        {
            var bOk = CSBattleMgr.f_instance.FortUpgradeLevel(PlayerTask);
            if (!bOk)
                return TaskStatus.Failure;
            return TaskStatus.Success;
        }

		public override void OnReset()
		{

		}
    }
}
