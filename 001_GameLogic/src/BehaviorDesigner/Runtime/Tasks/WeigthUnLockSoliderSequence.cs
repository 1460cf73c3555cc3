/*
 * Runs its children one at a time, from the heaviest configured auto-spawn weight down, and stops
 * when a child fails or every weighted child has run. It picks children the same way as
 * WeigthUnLockSoliderSelector: OnStart loads index-to-weight pairs, CurrentChildIndex takes the
 * largest remaining weight, and OnChildExecuted drops that index. Only the stop condition and the
 * starting status differ.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Scene;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.RefreshSoldiers;
using GameLogic.Config;

namespace BehaviorDesigner.Runtime.Tasks
{
	[TaskDescription("根据表填写兵种权重解锁兵营.")]
	[TaskIcon("{SkinColor}RandomSelectorIcon.png")]
	[TaskCategory("AI/Solider")]
	[HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=30")]
	public class WeigthUnLockSoliderSequence : Composite
	{
		[Tooltip("是否玩家的兵种")]
		public bool bPlayer = false;

		private CSBattlefieldSoliderCfg m_BattlefieldSolidesCfg;
		private CSTeam m_team;

		private Dictionary<int, float> m_dictSoliderWeigthScal;
		private int m_uChildCount = 0;
		private int m_uMaxInedx = 0;

		/// <summary>
		/// A tie goes to the key enumerated later because of &gt;=, and an empty map yields index
		/// 0.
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
			// The child count is taken only here and bounds which weight indices OnStart accepts.
			m_uChildCount = children.Count;
			m_dictSoliderWeigthScal = new Dictionary<int, float>();

			m_BattlefieldSolidesCfg = CSBattlefieldSoliderCfg.GetData(CSSceneMgr.f_sCurFieldId);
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
				// Zero weights and indices without a child are skipped. For example, weights [0,
				// 3, 7] with three children give {1:3, 2:7}, which runs child 2 and then child 1
				// unless child 2 fails.
				if (i < m_uChildCount && soliderWeigth[i] != 0)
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

		// Can the sequence task execute? If there are no longer weighted child tasks to run or one of the child 
		// tasks returned failure then it should no longer execute.
		private TaskStatus executionStatus = TaskStatus.Success;
		public override bool CanExecute()
		{
			// Because the status starts as Success rather than Failure, a fresh run is not
			// blocked. It halts on the first child Failure or when no weighted index remains.
			return m_dictSoliderWeigthScal.Count > 0 && executionStatus != TaskStatus.Failure;
		}

		public override void OnChildExecuted(TaskStatus childStatus)
		{
			// Drops the index returned by the latest CurrentChildIndex call, so it is not chosen
			// again until OnStart refills the map.
			m_dictSoliderWeigthScal.Remove(m_uMaxInedx);
			executionStatus = childStatus;
		}

		// Reset the parent.
		public override void OnEnd()
		{
			// Restores the field's starting value of Success, and clears the map so the next
			// OnStart builds it anew.
			executionStatus = TaskStatus.Success;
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

		public override void OnReset()
		{
			// Only the chosen index is reset; OnEnd handles the map and the status.
			m_uMaxInedx = 0;
		}
	}
}
