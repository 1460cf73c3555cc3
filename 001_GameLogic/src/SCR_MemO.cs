/*
 * Shows one daily task as a memo card. InitTaskMemo stores the owning window and the task name,
 * then ResetTaskMemo reads the task's state from CSDayTaskMemo. A received task shows the
 * completion medal, a completed one shows the receive button, and an unfinished one allows the
 * forward button. Forward closes the window and calls CSDayTaskMemo.DayTaskForward; receive ends
 * the daily-task guide if it is running and calls CSDayTaskMemo.DayTaskReceive. Award icons are
 * built once, on initialization.
 */
using System.Collections.Generic;
using UnityEngine;

// ---------逻----辑----引----用---------
using GameLogic.Common.Audio;
using GameLogic.Common;
using GameLogic.DayTask;
using GameLogic.Config;
using GameLogic.Framework;

/// <summary>
/// 任务便签
/// </summary>
public class SCR_Memo : MonoBehaviour
{
    public GameObject _goTask;
    public GameObject _goCompleteMedal;
    public GameObject _goForwardBtn;
    public GameObject _goReceiveBtn;
    public UIGrid _gridMemoAward;
    public UILabel _labelTaskContent;
    public UILabel _labelProgress;

    public Animation _aniMemoFlyIn;

    private string m_sTaskName; //任务名
    /// <summary>
    /// Set true only for unfinished tasks and false for completed ones; the received branch leaves
    /// it unchanged.
    /// </summary>
    private bool m_bCanForward;
    private Transform m_transMemoAward;
    private SCR_DayTaskMgr m_scrDayTaskMgr;

    void Start()
    {
        m_transMemoAward = _gridMemoAward.transform;
        UIEventListener.Get(_goForwardBtn).onClick = DoForward;
        UIEventListener.Get(_goReceiveBtn).onClick = DoReceive;
    }

    /// <summary>
    /// 任务转向
    /// </summary>
    /// <param name="go"></param>
    private void DoForward(GameObject go)
    {
        // Forward is refused with the error sound unless the task is still unfinished.
        if (!m_bCanForward)
        {
            CSAudioMgr.PlaySound("点击界面错误反馈");
            return;
        }
        CSAudioMgr.PlaySound("点击界面正确响应");

        // The window is closed before the forward request is sent.
        m_scrDayTaskMgr.DoExit();
        CSDayTaskMemo.DayTaskForward(m_sTaskName);
    }

    private void DestroyForwardGuide()
    {
        // Only during the daily-task guide: clears the mark, completes the guide, and re-enables
        // the memo buttons that InitMemoPanel disabled.
        if (SCR_GuideMgr.m_sCurGuide == "每日任务")
        {
            SCR_GuideMgr.DestroyGuideMark();
            SCR_GuideMgr.CanFinishGuide();
            SCR_GuideMgr.FinishedGuide();

            SCR_DayTaskMgr.f_instance.SetDayMissionState(true);
        }
    }
    /// <summary>
    /// 领取任务奖励
    /// </summary>
    /// <param name="go"></param>
    private void DoReceive(GameObject go)
    {
        CSAudioMgr.PlaySound("点击界面正确响应");

        DestroyForwardGuide();
        CSDayTaskMemo.DayTaskReceive(m_sTaskName);
    }
    /// <summary>
    /// 飘入动画
    /// </summary>
    public void MemoFlyInAni()
    {
        // The object is activated first because DoMemoFlyIn hides the first page's memos before
        // they animate.
        gameObject.SetActive(true);
        _aniMemoFlyIn.Play("MemoEnter");
    }

    public void InitTaskMemo(SCR_DayTaskMgr scrDayTaskMgr, string sTaskName)
    {
        m_scrDayTaskMgr = scrDayTaskMgr;
        m_sTaskName = sTaskName;
        // true also builds the award icons; later refreshes pass false.
        ResetTaskMemo(true);
    }

    public void ResetTaskMemo(bool bInit=false)
    {
        CSDayTaskMemo pDayTaskMemo = CSDayTaskMemo.GetDayTaskMemo(m_sTaskName);
        if (pDayTaskMemo.f_bReceive)
        {
            _goTask.SetActive(false);
            _goCompleteMedal.SetActive(true);
        }
        else
        {
            _goTask.SetActive(true);
            _goCompleteMedal.SetActive(false);

            if (pDayTaskMemo.f_bComplete)
            {
                _goReceiveBtn.SetActive(true);
                m_bCanForward = false;
            }
            else
            {
                _goReceiveBtn.SetActive(false);
                m_bCanForward = true;
            }
        }

        _labelTaskContent.text=pDayTaskMemo.f_sTaskContent;
        // Shows progress as "(done/total)", for example "(3/5)".
        _labelProgress.text = "(" + pDayTaskMemo.f_uCompleteNum + "/" + pDayTaskMemo.f_uTaskNum + ")";

        SetMemoAward(bInit);
    }

    /// <summary>
    /// 设置任务奖励物品显示
    /// </summary>
    /// <param name="bInit"></param>
    private void SetMemoAward(bool bInit)
    {
        // Icons are created only on the first call; without this guard, each refresh would add
        // another set under the grid.
        if (!bInit)
        {
            return;
        }
        Dictionary<string, int> dictAward = CSDayTaskCfg.GetAward(m_sTaskName);
        foreach (var item in dictAward)
        {
            GameObject goNewMemoAwardItem = CSPrefabMgr.CreateGameObject("MemoAwardItem");
            goNewMemoAwardItem.transform.parent = _gridMemoAward.transform;
            goNewMemoAwardItem.transform.localPosition = Vector3.zero;
            goNewMemoAwardItem.transform.localScale = Vector3.one;
            SCR_MemoAwardItem scrMemoAwardItem = goNewMemoAwardItem.GetComponent<SCR_MemoAwardItem>();
            // If the prefab lacks SCR_MemoAwardItem, the problem is logged and the icon stays
            // uninitialized.
            if (scrMemoAwardItem != null)
            {
                scrMemoAwardItem.Init(item.Key, item.Value, CSBaseScaleValueCfg.GetData("任务奖励物品显示").f_fItemScale);
            }
            else
            {
                Debug.Log("PRE_MemoAwardItem预设上缺少脚本[SCR_MemoAwardItem]");
            }
        }

        _gridMemoAward.repositionNow = true;
    }


    public string f_sTaskName { get { return m_sTaskName; } }
}
