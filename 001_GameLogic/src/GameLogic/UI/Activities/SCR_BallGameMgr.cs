/*
 * Drives the ball-drop game window. It opens the window over the main line, refreshes the gold
 * count and countdown, launches balls and opens the award panel. OpenBallGame reuses or creates
 * the board, builds one hole per award item and hides the main city and menu. StartBallGame checks
 * the gold cooldown before dropping a ball, and ShowAward is where the result comes in.
 * m_bCanStartBallGame and m_bCanCloseBallGame are cleared while a ball is in play and restored
 * when the award panel closes, and Update counts m_uCDTime down.
 */
using System;
using GameLogic.Common;
using GameLogic.Engine.DateTimes;
using GameLogic.Scene.BattleScene.Activities;
using GameLogic.Config;
using GameLogic.Rpc;
using GameLogic.Scene;
using UnityEngine;

namespace GameLogic.UI.Activities
{
	/// <summary>
	/// 第二月751，4月23日，落球游戏
	/// 钉板与弹珠，http://baike.baidu.com/link?url=_eFFfAN8DXVXSlkyOuPwfnKGAAL1rUQ5CJfO3Z_OpoiKCx9-_8YC1-2Xh8GRQY1iCqfAsKufs7x8z-JGmn5LeRo5Tx1Pvz0x9yE-cu6IYzi#3
	/// </summary>
	public class SCR_BallGameMgr : MonoBehaviour
	{
		public static SCR_BallGameMgr ms_Instance;

		public bool m_bCanStartBallGame = true;         //可否开始游戏，防止连点。
		/// <summary>
		/// Cleared while a ball is in play so the window can't be closed mid-round, and restored
		/// when the award panel closes.
		/// </summary>
		public bool m_bCanCloseBallGame = true;

		public UILabel _RestAwardTime;                  //剩余奖励时间
		public UILabel _GoldTime;                       //金币倒计时时间
		public GameObject _Gold;						//金币数量
		
		
		/// <summary>
		/// Seconds left until gold recovers; it only counts down while it is positive.
		/// </summary>
		private float m_uCDTime;                        //倒计时时间


		void Start()
		{
			// This is set in Start rather than Awake, so ms_Instance stays unset until this
			// object's first frame begins.
			ms_Instance = this;
		}

		void Update()
		{
			if (m_uCDTime > 0)
			{
				m_uCDTime -= Time.deltaTime;
				// When the counter crosses zero it is clamped to 0, and the label isn't rewritten
				// that frame.
				if (m_uCDTime <= 0)
				{
					m_uCDTime = 0;
					return;
				}
				string passTime = GetTime((int)m_uCDTime);
				_GoldTime.text = "金币" + passTime + "后恢复";
			}
		}

		//获取时间(分钟：秒)
		private string GetTime(int allsScond)
		{
			string passTime = "";
			if (allsScond <= 0)
			{
				return "00:00";
			}
			// Example: 125 seconds gives 2 minutes and 5 seconds, formatted as "02:05". Minute
			// counts of 100 or more print all their digits.
			int iMin = allsScond / 60;      //allsScond秒有几分钟60s=1分钟
			int iScond = allsScond % 60;    //allsScond秒 剩余几秒
			if (iMin < 10)
			{
				passTime = passTime + "0" + iMin + ":";
			}
			else
			{
				passTime = passTime + iMin + ":";
			}
			if (iScond < 10)
			{
				passTime = passTime + "0" + iScond;
			}
			else
			{
				passTime = passTime + iScond;
			}
			return passTime;
		}


		public void OpenBallGame()
		{
			transform.parent = SCR_MainLineRoot.f_instance.f_transfrom;
			transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one;

			// The next line uses ms_Instance right away, which relies on SCR_BallGame.Awake
			// setting it during CreateGameObject.
			if (SCR_BallGame.ms_Instance == null)
			{
				CSPrefabMgr.CreateGameObject("BallGame");
			}
			else
			{
				SCR_BallGame.ms_Instance.gameObject.SetActive(true);
			}
			SCR_BallGame.ms_Instance.transform.position = Vector3.right * 300;
			// With no hole awards there are no holes and starting is blocked, which also keeps
			// CreateHole from dividing by zero.
			if (CSBallGameMgr._lstHoleAwardItem.Count > 0)
			{
				m_bCanStartBallGame = true;
				SCR_BallGame.ms_Instance.CreateHole(CSBallGameMgr._lstHoleAwardItem.Count);
			}
			else
			{
				m_bCanStartBallGame = false;
			}

			//隐藏左下角众多图标。
			SCR_MainLineWndMgr.f_instance._playInfo.SetActive(false);
			SCR_MainLineWndMgr.f_instance._BtnMenu.SetActive(false);
			
		    CSSceneMgr.ShowMainCity(false);

			SetBallGameData();
		}


