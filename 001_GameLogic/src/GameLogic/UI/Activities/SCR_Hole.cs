/*
 * Places one hole of the ball-drop board and the award icon shown above it. SetHole positions the
 * hole and its two edge posts in a row whose left edge is at x = -88. It records the hole's left
 * and right x so other code can read them. It also creates an icon parented to the UI root that
 * takes the hole's world position and the board camera's rotation. OnDestroy removes that icon,
 * because the icon doesn't live under the hole.
 */
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.Scene.BattleScene.Activities;
using UnityEngine;

namespace GameLogic.UI.Activities
{
	/// <summary>
	/// 第二月751，4月23日，落球游戏
	/// 钉板与弹珠，http://baike.baidu.com/link?url=_eFFfAN8DXVXSlkyOuPwfnKGAAL1rUQ5CJfO3Z_OpoiKCx9-_8YC1-2Xh8GRQY1iCqfAsKufs7x8z-JGmn5LeRo5Tx1Pvz0x9yE-cu6IYzi#3
	/// </summary>
	public class SCR_Hole : MonoBehaviour
	{
		public GameObject _Left;
		public GameObject _Right;

		private float m_fHoleLeft;
		private float m_fHoleRight;

		public float f_fHoleLeft
		{
			get { return m_fHoleLeft; }
		}

		public float f_fHoleRight
		{
			get { return m_fHoleRight; }
		}

		private GameObject m_goHoleAward;

		public void SetHole(int uHoleIndex, float fHoleSize)
		{
			transform.parent = SCR_BallGame.ms_Instance.transform;
			_Left.transform.localPosition = Vector3.left * fHoleSize / 2;
			_Right.transform.localPosition = Vector3.right * fHoleSize / 2;
			Vector3 v = transform.localPosition;
			// Hole centres step by fHoleSize from the left edge. With size 44, index 0 centres at
			// -66 and index 1 at -22.
			v.x = -88 + fHoleSize * (uHoleIndex + 0.5f);

			m_fHoleLeft = v.x - fHoleSize / 2;
			m_fHoleRight = v.x + fHoleSize / 2;
			transform.localPosition = v;

			//创建奖励   屏幕坐标空间-> 世界坐标空间
			m_goHoleAward = CSPrefabMgr.CreateGameObject("HoleAward");
			m_goHoleAward.transform.parent = GameObject.FindGameObjectWithTag("UIRoot").transform;
			m_goHoleAward.transform.localScale = Vector3.one * 50;
			m_goHoleAward.transform.position = transform.position;
			m_goHoleAward.transform.rotation = SCR_BallGame.ms_Instance._Camera.transform.rotation;
			// Hole index i shows the i-th entry of CSBallGameMgr._lstHoleAwardItem.
			string name = CSBallGameMgr._lstHoleAwardItem[uHoleIndex];
			switch (name)
			{
				case "金币":
				case "钻石":
					// Gold and diamond names are used directly as sprite names. Other entries are
					// item names whose colour icon comes from the item config.
					m_goHoleAward.GetComponent<UISprite>().spriteName = name;
					break;
				default:
					m_goHoleAward.GetComponent<UISprite>().spriteName = CSBaseItemCfg.GetData(
                        CSBallGameMgr._lstHoleAwardItem[uHoleIndex]).f_sColorIconId;
					break;
			}
		}


		void OnDestroy()
		{
			Destroy(m_goHoleAward);
		}
	}
}
