/*
 * Keeps per-task daily progress in a static dictionary keyed by task name. It also routes a task
 * name to the screen where the task can be done, forwards complete and claim requests, and runs
 * two timers for the online-time tasks. Task content and target number are copied from
 * CSDayTaskCfg only when a record is first created; later updates change just the progress and
 * flags. Each of the two static timer slots holds at most one pending Tick.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Rpc;
using GameEngine.Tick;
using GameLogic.Config;
using GameLogic.InitData;

namespace GameLogic.DayTask
{
    class CSDayTaskMemo
    {
        /// <summary>
        /// Slots for the accumulated-online (type 1) and online-window (type 2) timers; a Tick
        /// whose f_tickOnline is null has already fired.
        /// </summary>
        private static Tick     m_tickOnline;
        private static Tick     m_tickTimeOnline;

        private string          m_sTaskContent;
        private int             m_uTaskNum;
        private int             m_uCompleteNum;
        private bool            m_bComplete;
        private bool            m_bReceive;

        private static Dictionary<string, CSDayTaskMemo> m_dictDayTaskMemo;

        static CSDayTaskMemo()
        {
            m_dictDayTaskMemo = new Dictionary<string, CSDayTaskMemo>();
        }

        public static Dictionary<string, CSDayTaskMemo> GetDict()
        {
            return m_dictDayTaskMemo;
        }

        public static void SetDayTaskMemo(string sTaskName, int uCompleteNum, bool bComplete, bool bReceive)
        {
            // An existing record keeps its content and target number; only progress and the two
            // flags are overwritten.
            if (m_dictDayTaskMemo.ContainsKey(sTaskName))
            {
                CSDayTaskMemo data = m_dictDayTaskMemo[sTaskName];
                data.m_uCompleteNum = uCompleteNum;
                data.m_bComplete = bComplete;
                data.m_bReceive = bReceive;
                return;
            }
            // A new record needs a CSDayTaskCfg entry for sTaskName, because GetData's result is
            // dereferenced.
            CSDayTaskMemo memo = new CSDayTaskMemo();
            memo.m_sTaskContent = CSDayTaskCfg.GetData(sTaskName).f_sTaskContent;
            memo.m_uTaskNum = CSDayTaskCfg.GetData(sTaskName).f_uTaskNum;
            memo.m_uCompleteNum = uCompleteNum;
            memo.m_bComplete = bComplete;
            memo.m_bReceive = bReceive;

            m_dictDayTaskMemo.Add(sTaskName, memo);
        }

        public static CSDayTaskMemo GetDayTaskMemo(string sTaskName)
        {
            if (!m_dictDayTaskMemo.ContainsKey(sTaskName))
            {
                Debug.Log("没有这个任务：" + sTaskName);
                return null;
            }
            CSDayTaskMemo data = m_dictDayTaskMemo[sTaskName];
            return data;
        }

        public static void DayTaskForward(string sTaskName)
        {
            // Unlisted task names fall through the switch and do nothing.
            switch (sTaskName)
            {
                // 副本
                case "副本勇者":
                case "士兵升级":
                case "精英副本":
                    SCR_MainlineBtn.f_instance.OpenMainLineLevel(null);
                    break;
                    //士兵
                case "技能升级":
                case "强化进阶":
                case "士兵进化":
                    SCR_HeroBtn.f_instance.OpenHeroListWnd(null);
                    break;
                case "对战王者":
					// PVP entry is blocked while the guide is active and the guide step required
					// before 进入PVP is not finished; a wave label is shown instead and the method
					// returns.
					if ((SCR_GuideMgr.m_bGuideState == true)&&(GameLogic.Framework.I_Unity2Dll.CheckFinished(CSGuideCfg.GuideInfoDict["进入PVP"].f_sPreGuideName) == false))
					{
						CSShowWaveLabel.ShowWaveLabel("该功能暂时未开启", Vector3.zero, false);
						return;
					}
                    GameLogic.Framework.I_Unity2Dll.EnterPVP();
                    break;
                case "深海捞宝":
                    SCR_OpenCardWnd.f_instance.OpenCardWnd(null);
                    break;
                case "限时杀敌":
                    SCR_ActivitiesMgr.f_instance.SetClickActivity("threeMinutes");
                    break;
                case "夺金矿":
                    SCR_ActivitiesMgr.f_instance.SetClickActivity("FightGoldHill");
                    break;
                case "三头龙":
                case "乱世争锋":
                    SCR_ActivitiesMgr.f_instance.SetClickActivity("NewGamingType");
                    break;
            }           
        }

        public static void DayTaskComplete(string sTaskName)
        {
            CSGac2GasShellCall.DayTaskComplete(sTaskName);
        }

        public static void DayTaskReceive(string sTaskName)
        {
            CSGac2GasShellCall.DayTaskReceive(sTaskName);
        }
        // 在线累计时间调用
        public static void RetOnlineRestTime(string sTaskName, int uRestTime )
        {
            // A new timer is created only when the slot is empty or its Tick has already fired, so
            // a call while one is pending is ignored, even with a different task name or time.
            if (m_tickOnline == null || (m_tickOnline != null && m_tickOnline.f_tickOnline == null))
            {
                m_tickOnline = new Tick(sTaskName, 1,  uRestTime);
            }
        }

        // 在线任务时间内
        public static void RetRestTime(string sTaskName, int uRestTime)
        {
            if (m_tickTimeOnline == null || (m_tickTimeOnline != null && m_tickTimeOnline.f_tickOnline == null))
            {
                m_tickTimeOnline = new Tick(sTaskName, 2, uRestTime);
            }
        }
        
        public static void ClearTick()
        {
            // Pending timers are unregistered and their slots cleared. A slot whose Tick already
            // fired is left as is, and the next Ret call replaces it.
            if (m_tickOnline != null && m_tickOnline.f_tickOnline != null)
            {
                SCR_TickMgr.UnRegisterTick(m_tickOnline.f_tickOnline);
                m_tickOnline = null;
            }
            if (m_tickTimeOnline != null && m_tickTimeOnline.f_tickOnline != null)
            {
                SCR_TickMgr.UnRegisterTick(m_tickTimeOnline.f_tickOnline);
                m_tickTimeOnline = null;
            }
        }

        public string f_sTaskContent { get { return m_sTaskContent; } }
        public int f_uTaskNum { get { return m_uTaskNum; } }
        public int f_uCompleteNum { get { return m_uCompleteNum; } }
        public bool f_bComplete { get { return m_bComplete; } }
        public bool f_bReceive { get { return m_bReceive; } }
    }
}
