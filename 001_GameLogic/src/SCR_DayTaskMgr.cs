/*
 * Runs the daily-task window, which holds a strip of point-tier reward chests and a paged set of
 * task memos. SCR_DayTask creates the prefab and calls OpenDayTaskWnd at once, before Start runs,
 * so the lists exist before click handlers and the fly-in interval are set up. Memos are grouped
 * eight to a page. Pages change through the arrow buttons or by dragging, and both paths end in
 * SetPageBtnState. RetUpdateTaskInfo refreshes everything through the static instance, while
 * ResetTaskItem and ResetMemo refresh one entry and open a reward window for it.
 */
using System.Collections.Generic;
using UnityEngine;

// ---------逻----辑----引----用---------
using GameLogic.Common.Audio;
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.Framework;
using GameLogic.DayTask;

/// <summary>
/// 每日任务界面脚本
/// </summary>
public class SCR_DayTaskMgr : MonoBehaviour 
{
    /// <summary>
    /// The page arrows start hidden in Awake; SetPageBtnState decides their visibility afterwards.
    /// </summary>
    public GameObject _goPrePage;
    public GameObject _goNextPage;
    public GameObject _goExitBtn;
    public UILabel _labelCompleteNum;
    public UIScrollView _scrollMemoPanel;
    public UIScrollView _scrollTaskPanel;
    public UIGrid _gridTaskPanelGrid;
    public UIGrid _gridMemoPanelGrid;
	
    /// <summary>
    /// The last awakened window. RetUpdateTaskInfo and SetCompleteTaskCount read it, so they assume
    /// a window exists.
    /// </summary>
    private static SCR_DayTaskMgr ms_instance;
	
    /// <summary>
    /// One SCR_TaskItem per point tier, in CSDayTaskAward dictionary order.
    /// </summary>
    private List<SCR_TaskItem> m_lstAward = new List<SCR_TaskItem>();
    /// <summary>
    /// Memo page objects in creation order; page n (counting from 1) is m_lstMemoPanel[n - 1].
    /// </summary>
    private List<GameObject> m_lstMemoPanel = new List<GameObject>();
    private List<SCR_Memo> m_lstMemo = new List<SCR_Memo>();

    private string m_sTaskName;
    private int m_uTaskNum;
    /// <summary>
    /// Used two ways. While InitMemoPanel runs, it counts the memos created so far and a new page
    /// starts every 8. DoMemoFlyIn then resets it to 0 and uses it as the fly-in cursor.
    /// </summary>
    private int m_uMemoIndex;
    private int m_uPanelCount;
    /// <summary>
    /// Page number of the visible page, counting from 1; the arrow visibility rules keep it within
    /// 1..m_uPanelCount.
    /// </summary>
    private int m_uPanelIndex;
    private float m_fFlyDeltaTime;

	void Awake () 
    {
        ms_instance = this;
        m_uMemoIndex = 0;
        // Pages are numbered from 1, so the first page is index 1.
        m_uPanelIndex = 1;

        _goPrePage.SetActive(false);
        _goNextPage.SetActive(false);
	}

    void Start()
    {
        // Seconds between one memo's fly-in animation and the next.
        m_fFlyDeltaTime = I_Unity2Dll.RetMainLineValueCfgFloatNum("每日任务便签飞入时间间隔");

        UIEventListener.Get(_goPrePage).onClick = DoPrePage;
        UIEventListener.Get(_goNextPage).onClick = DoNextPage;
        UIEventListener.Get(_goExitBtn).onClick = DoExit;

        // UICenterOnChild calls SwitchMemoPanel after each centering, so a drag-swipe also updates
        // the page index and the arrows.
        UICenterOnChild pCenterOnChild = _gridMemoPanelGrid.GetComponent<UICenterOnChild>();
        pCenterOnChild.onFinished = SwitchMemoPanel;


        // When the daily-task guide is active, the previous guide mark is cleared and a background
        // collider is added. The receive-button outline is drawn 0.1 s later.
        if (SCR_GuideMgr.m_sCurGuide == "每日任务")
        {
            SCR_GuideMgr.DestroyGuideMark();
            SCR_GuideMgr.CreateBgCollider(0.1f);

            Invoke("CreateWireFrame", 0.1f);
        }
    }

    /// <summary>
    /// 便签上一页
    /// </summary>
    private void DoPrePage(GameObject go)
    {
        CSAudioMgr.PlaySound("点击界面正确响应");

        // The Previous arrow is only visible when an earlier page exists, which keeps the index at
        // 1 or more.
        --m_uPanelIndex;
        SetPageBtnState();

        CenterOn();
    }

