using UnityEngine;
using System.Collections.Generic;
using GameLogic.Scene;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.RefreshSoldiers;
using GameLogic.Config;

namespace BehaviorDesigner.Runtime.Tasks
{
	/// <summary>
	/// Runs children highest score first until one succeeds. A score is the configured weight
	/// divided by living count plus one, and only types unlocked at the fort's level are scored.
	/// </summary>
	[TaskDescription("根据表填写解锁科技.")]
    [TaskCategory("AI/Solider")]
	[HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=30")]
	[TaskIcon("{SkinColor}RandomSelectorIcon.png")]
    public class WeigthSoliderSelector : Composite

	{
		private CSBattlefieldSoliderCfg m_BattlefieldSolidesCfg;
		private CSTeam m_team;

		private Dictionary<int,float> m_dictSoliderWeigthScal;
		private int m_uChildCount = 0;
		private int m_uFortLevel = 1;
		private int m_uMaxInedx = 0;
		private bool m_bNoChildren = false;
		private TaskStatus executionStatus = TaskStatus.Inactive;


		
		void GetWeigthScal()
		{
			m_uMaxInedx = 0;
			float uVualue = 0f;
			bool bFirst = true;
			foreach (KeyValuePair<int, float> pair in m_dictSoliderWeigthScal)
			{
                if (bFirst)
				{
					bFirst = false;
					m_uMaxInedx = pair.Key;
					uVualue = pair.Value;
				}
                else if (pair.Value >= uVualue)
				{
					m_uMaxInedx = pair.Key;
					uVualue = pair.Value;
				}
			}
		}

		public override void OnAwake()
		{
			m_uChildCount = children.Count;
			m_dictSoliderWeigthScal = new Dictionary<int, float>();
			m_BattlefieldSolidesCfg = CSBattlefieldSoliderCfg.GetData(CSSceneMgr.f_sCurFieldId);
            // The side comes from whatever PlayerTask holds at awake, usually set by the parent's
            // AddChild; the team is fixed from then on.
            m_team = PlayerTask ? CSBattleMgr.f_instance.f_playerTeam : CSBattleMgr.f_instance.f_enemyTeam;
		}

		public override void OnStart()
		{
			m_bNoChildren = false;
			// With no fort nothing is scored, so no child runs; m_bNoChildren stays false, so the
			// status is not forced to Failure.
			if (m_team.f_fort == null)
			{
				return;
			}

			string[] soliders = CSRefreshSoldiersMgr.instance.GetAutoSolider(PlayerTask);
			// The cast drops any fraction, so a level of 2.9 counts as 2.
			m_uFortLevel = (int)m_team.f_fort.f_fFortLevel;//根据当前要塞等级进行出兵
			if (soliders == null) {
				soliders = new string[0];
                // Only a null list forces Failure through OverrideStatus; an empty list just
                // scores nothing.
                m_bNoChildren = true;
			}
			int[] soliderWeigth = CSRefreshSoldiersMgr.instance.GetAutoSoliderWeigth(PlayerTask);

			// Cleared here as well as in OnEnd, so scores always reflect this start's counts and
			// fort level.
			m_dictSoliderWeigthScal.Clear(); //解锁时、营地等级提升也需要进行新上阳的判断
			for (int i = 0; i < soliders.Length; ++i)
			{
				int unLevel = CSSoldierCfg.GetData(soliders[i]).f_uLockNeedLevel;//解锁等级
                if (i < m_uChildCount && unLevel <= m_uFortLevel)
                {
					//下面统计切换的时候，队伍出兵的概率会有 个体现
					int activeCount = m_team.GetActiveSoliderCount(soliders[i]) + 1;//存活数量
					int weigth = soliderWeigth[i];//固定权重
					// Example: weight 4 with none alive scores 400; with 3 alive it scores 4 / 4 =
					// 1, so types with no living units come first.
					if (activeCount == 1)
					{
						weigth *= 100;//除0 
					} 

					// A zero weight, even after the 100 times boost, leaves the type out, so its
					// child never runs.
					if (weigth != 0)
					{
                        float fWeigth = weigth / (float)activeCount;
                        m_dictSoliderWeigthScal[i] = fWeigth;
					}
				}
			}
		}
		

		// Returns the index of the child being executed.
		public override int CurrentChildIndex()
		{
			GetWeigthScal();
			return m_uMaxInedx;
		}


		// A child task has been executed. The task will keep running children until one returns success. If one returns a status of 
		// success or running then it will also return success or running to the parent.
		public override void OnChildExecuted(TaskStatus childStatus)
		{
			m_dictSoliderWeigthScal.Remove(m_uMaxInedx);
			executionStatus = childStatus;
		}

		// Can the selector task execute? If there are no longer weighted child tasks to run or one of the child 
		// tasks returned success then it should no longer execute.
		public override bool CanExecute()
		{
			return m_dictSoliderWeigthScal.Count > 0 && executionStatus != TaskStatus.Success;
		}

		//新增，如果构造后没有子节点，状态直接返回失败
		public override TaskStatus OverrideStatus(TaskStatus status)
		{
			// Reports Failure for the whole run when the soldier list was null, whatever the
			// children returned.
			if (m_bNoChildren)
			{
				return TaskStatus.Failure;
			}
			return status;
		}

		//Reset the parent.
		public override void OnEnd()
		{
			executionStatus = TaskStatus.Inactive;
			// Emptied so the next OnStart rebuilds scores from current counts.
			m_dictSoliderWeigthScal.Clear();
		}

		// Add the child.
		public override void AddChild(Task child, int index)
		{
			base.AddChild(child, index);
			child.PlayerTask = PlayerTask;
		}

		// Add the child to one of the parent's existing children, which will be replaced.
		public override void ReplaceAddChild(Task child, int index)
		{
			base.ReplaceAddChild(child, index);
			child.PlayerTask = PlayerTask;
		}

        public override void  OnReset()
        {
            m_uMaxInedx = 0;
        }
	}
}
