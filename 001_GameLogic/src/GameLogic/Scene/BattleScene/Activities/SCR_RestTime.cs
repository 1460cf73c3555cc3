/*
 * Shows the countdown before an activity or arena battle starts. It updates the remaining seconds
 * once a second and destroys the whole countdown object when the count reaches zero.
 */
using UnityEngine;
using GameLogic.Common.Audio;

namespace GameLogic.Scene.BattleScene.Activities{	
	internal class SCR_RestTime : MonoBehaviour {

		public GameObject _goMpSp;
		public UILabel _MpValue;
		public UILabel _Time;

		public UILabel _Rest;
		public UILabel _RestTime;


		private int m_uTimer = 0;

		public void OnTweenFinish()
		{
			_goMpSp.SetActive(false);
		}

        /// <summary>
        /// 活动副本，竞技场等休息时间
        /// </summary>
        /// <param name="uTimer">等待多少秒</param>
        public void PVPRest(int uTimer)
		{
			// The first decrement comes one second after the call; starting at 3, the label shows
			// 3, 2, 1 and 0 before removal.
			InvokeRepeating("InvokePVPRest", 1f, 1f);
			m_uTimer = uTimer;
			_Rest.text = "距离战斗开始";
			_RestTime.text = m_uTimer.ToString();
			CSAudioMgr.PlaySound("战斗倒计时");
		}
		void InvokePVPRest()
		{
			m_uTimer -= 1;
			_RestTime.text = m_uTimer.ToString();
			if (m_uTimer == 0)
			{
				CancelInvoke("InvokePVPRest");
				Destroy(gameObject);
			}
		}
	}
}