    /// <summary>
    /// 便签下一页
    /// </summary>
    private void DoNextPage(GameObject go)
    {
        CSAudioMgr.PlaySound("点击界面正确响应");

        ++m_uPanelIndex;
        SetPageBtnState();

        CenterOn();
    }

    /// <summary>
    /// 便签拉动换页
    /// </summary>
    private void SwitchMemoPanel()
    {
        // Finds the page whose world x lies within 1 unit of 0, meaning the centered one, and
        // takes its number as the index. An index already past m_uPanelCount is clamped to the
        // count instead. If no page is near 0, the index is kept.
        if (m_lstMemoPanel.Count <= 0)
        {
            return;
        }

        for (int i = 1; i <= m_uPanelCount; ++i)
        {
            float fNewPanelX = m_lstMemoPanel[i - 1].transform.position.x;
            if (Mathf.Abs(fNewPanelX - 0f) < 1.0f)
            {
                m_uPanelIndex = m_uPanelIndex > m_uPanelCount ? m_uPanelCount : i;
            }
        }

        SetPageBtnState();
    }

    /// <summary>
    /// 可以便签滑动
    /// </summary>
    private void CenterOn()
    {
        // Centers the scroll view on page m_uPanelIndex; does nothing if no enabled
        // UICenterOnChild sits above that page.
        GameObject goCenterObject = m_lstMemoPanel[m_uPanelIndex - 1];
        UICenterOnChild pCenterOnChild = NGUITools.FindInParents<UICenterOnChild>(goCenterObject);
        if ((pCenterOnChild != null) && pCenterOnChild.enabled)
        {
            pCenterOnChild.CenterOn(goCenterObject.transform);
        }
    }

    /// <summary>
    /// 设置翻页按钮显示状态
    /// </summary>
    private void SetPageBtnState()
    {
        // With 3 pages, page 1 shows only Next, page 2 shows both arrows and page 3 shows only
        // Previous. A single page hides both.
        if (m_uPanelCount == 1) //便签只有一页的情况
        {
            _goPrePage.SetActive(false);
            _goNextPage.SetActive(false);
        }
        else if (m_uPanelIndex <  m_uPanelCount) //便签超过一页的情况
        {
            _goPrePage.SetActive(m_uPanelIndex == 1 ? false : true);
            _goNextPage.SetActive(true);
        }
        else
        {
            _goPrePage.SetActive(true);
            _goNextPage.SetActive(false);
        }
    }

    private void CreateWireFrame()
    {
        // Relies on the layout: the memo grid's first child is page 1, and that page's first child
        // holds the memos. The config value "指引每日任务参数" is a position counted from 1 on that page.
        // The chosen memo's receive button gets its BoxCollider enabled explicitly.
        GameObject goMemoPanel = _gridMemoPanelGrid.gameObject.transform.GetChild(0).transform.GetChild(0).gameObject;
        int dayMissiionParam = CSMainLineValueCfg.GetData("指引每日任务参数").num;
        GameObject goMemo = goMemoPanel.transform.GetChild(dayMissiionParam - 1).gameObject;
        GameObject goRecvBtn = goMemo.GetComponent<SCR_Memo>()._goReceiveBtn;
        goRecvBtn.GetComponent<BoxCollider>().enabled = true;
        // The button's world position is converted into UIRoot local space; together with the
        // sprite's width and height, this sets where the outline goes and how big it is.
        Vector3 v3LocalPos = GameObject.FindGameObjectWithTag("UIRoot").transform.InverseTransformPoint(goRecvBtn.transform.position);
        int w = goRecvBtn.GetComponent<UISprite>().width;
        int h = goRecvBtn.GetComponent<UISprite>().height;
        CSWireFrame.CreateWireFrame(v3LocalPos, w, h, CSWireFrame.TipPos.Right, "领取任务", false, true, true, false);
    }

    public void DoExit(GameObject go=null)
    {
        CSAudioMgr.PlaySound("返回关闭按钮");
        // Closing goes through SCR_DayTask, which destroys this window and re-shows the main line
        // window.
        SCR_DayTask.f_instance.DestroyDayTask();
    }

    /// <summary>
    /// 打开每日任务界面
    /// </summary>
    public void OpenDayTaskWnd()
    {
        //重整显示
        _scrollMemoPanel.ResetPosition();
        _scrollTaskPanel.ResetPosition();

        SetCompleteTaskCount();

        //是否需要拉取任务信息
        if (CSDayTask.ms_bNeesUpdate)
        {
            // The flag is cleared before the request, so later openings skip it until something
            // sets the flag again.
            CSDayTask.ms_bNeesUpdate = false;
            CSDayTask.NeedGetTaskInfo();
        }

        // Both builders create new objects; RetUpdateTaskInfo refreshes these same objects in
        // place instead of rebuilding them.
        InitTaskItemPanel();
        InitMemoPanel();
    }

