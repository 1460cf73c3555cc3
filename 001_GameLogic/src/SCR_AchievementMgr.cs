/*
 * Builds and runs the achievement window. ShowAchievement decides which achievements to list,
 * spawns one item for each in a horizontal row on the grid, and can slide the items in from the
 * right. Achievements the player does not own yet are grouped by type: every receivable one in a
 * group is listed, and a group with none receivable contributes only its lowest-show-order entry.
 * ShowReward rebuilds the row and opens a reward window. The close button tears the row down, puts
 * the scroll panel back where ShowAchievement found it and returns control to the main-line guide.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Config.Achievement;
using GameLogic.Common;
using GameLogic.Common.Audio;
using GameLogic.Config;
using GameLogic.Achievement;
using GameLogic.Framework;

public class SCR_AchievementMgr : MonoBehaviour 
{
    public GameObject _closeBtn;
    public GameObject _grid;
    public UIScrollView _achievementItemPanel;
    public UIDragScrollView _dragBgScrollView;

    /// <summary>
    /// Set in Start, so it stays null until this window's first frame has run.
    /// </summary>
    public static SCR_AchievementMgr f_instance;
    /// <summary>
    /// Item objects of the current row, in layout order. Each ShowAchievement replaces the list,
    /// and Clear destroys its objects.
    /// </summary>
    private List<GameObject> m_lstAllAchievement;
    /// <summary>
    /// Filled by SetAchievementItemShow through ShowItemOrder, and read by ShowAchievement to place
    /// the receivable items first.
    /// </summary>
    private List<string> m_lstCanreceiveItem;
    private List<string> m_lstUnfinishedItem;
    /// <summary>
    /// Horizontal spacing between items, so item i sits at i * 354 on the grid.
    /// </summary>
    private float m_fGridcellWidth = 354f;
    private float m_fGridcellHeight = 400f;
    /// <summary>
    /// Name given to the last ShowReward call; it is static, so it outlives the window.
    /// </summary>
    private static string ms_sAchievement;
    /// <summary>
    /// Suffix counter for generated item names; Clear resets it to 0, so a rebuilt row reuses the
    /// same names.
    /// </summary>
    private int m_uAchievementIndex;
    /// <summary>
    /// Panel position and clip offset captured by ShowAchievement and written back on close, which
    /// undoes any scrolling done while the window was open.
    /// </summary>
    private Vector3 m_vecPanelPos;
    private Vector2 m_vec2OffSet;
    private UIPanel m_uiPanel;
    private GameObject m_uiRoot;
    private bool m_bIsShowAchievementRewardWnd = false;

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(_closeBtn).onClick = OnClickCloseBtn;

        f_instance = this;
        // The main-line root's local space is the space the wireframe positions are converted
        // into.
        m_uiRoot = SCR_MainLineRoot.f_instance.gameObject;
        m_uAchievementIndex = 0;
    }

    public void CreateWireFrame()
    {
        // The frame is one cell wide and 100 units taller than a cell, and it is placed 50 units
        // below the grid's position in root space.
        Vector3 BagBtnPos = m_uiRoot.transform.InverseTransformPoint(_grid.transform.position);
        CSWireFrame.CreateWireFrame(BagBtnPos + Vector3.down * 50, m_fGridcellWidth, m_fGridcellHeight + 100, CSWireFrame.TipPos.Right, "领取成就",
                                    false, true, true, false);
        // Scrolling stays off while the frame is shown; LockAchievementScroll(true) turns it back
        // on.
        _grid.transform.parent.GetComponent<UIScrollView>().enabled = false;
    }

    public void CreateCloseWireFrame()
    {
        UISprite BagBtnSprite = _closeBtn.GetComponent<UISprite>();
        Vector3 BagBtnPos = m_uiRoot.transform.InverseTransformPoint(BagBtnSprite.transform.position);
        CSWireFrame.CreateWireFrame(BagBtnPos, BagBtnSprite.width, BagBtnSprite.height, CSWireFrame.TipPos.Left, "退出",
                                    false, true, true, false);

        // Passing false keeps the scroll view disabled while the close button is framed.
        LockAchievementScroll(false);
    }

    public void LockAchievementScroll(bool isUnLock)
    {
        _grid.transform.parent.GetComponent<UIScrollView>().enabled = isUnLock;
    }

    private void OnClickCloseBtn(GameObject go)
    {
        // The guide mark is removed only when the "加成就" guide is finished and the guide configured
        // after it is not.
        if (GameLogic.Framework.I_Unity2Dll.CheckFinished("加成就") &&
            !GameLogic.Framework.I_Unity2Dll.CheckFinished(CSGuideCfg.GuideInfoDict["加成就"].SNextGuideName))
        {
            SCR_GuideMgr.DestroyGuideMark();
        }
        CSAudioMgr.PlaySound("关闭界面");
        // Destroy is deferred to the end of the frame, so the panel fields below can still be
        // written after it.
        Clear();
        Destroy(gameObject);
        SCR_MainLineRoot.f_instance._goMainlineMenu.SetActive(true);
        // m_uiPanel is assigned only in ShowAchievement, so closing depends on ShowAchievement
        // having run first.
        m_uiPanel.transform.localPosition = m_vecPanelPos;
        m_uiPanel.clipOffset = m_vec2OffSet;
        // While "灵魂石解锁" is unfinished, the next event depends on whether the bag holds at least
        // the summon count of the configured hero's exchange stone; in every other case the "主界面"
        // event fires.
        if (!GameLogic.Framework.I_Unity2Dll.CheckFinished("灵魂石解锁"))
        {
            string strUnLockHero = CSMainLineStrValueCfg.GetData("灵魂石解锁指引").SContent;

            CSHeroSoulStoneCfg csHeroInfo = CSHeroSoulStoneCfg.GetData(strUnLockHero, 1);
            if (GameLogic.InitData.CSBagItemData.GetItemCount(csHeroInfo.f_sExchangeStoneName) >= csHeroInfo.f_uSummonStoneNum)
            {
                SCR_GuideMgr.TriggerEvent("灵魂石解锁英雄指引");
            }
            else
            {
                SCR_GuideMgr.TriggerEvent("主界面");
            }
        }
        else
        {
            SCR_GuideMgr.TriggerEvent("主界面");
        }
    }

    private void CreateAchievementItem(bool bIsCanReceive, string itemName, float fStartPosX, float fEndPosX, int uIndex, bool bIsShowEnterAni )
    {
        GameObject goItem = CSPrefabMgr.CreateGameObject("AchieveItem");
        // For example, the third item created is named "Guide_AchieveItem2" and its first child
        // "Guide_AchieveItemGetBtn2".
        goItem.name = "Guide_AchieveItem" + m_uAchievementIndex;
        goItem.transform.GetChild(0).gameObject.name = "Guide_AchieveItemGetBtn" + m_uAchievementIndex;
        ++m_uAchievementIndex;

        goItem.transform.parent = _grid.transform;
        // The item is parented at its start x. The item script receives both the start and end x
        // and whether to animate.
        goItem.transform.localPosition = new Vector3(fStartPosX, 0, 0);
        goItem.transform.localScale = Vector3.one;
        m_lstAllAchievement.Add(goItem);
        SCR_AchievementItem scrItem = goItem.GetComponent<SCR_AchievementItem>();
        scrItem.f_sAchievementName = itemName;
        scrItem.f_bIsCanReceive = bIsCanReceive;
        scrItem.f_fStartPosX = fStartPosX;
        scrItem.f_fEndPosX = fEndPosX;
        scrItem.f_uIndex = uIndex;
        scrItem.Init(bIsShowEnterAni);
    }

    public void ShowAchievement(bool bIsShowEnterAni)
    {
        m_bIsShowAchievementRewardWnd = false;
        if (m_uiPanel == null)
        {
            m_uiPanel = _achievementItemPanel.GetComponent<UIPanel>();
        }
        // These values are taken on every call, so closing restores the values from the latest
        // ShowAchievement.
        m_vecPanelPos = m_uiPanel.transform.localPosition;
        m_vec2OffSet = m_uiPanel.clipOffset;

        if (bIsShowEnterAni)
        {
            // The background drag stays off during the entry animation until DragScrollViewEnabled
            // enables it again.
            _dragBgScrollView.enabled = false;
        }
        // This must run before the loops, because it rebuilds both name lists they read.
        SetAchievementItemShow();
        // A new list replaces the old one here, so the old objects must already be destroyed, as
        // ShowReward does by calling Clear first.
        m_lstAllAchievement = new List<GameObject>();

        for (int i = 0; i < m_lstCanreceiveItem.Count; i++)
        {
            float fStartPosX = 0f;
            float fEndPosX = 0f;
            int uIndex = 0;
            // With animation, each item starts 1280 units right of its slot. For example, i = 2
            // starts at 1280 + 2 * 354 = 1988 and ends at 708. Without animation, start and end
            // are the same.
            if (bIsShowEnterAni)
            {
                fStartPosX = 1280 + i * m_fGridcellWidth;
                fEndPosX = i * m_fGridcellWidth;                
                uIndex = i;
            }
            else
            {
                fStartPosX = i * m_fGridcellWidth;
                fEndPosX = fStartPosX;
                uIndex = i;
            }
            CreateAchievementItem(true, m_lstCanreceiveItem[i], fStartPosX, fEndPosX, uIndex, bIsShowEnterAni);
        }

        // Unfinished items continue the row after the receivable ones. With 2 receivable items,
        // unfinished item i = 0 takes slot 2, at x = 708.
        for (int i = 0; i < m_lstUnfinishedItem.Count; i++)
        {
            float fStartPosX = 0f;
            float fEndPosX = 0f;
            int uIndex = 0;
            if (bIsShowEnterAni)
            {
                 fStartPosX = 1280 + (i + m_lstCanreceiveItem.Count) * m_fGridcellWidth;
                 fEndPosX = (i + m_lstCanreceiveItem.Count) * m_fGridcellWidth;
                 uIndex = i + m_lstCanreceiveItem.Count;
            }
            else
            {
                fStartPosX = (i + m_lstCanreceiveItem.Count) * m_fGridcellWidth;
                fEndPosX = fStartPosX;
                uIndex = i;
            }
            CreateAchievementItem(false, m_lstUnfinishedItem[i], fStartPosX, fEndPosX, uIndex, bIsShowEnterAni);
        }
    }

    /// <summary>
    /// Rebuilds both lists from the config and the player's achievement state; only achievements
    /// the player does not own are considered.
    /// </summary>
    private void SetAchievementItemShow()
    {
        m_lstCanreceiveItem = new List<string>();
        m_lstUnfinishedItem = new List<string>();
        List<string> allUnCompleteName = new List<string>();
        List<string> allNameList = CSAchievementCfg.GetAllAchievementName();
        List<string> allType = CSAchievementCfg.GetAllAchievemetType();
        Dictionary<string, List<string>> typeItemList = new Dictionary<string, List<string>>();
        for (int i = 0; i < allNameList.Count; i++) 
        {
            bool bIsUnlock = CSAchievementMgr.CheckIsOwnAchievement(allNameList[i]);
            if (!bIsUnlock) 
            {
                allUnCompleteName.Add(allNameList[i]);
            }
        }
        // Groups the unowned names by their configured achievement type, keeping config order
        // within each type.
        for (int i = 0; i < allUnCompleteName.Count; i++) 
        {
            string type = CSAchievementCfg.GetData(allUnCompleteName[i]).f_sAchievementType;
            if (!typeItemList.ContainsKey(type))
            {
                typeItemList[type] = new List<string>();
            }
            typeItemList[type].Add(allUnCompleteName[i]);
        }
        
        foreach (KeyValuePair<string, List<string>> kv in typeItemList) 
        {
            List<string> lstTypeNames = kv.Value;
            // A key is only ever added together with a name, so every group here has at least one
            // entry.
            if (lstTypeNames.Count > 0)
            {
                ShowItemOrder(lstTypeNames);
            }
        }
    }

    /// <summary>
    /// Re-enables dragging for each created item that has a UIDragScrollView and for the
    /// background, which undoes the lock from ShowAchievement(true).
    /// </summary>
    public void DragScrollViewEnabled()
    {
        for (int i = 0; i < m_lstAllAchievement.Count; i++)
        {
            UIDragScrollView dragScrollView = m_lstAllAchievement[i].GetComponent<UIDragScrollView>();
            if (dragScrollView != null)
            {
                dragScrollView.enabled = true;
            }
        }
        _dragBgScrollView.enabled = true;
    }

    /// <summary>
    /// Adds every receivable name in one type group to m_lstCanreceiveItem. A single entry goes to
    /// m_lstUnfinishedItem only when none in the group is receivable.
    /// </summary>
    private void ShowItemOrder(List<string> lst)
    {
        bool bIsExistItem = false;
        for (int i = 0; i < lst.Count; i++)
        {
            bool bIsCanReceive = CSAchievementMgr.CheckIsCanReceive(lst[i]);
            if (bIsCanReceive)
            {
                m_lstCanreceiveItem.Add(lst[i]);
                bIsExistItem = true;
            }
        }
        if (!bIsExistItem)
        {
            string strTemp = "";
            int uTemp = int.MaxValue;
            // Picks the lowest f_uShowOrder. The strict comparison keeps the first of equal
            // values, so orders 3, 1, 1 pick the second name. If no order is below int.MaxValue,
            // nothing is added.
            for (int i = 0; i < lst.Count; i++)
            {
                int uOrder = CSAchievementCfg.GetData(lst[i]).f_uShowOrder;
                if (uOrder < uTemp)
                {
                    uTemp = uOrder;
                    strTemp = lst[i];
                }
            }
            if (strTemp != "")
            {
                m_lstUnfinishedItem.Add(strTemp);
            }
        }
    }

    /// <summary>
    /// 领取成就后显示奖励界面
    /// </summary>
    /// <param name="sAchievement"></param>
    public void ShowReward(string sAchievement)
    {
        m_bIsShowAchievementRewardWnd = true;
        ms_sAchievement = sAchievement;
        // Clear runs before ShowAchievement replaces m_lstAllAchievement; otherwise the old item
        // objects would no longer be reachable.
        Clear();
        ShowAchievement(false);
        GameObject go = CSPrefabMgr.CreateGameObject("RewardWnd");
        go.transform.parent = SCR_MainLineRoot.f_instance.f_transfrom;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        // The reward window is parented under the main-line root, not this window, and is given
        // the configured award for sAchievement.
        go.GetComponent<SCR_RewardMgr>().ShowReward(CSAchievementRewardCfg.GetAward(sAchievement));
    }

    /// <summary>
    /// Destroys each item object and resets the name counter; the list itself is only replaced by
    /// the next ShowAchievement.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < m_lstAllAchievement.Count; i++)
        {
            Destroy(m_lstAllAchievement[i]);
        }
        m_uAchievementIndex = 0;
    }

    /// <summary>
    /// Returns the first item whose script reports a clicked get button, or null when none does or
    /// no row has been built yet.
    /// </summary>
    public GameObject GetClickGetBtnAchievement()
    {
        GameObject go = null;
        if (m_lstAllAchievement != null)
        {
            for (int i = 0; i < m_lstAllAchievement.Count; i++)
            {
                bool bIsClickGetBtn = m_lstAllAchievement[i].GetComponent<SCR_AchievementItem>().f_bIsClickGetBtn;
                if(bIsClickGetBtn)
                {
                    go = m_lstAllAchievement[i];
                    break;
                }
            }
        }
        return go;
    }


    

    /// <summary>
    /// Read-only view of the flag that ShowReward sets and ShowAchievement clears.
    /// </summary>
    public bool f_bIsShowAchievementRewardWnd
    {
        get
        {
            return m_bIsShowAchievementRewardWnd;
        }
    }
}
