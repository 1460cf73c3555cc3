using UnityEngine;
using System.Collections.Generic;
using GameLogic.Scene;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.RefreshSoldiers;
using GameLogic.Config;

namespace BehaviorDesigner.Runtime.Tasks
{
	/// <summary>
	/// Runs children highest score first until one succeeds. Entry i of the auto-soldier list is
	/// scored for child i, and only if that child exists and the unlock level is within
	/// m_uFortLevel.
	/// </summary>
	[TaskDescription("根据表填写兵种权重进行出兵.")]
    [TaskCategory("AI/Solider")]
	[HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=30")]
	[TaskIcon("{SkinColor}RandomSelectorIcon.png")]
	public class UnLockTechSequence : Composite

	{
		[Tooltip("是否玩家的兵种")]
		public bool bPlayer = false;

		private CSBattlefieldSoliderCfg m_BattlefieldSolidesCfg;
		private CSTeam m_team;

		private Dictionary<int,float> m_dictSoliderWeigthScal;
		private int m_uChildCount = 0;
		private int m_uFortLevel = 1;
		private int m_uMaxInedx = 0;
		private TaskStatus executionStatus = TaskStatus.Inactive;


		
		/// <summary>
		/// Finds the key with the largest score. Because of &gt;=, ties go to the later key in
		/// enumeration order, and Dictionary order is not guaranteed. An empty dictionary yields 0.
		/// </summary>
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
			// Read once; children added after awake are never scored.
			m_uChildCount = children.Count;
			m_dictSoliderWeigthScal = new Dictionary<int, float>();

			m_BattlefieldSolidesCfg = CSBattlefieldSoliderCfg.GetData(CSSceneMgr.f_sCurFieldId);
            // The team is fixed here from bPlayer for the life of the task.
            m_team = bPlayer ? CSBattleMgr.f_instance.f_playerTeam : CSBattleMgr.f_instance.f_enemyTeam;
			PlayerTask = bPlayer;
		}

		public override void OnStart()
		{
			string[] soliders = CSRefreshSoldiersMgr.instance.GetAutoSolider(PlayerTask);
			if (soliders == null) {
				soliders = new string[0];
			}
			int[] soliderWeigth = CSRefreshSoldiersMgr.instance.GetAutoSoliderWeigth(PlayerTask);

			for (int i = 0; i < soliders.Length; ++i)
			{
				int unLevel = CSSoldierCfg.GetData(soliders[i]).f_uLockNeedLevel;//解锁等级
                if (i < m_uChildCount && unLevel <= m_uFortLevel)
                {
					// The +1 keeps the divisor at least 1 when no unit of this type is alive.
					int activeCount = m_team.GetActiveSoliderCount(soliders[i]) + 1;
					int weigth = soliderWeigth[i];
					if (activeCount == 1)
					{
						// A type with no living units gets 100 times its weight: weight 5 with
						// none alive scores 500, while weight 5 with 4 alive scores 5 / 5 = 1.
						weigth *= 100;//除0 
					} 

					// A zero weight still gets an entry scored 0, so that child still runs, after
					// any positive scores.
					m_dictSoliderWeigthScal[i] = weigth / (float)activeCount;

				}
			}
		}
		

		// Returns the index of the child being executed.
		public override int CurrentChildIndex()
		{
			// Recomputed on each call from the scores that remain.
			GetWeigthScal();
			return m_uMaxInedx;
		}


		// A child task has been executed. The task will keep running children until one returns success. If one returns a status of 
		// success or running then it will also return success or running to the parent.
		public override void OnChildExecuted(TaskStatus childStatus)
		{
			// Removing the chosen key moves execution on, so each child runs at most once per
			// start.
			m_dictSoliderWeigthScal.Remove(m_uMaxInedx);
			executionStatus = childStatus;
		}

		// Can the sequence task execute? If there are no longer child tasks to run (currentChildIndex is at the end of the list) or one of the child 
		// tasks returned success then it should no longer execute.
		public override bool CanExecute()
		{
			// Ends when every scored child has run or one succeeds; if OnStart scored nothing, no
			// child runs.
			return m_dictSoliderWeigthScal.Count > 0 && executionStatus != TaskStatus.Success;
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
			child.PlayerTask = bPlayer;
		}

		// Add the child to one of the parent's existing children, which will be replaced.
		public override void ReplaceAddChild(Task child, int index)
		{
			base.ReplaceAddChild(child, index);
			child.PlayerTask = bPlayer;
		}

        public override void  OnReset()
        {
            m_uMaxInedx = 0;
        }
	}
}
