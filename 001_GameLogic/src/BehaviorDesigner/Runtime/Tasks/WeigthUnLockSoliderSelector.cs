/*
 * Runs its children one at a time, from the largest configured auto-spawn weight down, until a
 * child succeeds or every weighted child has run. OnAwake caches the team and the child count.
 * OnStart loads a map from child index to weight, and CurrentChildIndex picks the heaviest
 * remaining index. OnChildExecuted removes that index, so it is not picked again until the map is
 * refilled.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Scene;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.RefreshSoldiers;
using GameLogic.Config;

namespace BehaviorDesigner.Runtime.Tasks
{
	[TaskDescription("根据表填写兵种权重进行出兵.")]
	[TaskIcon("{SkinColor}RandomSelectorIcon.png")]
	[TaskCategory("AI/Solider")]
	[HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=30")]
	public class WeigthUnLockSoliderSelector: Composite

	{
		[Tooltip("是否玩家的兵种")]
		public bool bPlayer = false;

		private CSBattlefieldSoliderCfg m_BattlefieldSolidesCfg;
		private CSTeam m_team;

		/// <summary>
		/// Maps each child index to its weight; entries are removed as children run, and OnEnd
		/// clears the map.
		/// </summary>
		private Dictionary<int,float> m_dictSoliderWeigthScal;
        private int m_uChildCount = 0;
        private int m_uMaxInedx = 0;


		/// <summary>
		/// Sets m_uMaxInedx to the key with the largest value. Because the test is &gt;=, a tie
		/// goes to the key enumerated later: {0:5, 2:8, 3:8}, enumerated in that order, gives 3. An
		/// empty map leaves 0.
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
			// The child count is cached only here, and it bounds which weight indices OnStart
			// accepts.
			m_uChildCount = children.Count;
			m_dictSoliderWeigthScal = new Dictionary<int, float>();

			m_BattlefieldSolidesCfg = CSBattlefieldSoliderCfg.GetData(CSSceneMgr.f_sCurFieldId);
            // bPlayer chooses which side's team is cached, and it also becomes PlayerTask, which
            // OnStart passes to the refresh manager.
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
				// Only indices that have a matching child and a nonzero weight enter the map. The
				// weight array needs an entry for each index below the child count that soliders
				// reaches. For example, weights [5, 0, 8] with two children give {0:5}.
				if (  i < m_uChildCount && soliderWeigth[i] != 0)
				{
					m_dictSoliderWeigthScal[i] = soliderWeigth[i];
				} 
			}
		}

		// Returns the index of the child being executed.
		public override int CurrentChildIndex()
		{
			GetWeigthScal();
            return m_uMaxInedx;
		}

		// Can the selector task execute? If there are no longer weighted child tasks to run or one of the child 
		// tasks returned success then it should no longer execute.
        private TaskStatus executionStatus = TaskStatus.Inactive;
		public override bool CanExecute()
		{
			// Stops once a child returns Success or no weighted index is left, so an empty map
			// lets no child run.
			return m_dictSoliderWeigthScal.Count > 0 && executionStatus != TaskStatus.Success;
		}

		
        public override void OnChildExecuted(TaskStatus childStatus)
		{
			// Removes the index chosen by the latest CurrentChildIndex call, so the next call
			// picks the next heaviest.
			m_dictSoliderWeigthScal.Remove(m_uMaxInedx);
			executionStatus = childStatus;
		}

		// Reset the parent.
		public override void OnEnd()
		{
			executionStatus = TaskStatus.Inactive;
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
            // Only the chosen index is reset here; OnEnd resets the weight map and the status.
            m_uMaxInedx = 0;
        }
	}
}
