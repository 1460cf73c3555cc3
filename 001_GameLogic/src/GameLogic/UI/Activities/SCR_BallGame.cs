/*
 * Builds the peg board for the ball-drop game and keeps the row of holes beneath it. Start places
 * one "Cell" peg for each position returned by I_Unity2Dll.GetBallGamePos. CreateHole lays out the
 * number of holes the manager asks for, and DestroyHole removes them between rounds. ms_Instance
 * is set in Awake, so code that creates the board can use it right away, and it is cleared in
 * OnDestroy.
 */
using System.Collections.Generic;
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.Framework;
using GameLogic.Scene;
using UnityEngine;

namespace GameLogic.UI.Activities
{
	/// <summary>
	/// 第二月751，4月23日，落球游戏
	/// 钉板与弹珠，http://baike.baidu.com/link?url=_eFFfAN8DXVXSlkyOuPwfnKGAAL1rUQ5CJfO3Z_OpoiKCx9-_8YC1-2Xh8GRQY1iCqfAsKufs7x8z-JGmn5LeRo5Tx1Pvz0x9yE-cu6IYzi#3
	/// </summary>
	public class SCR_BallGame : MonoBehaviour
	{
		public static SCR_BallGame ms_Instance;


		public Camera _Camera;
		private List<SCR_Hole> m_lstHole = new List<SCR_Hole>();
		public List<SCR_Hole> f_lstHole 
		{
			get { return m_lstHole; }
		}


		private void Awake()
		{
			ms_Instance = this;
		}

		void Start()
		{
			List<float[]> Pos = I_Unity2Dll.GetBallGamePos();
			for (int i = 0; i < Pos.Count; i++)
			{
				GameObject cell = CSPrefabMgr.CreateGameObject("Cell");
				cell.transform.parent = transform;
				// Each position array gives x at index 0 and y at index 1, and every peg gets the
				// same z.
				cell.transform.localPosition = new Vector3(Pos[i][0], Pos[i][1], -14.9f);
			}
		}

		//创建坑
		public void CreateHole(int uHoleNum)
		{
			// The total width of 178 is divided as integers before it becomes a float, so 4 holes
			// get 44 each. A count of 0 would throw, and the manager only calls this with a
			// non-empty award list.
			float holeSize = 178 / uHoleNum;

			for (int i = 0; i < uHoleNum; i++)
			{
				GameObject hole = CSPrefabMgr.CreateGameObject("Hole");
				SCR_Hole t = hole.GetComponent<SCR_Hole>();
				t.SetHole(i, holeSize);
				m_lstHole.Add(t);
			}
		}


		//删除坑
		public void DestroyHole()
		{
			for (int i = 0; i < m_lstHole.Count; i++)
			{
				GameObject.Destroy(m_lstHole[i].gameObject);
			}

			// Clearing the list after destroying keeps the next round's holes from being added
			// after destroyed entries.
			m_lstHole.Clear();
		}


		void OnDestroy()
		{
			ms_Instance = null;
		}
	}
}