		//设置数据；刷新界面
		private void SetBallGameData()
		{
			_RestAwardTime.text = CSBallGameMgr.GetNextResetTiem();

			//金币倒计时
			float iGoldCDTime = CSActivitiesValueCfg.GetData("落球金币回复时间").f_fNum;
			
			if (CSBallGameMgr._uGoldCDTime == 0)		//第一次进来的话，CSBallGameMgr._uGoldCDTime等于0
			{
				m_uCDTime = 0;
				_GoldTime.gameObject.SetActive(false);
			}
			else
			{
				// Remaining cooldown is the recovery time minus the time since the last claim. For
				// example, recovery 600 and a claim 200 ago leaves 400 seconds.
				m_uCDTime = iGoldCDTime - (CSDateTimes.ConvertDateTimeInt(System.DateTime.Now) 
			                                - CSBallGameMgr._uGoldCDTime);
				_GoldTime.gameObject.SetActive(true);
			}

			// Assumes the gold holder has five children. With 3 gold, children 0 to 2 are shown
			// and children 3 and 4 are hidden.
			for (int i = 0; i < (CSBallGameMgr._uGoldNum); i++)
			{
				_Gold.transform.GetChild(i).gameObject.SetActive(true);
			}
			for (int i = CSBallGameMgr._uGoldNum; i < 5; i++)
			{
				_Gold.transform.GetChild(i).gameObject.SetActive(false);
			}
		}


		public void CloseBallGame()
		{
			// Closing is ignored while a ball is in play.
			if (!m_bCanCloseBallGame)
			{
				return;
			}
			// 左下角的图标
			SCR_MainLineWndMgr.f_instance._playInfo.SetActive(true);

			SCR_MainLineWndMgr.f_instance._BtnMenu.SetActive(true);
			
			CSSceneMgr.ShowMainCity(true);
			// Destroy is deferred to the end of the frame, so the board cleanup below still runs.
			// The board itself is only deactivated, and the next OpenBallGame reuses it.
			Destroy(gameObject);
			SCR_BallGame.ms_Instance.DestroyHole();
			SCR_BallGame.ms_Instance.gameObject.SetActive(false);
		}


		//开始游戏
		public void StartBallGame()
		{
			if (!m_bCanStartBallGame)
			{
				return;
			}
			// On a first visit _uGoldCDTime is 0, so the elapsed time is the whole current
			// timestamp and passTime is negative, which lets the game start. The GM flag skips the
			// cooldown check.
			float iGoldCDTime = CSActivitiesValueCfg.GetData("落球金币回复时间").f_fNum;
            float passTime = iGoldCDTime - (CSDateTimes.ConvertDateTimeInt(System.DateTime.Now) 
		                                      - CSBallGameMgr._uGoldCDTime);
			if (!CSBallGameMgr._UseGM
                && passTime > 0)        //_uGoldCDTime  上一次领取金钱时间
			{

				// Still cooling down, so the countdown display restarts and no ball is dropped.
				m_uCDTime = passTime;
				return;
			}

			m_bCanStartBallGame = false;
			m_bCanCloseBallGame = false;

			Rigidbody ball = CSPrefabMgr.CreateGameObject("Ball").GetComponent<Rigidbody>();
			// Random.Range with ints never returns 1200. Because the value multiplies
			// Vector3.left, negative picks push the ball to the right.
			ball.AddForce(Vector3.left * UnityEngine.Random.Range(-1200, 1200));
		}

		//开奖
		public void ShowAward(string sAwardType, string sAwardName, int uAwardNum)
		{
			GameObject ballGameAward = CSPrefabMgr.CreateGameObject("BallGameAward");
			// Parented under the object tagged UIRoot so the panel sits in the UI and not inside
			// this window.
			ballGameAward.transform.parent = GameObject.FindGameObjectWithTag("UIRoot").transform;
			ballGameAward.transform.localPosition = Vector3.zero;
			ballGameAward.transform.localScale = Vector3.one;
			SCR_BallGameAward t = ballGameAward.GetComponent<SCR_BallGameAward>();
			t.ShowAward(sAwardType, sAwardName, uAwardNum);
		}

	}
}