    /// <summary>
    /// 设置已经完成的任务的
    /// </summary>
    private void SetCompleteTaskCount()
    {
        ms_instance._labelCompleteNum.text = CSDayTask.ms_uCompleteNum.ToString();
    }

    /// <summary>
    /// 刷新已存在的任务信息
    /// </summary>
    public static void RetUpdateTaskInfo()
    {
        // Only labels and states change here; no objects are created or destroyed.
        ms_instance.SetCompleteTaskCount();
        ms_instance.ResetTaskItemPanel();
        ms_instance.ResetMemoPanel();
    }

    #region 任务礼包

    /// <summary>
    /// 初始化任务物品显示列表
    /// </summary>
    public void InitTaskItemPanel()
    {
        Dictionary<int, CSDayTaskAward> dictAward = CSDayTaskAward.GetDict();

        // One TaskItem per tier. The grid is flagged so it re-lays out its children.
        foreach (KeyValuePair<int, CSDayTaskAward> item in dictAward)
        {
            GameObject goNewTask = CSPrefabMgr.CreateGameObject("TaskItem");
            goNewTask.transform.parent = _gridTaskPanelGrid.transform;
            goNewTask.transform.localPosition = Vector3.zero;
            goNewTask.transform.localScale = Vector3.one;

            SCR_TaskItem goTaskItem = goNewTask.GetComponent<SCR_TaskItem>();
            goTaskItem.InitTaskItem(item.Key);
            m_lstAward.Add(goTaskItem);

            _gridTaskPanelGrid.repositionNow = true;
        }
    }

    /// <summary>
    /// 刷新任务物品的数据信息
    /// </summary>
    public void ResetTaskItemPanel()
    {
        for (int i = 0; i < m_lstAward.Count; ++i)
        {
            m_lstAward[i].ResetTaskItem();
        }
    }

    /// <summary>
    /// 重新设置任务积分的显示
    /// </summary>
    public void ResetTaskItem(int uTaskNum)
    {
        // Refreshes each tier whose point value equals uTaskNum, then opens the reward window with
        // that tier's award from CSDayTaskBoxCfg.
        for (int i = 0; i < m_lstAward.Count; ++i)
		{
			if (m_lstAward[i].f_uTaskNum == uTaskNum)
			{
				m_lstAward[i].ResetTaskItem();
			}
		}

        ShowTaskNumAward(uTaskNum);
    }

    /// <summary>
    /// 显示任务积分的物品
    /// </summary>
    /// <param name="uTaskNum"></param>
    private void ShowTaskNumAward(int uTaskNum)
    {
        m_uTaskNum = uTaskNum;
        GameObject goRewardWnd = CSPrefabMgr.CreateGameObject("RewardWnd");
        goRewardWnd.transform.parent = SCR_MainLineRoot.f_instance.f_transfrom;
        goRewardWnd.transform.localPosition = Vector3.zero;
        goRewardWnd.transform.localScale = Vector3.one;

        SCR_RewardMgr scrRewardMgr = goRewardWnd.GetComponent<SCR_RewardMgr>();
        scrRewardMgr.ShowReward(CSDayTaskBoxCfg.GetAward(uTaskNum));
    }
    #endregion

    #region 任务便签

