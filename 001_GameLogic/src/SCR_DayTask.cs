/*
 * Drives the daily-task entry button on the main line screen. It shows a claimable-reward tip and
 * a row of up to six reward icons from CSDayTask.ms_lstAward, and a click opens the DayTaskWnd
 * prefab. The newest instance is kept in a static field, so other code reaches it through
 * f_instance. DestroyDayTask undoes the click by re-showing the main line window and destroying
 * the task window. While a guide runs and the daily-task guide's prerequisite is unfinished, the
 * button refuses clicks, hides itself when RetCanReceiveAward is called, and leaves its bubbles
 * untouched.
 */
using System.Collections.Generic;
using UnityEngine;

// ---------逻----辑----引----用---------
using GameLogic.Common.Audio;
using GameLogic.Common;
using GameLogic.Common.Icon;
using GameLogic.Config;
using GameLogic.Framework;
using GameLogic.DayTask;

/// <summary>
/// 每日任务脚本
/// </summary>
public class SCR_DayTask : MonoBehaviour 
{
    public GameObject _goTip;
    public GameObject _goBubble;
    public GameObject[] _goBubbleItem;


    private static SCR_DayTask ms_instance;

    private GameObject m_goTaskWnd;
    private Transform m_transform;  //本地的transform
    private List<GameObject> m_lstBubble = new List<GameObject>(); //每日任务气泡，发放此气泡是为了区分每日任务克隆出来的字幕组件
    /// <summary>
    /// Index of the next _goBubbleItem slot that ItemBubble fills. DestroyItemBubble resets it to
    /// 0, so slot i receives lstAward[i].
    /// </summary>
    private int m_uItemCount;

	void Awake ()
	{
        m_uItemCount = 0;
        ms_instance = this;
        m_transform = transform;
		
        _goTip.SetActive(false);
        _goBubble.SetActive(false);
        // Registers DoGuide under the name "每日任务"; OnDestroy removes the registration.
        SCR_GuideMgr.RegisterGuide("每日任务", DoGuide);   
	}

    void Start()
    {
        UIEventListener.Get(gameObject).onClick = DayTask;

        ResetItemBubble();
    }

    private void DoGuide(string sGuideName)
    {
        I_Unity2Dll.ShowCommunicationWnd(sGuideName);
    }

    /// <summary>
    /// 点击每日任务按钮进入每日任务界面
    /// </summary>
    /// <param name="go"></param>
    private void DayTask(GameObject go)
    {
        //每日任务窗口为NULL以及可以显示时才可以显示每日任务
        if (m_goTaskWnd != null || (SCR_GuideMgr.m_bGuideState && !I_Unity2Dll.CheckFinished(CSGuideCfg.GuideInfoDict["每日任务"].f_sPreGuideName)))
        {
            // m_goTaskWnd is never set back to null. The open-window check still works because a
            // destroyed GameObject compares equal to null in Unity.
            CSAudioMgr.PlaySound("点击界面错误反馈");
            return;
        }
        CSAudioMgr.PlaySound("点击界面正确响应");

        // The main line window stays hidden while the task window is open; DestroyDayTask shows it
        // again.
        SCR_MainLineRoot.f_instance._goMainlineWnd.SetActive(false);

        // The window is parented under the main line root with zero position and unit scale, then
        // filled by OpenDayTaskWnd.
        m_goTaskWnd = CSPrefabMgr.CreateGameObject("DayTaskWnd");
        m_goTaskWnd.transform.parent = SCR_MainLineRoot.f_instance.f_transfrom;
        m_goTaskWnd.transform.localPosition = Vector3.zero;
        m_goTaskWnd.transform.localScale = Vector3.one;

        SCR_DayTaskMgr scrDayTaskMgr = m_goTaskWnd.GetComponent<SCR_DayTaskMgr>();
        scrDayTaskMgr.OpenDayTaskWnd();
    }

    /// <summary>
    /// 接收是否可领奖
    /// </summary>
    /// <param name="bCanReceive"></param>
    public void RetCanReceiveAward(bool bCanReceive)
    {
		if (SCR_GuideMgr.m_bGuideState && !I_Unity2Dll.CheckFinished(CSGuideCfg.GuideInfoDict["每日任务"].f_sPreGuideName))
		{
			gameObject.SetActive(false);
			return;
		}

		gameObject.SetActive(true);
		// _goTip is visible only when something can be claimed.
		_goTip.SetActive(bCanReceive);
    }

    public void DestroyDayTask()
    {
        SCR_MainLineRoot.f_instance._goMainlineWnd.SetActive(true);

        if (m_goTaskWnd)
        {
            Destroy(m_goTaskWnd);
        }
    }

    public void ResetItemBubble()
    {
		if (SCR_GuideMgr.m_bGuideState && !I_Unity2Dll.CheckFinished(CSGuideCfg.GuideInfoDict["每日任务"].f_sPreGuideName))
		{
			return;
		}

		// Old icons are destroyed first, so repeated calls rebuild the row instead of stacking
		// icons.
		DestroyItemBubble();
        List<string> lstAward = CSDayTask.ms_lstAward;
        if (lstAward.Count == 0)
        {
            _goBubble.SetActive(false);
            return;
        }

        _goBubble.SetActive(true);
        // Assumes _goBubbleItem has at least six slots. All six are hidden, then only as many as
        // there are awards, capped at 6, are shown again; with 8 awards, slots 0-5 get the first
        // six.
        for (int i = 0; i < 6; ++i)
        {
            _goBubbleItem[i].SetActive(false);
        }

        int uModNum = lstAward.Count > 6 ? 6 : lstAward.Count;
        for (int i = 0; i < uModNum; i++)
        {
            _goBubbleItem[i].SetActive(true);
            ItemBubble(lstAward[i]);
        }
    }

    /// <summary>
    /// 物品气泡显示
    /// </summary>
    /// <param name="sItemName"></param>
    private void ItemBubble(string sItemName)
    {
        // Creates a common item icon under the current slot, scaled by the "任务气泡" config, and
        // tracks it in m_lstBubble so it can be destroyed later.
        float fItemScale = CSBaseScaleValueCfg.GetData("任务气泡").f_fItemScale;
        Transform transBaseItem = _goBubbleItem[m_uItemCount].transform;
        GameObject goCommonBaseItem = CSCommonBaseItem.f_instance.CreateCommonBaseItem(transBaseItem, fItemScale);
        CSCommonBaseItem.f_instance.InitCommonBaseItem(goCommonBaseItem, sItemName, false, true, 1.0f, 1.0f, (int)(CSCommonBaseItem.Types.Bag));

        m_lstBubble.Add(goCommonBaseItem);
        m_uItemCount++;
    }


    private void DestroyItemBubble()
    {
        for (int i = 0; i < m_lstBubble.Count; ++i)
        {
            Destroy(m_lstBubble[i]);
        }

        m_lstBubble.Clear();
        m_uItemCount = 0;
    }

    public static SCR_DayTask f_instance
    {
        get { return SCR_DayTask.ms_instance; }
    }
    void OnDestroy()
    {
        SCR_GuideMgr.UnRegisterGuide("每日任务");
    }
}
