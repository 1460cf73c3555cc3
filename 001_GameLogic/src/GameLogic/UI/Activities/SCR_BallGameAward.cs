/*
 * Shows the result panel after a ball lands and hands control back to the ball-drop manager when
 * the panel is dismissed. ShowAward adds one award entry to the grid when the amount is positive.
 * CloseBallGameAward destroys the panel, re-enables starting and closing, flags CSBallGameMgr for
 * an update, removes the holes and asks for fresh game data.
 */
using GameLogic.Common;
using GameLogic.Engine.DateTimes;
using GameLogic.Rpc;
using GameLogic.Scene.BattleScene.Activities;
using UnityEngine;

namespace GameLogic.UI.Activities
{
	/// <summary>
	/// 第二月751，4月23日，落球游戏
	/// 钉板与弹珠，http://baike.baidu.com/link?url=_eFFfAN8DXVXSlkyOuPwfnKGAAL1rUQ5CJfO3Z_OpoiKCx9-_8YC1-2Xh8GRQY1iCqfAsKufs7x8z-JGmn5LeRo5Tx1Pvz0x9yE-cu6IYzi#3
	/// </summary>
	public class SCR_BallGameAward : MonoBehaviour
	{
		public UIGrid _grid;
		
		public void ShowAward(string sAwardType, string sAwardName, int uAwardNum)
		{
			
			// Amounts of zero or less show nothing.
			if (uAwardNum > 0)
			{
				// Gold won in the game is relabelled with the money name before it is passed to
				// the award item.
				if (sAwardName == "金币")
				{
					sAwardName = "金钱";
				}

	        	GameObject AwardItem = CSPrefabMgr.CreateGameObject("AwardItem");
	        	AwardItem.transform.parent = _grid.transform;
	        	AwardItem.transform.localPosition = Vector3.zero;
	        	AwardItem.transform.localScale = Vector3.one;
				SCR_AwardItem t = AwardItem.GetComponent<SCR_AwardItem>();
	        	t.Init(sAwardName, uAwardNum);
				t._goItem.SetActive(true);
			}
		}

		public void CloseBallGameAward()
		{
			// Destroy takes effect at the end of the frame, so the rest of this method still runs.
			Destroy(gameObject);
			if (SCR_BallGameMgr.ms_Instance != null)
			{
				SCR_BallGameMgr.ms_Instance.m_bCanStartBallGame = true;
				SCR_BallGameMgr.ms_Instance.m_bCanCloseBallGame = true;
				CSBallGameMgr._UpdateBallGame = true;
				SCR_BallGame.ms_Instance.DestroyHole();

				//如果　CSBallGameMgr._uGoldCDTime == 0 说明第一次进入游戏
				int delayTime = CSBallGameMgr._uGoldCDTime == 0 
                    ? 0 
                    : (int)(CSDateTimes.ConvertDateTimeInt(System.DateTime.Now) - CSBallGameMgr._uGoldCDTime);
                

				CSGac2GasShellCall.GetBallGameData(delayTime);
			}
		}

		
	}
}