    /// <summary>
    /// 初始化便签
    /// </summary>
    public void InitMemoPanel()
    {
        // 页数是由任务数决定的
        Dictionary<string, CSDayTaskMemo> dictMemo = CSDayTaskMemo.GetDict();

        GameObject goMemoPanel = null;
        UIGrid gridMemoPanel = null;
        m_uPanelCount = 0;

        // Example: 10 memos make two pages. Memo 0 creates page 1, memos 0-7 fill it, and memo 8
        // creates page 2 for memos 8-9. Relies on m_uMemoIndex being 0 on entry, as Awake sets it.
        foreach (KeyValuePair<string, CSDayTaskMemo> item in dictMemo)
        {
            if (m_uMemoIndex % 8 == 0) //每页有8个任务
            {
                // Each page has its own inner UIGrid that holds its memos, while the outer grid
                // lays out the pages.
                goMemoPanel = CSPrefabMgr.CreateGameObject("MemoPanel");
                goMemoPanel.transform.parent = _gridMemoPanelGrid.transform;
                goMemoPanel.transform.localPosition = Vector3.zero;
                goMemoPanel.transform.localScale = Vector3.one;
                m_lstMemoPanel.Add(goMemoPanel);

                gridMemoPanel = goMemoPanel.GetComponentInChildren<UIGrid>();

                _gridMemoPanelGrid.repositionNow = true;
                ++m_uPanelCount;
            }

            GameObject goNewMemo = CSPrefabMgr.CreateGameObject("Memo");
            goNewMemo.transform.parent = gridMemoPanel.transform;
            goNewMemo.transform.localPosition = Vector3.zero;
            goNewMemo.transform.localScale = Vector3.one;
            SCR_Memo scrMemo = goNewMemo.GetComponent<SCR_Memo>();
            scrMemo.InitTaskMemo (this, item.Key);
            m_lstMemo.Add(scrMemo);

            gridMemoPanel.repositionNow = true;

            ++m_uMemoIndex;

            // Memo buttons stay disabled during the daily-task guide; SCR_Memo re-enables them
            // when the guide finishes on receive.
            if (SCR_GuideMgr.m_sCurGuide == "每日任务")
            {
                SetDayMissionState(false);
            }
        }

        SetPageBtnState();

        Invoke("DoMemoFlyIn", 0);
    }

    /// <summary>
    /// 便签转向完成
    /// </summary>
    /// <param name="isOpen"></param>
    public void SetDayMissionState(bool isOpen)
    {
        // isOpen toggles each memo's forward-button collider and its receive button together.
        for (int i = 0; i < m_lstMemo.Count; i++)
        {
            m_lstMemo[i]._goForwardBtn.GetComponent<BoxCollider>().enabled = isOpen;
            m_lstMemo[i]._goReceiveBtn.GetComponent<UIButton>().isEnabled= isOpen;
        }
    }
    /// <summary>
    /// 戴任务便签飘入
    /// </summary>
    private void DoMemoFlyIn()
    {
        // Hides the first 8 memos (or all of them, if fewer) so they can fly in one by one.
        for (int i = 0; i < Mathf.Min(8, m_lstMemo.Count); ++i)
        {
            m_lstMemo[i].gameObject.SetActive(false);
        }

        m_uMemoIndex = 0;
        MemoFlyIn();
    }

    private void MemoFlyIn() //一页定量飘入
    {
        // Plays the memo at the cursor, then reschedules itself every m_fFlyDeltaTime until the
        // first min(8, count) memos have entered. Memos beyond the first page are never hidden, so
        // they do not animate. CancelInvoke stops all pending Invoke calls on this component.
        m_lstMemo[m_uMemoIndex].MemoFlyInAni();

        if (++m_uMemoIndex >= Mathf.Min(8, m_lstMemo.Count))
        {
            CancelInvoke();
            return;
        }
        Invoke("MemoFlyIn", m_fFlyDeltaTime);
    }

    /// <summary>
    /// 刷新已存在的任务信息
    /// </summary>
    public void ResetMemoPanel()
    {
        for (int i = 0; i < m_lstMemo.Count; ++i)
        {
            // false keeps the existing award icons instead of creating new ones.
            m_lstMemo[i].ResetTaskMemo(false);
        }
    }

    /// <summary>
    /// 根据任务名重新设置
    /// </summary>
    /// <param name="sTaskName">任务名</param>
    public void ResetMemo(string sTaskName)
    {
        // Refreshes each memo with this task name, then opens a reward window with that task's
        // award from CSDayTaskCfg.
        for (int i = 0; i < m_lstMemo.Count; ++i)
        {
            if (m_lstMemo[i].f_sTaskName == sTaskName)
            {
                m_lstMemo[i].ResetTaskMemo(false);
            }
        }

        ShowTaskAward(sTaskName);
    }

    /// <summary>
    /// 显示任务奖励物品
    /// </summary>
    /// <param name="sTaskName"></param>
    private void ShowTaskAward(string sTaskName)
    {
        m_sTaskName = sTaskName;
        GameObject goRewardWnd = CSPrefabMgr.CreateGameObject("RewardWnd");
        goRewardWnd.transform.parent = SCR_MainLineRoot.f_instance.f_transfrom;
        goRewardWnd.transform.localPosition = Vector3.zero;
        goRewardWnd.transform.localScale = Vector3.one;

        SCR_RewardMgr scrRewardMgr = goRewardWnd.GetComponent<SCR_RewardMgr>();
        scrRewardMgr.ShowReward(CSDayTaskCfg.GetAward(sTaskName));
    }
    #endregion

    public static SCR_DayTaskMgr f_instance
    {
        get { return SCR_DayTaskMgr.ms_instance; }
    }
}
