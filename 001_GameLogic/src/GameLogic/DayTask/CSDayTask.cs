/*
 * Static entry points for daily-task results. Incoming task and chest records are written into
 * CSDayTaskMemo and CSDayTaskAward, and the Ret methods recompute from those stores whether
 * anything is claimable and which reward bubbles to show, then push the result to the SCR_DayTask
 * and SCR_DayTaskMgr UI. InitDayTaskMemoEnd builds the bubble list from whatever memo records have
 * been stored by then.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Rpc;
using GameLogic.Config;
using GameLogic.InitData;

namespace GameLogic.DayTask
{
    class CSDayTask
    {
        public static bool   ms_bNeesUpdate = false;               // 是否需要刷新，领取成功后需要，任务进度变化需要
        public static int    ms_uCompleteNum = 0;                   // 已完成任务数，完成一个任务count++，最终要和表上count对应，完成领取就给宝箱  
        public static List<string> ms_lstAward = new List<string>();     // 可领取的悬浮气泡列表，每次领取成功刷新


        // 任务记录 传输
        public static void InitDayTaskMemo(string sTaskName, int uCompleteNum, bool bComplete, bool bReceive)	
	    {
            CSDayTaskMemo.SetDayTaskMemo(sTaskName, uCompleteNum, bComplete, bReceive);
	    }
	    // 任务记录 传输 结束
	    public static void InitDayTaskMemoEnd()
	    {
            RetReceiveAwardBubble();
	    }
	    public static void InitDayTaskAward(int uAwardNum, bool bComplete, bool bReceive)
	    {
		    CSDayTaskAward.SetDayTaskAward(uAwardNum, bComplete, bReceive);
	    }
	    // 完成任务数
	    public static void RetCompleteTaskCount(int uCount)
	    {
		    ms_uCompleteNum = uCount;
	    }
        // 需要更新
        public static void NeedUpdateTaskInfo()
        {
            ms_bNeesUpdate = true;
        }

        // 需要获取任务信息
        public static void NeedGetTaskInfo()
        {
            CSGac2GasShellCall.NeedGetTaskInfo(true);
        }
        // 刷新标签页上的任务信息
        public static void RetUpdateTaskInfo()
        {
            SCR_DayTaskMgr.RetUpdateTaskInfo();
        }
	    // 返回是否有任务可领取，记录或者宝箱
	    public static void RetCanReceiveAward()
	    {
		    // Chest records are checked first, and memo records only if no chest is claimable; a
		    // record counts when it is complete but not yet received. The flag reaches the UI only
		    // if SCR_DayTask.f_instance exists.
		    bool bCanReceive = false;
		    // 宝箱状态
		    Dictionary<int, CSDayTaskAward> dict = CSDayTaskAward.GetDict();
		    foreach(KeyValuePair<int, CSDayTaskAward> KeyValue in dict)
		    {
			    if(KeyValue.Value.f_bComplete == true && KeyValue.Value.f_bReceive == false)
			    {
				    bCanReceive = true;
				    break;
			    }
		    }
            if (!bCanReceive)
            {
                // 记录状态
                Dictionary<string, CSDayTaskMemo> dictMemo = CSDayTaskMemo.GetDict();
                foreach (KeyValuePair<string, CSDayTaskMemo> KeyValue in dictMemo)
                {
                    if (KeyValue.Value.f_bComplete == true && KeyValue.Value.f_bReceive == false)
                    {
                        bCanReceive = true;
                        break;
                    }
                }
            }

            if (SCR_DayTask.f_instance)
            {
                SCR_DayTask.f_instance.RetCanReceiveAward(bCanReceive);
            }
	    }
        // 返回可领取的悬浮气泡
        public static void RetReceiveAwardBubble()
        {
            // The list is rebuilt from scratch: it is cleared, then GetAwardItem is handed the
            // list and its return value is kept, once for each complete, unreceived memo whose
            // config has f_bShowBubble. Every memo key needs a CSDayTaskCfg entry, since GetData's
            // result is dereferenced.
            ms_lstAward.Clear();

            Dictionary<string, CSDayTaskMemo> dictMemo = CSDayTaskMemo.GetDict();
            foreach (KeyValuePair<string, CSDayTaskMemo> KeyValue in dictMemo)
            {
                if (CSDayTaskCfg.GetData(KeyValue.Key).f_bShowBubble && KeyValue.Value.f_bComplete == true && KeyValue.Value.f_bReceive == false)
                {
                    ms_lstAward = CSDayTaskCfg.GetAwardItem(ms_lstAward, KeyValue.Key);
                }
            }
            if (SCR_DayTask.f_instance)
            {
                SCR_DayTask.f_instance.ResetItemBubble();
            }
        }
	    // 返回完成任务
	    public static void RetDayTaskComplete(bool bSuc, string sTaskName)
	    {
		    // A failed result changes nothing. On success the claimable flag is recomputed, and
		    // bubbles are rebuilt only for tasks whose config shows a bubble.
		    if(bSuc == true)
		    {
			    RetCanReceiveAward();

			    if(CSDayTaskCfg.GetData(sTaskName).f_bShowBubble == true)
				    RetReceiveAwardBubble();
		    }
	    }
	    // 返回领取任务
	    public static void RetDayTaskReceive(bool bSuc, string sTaskName)
	    {
		    if(bSuc == true)
		    {
			    RetCanReceiveAward();
			    if(CSDayTaskCfg.GetData(sTaskName).f_bShowBubble == true)
				    RetReceiveAwardBubble();
			    SCR_DayTaskMgr.f_instance.ResetMemo(sTaskName);
		    }
	    }
        // 返回领取宝箱
        public static void RetTaskAwardReceive(bool bSuc, int uAwardNum)
        {
            // Chest claims leave the bubble list alone and refresh only the claimable flag and the
            // chest item for uAwardNum.
            if (bSuc == true)
            {
                RetCanReceiveAward();

                SCR_DayTaskMgr.f_instance.ResetTaskItem(uAwardNum);
            }
        }
    }
}
