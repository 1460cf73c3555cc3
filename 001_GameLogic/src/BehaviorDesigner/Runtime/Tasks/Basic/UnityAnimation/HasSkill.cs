/*
 * Succeeds when the account's owned-items dictionary contains the base skill named in
 * m_strSkillName. The lookup is an exact key match.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene;
using GameLogic.Config;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityAnimation
{
    [TaskCategory("AIConditionals/Fort")]
    [TaskDescription("是否解锁基地技能")]
    public class HasSkill : Conditional
    {
        [Tooltip("基地技能名")]
        public string m_strSkillName;

        public override TaskStatus OnUpdate()
        {
            if (SCR_AccountDataMgr.f_dicUserFinalOwn.ContainsKey(m_strSkillName))
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}
